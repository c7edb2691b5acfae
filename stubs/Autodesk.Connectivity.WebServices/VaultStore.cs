// Stand-in for the vault server behind the web services library: keeps each knowledge vault as a
// folder of this machine (the "VaultFolder" setting, else vault under the temp folder), its
// folders as folders and the latest version of each file as a file; versions, check-outs and
// associations are held while the program runs.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;

namespace Autodesk.Connectivity.WebServices
{
	internal class VaultStore
	{
		internal class Master
		{
			public long Id, FolderId;
			public string Name;
			public List<Version> Versions = new List<Version>();
			public bool CheckedOut;
			public string Machine, User;
		}

		internal class Version
		{
			public long Id;
			public Master Master;
			public int VerNum;
			public string Comment, User;
			public DateTime Mod;
			public byte[] Contents;
			public List<FileAssocParam> Assocs = new List<FileAssocParam>();
		}

		internal class Session
		{
			public string User;
			public long UserId;
			public VaultStore Vault;
		}

		internal const long MaximumFileSizeInKB = 4096;

		private static readonly Dictionary<string, VaultStore> sVaults = new Dictionary<string, VaultStore>();
		private static readonly Dictionary<Guid, Session> sSessions = new Dictionary<Guid, Session>();
		private static readonly Dictionary<string, long> sUsers = new Dictionary<string, long>();

		private readonly string mRoot;
		private readonly Dictionary<long, string> mFolders = new Dictionary<long, string>();
		private readonly List<Master> mMasters = new List<Master>();
		private readonly Dictionary<long, Version> mVersions = new Dictionary<long, Version>();
		internal readonly Dictionary<Guid, MemoryStream> Uploads = new Dictionary<Guid, MemoryStream>();
		private long mNextId = 1;

		internal static string Folder
		{
			get { return ConfigurationManager.AppSettings["VaultFolder"] ?? Path.Combine(Path.GetTempPath(), "vault"); }
		}

		internal static string ServiceUrl(string service)
		{
			return "http://" + (ConfigurationManager.AppSettings["VaultServer"] ?? "localhost") + "/AutodeskDM/Services/" + service + ".asmx";
		}

		internal static SoapException Error(int code)
		{
			var doc = new XmlDocument();
			var detail = doc.CreateElement("detail");
			detail.AppendChild(doc.CreateElement("errorcode")).InnerText = code.ToString();
			return new SoapException(code.ToString(), SoapException.ServerFaultCode, string.Empty, detail);
		}

		internal static string[] VaultNames()
		{
			Directory.CreateDirectory(Folder);
			return Directory.GetDirectories(Folder).Select(Path.GetFileName).ToArray();
		}

		internal static Guid SignIn(string user, string vault, out long userId)
		{
			// In this stub any non-empty user name signs in, with no password asked, and its id is
			// its order of first sign-in; the Vault server instead checks the account and its
			// password and refuses a sign-in that does not match one.
			if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(vault))
				throw Error(300);
			if (!sUsers.TryGetValue(user, out userId))
				sUsers[user] = userId = sUsers.Count + 1;
			VaultStore store;
			// A vault name not met before gets a new, empty folder here and signs in; the Vault
			// server instead refuses a sign-in to a vault it does not hold.
			if (!sVaults.TryGetValue(vault, out store))
				sVaults[vault] = store = new VaultStore(Path.Combine(Folder, vault));
			var ticket = Guid.NewGuid();
			sSessions[ticket] = new Session { User = user, UserId = userId, Vault = store };
			return ticket;
		}

		internal static void SignOut(Guid ticket)
		{
			sSessions.Remove(ticket);
		}

		// Every document call needs a ticket from a sign-in; without one the server answers 300.
		internal static Session Get(Guid ticket)
		{
			Session session;
			if (!sSessions.TryGetValue(ticket, out session))
				throw Error(300);
			return session;
		}

		private VaultStore(string root)
		{
			mRoot = root;
			Directory.CreateDirectory(root);
			Load(AddFolderPath("$"), root);
		}

		private void Load(long folderId, string dir)
		{
			foreach (var file in Directory.GetFiles(dir))
				AddVersion(NewMaster(folderId, Path.GetFileName(file)), System.IO.File.ReadAllBytes(file), string.Empty, string.Empty, System.IO.File.GetLastWriteTime(file), null);
			foreach (var sub in Directory.GetDirectories(dir))
				Load(AddFolderPath(mFolders[folderId] + "/" + Path.GetFileName(sub)), sub);
		}

