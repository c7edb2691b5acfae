// Stand-in for the vault web services library (Autodesk.Connectivity.WebServices): the security,
// knowledge vault, admin and document services, answered by the local VaultStore; their Url
// points at this machine (the "VaultServer" setting, else localhost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Autodesk.Connectivity.WebServices
{
	[WebServiceBinding(Name = "SecurityServiceSoap", Namespace = "http://AutodeskDM/Services")]
	public class SecurityService : SoapHttpClientProtocol
	{
		public SecurityService() { Url = VaultStore.ServiceUrl("SecurityService"); }

		public SecuritySvc.SecurityHeader SecurityHeaderValue { get; set; }

		/// <summary>
		/// userPassword is ignored, so any password signs in, whereas the vault server checks the
		/// password and refuses a wrong one.
		/// </summary>
		public void SignIn(string userName, string userPassword, string knowledgeVault)
		{
			long userId;
			SecurityHeaderValue.Ticket = VaultStore.SignIn(userName, knowledgeVault, out userId);
			SecurityHeaderValue.UserId = userId;
		}

		public void SignOut()
		{
			VaultStore.SignOut(SecurityHeaderValue.Ticket);
		}
	}

	[WebServiceBinding(Name = "WinAuthServiceSoap", Namespace = "http://AutodeskDM/Services")]
	public class WinAuthService : SoapHttpClientProtocol
	{
		public WinAuthService() { Url = VaultStore.ServiceUrl("WinAuth/WinAuthService"); }

		public WinAuthSvc.SecurityHeader SecurityHeaderValue { get; set; }

		public void SignIn(string knowledgeVault)
		{
			long userId;
			SecurityHeaderValue.Ticket = VaultStore.SignIn(Environment.UserName, knowledgeVault, out userId);
			SecurityHeaderValue.UserId = userId;
		}
	}

	[WebServiceBinding(Name = "KnowledgeVaultServiceSoap", Namespace = "http://AutodeskDM/Services")]
	public class KnowledgeVaultService : SoapHttpClientProtocol
	{
		public KnowledgeVaultService() { Url = VaultStore.ServiceUrl("KnowledgeVaultService"); }

		public long GetMaximumFileSize()
		{
			return VaultStore.MaximumFileSizeInKB;
		}

		public KnowledgeVault[] GetAllKnowledgeVaults()
		{
			return VaultStore.VaultNames().Select(n => new KnowledgeVault { Name = n }).ToArray();
		}
	}

	[WebServiceBinding(Name = "AdminServiceSoap", Namespace = "http://AutodeskDM/Services")]
	public class AdminService : SoapHttpClientProtocol
	{
		public AdminService() { Url = VaultStore.ServiceUrl("AdminService"); }

		public AdminSvc.SecurityHeader SecurityHeaderValue { get; set; }

		// Every signed-in user holds every permission of the vault.
		public Permis[] GetPermissionsByUserId(long userId)
		{
			VaultStore.Get(SecurityHeaderValue.Ticket);
			return Enumerable.Range(1, 13).Select(i => new Permis { Id = i, Descr = "Permission" + i }).ToArray();
		}
	}

	[WebServiceBinding(Name = "DocumentServiceSoap", Namespace = "http://AutodeskDM/Services")]
	public class DocumentService : SoapHttpClientProtocol
	{
		public DocumentService() { Url = VaultStore.ServiceUrl("DocumentService"); }

		public DocumentSvc.SecurityHeader SecurityHeaderValue { get; set; }

		private VaultStore.Session Session
		{
			get { return VaultStore.Get(SecurityHeaderValue.Ticket); }
		}

		private VaultStore Store
		{
			get { return Session.Vault; }
		}

		private File Latest(VaultStore.Master master)
		{
			return Store.ToFile(master.Versions.Last());
		}

		public Folder GetFolderRoot()
		{
			return Store.GetFolder(Store.FolderId("$"));
		}

		public Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
		{
			return Store.SubFolders(parentFolderId, recurse);
		}

		public Folder GetFolderById(long folderId)
		{
			var folder = Store.GetFolder(folderId);
			if (folder == null)
				throw VaultStore.Error(1004);
			return folder;
		}

		public Folder GetFolderByPath(string path)
		{
			return GetFolderById(Store.FolderId(path));
		}

		/// <summary>
		/// isLibrary is ignored, so a plain folder is always made; the vault server makes a library
		/// folder when isLibrary is set.
		/// </summary>
		public Folder AddFolder(string name, long parentId, bool isLibrary)
		{
			return Store.AddFolder(name, parentId);
		}

		public File[] GetLatestFilesByFolderId(long folderId, bool includeHidden)
		{
			return Store.Masters.Where(m => m.FolderId == folderId).Select(Latest).ToArray();
		}

		public File GetFileById(long fileId)
		{
			return Store.ToFile(Store.GetVersion(fileId));
		}

		public File GetLatestFileByMasterId(long fileMasterId)
		{
			return Latest(Store.GetMaster(fileMasterId));
		}

		public File[] GetFilesByMasterId(long fileMasterId)
		{
			return Store.GetMaster(fileMasterId).Versions.Select(Store.ToFile).ToArray();
		}

		public Folder[] GetFoldersByFileMasterId(long fileMasterId)
		{
			return new[] { Store.GetFolder(Store.GetMaster(fileMasterId).FolderId) };
		}

		public File[] FindLatestFilesByPaths(string[] paths)
		{
			var store = Store;
			return paths.Select(p => store.Masters.Where(m => string.Equals(store.PathOf(m.Versions.Last()).Path, p,
				StringComparison.OrdinalIgnoreCase)).Select(Latest).FirstOrDefault()).ToArray();
		}

		public FilePathArray[] GetLatestFilePathsByNames(string[] fileNames)
		{
			var store = Store;
			return fileNames.Select(n => new FilePathArray
			{
				FilePaths = store.Masters.Where(m => string.Equals(m.Name, n, StringComparison.OrdinalIgnoreCase))
					.Select(m => store.PathOf(m.Versions.Last())).ToArray()
			}).ToArray();
		}

		public string DownloadFile(long fileId, bool allowSync, out byte[] fileContents)
		{
			var version = Store.GetVersion(fileId);
			fileContents = version.Contents;
			return version.Master.Name;
		}

		public string DownloadFile(long fileId, bool allowSync, out ByteArray fileContents)
		{
			byte[] bytes;
			var name = DownloadFile(fileId, allowSync, out bytes);
			fileContents = new ByteArray { Bytes = bytes };
			return name;
		}

		public ByteArray DownloadFilePart(long fileId, long firstByte, long lastByte, bool allowSync)
		{
			var contents = Store.GetVersion(fileId).Contents;
			lastByte = Math.Min(lastByte, contents.Length - 1);
			var part = new byte[Math.Max(0, lastByte - firstByte + 1)];
			Array.Copy(contents, firstByte, part, 0, part.Length);
			return new ByteArray { Bytes = part };
		}

		/// <summary>
		/// parentAssociationType, parentRecurse and childRecurse are ignored here, so only the
		/// direct children of each file come back and never its parents. The vault server adds
		/// parent links when they are asked for and follows child links further down when
		/// childRecurse is set.
		/// </summary>
		public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType,
			bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments,
			bool includeHidden)
		{
			var store = Store;
			return fileIds.Select(id => new FileAssocArray
			{
				FileAssocs = Children(store, store.GetVersion(id), childAssociationType)
					.Select(a => new FileAssoc { CldFile = store.ToFile(store.GetVersion(a.CldFileId)), Typ = a.Typ }).ToArray()
			}).ToArray();
		}

		/// <summary>
		/// releasedBiased and includeHidden are ignored, so the last version of each found master
		/// is always given. With releasedBiased set, the vault server prefers a released version.
		/// </summary>
		public FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType,
			bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments,
			bool includeHidden, bool releasedBiased)
		{
			var store = Store;
			return fileMasterIds.Select(id =>
			{
				var found = new List<VaultStore.Master>();
				Collect(store, store.GetMaster(id), childAssociationType, childRecurse, found);
				return new FilePathArray { FilePaths = found.Select(m => store.PathOf(m.Versions.Last())).ToArray() };
			}).ToArray();
		}

		private static IEnumerable<FileAssocParam> Children(VaultStore store, VaultStore.Version version, FileAssociationTypeEnum type)
		{
			return version.Assocs.Where(a => type == FileAssociationTypeEnum.All || a.Typ.ToString() == type.ToString());
		}

		private static void Collect(VaultStore store, VaultStore.Master master, FileAssociationTypeEnum type, bool recurse, List<VaultStore.Master> found)
		{
			foreach (var assoc in Children(store, master.Versions.Last(), type))
			{
				var child = store.GetVersion(assoc.CldFileId).Master;
				if (found.Contains(child))
					continue;
				found.Add(child);
				if (recurse)
					Collect(store, child, type, recurse, found);
			}
		}

		public File AddFile(long folderId, string fileName, string comment, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, FileClassification fileClassification, bool hidden, byte[] fileContents)
		{
			var session = Session;
			var master = session.Vault.NewMaster(folderId, fileName);
			return session.Vault.ToFile(session.Vault.AddVersion(master, fileContents, comment, session.User, lastWrite, associations));
		}

		public Guid UploadFilePart(Guid uploadIdentifier, byte[] filePart)
		{
			var store = Store;
			if (uploadIdentifier == Guid.Empty)
			{
				uploadIdentifier = Guid.NewGuid();
				store.Uploads[uploadIdentifier] = new MemoryStream();
			}
			store.Uploads[uploadIdentifier].Write(filePart, 0, filePart.Length);
			return uploadIdentifier;
		}

		private byte[] TakeUpload(Guid uploadIdentifier)
		{
			MemoryStream upload;
			if (!Store.Uploads.TryGetValue(uploadIdentifier, out upload))
				throw VaultStore.Error(1000);
			Store.Uploads.Remove(uploadIdentifier);
			return upload.ToArray();
		}

		public File AddUploadedFile(long folderId, string fileName, string comment, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, FileClassification fileClassification, bool hidden, Guid uploadIdentifier)
		{
			return AddFile(folderId, fileName, comment, lastWrite, associations, bom, fileClassification, hidden, TakeUpload(uploadIdentifier));
		}

		// Only a file checked out can be checked in (1005 otherwise); kept checked out on request.
		public File CheckinFile(long fileMasterId, string comment, bool keepCheckedOut, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, byte[] fileContents)
		{
			var session = Session;
			var master = session.Vault.GetMaster(fileMasterId);
			if (!master.CheckedOut)
				throw VaultStore.Error(1005);
			session.Vault.Rename(master, newFileName);
			var version = session.Vault.AddVersion(master, fileContents, comment, session.User, lastWrite, associations);
			master.CheckedOut = keepCheckedOut;
			if (!keepCheckedOut)
				master.Machine = string.Empty;
			return session.Vault.ToFile(version);
		}

		public File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, bool copyBom, string newFileName, Guid uploadIdentifier, FileClassification fileClassification, bool hidden)
		{
			return CheckinFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification,
				hidden, TakeUpload(uploadIdentifier));
		}

		// A file already checked out can't be checked out again (1003 from the server).
		public File CheckoutFile(long folderId, long fileId, CheckoutFileOptions option, string machine, string localPath, string comment,
			bool downloadFile, bool allowSync, out byte[] fileContents)
		{
			var session = Session;
			var store = session.Vault;
			var master = store.GetVersion(fileId).Master;
			if (master.CheckedOut)
				throw VaultStore.Error(1003);
			master.CheckedOut = true;
			master.Machine = machine;
			master.User = session.User;
			var latest = master.Versions.Last();
			fileContents = downloadFile ? latest.Contents : null;
			return store.ToFile(latest);
		}

		// A file above the largest message can't come back with the undo (1101): it is fetched in parts.
		public File UndoCheckoutFile(long fileMasterId, bool downloadFile, out byte[] fileContents)
		{
			var store = Store;
			var master = store.GetMaster(fileMasterId);
			if (!master.CheckedOut)
				throw VaultStore.Error(1005);
			if (downloadFile && master.Versions.Last().Contents.Length > VaultStore.MaximumFileSizeInKB * 1024)
				throw VaultStore.Error(1101);
			master.CheckedOut = false;
			master.Machine = string.Empty;
			var latest = master.Versions.Last();
			fileContents = downloadFile ? latest.Contents : null;
			return store.ToFile(latest);
		}

		// The 2013 forms: contents as a ByteArray, downloads chosen by DownloadOptions.
		public File AddFile(long folderId, string fileName, string comment, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, FileClassification fileClassification, bool hidden, ByteArray fileContents)
		{
			return AddFile(folderId, fileName, comment, lastWrite, associations, bom, fileClassification, hidden, fileContents.Bytes);
		}

		public Guid UploadFilePart(Guid uploadIdentifier, ByteArray filePart)
		{
			return UploadFilePart(uploadIdentifier, filePart.Bytes);
		}

		public File CheckinFile(long fileMasterId, string comment, bool keepCheckedOut, DateTime lastWrite, FileAssocParam[] associations,
			BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray fileContents)
		{
			return CheckinFile(fileMasterId, comment, keepCheckedOut, lastWrite, associations, bom, copyBom, newFileName, fileClassification,
				hidden, fileContents.Bytes);
		}

		public File CheckoutFile(long folderId, long fileId, CheckoutFileOptions option, string machine, string localPath, string comment,
			DownloadOptions downloadOption, bool allowSync, out ByteArray fileContents)
		{
			byte[] bytes;
			var file = CheckoutFile(folderId, fileId, option, machine, localPath, comment, downloadOption == DownloadOptions.DownloadFile,
				allowSync, out bytes);
			fileContents = bytes == null ? null : new ByteArray { Bytes = bytes };
			return file;
		}

		public File UndoCheckoutFile(long fileMasterId, DownloadOptions downloadOption, out ByteArray fileContents)
		{
			byte[] bytes;
			var file = UndoCheckoutFile(fileMasterId, downloadOption == DownloadOptions.DownloadFile, out bytes);
			fileContents = bytes == null ? null : new ByteArray { Bytes = bytes };
			return file;
		}
	}
}
