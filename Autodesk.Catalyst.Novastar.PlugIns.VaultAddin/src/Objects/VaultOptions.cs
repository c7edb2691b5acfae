/*
 * Holds a local file name, an optional Vault file, a Vault folder path exposed as VirtualPath, and
 * comments, with plain get and set access to each.
 */
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects
{
    public class VaultOptions
    {
        private string mLocalFilename;
        private VaultFile mVaultfile;
        private string mVaultFolder;
        private string mComments;

        /// <summary>
        /// Comments starts as an empty string rather than null.
        /// </summary>
        public VaultOptions(string localFilename, VaultFile vaultFile, string vaultFolder)
        {
            mLocalFilename = localFilename;
            mVaultfile = vaultFile;
            mVaultFolder = vaultFolder;
            mComments = string.Empty;
        }

        /// <summary>
        /// Leaves VaultFile null for callers that have only a local name and a folder.
        /// </summary>
        public VaultOptions(string localFilename, string vaultFolder)
            : this(localFilename, null, vaultFolder)
        { }

        public string LocalFilename
        {
            get { return mLocalFilename; }
            set { mLocalFilename = value; }
        }

        public VaultFile VaultFile
        {
            get { return mVaultfile; }
            set { mVaultfile = value; }
        }

        public string VirtualPath
        {
            get { return mVaultFolder; }
            set { mVaultFolder = value; }
        }

        public string Comments
        {
            get { return mComments; }
            set { mComments = value; }
        }

    }
}
