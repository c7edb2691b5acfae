namespace Autodesk.Catalyst.Novastar.UI.Update.Objects
{
    /// <summary>
    /// Update type
    /// </summary>
    public enum UpdatePathType
    {
        /// <summary>
        /// Local file path
        /// </summary>
        PathOfLocalFile,
        /// <summary>
        /// in the vault file path
        /// </summary>
        PathOfVault,
        LOCALPATH = PathOfLocalFile
    }
}
