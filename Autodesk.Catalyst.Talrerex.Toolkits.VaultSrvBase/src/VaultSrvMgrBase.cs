/*
 * Declares an abstract service manager and the plain data types its methods pass around. The base
 * class works out how large one message part may be. It starts from the abstract maximum file
 * size, or from the web services messaging limit, and subtracts a fixed SOAP overhead. It computes
 * that value once and caches it, then caps file read buffers at 20 MB. Permission checks look up
 * enum values in a dictionary that derived classes are left to fill. The login info type splits a
 * server string into host, port and SSL flag once, at construction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Microsoft.Web.Services3.Configuration;

namespace Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects
{
	/// <summary>
	/// Derived classes supply sign-in, folder and file operations, plus MaximumFileSizeInKB; the
	/// base turns that size into part and read-buffer limits.
	/// </summary>
	public abstract class VaultSrvMgrBase
	{
		private const long KILOBYTE = 1024;
		private const long MAXIMUM_FILE_READ_SIZE_BYTES = 20 * 1024 * 1024; // 20 MB
		/// <summary>
		/// This is kept in KB and multiplied by KILOBYTE where it is used, so 1024 KB means
		/// 1,048,576 bytes of headroom per message.
		/// </summary>
		private const long SOAP_BUFFER_OVERHEAD_SIZE_KB = 1024; // 1 MB

		/// <summary>
		/// Keys are VaultPermissions values cast to long, and only key presence matters. The string
		/// values are never read here. While the dictionary is null, IsActionPermitted returns
		/// false for every permission.
		/// </summary>
		protected Dictionary<Int64, String> mVaultPermissions;
		/// <summary>
		/// Zero means the size has not been computed yet. The computed value is always positive, so
		/// the calculation runs only once, and later changes to MaximumFileSizeInKB do not affect
		/// it.
		/// </summary>
		private long mPartSizeInBytes;

		public abstract long MaximumFileSizeInKB
		{
			get;
			set;
		}

		public long PartSizeInBytes
		{
			get
			{
				if (mPartSizeInBytes == 0)
				{
					// Example: 4096 KB gives 4,194,304 bytes, and subtracting the overhead below
					// leaves 3,145,728.
					long partSizeInBytes = MaximumFileSizeInKB * KILOBYTE;

					// If the max file size is silly, use the messaging configuration to determine the max size
					if (MaximumFileSizeInKB <= 0)
					{
						// A zero or negative configured size falls back to the messaging limit,
						// which still has the overhead subtracted below.
						partSizeInBytes = WebServicesConfiguration.MessagingConfiguration.MaxMessageLengthInBytes;
					}

					// The SOAP envelope overhead is reserved so that a part plus its envelope
					// stays within the size limit.
					partSizeInBytes -= SOAP_BUFFER_OVERHEAD_SIZE_KB * KILOBYTE;

					// If the buffer size is silly, use a reasonable default
					if (partSizeInBytes <= 0)
					{
						// Example: 512 KB gives 524,288 − 1,048,576, a negative result, so the
						// part size becomes 1,048,576 bytes.
						partSizeInBytes = SOAP_BUFFER_OVERHEAD_SIZE_KB * KILOBYTE;
					}

					mPartSizeInBytes = partSizeInBytes;

				}
				return mPartSizeInBytes;
			}
		}

		public Application Application { get; set; }
		public long FileReadBufferSizeInBytes
		{
			get
			{
				// Example: a 50 MB maximum gives a 49 MB part size, and this returns 20,971,520
				// bytes. A 4 MB maximum gives 3 MB, which is returned unchanged.
				return Math.Min(PartSizeInBytes, MAXIMUM_FILE_READ_SIZE_BYTES);
			}
		}

		#region Abstract misc

		public abstract void SignIn();
		public abstract void SignIn(VaultLoginInfo loginInfo);
		public abstract void ReSignIn();
		public abstract void SignOut();
		public abstract void SignOutSilently();
		public abstract bool IsSignedIn();

		public abstract VaultLoginInfo LoginInfo
		{
			get;
		}

		/// <summary>
		/// Returns true only if the permission's numeric value is a key of mVaultPermissions.
		/// PermissionAllowAny gets no special treatment and must be present like any other
		/// permission.
		/// </summary>
		public virtual bool IsActionPermitted(VaultPermissions permission)
		{
			this.IsSignedIn(); // Ensure the permissions are loaded

			if (this.mVaultPermissions == null)
				return false;

			if (this.mVaultPermissions.ContainsKey((long)permission))
				return true;

			return false;
		}

		#endregion

		#region Abstract Info

		public abstract List<string> GetAllknowledgeVaults();

		#endregion

		#region Abstract Folder Routines

		public abstract VaultFolder GetRootFolder();
		public abstract List<VaultFolder> GetSubFolders(VaultFolder parentFolder);
		public abstract VaultFolder GetFolderById(long folderId);
		public abstract VaultFile GetFileById(long fileId);
		public abstract List<VaultFile> GetLastestFilesByFolderId(long folderId);
		public abstract VaultFolder AddFolder(string folderName, long parentId);
		/// <summary>
		/// The file bytes come back through the out parameter, and the string return value is left
		/// to the implementation.
		/// </summary>
		public abstract string DownloadFile(long fileId, bool allowSync, out byte[] fileContents);
		/// <summary>
		/// The byte range is given by firstByte and lastByte; PartSizeInBytes is the size limit
		/// this base class computes for one part.
		/// </summary>
		public abstract byte[] DownloadFilePart(long fileId, long firstByte, long lastByte, bool allowSync);
		public abstract List<VaultFolder> GetFoldersByFileMasterId(long fileMasterId);
		public abstract List<VaultFilePath> GetLatestFilePathsByFileName(string filename);

		public abstract VaultFile GetLatestFileByMasterId(long fileMasterId);

		public abstract List<VaultFile> GetFilesByMasterId(long fileMasterId);

		public abstract VaultFolder GetFolderByPath(string path);
		public abstract List<VaultFile> FindLatestFilesByPaths(List<string> paths);
		public abstract List<long> GetAttachmentFileIds(VaultFile file);

		#endregion

		#region Abstract File Routines

		public abstract VaultFile AddFile(
			long folderId,
			string fileName,
			string comment,
			DateTime lastWrite,
			VaultFileAssocParam[] associations,
			byte[] fileContents);

		public abstract VaultFile AddUploadedFile(
			long folderId,
			string fileName,
			string comment,
			DateTime lastWrite,
			VaultFileAssocParam[] associations,
			Guid uploadIdentifier);

		/// <summary>
		/// Takes an upload identifier and one chunk of bytes, and returns a Guid of the same kind
		/// that AddUploadedFile and CheckinUploadedFile accept.
		/// </summary>
		public abstract Guid UploadFilePart(Guid uploadIdentifier, byte[] filePart);

		public abstract VaultFile CheckinFile(
			long fileMasterId,
			string comment,
			bool bKeepCheckedOut,
			DateTime lastWrite,
			VaultFileAssocParam[] associations,
			string newFileName,
			byte[] fileContents);

		public abstract VaultFile CheckinUploadedFile(
			long fileMasterId,
			string comment,
			bool bKeepCheckedOut,
			DateTime lastWrite,
			VaultFileAssocParam[] associations,
			string newFileName,
			Guid uploadIdentifier);

		public abstract VaultFile CheckoutFile(
				long folderId,
				long fileId,
				string machine,
				string localPath,
				string comment,
				bool downloadFile,
				bool allowSync,
				out byte[] fileContents);

		public abstract VaultFile UndoCheckoutFile(
				long fileMasterId,
				bool downloadFile,
				out byte[] fileContents);

		public abstract List<VaultFilePath> GetLatestAssociatedFilePathsByMasterId(long fileMasterId);

		#endregion

		#region Folder Tree Methods

		public abstract List<VaultFolder> GetFoldersByParentId(long parentFolderId);

		#endregion
	}

	/// <summary>
	/// Host, port and SSL flag are fixed by InitializeServer in the constructor. Only WindowsAuth,
	/// AutoSignIn and OptionsExpanded can change afterwards.
	/// </summary>
	[Serializable]
	public class VaultLoginInfo
	{
		private static readonly string HTTPS_PREFIX = "https://";

		private string mUserName;
		private string mPassword;
		private string mVault;
		private string mServer;
		private Int32 mPort;
		private bool mSSL;
		private bool mWindowsAuth;
		private bool mAutoSignIn;
		private bool mOptionsExpanded = true;

		public VaultLoginInfo(String username,
			String password,
			String server,
			String vault,
			bool bWinAuth,
			bool bAutoSignIn,
			bool bOptionsExpanded)
		{
			mUserName = username;
			mPassword = password;
			mVault = vault;
			mWindowsAuth = bWinAuth;
			mAutoSignIn = bAutoSignIn;
			mOptionsExpanded = bOptionsExpanded;
			InitializeServer(server);
		}

		public String UserName
		{
			get { return mUserName; }
		}

		public String Password
		{
			get { return mPassword; }
		}

		public String Server
		{
			get { return mServer; }
		}

		public String Vault
		{
			get { return mVault; }
		}

		public Int32 Port
		{
			get { return mPort; }
		}

		public bool SSL
		{
			get { return mSSL; }
		}

		public bool WindowsAuth
		{
			get { return mWindowsAuth; }
			set { mWindowsAuth = value; }
		}

		public bool AutoSignIn
		{
			get { return mAutoSignIn; }
			set { mAutoSignIn = value; }
		}

		public bool OptionsExpanded
		{
			get { return mOptionsExpanded; }
			set { mOptionsExpanded = value; }
		}

		public string ServerPath
		{
			get
			{
				string url_prefix = SSL ? HTTPS_PREFIX : string.Empty;
				string url_port = Port == 0 ? string.Empty : ":" + Port.ToString();

				return url_prefix + Server + url_port;
			}
		}

		private void InitializeServer(String server)
		{
			// For a null or empty server, mServer stays null, mSSL stays false and mPort stays 0,
			// so ServerPath returns an empty string.
			if (String.IsNullOrEmpty(server))
				return;

			if (server.StartsWith(HTTPS_PREFIX, StringComparison.CurrentCultureIgnoreCase))
			{
				mSSL = true;
				server = server.Substring(HTTPS_PREFIX.Length);
			}
			else
			{
				mSSL = false;
			}

			int portIdx = server.LastIndexOf(":");
			// A port is parsed only when the colon is not the first character and at least two
			// characters follow it. For "srv:8080", portIdx is 3 and the length is 8 > 5, so the
			// port is 8080 and the host is "srv". For "srv:8", the length is 5, which is not > 5,
			// so the port stays 0 and the host stays "srv:8".
			if (portIdx > 0 && server.Length > portIdx + 2)
			{
				var portAsString = server.Substring(portIdx + 1);
				// If parsing fails, for example with "srv:ab", TryParse sets mPort to 0 and the
				// colon suffix stays part of the host.
				if (Int32.TryParse(portAsString, out mPort))
					server = server.Remove(portIdx);
			}
			else
			{
				mPort = 0;
			}

			mServer = server;
		}
	}

	/// <summary>
	/// An immutable folder record holding its id, its parent's id and its full and short names, all
	/// fixed by the constructor.
	/// </summary>
	public class VaultFolder
	{
		private long mId;
		private long mParId;
		private string mFullName = string.Empty;
		private string mName = string.Empty;

		public VaultFolder(long id, long parId, string fullName, string name)
		{
			mId = id;
			mParId = parId;
			mFullName = fullName;
			mName = name;
		}

		public long Id
		{
			get { return mId; }
		}
		public long ParId
		{
			get { return mParId; }
		}
		public string FullName
		{
			get { return mFullName; }
		}
		public string Name
		{
			get { return mName; }
		}
	}

	/// <summary>
	/// An immutable file version record. The constructor always overwrites the initial field
	/// values, including the DateTime.Now default on mModDate.
	/// </summary>
	public class VaultFile
	{
		private long mMasterId;
		private long mId;
		private bool mCheckedOut;
		private int mCksum;
		private int mVerNum;
		private string mName = string.Empty;
		private string mComm = string.Empty;
		private string mCkOutMach = string.Empty;
		private string mCreateUserName = string.Empty;
		private DateTime mModDate = DateTime.Now;

		public VaultFile(
			long masterID,
			long id,
			string name,
			bool bCheckOut,
			string comm,
			int cksum,
			int vernum,
			string ckoutmach,
			string createusername,
			DateTime modDate)
		{
			mMasterId = masterID;
			mId = id;
			mName = name;
			mCheckedOut = bCheckOut;
			mComm = comm;
			mCksum = cksum;
			mVerNum = vernum;
			mCkOutMach = ckoutmach;
			mCreateUserName = createusername;
			mModDate = modDate;
		}

		public long MasterId { get { return mMasterId; } }
		public long Id { get { return mId; } }
		public string Name { get { return mName; } }
		public bool CheckedOut { get { return mCheckedOut; } }
		public string Comm { get { return mComm; } }
		public int Cksum { get { return mCksum; } }
		public int VerNum { get { return mVerNum; } }
		public string CkOutMach { get { return mCkOutMach; } }
		public string CreateUserName { get { return mCreateUserName; } }
		public DateTime ModDate { get { return mModDate; } }
	}

	/// <summary>
	/// Pairs a file record with a path string, as returned by the path lookup methods.
	/// </summary>
	public class VaultFilePath
	{
		private VaultFile mFile;
		private string mPath = string.Empty;

		public VaultFilePath(VaultFile file, string path)
		{
			mFile = file;
			mPath = path;
		}

		public VaultFile File { get { return mFile; } }
		public string Path { get { return mPath; } }
	}

	/// <summary>
	/// Describes one association passed to add and check-in calls: a child file id, an expected
	/// path, a reference id, a source and the association type.
	/// </summary>
	public class VaultFileAssocParam
	{
		private long mCldFileId;
		private string mExpectedVaultPath;
		private string mRefId;
		private string mSource;
		private VaultFileAssociationType mTyp;

		public VaultFileAssocParam(
			long cldFileId,
			string expectedVaultPath,
			string refId,
			string source,
			VaultFileAssociationType type)
		{
			mCldFileId = cldFileId;
			mExpectedVaultPath = expectedVaultPath;
			mRefId = refId;
			mSource = source;
			mTyp = type;
		}

		public long CldFileId { get { return mCldFileId; } }
		public string ExpectedVaultPath { get { return mExpectedVaultPath; } }
		public string RefId { get { return mRefId; } }
		public string Source { get { return mSource; } }
		public VaultFileAssociationType Typ { get { return mTyp; } }
	}

	public enum VaultFileAssociationType
	{
		Dependency = 0,
		Attachment = 1,
		None = 2
	}

	/// <summary>
	/// IsActionPermitted looks these members up by numeric value, from 0 through 13. Inserting or
	/// reordering members therefore changes which dictionary keys they match.
	/// </summary>
	public enum VaultPermissions
	{
		PermissionAllowAny = 0,
		PermissionCreateFolders,
		PermissionDeleteFolders,
		PermissionViewFolders,
		PermissionCreateFiles,
		PermissionDeleteFilesConditional,
		PermissionViewFiles,
		PermissionCreateDependency,
		PermissionCheckoutFiles,
		PermissionUndoCheckoutFiles,
		PermissionCheckinFiles,
		PermissionRenameFiles,
		PermissionRenameFolders,
		PermissionDeleteFilesUnconditional
	}
}
