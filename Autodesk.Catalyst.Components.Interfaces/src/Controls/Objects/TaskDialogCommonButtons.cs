using System;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// This enumeration is meant to be bidirectional; it is used as the return result and to specify the buttons to be displayed.  Any task dialog that is used to display
	/// any information to a user should have at least one button to indicate the cancel button.
	/// </summary>
	[Flags]
	public enum TaskDialogCommonButtons
	{
		/// <summary>
		/// One bit per button, so sets combine; for example, Ok | Cancel is 0x09. None means no
		/// buttons.
		/// </summary>
		None	= 0x00000000,
		Ok		= 0x00000001,
		OK		= Ok,
		OKButton	= Ok,
		Yes		= 0x00000002,
		No		= 0x00000004,
		Cancel	= 0x00000008,
		Retry	= 0x00000010,
		Close	= 0x00000020,
		YesNo	= Yes | No,
	}
}
