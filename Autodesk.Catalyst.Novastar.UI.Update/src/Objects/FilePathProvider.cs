using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Update.Objects
{
    /// <summary>
    /// FilePathProvider
    /// </summary>
    internal class FilePathProvider
    {
        /// <summary>
        /// Update type
        /// </summary>
        private UpdatePathType mPathType;
        /// <summary>
        /// component definition information
        /// </summary>
        private ComponentDefinitionInformation mCompDefInfo;
        /// <summary>
        /// model space information
        /// </summary>
        private ModelSpaceInformation mModelSpaceInfo;
        /// <summary>
        /// Component definition
        /// </summary>
        private ComponentDefinition mCompDef;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compdef">component definition</param>
        public FilePathProvider(ComponentDefinition compdef)
        {
            // A non-empty vault path takes priority; the local path type is chosen only when the
            // vault path is null or empty.
            if (!string.IsNullOrEmpty(compdef.VaultFilePath))
            {
                //Vault Path
                mPathType = UpdatePathType.PathOfVault;
            }
            else
            {
                mPathType = UpdatePathType.PathOfLocalFile;
            }

            mCompDef = compdef;

            // ProviderInformation is cast both ways; either field, or both, may be null, and
            // FilePath then falls back to an empty string.
            mCompDefInfo = compdef.ProviderInformation as ComponentDefinitionInformation;
            mModelSpaceInfo = compdef.ProviderInformation as ModelSpaceInformation;
        }

        /// <summary>
        /// Check the file path whether valid.
        /// </summary>
        public bool HasFilePath
        {
            get
            {
                return !string.IsNullOrEmpty(this.FilePath);
            }
        }

        /// <summary>
        /// Gets the file path type.
        /// </summary>
        public UpdatePathType FilePathType
        {
            get
            {
                return mPathType;
            }
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        public string FilePath
        {
            get
            {
                // The vault path wins over any local file name, so a local name stays unused while
                // the type is PathOfVault.
                if (mPathType == UpdatePathType.PathOfVault)
                {
                    return mCompDef.VaultFilePath;
                }
                // The component definition's file name is tried before the model space one when
                // both casts succeed.
                if (null != mCompDefInfo)
                {
                    return mCompDefInfo.FullFileName;
                }
                if(null!=mModelSpaceInfo)
                {
                    return mModelSpaceInfo.FullFileName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Only sets the file's vault path. 
        /// </summary>
        public string FileVaultPath
        {
            set
            {
                // Only the vault path is replaced here; the local file names in the provider
                // information stay as they are.
                mPathType = UpdatePathType.PathOfVault;
                mCompDef.VaultFilePath = value;
            }
        }

        /// <summary>
        /// Sets the local path and clear the vault path.
        /// </summary>
        public string FileLocalPath
        {
            set
            {
                // The vault path is cleared so that a later FilePathProvider built from the same
                // definition also picks the local type.
                mPathType = UpdatePathType.PathOfLocalFile;
                mCompDef.VaultFilePath = string.Empty;

                // Both provider records are updated when both exist, so either lookup in FilePath
                // sees the new name.
                if (null != mCompDefInfo)
                {
                    mCompDefInfo.FullFileName = value;
                }
                if(null!=mModelSpaceInfo)
                {
                    mModelSpaceInfo.FullFileName=value;
                }
            }
        }
    }
}
