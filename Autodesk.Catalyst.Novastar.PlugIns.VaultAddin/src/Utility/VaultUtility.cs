using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;

using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Settings;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using PlugInCore = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.PlugIn;
using VaultSrvBase = Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase;
using Interfaces = Autodesk.Catalyst.Components.Interfaces;
using Model = Autodesk.Catalyst.Components.Model;
using FusionDWG = Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using AppFwk = Autodesk.Catalyst.Components.Framework;
using UIControls = Autodesk.Catalyst.UI.Controls;


namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility
{
    /// <summary>
    /// Represents the utility for Data Management.
    /// </summary>
    public class VaultUtility
    {
        /// <summary>
        /// The character use for vault root.
        /// </summary>
        public static readonly string VaultRoot = "$";

        /// <summary>
        /// Default folder for vault working folder. 
        /// Note: All working folders are created under the default folder.
        /// </summary>
        /// <value>
        /// Returns a DirectoryInfo of default working folder.
        /// </value>
        public static DirectoryInfo DefaultWorkingFolder
        {
            get
            {
                string defaultFolder = System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.Personal);
                // The folder is named "Vault" and sits under the user's Personal (Documents)
                // folder, and it is created on every read, so the getter never returns a directory
                // that is missing on disk.
                defaultFolder = Path.Combine(defaultFolder, "Vault");
                DirectoryInfo di = new DirectoryInfo(defaultFolder);
                EnsurePath(di);
                return di;
            }
        }

        /// <summary>
        /// Utility function to ensure path existence.
        /// </summary>
        /// <param name="directory">The path to create.</param>
        public static void EnsurePath(DirectoryInfo directory)
        {
            if (directory == null) return;
            if (!directory.Exists)
            {
                DirectoryInfo parent = directory.Parent;
                // The recursion stops below the drive root, so the root itself is never created. A
                // path with no parent (Parent is null) reaches this line only if the directory
                // does not exist, and it would then fail with a null reference.
                if (!parent.Equals(directory.Root))
                {
                    EnsurePath(parent);
                }
                // Parents are created before the child, so Create runs from the outermost missing
                // folder inwards.
                directory.Create();
            }

        }

        /// <summary>
        /// Utility function to create all the Virtual Vault root folder defined 
        /// by the virtualPath
        /// </summary>
        /// <param name="virtualPath">Virtual full path</param>
        /// <returns>
        /// Return the VaultFolder in virtual vault defined by the virtualPath
        /// </returns>
        public static VaultSrvBase::Objects.VaultFolder EnsureVirtualFolder(string virtualPath)
        {
            if (virtualPath == null)
                return null;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            VaultSrvBase::Objects.VaultFolder vaultFolder = null;
            try
            {
                vaultFolder = PlugInCore.VaultSrvMgrInstance.GetFolderByPath(virtualPath);
            }
            catch (Exception)
            {
                // A failed lookup is taken to mean the folder does not exist. The path is split at
                // its last '/', the parent is ensured first, and the leaf is then added. For
                // example, "$/A/B" splits into parent "$/A" and name "B".
                int lastIndex = virtualPath.LastIndexOf('/');
                // When the path holds no '/', LastIndexOf returns -1 and Substring throws here;
                // that exception is not caught inside this handler.
                string parentPath = virtualPath.Substring(0, lastIndex);
                string folderName = virtualPath.Substring(lastIndex + 1);
                VaultSrvBase::Objects.VaultFolder parentFolder = EnsureVirtualFolder(parentPath);
                if (parentFolder != null)
                {
                    // The folder is added only when the parent could be resolved or created;
                    // otherwise null is returned.
                    vaultFolder = PlugInCore.VaultSrvMgrInstance.AddFolder(folderName, parentFolder.Id);
                }
            }
            return vaultFolder;
        }

        /// <summary>
        /// Search for the vault folder which contains the VaultFile
        /// </summary>
        /// <param name="vaultFile">The file whose parent folder is searched for</param>
        /// <returns>Vault folder which contains vaultFile</returns>
        public static VaultSrvBase::Objects.VaultFolder GetVaultFolderByFile(VaultSrvBase::Objects.VaultFile vaultFile)
        {
            if (vaultFile == null)
                return null;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            // A file may live in several folders; only the first one returned is used.
            List<VaultSrvBase::Objects.VaultFolder> folderList = 
                PlugInCore.VaultSrvMgrInstance.GetFoldersByFileMasterId(vaultFile.MasterId);

            if (folderList == null || folderList.Count < 1)
                return null;

            return folderList[0];
        }

        /// <summary>
        /// Compine local physical path with vault virtual path
        /// </summary>
        /// <param name="path1">First path</param>
        /// <param name="path2">Second path</param>
        /// <returns>
        /// Return the new path after concatenating the two paths supplied
        /// </returns>
        public static string CombineVirtualPath(string path1, string path2)
        {
            // Vault paths always use '/', whatever the local separator. For example, "$/Designs"
            // and "Part.ipt" give "$/Designs/Part.ipt".
            return path1 + '/' + path2;
        }

        /// <summary>
        /// Get or create the local work folder corresponding to the vault folder 
        /// given by virtualPath
        /// </summary>
        /// <param name="virtualPath">Vault folder</param>
        /// <returns>
        /// A DirectoryInfo corresponding to the Vault folder given by virtualPath
        /// </returns>
        public static DirectoryInfo GetWorkingFolderByVirtualPath(VaultSrvBase::Objects.VaultFolder virtualPath)
        {
            if (virtualPath == null)
                return null;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            if (!PlugInCore.VaultSrvMgrInstance.IsSignedIn())
                return null;

            VaultSrvBase::Objects.VaultLoginInfo vaultInfo = PlugInCore.VaultSrvMgrInstance.LoginInfo;

            // Find the working folder mapping first.
            WorkingFolderSettings s = WorkingFolderSettings.GetWorkingFolderSettings(
                        vaultInfo.Server, vaultInfo.Vault);
            DirectoryInfo localFolder = null;
            bool isVisited = false;
            if (s != null)
            {
                WorkingFolderList folderMap = s.ReadWorkingFolderList();
                foreach (WorkingFolderEntry entry in folderMap)
                {
                    // Matching ignores case. The loop does not break, so when several entries
                    // match, the last one wins.
                    if (string.Compare(entry.VirtualPath, virtualPath.FullName, true) == 0)
                    {
                        isVisited = true;
                        localFolder = new DirectoryInfo(entry.PhysicalPath);
                    }
                }
            }

            // We didn't find the mapping, make a guess and imagine it.
            if (!isVisited)
            {
                // A negative parent id marks the vault root, which maps to the default working
                // folder.
                if (virtualPath.ParId < 0)
                    localFolder = DefaultWorkingFolder;
                else
                {
                    VaultSrvBase::Objects.VaultFolder parentVaultFolder = PlugInCore.VaultSrvMgrInstance.GetFolderById(virtualPath.ParId);
                    // An unmapped folder is placed, by recursion, under its parent's working
                    // folder using its own vault name. For example, an unmapped "$/A/B" becomes
                    // <working folder of $/A>\B.
                    DirectoryInfo folder = GetWorkingFolderByVirtualPath(parentVaultFolder);
                    if (folder != null)
                    {
                        EnsurePath(folder);
                        localFolder = folder.CreateSubdirectory(virtualPath.Name);
                    }
                }
            }

            // When no mapping or guess was found, localFolder is null and EnsurePath ignores it,
            // so null is returned.
            EnsurePath(localFolder);
            return localFolder;
        }

        /// <summary>
        /// Find the corresponding vault folder to the work folder localFolder
        /// </summary>
        /// <param name="localFolder">Work folder in local disk</param>
        /// <returns>
        /// Return the Vault Folder in string format which maps the workingFolder
        /// </returns>
        public static string GetVirtualPathByLocalFolder(DirectoryInfo localFolder)
        {
            if (localFolder == null)
                return null;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            if (!PlugInCore.VaultSrvMgrInstance.IsSignedIn())
                return null;

            VaultSrvBase::Objects.VaultLoginInfo vaultInfo = PlugInCore.VaultSrvMgrInstance.LoginInfo;

            // Find the working folder mapping first.
            WorkingFolderSettings s = WorkingFolderSettings.GetWorkingFolderSettings(
                        vaultInfo.Server, vaultInfo.Vault);
            if (s == null)
                return null;

            string vaultFolder = null;
            bool isVisited = false;
            WorkingFolderList folderMap = s.ReadWorkingFolderList();
            foreach (WorkingFolderEntry entry in folderMap)
            {
                // This is the inverse of GetWorkingFolderByVirtualPath. Here the first
                // case-insensitive match wins.
                if (string.Compare(entry.PhysicalPath, localFolder.FullName, true) == 0)
                {
                    vaultFolder = entry.VirtualPath;
                    isVisited = true;
                    break;
                }
            }

            // We didn't find the mapping, make a guess and imagine it.
            if (!isVisited)
            {
                // The method climbs toward the drive root until a mapped ancestor is found. At the
                // root, Parent is null and the recursion returns null, so a folder outside any
                // mapping yields null.
                string path = GetVirtualPathByLocalFolder(localFolder.Parent);
                if (path != null)
                {
                    vaultFolder = CombineVirtualPath(path, localFolder.Name);
                }
            }

            return (vaultFolder);
        }


        /// <summary>
        /// Finds the corresponding vault file for the local file localFilePath
        /// </summary>
        /// <param name="localFilePath">The local file path to search for.</param>
        /// <returns>Returns the corresponding vault file for the local file localFilePath</returns>
        public static string GetVirtualPathByLocalFilePath(string localFilePath)
        {
            string fileInVault = null;
            // Only the containing folder is mapped; the file name is appended unchanged.
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(localFilePath));
            string parentPath = GetVirtualPathByLocalFolder(di);
            if (parentPath != null)
            {
                fileInVault = CombineVirtualPath(parentPath, Path.GetFileName(localFilePath));
            }
            return fileInVault;
        }

        /// <summary>
        /// Finds the corresponding vault file to the local file localFilename
        /// </summary>
        /// <param name="localFilename">The name of the file to compare.</param>
        /// <returns>Returns the corresponding vault file to the local file localFilename</returns>
        public static VaultSrvBase::Objects.VaultFile GetVaultFileByLocalFile(string localFilename)
        {
            if (string.IsNullOrEmpty(localFilename))
                return null;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            if (!PlugInCore.VaultSrvMgrInstance.IsSignedIn())
                return null;

            string fileInVault = GetVirtualPathByLocalFilePath(localFilename);

            if (fileInVault == null)
                return null;

            return GetVaultFileByVirtualPath(fileInVault);
        }

        /// <summary>
        /// Finds the corresponding Vault file for the Virtual file.
        /// </summary>
        /// <param name="virtualFilePath">The file path of the virtual file.</param>
        /// <returns>Returns the corresponding vault file for the virtual file.</returns>
        public static VaultSrvBase::Objects.VaultFile GetVaultFileByVirtualPath(string virtualFilePath)
        {
            if (PlugInCore.VaultSrvMgrInstance == null)
                return null;

            if (!PlugInCore.VaultSrvMgrInstance.IsSignedIn())
                return null;

            string filename = Path.GetFileName(virtualFilePath);
            // The lookup is by file name only, so the candidates can come from any folder. The
            // full virtual path is then compared, ignoring case, to choose the one file.
            List<VaultSrvBase::Objects.VaultFilePath> filePaths =
                PlugInCore.VaultSrvMgrInstance.GetLatestFilePathsByFileName(filename);

            foreach (VaultSrvBase::Objects.VaultFilePath vaultFilePath in filePaths)
            {
                if (vaultFilePath != null)
                {
                    if (string.Compare(virtualFilePath, vaultFilePath.Path, true) == 0)
                    {
                        return vaultFilePath.File;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Find if the file is checked out by current user on the local machine.
        /// </summary>
        /// <param name="fullFileName">File name of the file to be compared.</param>
        /// <returns>Returns true if the specified file is checked out by current user on the local machine else returns false.</returns>
        public static bool FileIsCheckedOutByMeOnCurrentMachine(string fullFileName)
        {
            if (string.IsNullOrEmpty(fullFileName))
                return false;

            VaultSrvBase::Objects.VaultFile vaultFile = GetVaultFileByLocalFile(fullFileName);

            if (vaultFile == null)
                return false;

            // Checkout state is read from the latest version of the file, not from the version
            // that matched the local path.
            VaultSrvBase::Objects.VaultFile latestVaultFile =
                PlugInCore.VaultSrvMgrInstance.GetLatestFileByMasterId(vaultFile.MasterId);

            return FileIsCheckedOutByMeOnCurrentMachine(latestVaultFile);
        }

        /// <summary>
        /// Find if the file is checked out by current user on the current machine.
        /// </summary>
        /// <param name="file">The vault file to be compared.</param>
        /// <returns>Returns true if the specified file is checked out by current user on the local machine else returns false.</returns>
        public static bool FileIsCheckedOutByMeOnCurrentMachine(VaultSrvBase::Objects.VaultFile file)
        {
            if (file == null)
                return false;

            if (file.CheckedOut)
            {
                // The user is compared through CreateUserName, and the machine name must also
                // match, so a checkout by the same user elsewhere returns false.
                if (string.Compare(file.CreateUserName, PlugInCore.VaultSrvMgrInstance.LoginInfo.UserName, true) == 0 &&
                    string.Compare(file.CkOutMach, System.Environment.MachineName, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the file status of a local file in Vault client
        /// </summary>
        /// <param name="fullFileName">File name of the file to be searched</param>
        /// <returns>
        /// FileStatusInVault.NotInVault: if file not in Vault; 
        /// FileStatusInVault.UpToDate: if file is latest version;
        /// FileStatusInVault.OutOfDate: if file is previous version.
        /// </returns>
        public static FileStatusInVault GetFileStatusInVault(string fullFileName)
        {
            VaultSrvBase::Objects.VaultFile vaultFile = GetVaultFileByLocalFile(fullFileName);

            if (vaultFile == null)
                return FileStatusInVault.NotInVault;

            VaultSrvBase::Objects.VaultFile latestVaultFile =
                PlugInCore.VaultSrvMgrInstance.GetLatestFileByMasterId(vaultFile.MasterId);

            // Up to date means the CRC32 of the local content equals the checksum of the latest
            // version. Any mismatch, including local edits, counts as out of date.
            if (latestVaultFile.Cksum == VaultChecksum.CalcCRC32(fullFileName))
            {
                return FileStatusInVault.UpToDate;
            }
            else
            {
                return FileStatusInVault.OutOfDate;
            }
        }

        /// <summary>
        /// Update changes to Vault for a document in Fusion.
        /// </summary>
        /// <param name="activeDoc">The document to be updated in VAult</param>
        /// <param name="oldfileName">Local file path of the file with the original filename</param>
        /// <param name="newfileName">Local file path of the file with an updated filename</param>
        public static void UpdateVaultComponent(Document activeDoc, string oldfileName, out string newfileName)
        {
            newfileName = string.Empty;
            if (activeDoc == null)
                return;

            try
            {
                if (PlugInCore.VaultSrvMgrInstance == null)
                    return;

                if (!PlugInCore.VaultSrvMgrInstance.IsSignedIn())
                    return;

                Model::Objects.ComponentDefinition vaultcompDef;
                Providers.Inventor.ComponentDefinitionInformation vaultcompInfo;
                FusionDWG.ModelSpaceInformation modelspaceInfo;

                GetVaultComponentDefinition(activeDoc, oldfileName, out vaultcompDef, out vaultcompInfo, out modelspaceInfo);

                if (vaultcompDef == null)
                    return;

                if ((vaultcompInfo == null) && (modelspaceInfo == null))
                    return;

                string vaultfilePath = vaultcompDef.VaultFilePath;
                if (string.IsNullOrEmpty(vaultfilePath))
                    return;

                // The vault file path is split at its last '/' into a folder path and a file name.
                // For example, "$/A/p.ipt" gives "$/A" and "p.ipt".
                int lastIndex = vaultfilePath.LastIndexOf('/');
                string vaultfolderPath = vaultfilePath.Remove(lastIndex);
                string vaultfilename = vaultfilePath.Substring(lastIndex + 1);

                VaultSrvBase::Objects.VaultFolder vaultFolder = PlugInCore.VaultSrvMgrInstance.GetFolderByPath(vaultfolderPath);
                if (vaultFolder == null)
                    return;

                // This relinks the component to its working-folder path before the new name is
                // read back below.
                UpdateVaultComponentInfo(vaultFolder, vaultfilename, vaultcompInfo, modelspaceInfo);

                if (vaultcompInfo != null)
                {
                    newfileName = vaultcompInfo.FullFileName;
                }
                // When both kinds of info are present, the model space path takes precedence.
                if (modelspaceInfo != null)
                {
                    newfileName = modelspaceInfo.FullFileName;
                }

                bool checkfileStatus = true;
                FileInfo fileinfo = new FileInfo(newfileName);
                if (fileinfo.Exists)
                {
                    FileStatusInVault fileStatusInVault = GetFileStatusInVault(newfileName);

                    if (fileStatusInVault == FileStatusInVault.UpToDate)
                    {
                        checkfileStatus = false;
                    }
                }

                // The download happens only when the relinked local file is missing, out of date,
                // or not found in the vault.
                if (checkfileStatus == false)
                {
                    // local file is already up to date. No need to download
                    return;
                }

                VaultSrvBase::Objects.VaultFile vaultFile = GetVaultFileByVirtualPath(vaultfilePath);
                if (vaultFile == null)
                {
                    return;
                }

                // Download associated files now
                DocumentUtility.DownloadLatestAssociatedFiles(vaultFile);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pops up a dialog box displaying warning message for no permission.
        /// </summary>
        public static void PopNoPermissionError()
        {
            ErrorMessageDialog dlg = new ErrorMessageDialog(
                Properties.Resources.VaultWarningDialogTitle,
                Properties.Resources.NoAdequatePermission);
            dlg.ShowDialog(PlugInCore.Application);
        }

        /// <summary>
        /// Get selected file for Vault operation CheckNewPath
        /// 
        /// Pop up the file selection dialog box, it will show the files
        /// of original extension in the same vault folder as the 
        /// document being fiiled in
        /// </summary>
        /// <param name="originalvaultpath">Vault path of the original file</param>
        /// <param name="originalfileextension">File extension of the original file</param>
        /// <param name="selectedFolder">Folder user selected</param>
        /// <param name="selectedFile">File user selected</param>
        /// <returns>Returns true if both the folder and filename are selected else returns false.</returns>
        public static bool GetSelectedFileForSetUpdatePath(
            Catalyst.Components.Framework.Objects.Application application,
            string originalvaultpath, 
            string originalfileextension,
            out string selectedFolder,
            out string selectedFile)
        {
            selectedFile = string.Empty;
            selectedFolder = string.Empty;

            if (PlugInCore.VaultSrvMgrInstance == null)
                return false;

            // Choosing an update path requires CheckIn permission. Without it, the user is warned
            // and nothing is selected.
            if (!PlugInCore.VaultSrvMgrInstance.IsActionPermitted(VaultSrvBase::Objects.VaultPermissions.PermissionCheckinFiles))
            {
                PopNoPermissionError();
                return false;
            }

            VaultFileBrowserManager mgr = VaultFileBrowserManager.GetInstance(application);
            if (mgr == null)
                return false;

            VaultFileBrowser vaultFileBrowser = mgr.GetVaultFileBrowser(DialogUsage.ForSetUpdatePath);
            if (vaultFileBrowser == null)
                return false;

            // Tell the component original vault information
            vaultFileBrowser.SelectedVaultPath = originalvaultpath;
            vaultFileBrowser.CurrentFileFilterExtension = originalfileextension;

            if (vaultFileBrowser.ShowDialog() == DialogResult.OK)
            {
                selectedFolder = vaultFileBrowser.SelectedFolder.FullName;
                selectedFile = vaultFileBrowser.SelectedFile.Name;
                return true;
            }

            // Defaults to false, no file selected, dialog box has been canceled
            return false;
        }

        /// <summary>
        /// Check if the user is signed in to Autodesk Vault client
        /// </summary>
        /// <returns>Returns true if signed in else returns false.</returns>
        public static bool IsSignedIn()
        {
            if (PlugInCore.VaultSrvMgrInstance == null)
                return false;

            return PlugInCore.VaultSrvMgrInstance.IsSignedIn();
        }

        /// <summary>
        /// Get the component which corresponds to the vault file vaultfileName 
        /// referenced by activeDoc
        /// </summary>
        /// <param name="activeDoc">Document in which the vault file is referenced.</param>
        /// <param name="vaultfileName">Name of the vault file to be searched.</param>
        /// <param name="vaultcompDef">Mathcing Component when found.</param>
        /// <param name="vaultcompInfo">Matching Component Information when found.</param>
        /// <param name="modelspaceInfo">Matching ModelSpace Information when found.</param>
        private static void GetVaultComponentDefinition(
            Document activeDoc,
            string vaultfileName,
            out Model::Objects.ComponentDefinition vaultcompDef,
            out Providers.Inventor.ComponentDefinitionInformation vaultcompInfo,
            out FusionDWG.ModelSpaceInformation modelspaceInfo)
        {
            vaultcompDef = null;
            vaultcompInfo = null;
            modelspaceInfo = null;

            if (activeDoc == null)
                return;

            Model::Objects.ModelDocument doc = activeDoc as Model::Objects.ModelDocument;
            if (doc == null)
                return;

            Model::Objects.ModelSheet3D activeSheet = doc.ActiveModelSheet as Model::Objects.ModelSheet3D;
            if (activeSheet == null)
                return;

            Model::Objects.ModelBlock model = activeSheet.Model;
            if (model == null)
                return;

            Model::Objects.ComponentDefinition compDef = model.ComponentDefinition;
            if (compDef == null)
                return;

            Model::Objects.ComponentInstances instances = compDef.ReferencedComponentInstances;
            if (instances == null)
                return;

            if (instances.Count <= 0)
                return;

            foreach (Model::Objects.ComponentInstance inst in instances)
            {
                if (inst != null)
                {
                    // Test if current component is what we're searching for
                    Model::Objects.ComponentDefinition child = inst.Child;
                    if (child != null)
                    {
                        Providers.Inventor.ComponentDefinitionInformation info = child.ProviderInformation
                                as Providers.Inventor.ComponentDefinitionInformation;
                        if (info != null)
                        {
                            // The comparison is exact and case-sensitive on the full local path.
                            // The first Inventor match stops the loop.
                            if (info.FullFileName.Equals(vaultfileName))
                            {
                                vaultcompDef = child;
                                vaultcompInfo = info;
                                break;
                            }
                        }
                        else
                        {
                            FusionDWG.ModelSpaceInformation mspaceInfo = child.ProviderInformation
                                    as FusionDWG.ModelSpaceInformation;
                            if (mspaceInfo != null)
                            {
                                if (mspaceInfo.FullFileName.Equals(vaultfileName))
                                {
                                    // A model space match does not break the loop, so the last
                                    // matching model space entry wins, unless a later Inventor
                                    // match ends the search first.
                                    vaultcompDef = child;
                                    modelspaceInfo = mspaceInfo;                                   
                                }
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the reference component info path after the vault fiile is updated with a new file
        /// </summary>
        /// <param name="vaultFolder">Vault folder to store the vault file</param>
        /// <param name="vaultfilename">Name of the Vault file.</param>
        /// <param name="compInfo">Component which has been updated.</param>
        /// <param name="modelspaceInfo">ModelSpace which has been updated.</param>
        private static void UpdateVaultComponentInfo(
            VaultSrvBase::Objects.VaultFolder vaultFolder,
            string vaultfilename,
            Providers.Inventor.ComponentDefinitionInformation compInfo,
            FusionDWG.ModelSpaceInformation modelspaceInfo)
        {
            // This throws when no working folder can be resolved, because the result is null; the
            // caller catches it.
            string localFolder = GetWorkingFolderByVirtualPath(vaultFolder).FullName;
            string fileName = null;
            if (compInfo != null)
            {
                fileName = compInfo.FullFileName;
            }
            if (modelspaceInfo != null)
            {
                fileName = modelspaceInfo.FullFileName;
            }

            // Get the filename in local disk
            string localfilename = Path.GetFileName(fileName);

            // Replace with the newly spcified filename if it is different from the one in local vault working folder.
            // Give the user a chance to change the filename without having to make a downstream change in Autodesk Vault
            if (string.Compare(localfilename, vaultfilename, true) != 0)
            {
                // The vault name always replaces the local name when they differ, ignoring case,
                // so the relinked file takes the vault file's name.
                localfilename = vaultfilename;
            }

            // Set the new path for the re-linked references                
            string localFilePathName = Path.Combine(localFolder, localfilename);

            if (compInfo != null)
            {
                compInfo.FullFileName = localFilePathName;
            }
            if (modelspaceInfo != null)
            {
                modelspaceInfo.FullFileName = localFilePathName;
            }
        }
    }
}