		private long AddFolderPath(string fullName)
		{
			var id = mNextId++;
			mFolders[id] = fullName;
			return id;
		}

		private string LocalPath(string fullName)
		{
			return Path.Combine(mRoot, fullName.Substring(1).TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
		}

		internal Folder GetFolder(long id)
		{
			string fullName;
			if (!mFolders.TryGetValue(id, out fullName))
				return null;
			var name = fullName.Substring(fullName.LastIndexOf('/') + 1);
			var parent = fullName == "$" ? -1 : FolderId(fullName.Substring(0, fullName.LastIndexOf('/')));
			return new Folder { Id = id, ParId = parent, FullName = fullName, Name = name };
		}

		internal long FolderId(string fullName)
		{
			fullName = fullName.TrimEnd('/');
			foreach (var pair in mFolders)
				if (string.Equals(pair.Value, fullName, StringComparison.OrdinalIgnoreCase))
					return pair.Key;
			return -1;
		}

		internal Folder[] SubFolders(long parentId, bool recurse)
		{
			var parent = mFolders[parentId] + "/";
			return mFolders.Where(f => f.Value.StartsWith(parent) && (recurse || f.Value.IndexOf('/', parent.Length) < 0))
				.Select(f => GetFolder(f.Key)).ToArray();
		}

		internal Folder AddFolder(string name, long parentId)
		{
			var fullName = mFolders[parentId] + "/" + name;
			if (FolderId(fullName) >= 0)
				throw Error(1011);
			Directory.CreateDirectory(LocalPath(fullName));
			return GetFolder(AddFolderPath(fullName));
		}

		internal Master NewMaster(long folderId, string name)
		{
			if (!mFolders.ContainsKey(folderId))
				throw Error(1004);
			if (mMasters.Any(m => m.FolderId == folderId && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)))
				throw Error(1008);
			var master = new Master { Id = mNextId++, FolderId = folderId, Name = name };
			mMasters.Add(master);
			return master;
		}

		internal Master GetMaster(long masterId)
		{
			var master = mMasters.FirstOrDefault(m => m.Id == masterId);
			if (master == null)
				throw Error(1013);
			return master;
		}

		internal Version GetVersion(long fileId)
		{
			Version version;
			if (!mVersions.TryGetValue(fileId, out version))
				throw Error(1013);
			return version;
		}

		internal Version AddVersion(Master master, byte[] contents, string comment, string user, DateTime lastWrite, FileAssocParam[] assocs)
		{
			var version = new Version
			{
				Id = mNextId++, Master = master, VerNum = master.Versions.Count + 1, Comment = comment, User = user,
				Mod = lastWrite, Contents = contents
			};
			if (assocs != null)
				version.Assocs.AddRange(assocs);
			master.Versions.Add(version);
			mVersions[version.Id] = version;
			var path = LocalPath(mFolders[master.FolderId] + "/" + master.Name);
			if (!System.IO.File.Exists(path) || master.Versions.Count > 1)
				System.IO.File.WriteAllBytes(path, contents);
			return version;
		}

		internal void Rename(Master master, string newName)
		{
			if (string.IsNullOrEmpty(newName) || newName == master.Name)
				return;
			var folder = mFolders[master.FolderId] + "/";
			System.IO.File.Move(LocalPath(folder + master.Name), LocalPath(folder + newName));
			master.Name = newName;
		}

		internal File ToFile(Version version)
		{
			var master = version.Master;
			// The checksum of the contents is their CRC-32.
			var crc = 0xFFFFFFFFu;
			foreach (var b in version.Contents)
			{
				crc ^= b;
				for (var bit = 0; bit < 8; bit++)
					crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
			var sum = unchecked((int)~crc);
			return new File
			{
				MasterId = master.Id, Id = version.Id, Name = master.Name, Comm = version.Comment, Cksum = sum,
				// A file checked out is reported as the checking-out user's.
				VerNum = version.VerNum, CreateUserName = master.CheckedOut ? master.User : version.User, ModDate = version.Mod,
				CheckedOut = master.CheckedOut && version == master.Versions.Last(), CkOutMach = master.Machine
			};
		}

		internal IEnumerable<Master> Masters
		{
			get { return mMasters; }
		}

		internal FilePath PathOf(Version version)
		{
			return new FilePath { File = ToFile(version), Path = mFolders[version.Master.FolderId] + "/" + version.Master.Name };
		}
	}
}
