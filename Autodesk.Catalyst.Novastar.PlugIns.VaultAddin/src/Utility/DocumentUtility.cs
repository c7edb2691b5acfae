using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using PlugInCore = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility
{
    /// <summary>
    /// Moves vault files to and from their local copies in the working folders and opens and
    /// closes them as documents of the program.
    /// </summary>
    public static class DocumentUtility
    {
        /// <summary>
        /// Writes the file's contents from the vault to the local path, keeping a read-only copy
        /// read-only; a local copy that can't be written is left as it was and
        /// downloadedSuccessfully is cleared.
        /// </summary>
        public static void DownloadFile(VaultFile file, string localPath, ref bool downloadedSuccessfully)
        {
            byte[] contents;
            PlugInCore.VaultSrvMgrInstance.DownloadFile(file.Id, true, out contents);
            try
            {
                VaultUtility.EnsurePath(new DirectoryInfo(Path.GetDirectoryName(localPath)));
                bool readOnly = File.Exists(localPath) && new FileInfo(localPath).IsReadOnly;
                RemoveFileReadonly(localPath);
                File.WriteAllBytes(localPath, contents);
                if (readOnly)
                    SetFileReadonly(localPath);
            }
            catch (IOException)
            {
                downloadedSuccessfully = false;
            }
            catch (UnauthorizedAccessException)
            {
                downloadedSuccessfully = false;
            }
        }

        /// <summary>
        /// Downloads the file in parts of the manager's part size (for files above the largest
        /// message) into the folder under the name given; a document open on that file lets go of
        /// it first (its caller closes the document and opens the new copy).
        /// </summary>
        public static void DownloadFileInParts(long fileId, DirectoryInfo folder, string fileName)
        {
            VaultUtility.EnsurePath(folder);
            string localPath = Path.Combine(folder.FullName, fileName);
            foreach (Document document in Application.ApplicationInstance.Documents)
                if (document != null && string.Compare(document.Storage.Filename, localPath, true) == 0)
                    document.Storage.Detach();
            RemoveFileReadonly(localPath);
            long partSize = PlugInCore.VaultSrvMgrInstance.PartSizeInBytes;
            using (FileStream stream = new FileStream(localPath, FileMode.Create, FileAccess.Write))
            {
                for (long first = 0; ; first += partSize)
                {
                    byte[] part = PlugInCore.VaultSrvMgrInstance.DownloadFilePart(fileId, first, first + partSize - 1, true);
                    stream.Write(part, 0, part.Length);
                    if (part.Length < partSize)
                        break;
                }
            }
        }

        /// <summary>
        /// Downloads the latest version of the file and of the files it is associated with into
        /// their working folders; a local copy that is writable (it may hold changes) is only
        /// overwritten when the user agrees.
        /// </summary>
        public static void DownloadLatestAssociatedFiles(VaultFile vaultFile)
        {
            VaultFolder folder = VaultUtility.GetVaultFolderByFile(vaultFile);
            List<VaultFilePath> paths = new List<VaultFilePath>();
            if (folder != null)
                paths.Add(new VaultFilePath(vaultFile, VaultUtility.CombineVirtualPath(folder.FullName, vaultFile.Name)));
            paths.AddRange(PlugInCore.VaultSrvMgrInstance.GetLatestAssociatedFilePathsByMasterId(vaultFile.MasterId));

            WritableFilePromptResult toAll = WritableFilePromptResult.None;
            foreach (VaultFilePath path in paths)
            {
                int last = path.Path.LastIndexOf('/');
                VaultFolder parent = PlugInCore.VaultSrvMgrInstance.GetFolderByPath(path.Path.Substring(0, last));
                string localPath = Path.Combine(VaultUtility.GetWorkingFolderByVirtualPath(parent).FullName, path.Path.Substring(last + 1));
                FileInfo info = new FileInfo(localPath);
                if (info.Exists && !info.IsReadOnly && !VaultUtility.FileIsCheckedOutByMeOnCurrentMachine(path.File))
                {
                    if (toAll == WritableFilePromptResult.NoToAll)
                        continue;
                    if (toAll != WritableFilePromptResult.YesToAll)
                    {
                        WritableFilePromptForDownload prompt = new WritableFilePromptForDownload(localPath);
                        DialogResult answer = prompt.ShowDialog();
                        toAll = prompt.Result;
                        if (toAll == WritableFilePromptResult.NoToAll || (toAll != WritableFilePromptResult.YesToAll && answer != DialogResult.Yes))
                            continue;
                    }
                }
                bool downloaded = true;
                DownloadFile(path.File, localPath, ref downloaded);
                if (downloaded && !path.File.CheckedOut)
                    SetFileReadonly(localPath);
            }
        }

        /// <summary>
        /// Checks the file out to this machine; with ReplaceLocalWithLatestVersion the local copy
        /// (and its document, when open) is replaced by the latest version. The local copy is left
        /// writable.
        /// </summary>
        public static void CheckOutFile(Application application, VaultCheckOutOptions options)
        {
            byte[] contents;
            VaultFile file = PlugInCore.VaultSrvMgrInstance.CheckoutFile(options.VaultFolder.Id, options.VaultFile.Id,
                Environment.MachineName, options.LocalFilename, options.Comments, options.ReplaceLocalWithLatestVersion, true, out contents);
            if (options.ReplaceLocalWithLatestVersion && contents != null)
            {
                bool wasOpen = CloseOpenedDocument(application, options.LocalFilename);
                DeleteLocalFile(options.LocalFilename);
                SaveFile(options.LocalFilename, contents);
                if (wasOpen)
                    OpenDocument(application, options.LocalFilename);
            }
            options.VaultFile = file;
            RemoveFileReadonly(options.LocalFilename);
        }

        /// <summary>
        /// Opens the local file as the program's file open does, through the translator of its
        /// extension.
        /// </summary>
        public static void OpenDocument(Application application, string localPath)
        {
            Translator translator = application.Translators.GetTranslatorForFilename(localPath);
            TranslatorOpenOptions options = translator.CreateOpenOptions();
            options.FileName = localPath;
            translator.Open(options);
        }

        /// <summary>
        /// Closes the document of the local file if it is open; tells whether it was.
        /// </summary>
        public static bool CloseOpenedDocument(Application application, string localPath)
        {
            foreach (Document document in application.Documents)
            {
                if (document != null && string.Compare(document.Storage.Filename, localPath, true) == 0)
                {
                    // As the program's file close does: its window is destroyed with it.
                    if (document.DefaultWindow != null)
                        application.MDIParent.DestroyMDIChild(document.DefaultWindow);
                    else
                        document.Close();
                    return true;
                }
            }
            return false;
        }

        public static void DeleteLocalFile(string localPath)
        {
            if (!File.Exists(localPath))
                return;
            RemoveFileReadonly(localPath);
            File.Delete(localPath);
        }

        public static void SaveFile(string localPath, byte[] contents)
        {
            File.WriteAllBytes(localPath, contents);
        }

        public static void SetFileReadonly(string localPath)
        {
            if (File.Exists(localPath))
                File.SetAttributes(localPath, File.GetAttributes(localPath) | FileAttributes.ReadOnly);
        }

        public static void RemoveFileReadonly(string localPath)
        {
            if (File.Exists(localPath))
                File.SetAttributes(localPath, File.GetAttributes(localPath) & ~FileAttributes.ReadOnly);
        }
    }
}
