using VaultSrvBase = Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase;
using Interfaces = Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects
{
    /// <summary>
    /// This class is used for check out data in virtual vault.
    /// </summary>
    public class VaultCheckOutOptions : VaultOptions
    {
        private bool mReplaceLocalWithLatestVersion;
        private VaultSrvBase::Objects.VaultFolder mVaultFolder;

        /// <summary>
        /// Initializes a new instance of the VaultCheckOutOptions class.
        /// </summary>
        /// <param name="localFilename">Full filename of the file to be checked out.</param>
        /// <param name="vaultFolder">The Vault Folder to which the file to be checked out belongs.</param>
        /// <param name="vaultFile">The File object to represent the file to be checked out.</param>
        public VaultCheckOutOptions(
            string localFilename,
            VaultSrvBase::Objects.VaultFolder vaultFolder,
            VaultSrvBase::Objects.VaultFile vaultFile) :
            base(localFilename, vaultFile, vaultFolder.FullName)
        {
            // The folder object is kept alongside its path string, which is passed to the base
            // class.
            this.mVaultFolder = vaultFolder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to replace local file with latest version before checkout or not.
        /// </summary>
        /// <value>
        /// The default value is false.
        /// </value>
        public bool ReplaceLocalWithLatestVersion
        {
            get
            {
                return mReplaceLocalWithLatestVersion;
            }
            set
            {
                mReplaceLocalWithLatestVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets VaultFolder for the file to be checked out.
        /// </summary>
        public VaultSrvBase::Objects.VaultFolder VaultFolder
        {
            get
            {
                return mVaultFolder;
            }
            set
            {
                mVaultFolder = value;
            }
        }
    }
}
