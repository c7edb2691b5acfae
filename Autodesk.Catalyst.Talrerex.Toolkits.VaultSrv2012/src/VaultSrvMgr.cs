/*
 * Wraps the Vault web service proxies in one shared manager. It signs in with either Windows or
 * user-name credentials, passes the resulting ticket and user id on to the document and admin
 * services, and turns server File and Folder entities into VaultFile and VaultFolder objects.
 * SignIn stores the login info first, so that SetServiceUrl can point each proxy at the right
 * server, port and scheme when a property first builds it. The document and admin proxies copy the
 * ticket only when they are built. SignOut therefore drops the cached proxies, so the next access
 * rebuilds them with the current ticket. Permissions and the maximum file size are loaded as the
 * last steps of SignIn.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Catalyst.Talrerex.Toolkits.VaultSrv2012.Objects
{
    public class VaultSrvMgr : VaultSrvMgrBase
    {
        private const long KILOBYTE = 1024;

        // Maximum file read size (MB)
        private const long MAXIMUM_FILE_READ_SIZE_BYTES = 20 * 1024 * 1024;

        // Overhead for a message to server
        private const long SOAP_BUFFER_OVERHEAD_SIZE_KB = 1024;

        // windows singleton
        private static VaultSrvMgr mInstance = null;

        // windows login info
        private VaultLoginInfo mLoginInfo = null;
        /// <summary>
        /// Becomes true only after the server sign-in call succeeds. A failure inside SignIn or any
        /// SignOut resets it, and SignIn checks it to decide whether to sign out the previous
        /// session first.
        /// </summary>
        private bool mAlreadySignedIn = false;

        // Autodesk.Connectivity.WebServices services
        // Only create security service when we login through accessing Instance.SecurityService or Instance.AdminService.
        private long mMaximumFileSizeInKB = -1;

        /// <summary>
        /// Each proxy stays null until its property first builds it. SignOut clears every one of
        /// them except the knowledge vault proxy, which keeps the URL it got at creation until
        /// GetAllknowledgeVaults rewrites it.
        /// </summary>
        private AdminService mAdminService = null;
        private DocumentService mDocService = null;
        private SecurityService mSecurityService = null;
        private WinAuthService mWinAuthService = null;
        private KnowledgeVaultService mKnowledgeVaultService = null;


        #region Singleton
        /// <summary>
        /// Private so that the only instance comes from Instance; this is why Instance and this are
        /// the same object inside the class.
        /// </summary>
        private VaultSrvMgr()
        {
        }
        #endregion Singleton

        #region Properties
        public static VaultSrvMgr Instance
        {
            get
            {
                // The first read creates the single manager, and every later read returns that
                // same object.
                if (mInstance == null)
                {
                    mInstance = new VaultSrvMgr();
                }
                return mInstance;
            }
        }

        #region module specified

        // service
        internal SecurityService SecurityService
        {
            get
            {
                // Built with the URL from the current login info and an empty header. SignIn
                // either copies the Windows user id and ticket into this header or calls SignIn on
                // this proxy. GetVaultPermissions and the document and admin proxies then read
                // UserId and Ticket from here.
                if (this.mSecurityService == null)
                {
                    this.mSecurityService = new SecurityService();
                    this.mSecurityService.Url = this.SetServiceUrl(this.mSecurityService);
                    this.mSecurityService.SecurityHeaderValue = new SecuritySvc.SecurityHeader();
                }

                return this.mSecurityService;
            }
        }

        internal WinAuthService WinAuthService
        {
            get
            {
                if (this.mWinAuthService == null)
                {
                    // Authenticates with the current Windows identity through
                    // UseDefaultCredentials. After its SignIn, its header holds the user id and
                    // ticket that SignIn copies into the security proxy.
                    this.mWinAuthService = new WinAuthService();
                    this.mWinAuthService.Url = this.SetServiceUrl(this.mWinAuthService);
                    this.mWinAuthService.UseDefaultCredentials = true;
                    this.mWinAuthService.SecurityHeaderValue = new WinAuthSvc.SecurityHeader();
                }

                return this.mWinAuthService;
            }
        }

        internal KnowledgeVaultService KnowledgeVaultService
        {
            get
            {
                if (this.mKnowledgeVaultService == null)
                {
                    this.mKnowledgeVaultService = new KnowledgeVaultService();
                    // Talrerex 3.1 support https
                    this.mKnowledgeVaultService.Url = this.SetServiceUrl(this.mKnowledgeVaultService);
                    // Unlike the Windows proxy, this one does not send the current Windows
                    // credentials, and no security header is attached to it here.
                    this.mKnowledgeVaultService.UseDefaultCredentials = false;
                }

                return this.mKnowledgeVaultService;
            }
        }
        #endregion module specified
        public DocumentService DocumentService
        {
            get
            {
                if (this.mDocService == null)
                {
                    this.mDocService = new DocumentService();
                    // Talrerex 3.1 support https
                    this.mDocService.Url = Instance.SetServiceUrl(Instance.mDocService);
                    // DocumentService and SecurityService share same SecurityHeader
                    this.mDocService.SecurityHeaderValue = new DocumentSvc.SecurityHeader();
                    // The ticket and user id are copied once, at creation. Reading SecurityService
                    // here may itself build the security proxy. A proxy built before sign-in keeps
                    // the header values it had then, until SignOut clears mDocService.
                    this.mDocService.SecurityHeaderValue.Ticket = this.SecurityService.SecurityHeaderValue.Ticket;
                    this.mDocService.SecurityHeaderValue.UserId = this.SecurityService.SecurityHeaderValue.UserId;
                }

                return this.mDocService;
            }
        }

        public AdminService AdminService
        {
            get
            {
                if (this.mAdminService == null)
                {
                    this.mAdminService = new AdminService();
                    // Talrerex 3.1 support https
                    this.mAdminService.Url = this.SetServiceUrl(this.mAdminService);
                    // DocumentService and SecurityService and AdminService share same SecurityHeader
                    this.mAdminService.SecurityHeaderValue = new AdminSvc.SecurityHeader();
                    // Same one-time copy as the document proxy. GetVaultPermissions is normally
                    // the first caller, and it runs right after SignIn has filled the security
                    // header.
                    this.mAdminService.SecurityHeaderValue.UserId = this.SecurityService.SecurityHeaderValue.UserId;
                    this.mAdminService.SecurityHeaderValue.Ticket = this.SecurityService.SecurityHeaderValue.Ticket;
                }

                return this.mAdminService;
            }
        }

        /// <summary>
        /// Holds -1 until a SignIn succeeds in reading GetMaximumFileSize. That value is stored as
        /// returned, with no conversion.
        /// </summary>
        public override long MaximumFileSizeInKB
        {
            get { return this.mMaximumFileSizeInKB; }
            set { this.mMaximumFileSizeInKB = value; }
        }

        public override VaultLoginInfo LoginInfo
        {
            get { return this.mLoginInfo; }
        }

        #endregion Properties

        #region Public methods
        public override void SignIn()
        {

        }
        /// <summary>
        /// The steps run in this order: end any current session, reset the security proxy if the
        /// server changed, store the new login info, sign in, load permissions, then read the
        /// maximum file size. loginInfo must not be null.
        /// </summary>
        public override void SignIn(VaultLoginInfo loginInfo)
        {
            if (this.mAlreadySignedIn)
            {
                // SignOut also clears the cached proxies and the permission table, so everything
                // built below starts fresh.
                this.SignOut();
            }

            // If server or port changes, we need create new SecurityService instance
            if (mLoginInfo != null)
            {
                // Only server and port are compared. This reset matters mainly when no session was
                // active, because SignOut did not run then and a security proxy from an earlier
                // failed attempt may still hold the old URL.
                if (this.mLoginInfo.Server != loginInfo.Server || this.mLoginInfo.Port != loginInfo.Port)
                {
                    this.mSecurityService = null;
                }
            }

            // Stored before any proxy is touched below, because SetServiceUrl reads mLoginInfo
            // when it builds a proxy.
            mLoginInfo = loginInfo;

            try
            {
                if (mLoginInfo.WindowsAuth)
                {
                    // The WinAuthService property creates the proxy here, so the direct field
                    // reads below are not null.
                    this.WinAuthService.SignIn(mLoginInfo.Vault);

                    // Copied into the security header so that the document and admin proxies,
                    // which copy from SecurityService, work the same way for both kinds of login.
                    this.SecurityService.SecurityHeaderValue.UserId = this.mWinAuthService.SecurityHeaderValue.UserId;
                    this.SecurityService.SecurityHeaderValue.Ticket = this.mWinAuthService.SecurityHeaderValue.Ticket;
                }
                else
                {
                    this.SecurityService.SignIn(mLoginInfo.UserName, mLoginInfo.Password, mLoginInfo.Vault);
                }

                // Set before permissions load. If GetVaultPermissions throws, the catch resets the
                // flag even though the server sign-in succeeded.
                this.mAlreadySignedIn = true;

                // This is the first access to AdminService after sign-in, so the admin proxy is
                // built with the ticket set just above.
                this.GetVaultPermissions();
            }
            catch (Exception)
            {
                this.mAlreadySignedIn = false;
                // The original exception reaches the caller. mLoginInfo keeps the failed info, so
                // ReSignIn would retry with it.
                throw;
            }

            try
            {
                // Any failure here is swallowed, so sign-in still succeeds. MaximumFileSizeInKB
                // keeps its previous value, which is -1 on the first sign-in.
                long maximumFileSize = KnowledgeVaultService.GetMaximumFileSize();
                MaximumFileSizeInKB = maximumFileSize;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Does nothing before any SignIn. Otherwise it repeats SignIn with the same info, which
        /// signs out first if a session is active.
        /// </summary>
        public override void ReSignIn()
        {
            if (this.LoginInfo == null)
            {
                return;
            }
            SignIn(mLoginInfo);
        }

        public override void SignOut()
        {
            if (this.mAlreadySignedIn)
            {
                try
                {
                    // Errors from the server sign-out are ignored, and the finally block clears
                    // the flag whether or not the call succeeded.
                    this.SecurityService.SignOut();
                }
                catch (Exception) { ; }
                finally { this.mAlreadySignedIn = false; }
            }

            // Dropping these forces the next property access to rebuild each proxy with the
            // current URL and header values.
            this.mWinAuthService = null;
            this.mSecurityService = null;
            this.mDocService = null;
            this.mAdminService = null;

            // mVaultPermissions is declared in the base class; it is refilled by
            // GetVaultPermissions on the next SignIn.
            this.mVaultPermissions.Clear();
        }

        public override void SignOutSilently()
        {
            // Same behaviour as SignOut, because SignOut already ignores server errors.
            this.SignOut();
        }

        public override bool IsSignedIn()
        {
            return this.mAlreadySignedIn;
        }

        public override List<string> GetAllknowledgeVaults()
        {
            KnowledgeVault[] kVaultList = null;
            List<string> kVaultNameList = new List<string>();

            // Unlike SetServiceUrl, a port of 0 falls back to 80 here; with SSL set, both fall
            // back to the https default. The scheme is switched only
            // to https and never back to http. This needs mLoginInfo to be set.
            UriBuilder builder = new UriBuilder(this.KnowledgeVaultService.Url);
            builder.Host = this.mLoginInfo.Server;

            if (this.mLoginInfo.Port != 0)
            {
                builder.Port = this.mLoginInfo.Port;
            }
            else
            {
                builder.Port = this.mLoginInfo.SSL ? -1 : 80;
            }
            if (this.mLoginInfo.SSL)
            {
                builder.Scheme = "https";
            }

            // The rewritten URL is stored on the cached proxy, so later knowledge vault calls use
            // it too.
            this.KnowledgeVaultService.Url = builder.Uri.ToString();

            kVaultList = this.KnowledgeVaultService.GetAllKnowledgeVaults();
            foreach (KnowledgeVault vaultItem in kVaultList)
            {
                // Only the vault names are returned, in the order the server sends them.
                kVaultNameList.Add(vaultItem.Name);
            }

            return kVaultNameList;
        }

        #region VaultSrvMgrBase methods implementation
        /// <summary>
        /// Get Vault root folder
        /// </summary>
        /// <returns></returns>
        public override VaultFolder GetRootFolder()
        {
            // A null root from the server is passed back as null rather than wrapped.
            Folder folder = this.DocumentService.GetFolderRoot();
            if (folder == null)
            {
                return null;
            }
            return NewVaultFolder(folder);
        }

        /// <summary>
        /// Get sub folders under specified parentFolder
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <returns></returns>
        public override List<VaultFolder> GetSubFolders(VaultFolder parentFolder)
        {
            List<VaultFolder> foldersList = new List<VaultFolder>();

            // parentFolder must not be null, because only its Id is sent. GetFoldersByParentId
            // makes the same server call when given the id directly.
            Folder[] subFolders = this.DocumentService.GetFoldersByParentId(parentFolder.Id, false);
            if (subFolders == null)
            {
                return foldersList;
            }

            foreach (Folder subFolder in subFolders)
            {
                foldersList.Add(NewVaultFolder(subFolder));
            }

            return foldersList;
        }

        public override VaultFolder GetFolderById(long folderId)
        {
            Folder folder = this.DocumentService.GetFolderById(folderId);

            if (folder == null)
            {
                return null;
            }

            return NewVaultFolder(folder);
        }

        public override List<VaultFile> GetLastestFilesByFolderId(long folderId)
        {
            List<VaultFile> fileList = new List<VaultFile>();

            // A null result becomes an empty list; otherwise each File is mapped in server order.
            File[] rawFileList = this.DocumentService.GetLatestFilesByFolderId(folderId, false);
            if (rawFileList == null)
            {
                return fileList;
            }

            foreach (File file in rawFileList)
            {
                fileList.Add(NewVaultFile(file));
            }

            return fileList;
        }

        public override VaultFolder AddFolder(string folderName, long parentId)
        {
            // The new folder is created under parentId, and the server's Folder is wrapped unless
            // it is null.
            Folder folder = this.DocumentService.AddFolder(folderName, parentId, false);
            if (folder == null)
            {
                return null;
            }

            return NewVaultFolder(folder);
        }

        public override VaultFile GetFileById(long fileId)
        {
            // A null result from the server becomes null, not an exception.
            File file = this.DocumentService.GetFileById(fileId);
            if (file == null)
            {
                return null;
            }
            else
            {
                return NewVaultFile(file);
            }
        }

        /// <summary>
        /// Used in FolderExplorer, to display multiple folders that contains same file name (e.g. image.jpg)
        /// </summary>
        /// <param name="fileMasterId"></param>
        /// <returns></returns>
        public override List<VaultFolder> GetFoldersByFileMasterId(long fileMasterId)
        {
            List<VaultFolder> folderList = new List<VaultFolder>();

            // A file master can live in several folders, so this can return more than one folder
            // for the same file; null from the server gives an empty list.
            Folder[] folders = this.DocumentService.GetFoldersByFileMasterId(fileMasterId);
            if (folders == null)
            {
                return folderList;
            }

            foreach (Folder folder in folders)
            {
                folderList.Add(NewVaultFolder(folder));
            }

            return folderList;
        }

        public override string DownloadFile(long fileId, bool allowSync, out byte[] fileContents)
        {
            string path = string.Empty;

            if (this.DocumentService != null)
            {
                // The service returns a path string and fills fileContents through the out
                // parameter; both are passed back unchanged.
                path = this.DocumentService.DownloadFile(fileId, allowSync, out fileContents);
                return path;
            }

            fileContents = null;
            return string.Empty;
        }

        /// <summary>
        /// Download file content by chunks, in case of There is a limitation on the byte size of data that can be sent with a Web Service. 
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="firstByte"></param>
        /// <param name="lastByte"></param>
        /// <param name="allowSync"></param>
        /// <returns></returns>
        public override byte[] DownloadFilePart(long fileId, long firstByte, long lastByte, bool allowSync)
        {
            byte[] fileContents = null;

            if (this.DocumentService != null)
            {
                // firstByte and lastByte are forwarded unchanged, with no range checking here, so
                // the caller picks the chunk boundaries.
                fileContents = this.DocumentService.DownloadFilePart(fileId, firstByte, lastByte, allowSync);

            }

            return fileContents;
        }

        public override List<VaultFilePath> GetLatestFilePathsByFileName(string filename)
        {
            List<VaultFilePath> filePathsList = new List<VaultFilePath>();

            // A null or empty name returns an empty list without calling the server.
            if (string.IsNullOrEmpty(filename))
            {
                return filePathsList;
            }

            // The service takes an array of names, so the single name is wrapped, and only the
            // first result entry is read below.
            string[] filenames = new string[] {filename};

            FilePathArray[] rawFilePathsList = this.DocumentService.GetLatestFilePathsByNames(filenames);
            if (rawFilePathsList == null)
            {
                return filePathsList;
            }

            FilePath[] rawFilePaths = rawFilePathsList[0].FilePaths;
            if (rawFilePaths == null)
            {
                return filePathsList;
            }

            foreach (FilePath rawFilePath in rawFilePaths)
            {
                VaultFile file = NewVaultFile(rawFilePath.File);
                // Each result pairs the mapped file with the path the server reported for it.
                filePathsList.Add(new VaultFilePath(file, rawFilePath.Path));
            }

            return filePathsList;
        }

        public override VaultFile GetLatestFileByMasterId(long fileMasterId)
        {
            // Returns the latest version for the master id, or null when the server returns none.
            File file = this.DocumentService.GetLatestFileByMasterId(fileMasterId);

            if (file == null)
            {
                return null;
            }
            else
            {
                return NewVaultFile(file);
            }
        }

        public override VaultFolder GetFolderByPath(string path)
        {
            // The path string goes to the server unchanged, and a null Folder becomes null.
            Folder folder = this.DocumentService.GetFolderByPath(path);
            if (folder == null)
            {
                return null;
            }
            else
            {
                return NewVaultFolder(folder);
            }
        }

        public override List<VaultFile> FindLatestFilesByPaths(List<string> paths)
        {
            List<VaultFile> fileList = new List<VaultFile>();

            // paths must not be null; it is copied to an array for the service call.
            File[] rawFileList = this.DocumentService.FindLatestFilesByPaths(paths.ToArray());
            if (rawFileList == null)
            {
                return fileList;
            }

            foreach (File file in rawFileList)
            {
                fileList.Add(NewVaultFile(file));
            }

            return fileList;
        }

        /// <summary>
        /// Get a list of file entities by matching file's masterId
        /// </summary>
        /// <param name="fileMasterId"></param>
        /// <returns></returns>
        public override List<VaultFile> GetFilesByMasterId(long fileMasterId)
        {
            List<VaultFile> fileList = new List<VaultFile>();

            // Every File the server returns for the master id is mapped; null gives an empty list.
            File[] rawFileList = this.DocumentService.GetFilesByMasterId(fileMasterId);
            if (rawFileList == null)
            {
                return fileList;
            }

            foreach (File file in rawFileList)
            {
                fileList.Add(NewVaultFile(file));
            }

            return fileList;
        }

        /// <summary>
        /// Get attachments of the file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public override List<long> GetAttachmentFileIds(VaultFile file)
        {
            List<long> attachmentFileIdList = new List<long>();

            if (file == null)
            {
                return attachmentFileIdList;
            }

            // A single id is sent, but the service returns an array of association arrays, so all
            // of them are walked below.
            long[] fileIds = {file.Id};
            
            // Only Attachment associations are asked for in this call.
            FileAssocArray[] rawfileAssocArrays = this.DocumentService.GetFileAssociationsByIds(fileIds,
                    FileAssociationTypeEnum.None, false, FileAssociationTypeEnum.Attachment, false, false, false);

            if (rawfileAssocArrays == null)
            {
                return attachmentFileIdList;
            }

            foreach (FileAssocArray fileAssocArray in rawfileAssocArrays)
            {
                // Null arrays and null entries are skipped. The id collected for each association
                // is its child file's id, so a file with two attachments yields two ids.
                if (fileAssocArray == null)
                {
                    continue;
                }

                FileAssoc[] fileAssocs = fileAssocArray.FileAssocs;

                if (fileAssocs == null)
                {
                    continue;
                }

                foreach (FileAssoc fileAssoc in fileAssocs)
                {
                    if (fileAssoc != null)
                    {
                        attachmentFileIdList.Add(fileAssoc.CldFile.Id);
                    }
                }
            }

            return attachmentFileIdList;
        }

        public override VaultFile AddFile(long folderId, string fileName, string comment, DateTime lastWrite, 
                                                            VaultFileAssocParam[] associations, byte[] fileContents)
        {
            // Returns null without calling the server when any of these is null. An empty
            // associations array still passes, and CreateFileAssocParams turns it into null.
            if (fileName == null || associations == null || fileContents == null)
            {
                return null;
            }

            FileAssocParam[] assocParams = CreateFileAssocParams(associations);
                        
            // The server's File is mapped straight into a VaultFile.
            File fileVaultEntity = this.DocumentService.AddFile(folderId, fileName, comment, lastWrite,
                                                                        assocParams, null, FileClassification.None, false, fileContents);
            return NewVaultFile(fileVaultEntity);
        }

        public override Guid UploadFilePart(Guid uploadIdentifier, byte[] filePart)
        {
            // Sends one chunk and returns the service's identifier unchanged; no state is kept
            // here between parts.
            return DocumentService.UploadFilePart(uploadIdentifier, filePart);
        }

        public override VaultFile AddUploadedFile(long folderId, string fileName, string comment, DateTime lastWrite, VaultFileAssocParam[] associations, Guid uploadIdentifier)
        {
            // Guid.Empty counts as missing, so no server call is made for it.
            if (fileName == null || associations == null || uploadIdentifier == Guid.Empty)
            {
                return null;
            }

            FileAssocParam[] assocParams = CreateFileAssocParams(associations);

            File fileVaultEntity = this.DocumentService.AddUploadedFile(folderId, fileName, comment, lastWrite,
                                                                        assocParams, null, FileClassification.None, false, uploadIdentifier);
            return NewVaultFile(fileVaultEntity);
        }

        public override VaultFile CheckinFile(long fileMasterId, string comment, bool bKeepCheckedOut, DateTime lastWrite,
                                                                    VaultFileAssocParam[] associations, string newFileName, byte[] fileContents)
        {
            // Unlike AddFile, associations may be null here; CreateFileAssocParams then passes
            // null to the service.
            if (string.IsNullOrEmpty(newFileName) || fileContents == null)
            {
                return null;
            }

            FileAssocParam[] assocParams = CreateFileAssocParams(associations);

            File fileVaultEntity = this.DocumentService.CheckinFile(fileMasterId, comment, bKeepCheckedOut, lastWrite,
                                                                        assocParams, null, true, newFileName, FileClassification.None, false, fileContents);
            return NewVaultFile(fileVaultEntity);
        }

        public override VaultFile CheckinUploadedFile(long fileMasterId, string comment, bool bKeepCheckedOut, DateTime lastWrite, VaultFileAssocParam[] associations, string newFileName, Guid uploadIdentifier)
        {
            // Same checks as CheckinFile, except that an upload identifier stands in for the byte
            // array.
            if (string.IsNullOrEmpty(newFileName) || uploadIdentifier == Guid.Empty)
            {
                return null;
            }

            FileAssocParam[] assocParams = CreateFileAssocParams(associations);

            File fileVaultEntity = this.DocumentService.CheckinUploadedFile(fileMasterId, comment, bKeepCheckedOut, lastWrite,
                                                                        assocParams, null, true, newFileName, uploadIdentifier, FileClassification.None, false);
            return NewVaultFile(fileVaultEntity);
        }

        public override VaultFile CheckoutFile(long folderId, long fileId,string machine, string localPath, string comment, 
                                                            bool downloadFile, bool allowSync, out byte[] fileContents)
        {
            // Always checks out with CheckoutFileOptions.Master; the file contents come back
            // through the out parameter.
            File fileVaultEntity = this.DocumentService.CheckoutFile(folderId, fileId, CheckoutFileOptions.Master,
                                                                            machine, localPath, comment, 
                                                                            downloadFile, allowSync, out fileContents);
            return NewVaultFile(fileVaultEntity);
        }

        public override VaultFile UndoCheckoutFile(long fileMasterId, bool downloadFile, out byte[] fileContents)
        {
            // The returned File is mapped, and any downloaded contents are passed back through
            // fileContents.
            File fileVaultEntity = this.DocumentService.UndoCheckoutFile(fileMasterId, downloadFile, out fileContents);

            return NewVaultFile(fileVaultEntity);
        }

        public override List<VaultFilePath> GetLatestAssociatedFilePathsByMasterId(long fileMasterId)
        {
            List<VaultFilePath> assocFilePathList = new List<VaultFilePath>();

            long[] fileMasterIds = { fileMasterId };

            // Asks for Dependency associations of one master id and then flattens every returned
            // path array into one list.
            FilePathArray[] rawAssocFilePaths = this.DocumentService.GetLatestAssociatedFilePathsByMasterIds(fileMasterIds,
                        FileAssociationTypeEnum.None, false, FileAssociationTypeEnum.Dependency, 
                        true, true, false, false);

            if (rawAssocFilePaths == null)
            {
                return assocFilePathList;
            }

            foreach (FilePathArray filePathArray in rawAssocFilePaths)
            {
                // Null arrays, and arrays with no FilePaths, are skipped rather than ending the
                // loop.
                if (filePathArray == null || filePathArray.FilePaths == null)
                {
                    continue;
                }

                foreach (FilePath filePath in filePathArray.FilePaths)
                {
                    VaultFile file = NewVaultFile(filePath.File);
                    assocFilePathList.Add(new VaultFilePath(file, filePath.Path));
                }
            }

            return assocFilePathList;
        }

        public override List<VaultFolder> GetFoldersByParentId(long parentFolderId)
        {
            List<VaultFolder> foldersList = new List<VaultFolder>();

            // The same server call as GetSubFolders, taking the raw id instead of a VaultFolder.
            Folder[] vaultFolders = DocumentService.GetFoldersByParentId(parentFolderId, false);
            if (vaultFolders == null)
            {
                return foldersList;
            }

            foreach (Folder vaultFolder in vaultFolders)
            {
                foldersList.Add(NewVaultFolder(vaultFolder));
            }

            return foldersList;
        }
        #endregion VaultSrvMgrBase methods implementation

        #endregion Public methods

        /// <summary>
        /// Rewrites svc.Url in place and also returns it, so callers assigning the result store the
        /// same value twice. With no login info yet, the proxy's built-in URL is kept.
        /// </summary>
        private string SetServiceUrl(System.Web.Services.Protocols.SoapHttpClientProtocol svc)
        {
            UriBuilder builder = new UriBuilder(svc.Url);

            if (mLoginInfo != null)
            {
                builder.Host = mLoginInfo.Server;
                // Port 0 keeps the proxy's existing port, unlike GetAllknowledgeVaults, which
                // forces 80 when SSL is off.
                if (mLoginInfo.Port != 0)
                {
                    builder.Port = mLoginInfo.Port;
                }
                if (mLoginInfo.SSL)
                {
                    builder.Scheme = "https";
                    if (mLoginInfo.Port == 0)
                    {
                        builder.Port = -1;
                    }
                }
                svc.Url = builder.Uri.ToString();
            }
            return svc.Url;
        }

        private void GetVaultPermissions()
        {
            // Created here if the base class has not created it yet.
            if (this.mVaultPermissions == null)
            {
                this.mVaultPermissions = new Dictionary<long, string>();
            }

            long userid = this.SecurityService.SecurityHeaderValue.UserId;
            Permis[] permList = this.AdminService.GetPermissionsByUserId(userid);
            foreach (Permis perm in permList)
            {
                // Assigning through the indexer means a duplicate permission id keeps the last
                // description instead of throwing.
                this.mVaultPermissions[perm.Id] = perm.Descr;
            }
        }

        private VaultFile NewVaultFile(File file)
        {
            // Copies ten fields of the server File into the VaultFile, so file must not be null.
            return new VaultFile(file.MasterId, file.Id, file.Name, file.CheckedOut, file.Comm, file.Cksum, file.VerNum,
                                        file.CkOutMach, file.CreateUserName, file.ModDate);
        }

        private VaultFolder NewVaultFolder(Folder folder)
        {
            // Keeps the id, parent id, full path and short name of the folder.
            return new VaultFolder(folder.Id, folder.ParId, folder.FullName, folder.Name);
        }

        /// <summary>
        /// This returns null, not an empty array, for null or empty input. Association types other
        /// than None, Attachment and Dependency leave Typ at the default of FileAssocParam.
        /// </summary>
        private FileAssocParam[] CreateFileAssocParams(VaultFileAssocParam[] vaultAssocParams)
        {
            if (vaultAssocParams == null || vaultAssocParams.Length < 1)
            {
                return null;
            }

            List<FileAssocParam> assocParamsList = new List<FileAssocParam>();

            FileAssocParam assocParam;
            foreach (VaultFileAssocParam vaultAssocParam in vaultAssocParams)
            {
                assocParam = new FileAssocParam();
                // The four plain fields are copied unchanged, and only the association type needs
                // mapping between the two enums.
                assocParam.CldFileId = vaultAssocParam.CldFileId;
                assocParam.ExpectedVaultPath = vaultAssocParam.ExpectedVaultPath;
                assocParam.RefId = vaultAssocParam.RefId;
                assocParam.Source = vaultAssocParam.Source;
            
                if (vaultAssocParam.Typ == VaultFileAssociationType.None)
                {
                    assocParam.Typ = AssociationType.None;
                }
                else if (vaultAssocParam.Typ == VaultFileAssociationType.Attachment)
                {
                    assocParam.Typ = AssociationType.Attachment;
                }
                else if (vaultAssocParam.Typ == VaultFileAssociationType.Dependency)
                {
                    assocParam.Typ = AssociationType.Dependency;
                }

                assocParamsList.Add(assocParam);
            }

            return assocParamsList.ToArray();
        }
    }
}
