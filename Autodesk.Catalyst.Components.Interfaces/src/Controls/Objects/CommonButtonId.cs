namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// The id of a common button of a task dialog, as its DefaultButton takes it and Show returns
	/// it (the values of TaskDialogResult).
	/// </summary>
	public enum CommonButtonId
	{
		Ok		= TaskDialogResult.Ok,
		Cancel	= TaskDialogResult.Cancel,
		Abort	= TaskDialogResult.Abort,
		Retry	= TaskDialogResult.Retry,
		Ignore	= TaskDialogResult.Ignore,
		Yes		= TaskDialogResult.Yes,
		No		= TaskDialogResult.No,
		Close	= TaskDialogResult.Close,
	}
}
