/*
 * Pairs a storage file with the folder that contains it. Both references are fixed at construction
 * and exposed only through read-only properties.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.LandeLia.UI
{
    class ProgressReport
    {
        Autodesk.Catalyst.Components.Framework.Objects.StorageFile mStorageFile;
        Autodesk.Catalyst.Components.Framework.Objects.StorageFolder mParentFolder;

        /// <summary>
        /// Internal, so only this assembly can create one. Neither argument is checked, so a null
        /// is stored and later returned unchanged.
        /// </summary>
        internal ProgressReport(Autodesk.Catalyst.Components.Framework.Objects.StorageFile storageFile, Autodesk.Catalyst.Components.Framework.Objects.StorageFolder parentFolder)
        {
            mStorageFile = storageFile;
            mParentFolder = parentFolder;
        }

        public Autodesk.Catalyst.Components.Framework.Objects.StorageFile StorageFile
        {
            get { return mStorageFile; }
        }

        public Autodesk.Catalyst.Components.Framework.Objects.StorageFolder ParentFolder
        {
            get { return mParentFolder; }
        }
    }
}
