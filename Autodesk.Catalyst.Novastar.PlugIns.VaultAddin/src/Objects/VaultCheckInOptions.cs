/*
 * Holds the settings for checking a local file into a folder, adding the keep-checked-out and
 * delete-local-copy flags and the target folder object to the path data kept by the base options.
 */
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Novastar.Toolkits.Providers;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects
{
    public class VaultCheckInOptions : VaultOptions
    {
        #region Private Members
        private bool mKeepFileCheckedOut;
        private bool mDeleteLocalCopies;
        private VaultFolder mVaultFolder;
        #endregion Private Members

        #region Construction
        /// <summary>
        /// Passes the folder's FullName to the base as its path and keeps the folder object, so a
        /// null folder throws before the base constructor runs.
        /// </summary>
        public VaultCheckInOptions(string localFilePath, VaultFolder vaultFolderPath)
            : base(localFilePath, vaultFolderPath.FullName)
        {
            mVaultFolder = vaultFolderPath;
        }

        /// <summary>
        /// With only a string path, VaultFolder stays null until it is set.
        /// </summary>
        public VaultCheckInOptions(string localFilePath, string virtualPath) : base(localFilePath, virtualPath) { }
        #endregion Construction

        #region Public Properties
        #region Vault related
        /// <summary>
        /// Both flags default to false.
        /// </summary>
        public bool KeepCheckedOut
        {
            get { return mKeepFileCheckedOut; }
            set { mKeepFileCheckedOut = value; }
        }

        public bool CloseFileAndDeleteLocalCopies
        {
            get { return mDeleteLocalCopies; }
            set { mDeleteLocalCopies = value; }
        }

        /// <summary>
        /// The setter only stores the field and does not touch the path given to the base
        /// constructor.
        /// </summary>
        public VaultFolder VaultFolder
        {
            get { return mVaultFolder; }
            set { mVaultFolder = value; }
        }
        #endregion Vault related
        #endregion Public Properties
    }
}
