/*
 * Wraps a Vault 2013 connection, obtained through the framework's login dialog, and exposes folder
 * and file queries plus add, check-in and check-out operations as the shared VaultFolder,
 * VaultFile and VaultFilePath types of the base manager. One instance exists, reached through
 * Instance. SignIn stores the connection and a signed-in flag, and the sign-out methods clear
 * them. Every service method reaches the server through DocService, which stays null until SignIn
 * succeeds, so calls made before that return null or an empty list instead of throwing. Service
 * objects are translated by NewVaultFile, NewVaultFolder and CreateFileAssocParams. Chunked
 * uploads call UploadFilePart first, then AddUploadedFile or CheckinUploadedFile with the returned
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Connectivity.WebServices;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Novastar.Toolkits.VaultSrv2013.Properties;

namespace Autodesk.Catalyst.Novastar.Toolkits.VaultSrv2013.Objects
{
    /// <summary>
    /// The Vault 2013 implementation of the base manager. The constructor is private, so all
    /// callers share the object returned by Instance.
    /// </summary>
    public class VaultSrvMgr : VaultSrvMgrBase
    {
        /// <summary>
        /// Created on the first read of Instance and kept from then on. No code here resets it.
        /// </summary>
        private static VaultSrvMgr mInstance = null;
        /// <summary>
        /// Set after the login dialog returns a connection and cleared by the sign-out methods.
        /// IsSignedIn reports only this flag, not whether mCurrentConn still answers.
        /// </summary>
        private bool mAlreadySignedIn = false;
        /// <summary>
        /// Null before SignIn and after a silent sign-out. While it is null, DocService is null
        /// too, and every service-backed method returns without calling the server.
        /// </summary>
        private Connection mCurrentConn = null;

        /// <summary>
        /// -1 until a sign-in reads the real limit from the knowledge vault service. It is kept
        /// unchanged when that service is unavailable.
        /// </summary>
        private long mMaximumFileSizeInKB = -1;
        public override long MaximumFileSizeInKB
        {
            get { return this.mMaximumFileSizeInKB; }
            set { this.mMaximumFileSizeInKB = value; }
        }

        /// <summary>
        /// Sets the framework's application icon once, when the single instance is built.
        /// </summary>
        private VaultSrvMgr()
        {
            ApplicationConfiguration.ApplicationIcon = Resources.Application32;
        }

        /// <summary>
        /// Builds the instance on the first access and returns that same object on every later
        /// access.
        /// </summary>
        public static VaultSrvMgr Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new VaultSrvMgr();
                }
                return mInstance;
            }

        }

        /// <summary>
        /// Resolved again through the current connection on every read. Callers therefore get null,
        /// not an exception, when there is no connection or no web service manager.
        /// </summary>
        private DocumentService DocService
        {
            get
            {
                if (mCurrentConn == null) return null;

                var wsManager = mCurrentConn.WebServiceManager;
                if (wsManager == null) return null;

                return wsManager.DocumentService;
            }
        }

        /// <summary>
        /// Opens the framework login with anonymous login disabled and the auto-login mode set to
        /// UseVaultsThanCredentials. The main MDI window is brought to the foreground first so the
        /// dialog belongs to it visually.
        /// </summary>
        public override void SignIn()
        {
            var settings = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.LoginSettings();
            settings.AllowAnonymousLogin = false;
            settings.AutoLoginMode = LoginSettings.AutoLoginModeValues.UseVaultsThanCredentials;
            User32.SetForegroundWindow(this.Application.MDIParent.Window.Handle);
            // A null result leaves mAlreadySignedIn and MaximumFileSizeInKB exactly as they were.
            this.mCurrentConn = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.Login(settings);
            if (this.mCurrentConn != null)
            {
                this.mAlreadySignedIn = true;
                // Turns on the web service manager's ReSignIn option for this connection.
                this.mCurrentConn.WebServiceManager.ReSignIn = true;

                // The limit is read only when the knowledge vault service exists; otherwise the
                // previous value stays, which is -1 on a first sign-in.
                var kvService = mCurrentConn.WebServiceManager.KnowledgeVaultService;
                if (kvService != null)
                    this.MaximumFileSizeInKB = kvService.GetMaximumFileSize();
            }
        }

        public override void SignIn(VaultLoginInfo loginInfo)
        {
             //not available for 2013
        }

        public override void ReSignIn()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing unless a sign-in succeeded. Logout returns the connection to keep using. A
        /// non-null result keeps the manager signed in, while null marks it signed out.
        /// </summary>
        public override void SignOut()
        {
            if (!this.mAlreadySignedIn)
                return;

            User32.SetForegroundWindow(this.Application.MDIParent.Window.Handle);
            this.mCurrentConn = Library.Logout(this.mCurrentConn, (LogoutSettings)null, (LoginSettings)null);
            if (this.mCurrentConn != null)
            {
                this.mAlreadySignedIn = true;
            }
            else
            {
                this.mAlreadySignedIn = false;
            }
        }

        public override bool IsSignedIn()
        {
            return this.mAlreadySignedIn;
        }

        /// <summary>
        /// Signs out through the security service without showing any dialog. Any exception from
        /// the server is caught and ignored. The finally block clears both the flag and the
        /// connection in every case, so afterwards IsSignedIn is false and all service calls return
        /// null or empty.
        /// </summary>
        public override void SignOutSilently()
        {
            if (!mAlreadySignedIn || mCurrentConn == null)
                return;

            var wsManager = mCurrentConn.WebServiceManager;
            if (wsManager == null)
                return;

            try
            {
                wsManager.SecurityService.SignOut();
            }
            catch (Exception)
            {
            }
            finally
            {
                mAlreadySignedIn = false;
                mCurrentConn = null;
            }
        }

        public override List<string> GetAllknowledgeVaults()
        {
            var retVal = new List<string>();
            return retVal;
        }

        /// <summary>
        /// Returns null both when there is no connection and when the service reports no root
        /// folder.
        /// </summary>
        public override VaultFolder GetRootFolder()
        {
            var foldersService = DocService;
            if (foldersService == null) return null;

            var folder = foldersService.GetFolderRoot();
            if (folder == null) return null;

            return NewVaultFolder(folder);
        }

        /// <summary>
        /// Returns an empty list, never null, when there is no connection or the service returns no
        /// folders. parentFolder must be non-null once connected, because its Id is read.
        /// </summary>
        public override List<VaultFolder> GetSubFolders(VaultFolder parentFolder)
        {
            var folders = new List<VaultFolder>();
            var foldersService = DocService;
            if (foldersService == null) return folders;

            var subFolders = foldersService.GetFoldersByParentId(parentFolder.Id, false);
            if (subFolders == null) return folders;
            foreach (var folder in subFolders)
            {
                var newfolder = NewVaultFolder(folder);
                folders.Add(newfolder);
            }
            return folders;
        }


        public override VaultFolder GetFolderById(long folderId)
        {
            var foldersService = DocService;
            if (foldersService == null) return null;

            var folder = foldersService.GetFolderById(folderId);
            if (folder == null) return null;

            return NewVaultFolder(folder);
        }


        /// <summary>
        /// Unlike the other list methods, this returns null rather than an empty list when there is
        /// no connection. An empty list means the connection works but the folder holds no files.
        /// </summary>
        public override List<VaultFile> GetLastestFilesByFolderId(long folderId)
        {
            var retVal = new List<VaultFile>();

            var docService = DocService;
            if (docService == null) return null;

            var files = docService.GetLatestFilesByFolderId(folderId, false);
            if (files == null) return retVal;
            foreach (var file in files)
            {
                var newfile = NewVaultFile(file);
                retVal.Add(newfile);
            }
            return retVal;
        }





        /// <summary>
        /// Creates folderName under parentId and wraps the folder the service returns. Returns null
        /// when there is no connection or the service returns nothing.
        /// </summary>
        public override VaultFolder AddFolder(string folderName, long parentId)
        {
            var docService = DocService;
            if (docService == null) return null;

            var folder = docService.AddFolder(folderName, parentId, false);
            if (folder == null) return null;
            return NewVaultFolder(folder);

        }


        public override VaultFile GetFileById(long fileId)
        {
            var docService = DocService;
            if (docService == null) return null;

            var file = docService.GetFileById(fileId);
            if (file == null) return null;

            return NewVaultFile(file);
        }




        /// <summary>
        /// Passes the string the service returns straight back, and puts the raw bytes into
        /// fileContents. With no connection, the result is String.Empty and the contents are null.
        /// Contents are also null when the service supplies no byte array.
        /// </summary>
        public override string DownloadFile(long fileId, bool allowSync, out byte[] fileContents)
        {

            var docService = DocService;
            if (docService != null)
            {
                ByteArray bytes;
                var source = docService.DownloadFile(fileId, allowSync, out bytes);
                fileContents = bytes == null ? null : bytes.Bytes;
                return source;
            }

            fileContents = null;
            return String.Empty;
        }

        /// <summary>
        /// firstByte and lastByte go to the service unchanged. Returns null when there is no
        /// connection; otherwise it returns the Bytes member of the service's result.
        /// </summary>
        public override byte[] DownloadFilePart(long fileId, long firstByte, long lastByte, bool allowSync)
        {
            var docService = DocService;
            if (docService == null) return null;

            var byteArray = docService.DownloadFilePart(fileId, firstByte, lastByte, allowSync);
            return byteArray.Bytes;
        }

        /// <summary>
        /// Wraps every folder the service reports for the file master, in the service's order.
        /// Returns an empty list when there is no connection or no result.
        /// </summary>
        public override List<VaultFolder> GetFoldersByFileMasterId(long fileMasterId)
        {
            var folders = new List<VaultFolder>();
            var foldersService = DocService;
            if (foldersService == null) return folders;

            var folderArray = foldersService.GetFoldersByFileMasterId(fileMasterId);
            if (folderArray == null) return folders;

            foreach (var folder in folderArray)
            {
                var newfolder = NewVaultFolder(folder);
                folders.Add(newfolder);
            }

            return folders;
        }


        /// <summary>
        /// Looks up one name through the batch call: the name is wrapped in a one-element array,
        /// and only the first result entry is read, matching that single input. Each returned path
        /// becomes a VaultFilePath pairing the wrapped file with its path string. A null or empty
        /// filename returns an empty list before any server call.
        /// </summary>
        public override List<VaultFilePath> GetLatestFilePathsByFileName(string filename)
        {
            var retVal = new List<VaultFilePath>();

            if (string.IsNullOrEmpty(filename))
                return retVal;

            var docService = DocService;
            if (docService == null) return retVal;

            var filenames = new string[] { filename };
            var filePathArrays = docService.GetLatestFilePathsByNames(filenames);
            if (filePathArrays == null) return retVal;

            var filePaths = filePathArrays[0].FilePaths;
            if (filePaths == null) return retVal;

            foreach (var filePath in filePaths)
            {
                var file = NewVaultFile(filePath.File);
                retVal.Add(new VaultFilePath(file, filePath.Path));
            }

            return retVal;
        }

        /// <summary>
        /// Returns null when there is no connection or the service finds no file for the master id.
        /// </summary>
        public override VaultFile GetLatestFileByMasterId(long fileMasterId)
        {
            var docService = DocService;
            if (docService == null) return null;

            var file = docService.GetLatestFileByMasterId(fileMasterId);
            if (file == null) return null;

            return NewVaultFile(file);
        }

        /// <summary>
        /// Resolves a folder from its path through the service. Returns null when there is no
        /// connection or no folder is found.
        /// </summary>
        public override VaultFolder GetFolderByPath(string path)
        {

            var docService = DocService;
            if (docService == null) return null;

            var folder = docService.GetFolderByPath(path);
            if (folder == null) return null;

            return this.NewVaultFolder(folder);
        }

        /// <summary>
        /// paths must be non-null once connected, because it is copied to an array. Files are
        /// wrapped in the order the service returns them.
        /// </summary>
        public override List<VaultFile> FindLatestFilesByPaths(List<string> paths)
        {
            var retVal = new List<VaultFile>();
            var docService = DocService;
            if (docService == null) return retVal;

            var files = docService.FindLatestFilesByPaths(paths.ToArray());
            if (files == null) return retVal;

            foreach (var file in files)
            {
                retVal.Add(NewVaultFile(file));
            }

            return retVal;
        }

        /// <summary>
        /// Wraps all files the service returns for the master id. Returns an empty list when there
        /// is no connection or no result.
        /// </summary>
        public override List<VaultFile> GetFilesByMasterId(long fileMasterId)
        {
            var retVal = new List<VaultFile>();
            var docService = DocService;
            if (docService == null) return retVal;

            var files = docService.GetFilesByMasterId(fileMasterId);
            if (files == null) return retVal;

            foreach (var file in files)
            {
                retVal.Add(NewVaultFile(file));
            }

            return retVal;
        }



        /// <summary>
        /// Queries associations for the single file id, with the parent association type set to
        /// None and the child type set to Attachment. Each association's child file Id is
        /// collected. Null arrays, null entries and null association lists are skipped, so the
        /// result is an empty list rather than null. A null file also returns an empty list.
        /// </summary>
        public override List<long> GetAttachmentFileIds(VaultFile file)
        {
            var retVal = new List<long>();
            if (file == null) return retVal;
            var docService = DocService;
            if (docService == null) return retVal;

            var fileIds = new long[] { file.Id };
            FileAssocArray[] arrays = docService.GetFileAssociationsByIds(fileIds, FileAssociationTypeEnum.None,
                                false,
                                FileAssociationTypeEnum.Attachment,
                                false,
                                false,
                                false);
            if (arrays == null) return retVal;

            foreach (var array in arrays)
            {
                if (array == null) continue;

                var associations = array.FileAssocs;
                if (associations == null) continue;

                foreach (var association in associations)
                {
                    if (association == null) continue;

                    // CldFile is the child side of the association, so the collected ids are those
                    // of the files attached to the given one.
                    retVal.Add(association.CldFile.Id);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Sends the whole content in one call. Returns null without contacting the server when
        /// fileName is empty or when associations or contents are null. An empty associations array
        /// passes this check, and CreateFileAssocParams then turns it into null.
        /// </summary>
        public override VaultFile AddFile(long folderId, string fileName, string comment, DateTime lastWrite,
                    VaultFileAssocParam[] associations, byte[] fileContents)
        {
            if (string.IsNullOrEmpty(fileName) || associations == null || fileContents == null)
                return null;

            var docService = DocService;
            if (docService == null) return null;

            var fileAssocsParams = this.CreateFileAssocParams(associations);
            var byteArray = new Autodesk.Connectivity.WebServices.ByteArray();
            byteArray.Bytes = fileContents;
            var file = docService.AddFile(folderId, fileName, comment, lastWrite, fileAssocsParams, null, 
                        FileClassification.None, false, byteArray);
            return this.NewVaultFile(file);
        }

        /// <summary>
        /// Sends one chunk and returns the identifier the service gives back. AddUploadedFile and
        /// CheckinUploadedFile refuse to run when that identifier is Guid.Empty. Returns Guid.Empty
        /// when there is no connection.
        /// </summary>
        public override Guid UploadFilePart(Guid uploadIdentifier, byte[] filePart)
        {
            var docService = DocService;
            if (docService == null) return Guid.Empty;

            var byteArray = new ByteArray();
            byteArray.Bytes = filePart;
            return docService.UploadFilePart(uploadIdentifier, byteArray);
        }

        /// <summary>
        /// Registers content sent earlier through UploadFilePart as a new file. An empty name, null
        /// associations or Guid.Empty for the identifier returns null before any call.
        /// </summary>
        public override VaultFile AddUploadedFile(long folderId, string fileName, string comment, DateTime lastWrite,
                    VaultFileAssocParam[] associations, Guid uploadIdentifier)
        {
            if (string.IsNullOrEmpty(fileName) || associations == null || uploadIdentifier == Guid.Empty)
                return null;

            var docService = DocService;
            if (docService == null) return null;

            var fileAssocsParams = this.CreateFileAssocParams(associations);
            var file = docService.AddUploadedFile(folderId, fileName, comment, lastWrite, fileAssocsParams, null,
                         FileClassification.None, false, uploadIdentifier);
            return this.NewVaultFile(file);
        }

        /// <summary>
        /// Checks in new content for the file master under newFileName. Unlike AddFile,
        /// associations may be null here, because CreateFileAssocParams maps null or empty input to
        /// null. An empty newFileName or null contents returns null.
        /// </summary>
        public override VaultFile CheckinFile(long fileMasterId, string comment, bool bKeepCheckedOut,
                        DateTime lastWrite, VaultFileAssocParam[] associations, string newFileName, byte[] fileContents)
        {
            if (string.IsNullOrEmpty(newFileName) || fileContents == null)
                return null;

            var docService = DocService; 
            if (docService == null) return null;

            var fileAssocsParams = this.CreateFileAssocParams(associations);
            var byteArray = new ByteArray();
            byteArray.Bytes = fileContents;
            var file = DocService.CheckinFile(fileMasterId, comment, bKeepCheckedOut, lastWrite, fileAssocsParams, null,
                        true, newFileName, FileClassification.None, false, byteArray);
            return this.NewVaultFile(file);
        }

        /// <summary>
        /// The check-in counterpart of AddUploadedFile, for content sent earlier in parts. It needs
        /// a non-empty name and a non-empty upload identifier.
        /// </summary>
        public override VaultFile CheckinUploadedFile(long fileMasterId, string comment, bool bKeepCheckedOut,
                        DateTime lastWrite, VaultFileAssocParam[] associations, string newFileName, Guid uploadIdentifier)
        {
            if (string.IsNullOrEmpty(newFileName) || uploadIdentifier == Guid.Empty)
                return null;

            var docService = DocService;
            if (docService == null) return null;

            var fileAssocsParams = this.CreateFileAssocParams(associations);
            var file = docService.CheckinUploadedFile(fileMasterId, comment, bKeepCheckedOut, lastWrite, fileAssocsParams, null,
                        true, newFileName, uploadIdentifier, FileClassification.None, false);
            return this.NewVaultFile(file);
        }


        /// <summary>
        /// downloadFile selects DownloadOptions.DownloadFile or NoDownload. fileContents is null
        /// when there is no connection or the service returns no byte array, for example when no
        /// download was requested.
        /// </summary>
        public override VaultFile CheckoutFile(long folderId, long fileId, string machine, string localPath,
                    string comment, bool downloadFile, bool allowSync, out byte[] fileContents)
        {
            var docService = DocService;
            if (docService == null)
            {
                fileContents = null;
                return null;
            }

            ByteArray byteArray;
            var file = docService.CheckoutFile(folderId, fileId, CheckoutFileOptions.None, machine, localPath, comment,
                                downloadFile ? DownloadOptions.DownloadFile : DownloadOptions.NoDownload,
                                allowSync, out byteArray);
            fileContents = byteArray == null ? null : byteArray.Bytes;
            return this.NewVaultFile(file);
        }

        /// <summary>
        /// Undoes the checkout of the file master, optionally downloading the restored content.
        /// fileContents follows the same null rules as CheckoutFile.
        /// </summary>
        public override VaultFile UndoCheckoutFile(long fileMasterId, bool downloadFile, out byte[] fileContents)
        {
            var docService = DocService;
            if (docService == null)
            {
                fileContents = null;
                return null;
            }

            ByteArray byteArray;
            var file = docService.UndoCheckoutFile(fileMasterId, downloadFile ? DownloadOptions.DownloadFile : DownloadOptions.NoDownload,
                                out byteArray);
            fileContents = byteArray == null ? null : byteArray.Bytes;
            return this.NewVaultFile(file);
        }

        /// <summary>
        /// Asks for associations of every type in the child direction for one master id, with
        /// parent associations set to None. Each returned path array is flattened into a single
        /// list, and entries without paths are skipped.
        /// </summary>
        public override List<VaultFilePath> GetLatestAssociatedFilePathsByMasterId(long fileMasterId)
        {
            var retVal = new List<VaultFilePath>();
            var docService = DocService;
            if (docService == null) return retVal;

            var vaultFileMasterIds = new long[] { fileMasterId };
            var filePathArrays = docService.GetLatestAssociatedFilePathsByMasterIds(vaultFileMasterIds,
                            FileAssociationTypeEnum.None,
                            false,
                            FileAssociationTypeEnum.All,
                            true,
                            true,
                            false,
                            false);
            if (filePathArrays == null) return retVal;

            foreach (var filePathArray in filePathArrays)
            {
                var filePaths = filePathArray.FilePaths;
                if (filePaths == null) continue;
                foreach (var filePath in filePaths)
                {
                    var file = NewVaultFile(filePath.File);
                    retVal.Add(new VaultFilePath(file, filePath.Path));
                }
            }

            return retVal;
        }

        /// <summary>
        /// The same lookup as GetSubFolders, but taking the parent's id, so the caller needs no
        /// VaultFolder object.
        /// </summary>
        public override List<VaultFolder> GetFoldersByParentId(long parentFolderId)
        {
            var folders = new List<VaultFolder>();
            var folderService = DocService;
            if (folderService == null) return folders;

            var folderArray = folderService.GetFoldersByParentId(parentFolderId, false);
            if (folderArray == null) return folders;
            foreach (var folder in folderArray)
            {
                var newfolder = NewVaultFolder(folder);
                folders.Add(newfolder);
            }
            return folders;
        }
         
        /// <summary>
        /// Builds a new VaultLoginInfo from the current connection on every read, with the last two
        /// arguments fixed at true. Returns null when not connected.
        /// </summary>
        public override VaultLoginInfo LoginInfo
        {
            get
            {
                if (mCurrentConn == null) return null;
                else
                {
                    return new VaultLoginInfo(this.mCurrentConn.UserName, this.mCurrentConn.Password,
                        this.mCurrentConn.Server, this.mCurrentConn.Vault, this.mCurrentConn.IsWindowsAuthenticatedConnection,
                        true, true);
                }
            }
        }

        #region Permission 

        public override bool IsActionPermitted(VaultPermissions permission)
        {
            return true;
        }

        private void GetVaultPermissions()
        {
            if (this.mVaultPermissions == null)
                this.mVaultPermissions = new Dictionary<long, string>();

            var wsManager = this.mCurrentConn.WebServiceManager;
            if (wsManager == null)
                return;

            try
            {
                var svc = wsManager.AdminService;
                if (svc == null)
                    return;

                var vaultPermissions = svc.GetPermissionsByUserId(this.mCurrentConn.UserID);
                foreach (var permission in vaultPermissions)
                {
                    this.mVaultPermissions[permission.Id] = permission.Descr;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Copies the listed members of a service File into the shared VaultFile type. file must be
        /// non-null, because its members are read directly.
        /// </summary>
        private VaultFile NewVaultFile(File file)
        {
            return new VaultFile(file.MasterId, file.Id, file.Name, file.CheckedOut, file.Comm, file.Cksum, file.VerNum,
                        file.CkOutMach, file.CreateUserName, file.ModDate);
        }


        /// <summary>
        /// Maps the id, parent id, full name and name of a service Folder onto the shared
        /// VaultFolder.
        /// </summary>
        private VaultFolder NewVaultFolder(Folder folder)
        {
            return new VaultFolder(folder.Id, folder.ParId, folder.FullName, folder.Name);
        }

        /// <summary>
        /// Converts the caller's parameters into service FileAssocParam objects, one per input and
        /// in the same order. Null or empty input returns null, which the callers pass straight on
        /// to the service.
        /// </summary>
        private FileAssocParam[] CreateFileAssocParams(VaultFileAssocParam[] vaultAssocParams)
        {
            if (vaultAssocParams == null || vaultAssocParams.Length < 1)
                return null;

            var fileAssocParams = new List<FileAssocParam>();
            foreach (var vaultParam in vaultAssocParams)
            {
                var newParam = new Autodesk.Connectivity.WebServices.FileAssocParam();

                newParam.CldFileId = vaultParam.CldFileId;
                newParam.ExpectedVaultPath = vaultParam.ExpectedVaultPath;
                newParam.RefId = vaultParam.RefId;
                newParam.Source = vaultParam.Source;

                // Only Dependency and Attachment are translated; for any other value, Typ keeps
                // the default of the new object.
                if (vaultParam.Typ == VaultFileAssociationType.Dependency)
                    newParam.Typ = AssociationType.Dependency;
                else if (vaultParam.Typ == VaultFileAssociationType.Attachment)
                    newParam.Typ = AssociationType.Attachment;

                fileAssocParams.Add(newParam);
            }

            return fileAssocParams.ToArray();
        }

    }
}
