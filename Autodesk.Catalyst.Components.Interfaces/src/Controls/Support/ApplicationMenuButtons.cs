namespace Autodesk.Catalyst.Components.Interfaces.Controls.Support
{
	/// <summary>
	/// This enumeration is a convenience enumeration to give us some values to use to refer to the buttons on the right side of the ApplicationMenu and allow for
	/// convenient mapping to values in the framework layer.
	/// </summary>
	public enum ApplicationMenuButtons
    {
        /// <summary>
        /// Sequential, not flags: OptionsButton 0x03 is not RecentDocumentsButton |
        /// OpenDocumentsButton. No member has the value 0.
        /// </summary>
        RecentDocumentsButton	= 0x01,
        OpenDocumentsButton		= 0x02,
        OptionsButton			= 0x03,
        ExitButton				= 0x04
    }
}
