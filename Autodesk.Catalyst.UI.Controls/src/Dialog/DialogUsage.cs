namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// What a file browser dialog is opened for.
    /// </summary>
    public enum DialogUsage
    {
        Unknown,
        ForOpen,
        ForInsert,
        ForFolderSelect,
        ForSetUpdatePath
    }
}
