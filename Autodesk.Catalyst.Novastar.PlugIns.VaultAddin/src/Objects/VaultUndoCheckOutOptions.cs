using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects
{
    /// <summary>
    /// What the undo check-out dialog asks: whether the working copy is replaced by the vault's
    /// latest version.
    /// </summary>
    public class VaultUndoCheckOutOptions : VaultOptions
    {
        public VaultUndoCheckOutOptions(string localFilename, VaultFile vaultFile, VaultFolder vaultFolder)
            : base(localFilename, vaultFile, vaultFolder == null ? string.Empty : vaultFolder.FullName)
        {
            VaultFolder = vaultFolder;
        }

        public VaultFolder VaultFolder { get; set; }

        public bool ReplaceWorkingCopy { get; set; }
    }
}
