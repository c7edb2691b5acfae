namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// This enumeration represents the icons that can be displayed on a task dialog to assist the user in identifying the type of information being communicated.
	/// </summary>
	public enum TaskDialogIcon
	{
		/// <summary>
		/// These are not flags. The values count down from 0xFFFF and are not meant to be combined.
		/// </summary>
		None				= 0x00000,
		Warning				= 0xFFFF,
		Error				= 0xFFFE,
		ErrorIcon			= Error,
		Information			= 0xFFFD,
		Shield				= 0xFFFC,
		/// <summary>The dialog's CustomMainIcon.</summary>
		Custom				= 0x10000,
	}
}
