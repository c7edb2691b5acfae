namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// This enumeration represents the possible return values from a task dialog.
	/// </summary>
	public enum TaskDialogResult
	{
		/// <summary>
		/// A single result, not flags. The values run from 0 to 8 without gaps.
		/// </summary>
		None		= 0,
		Ok			= 1,
		OK			= Ok,
		Cancel		= 2,
		Abort		= 3,
		Retry		= 4,
		Ignore		= 5,
		Yes			= 6,
		No			= 7,
		Close		= 8,
	}
}
