// Stand-in for the online identity and storage service (sign-in and the user's files kept online),
// under PlugIns.LandeLia's client of it: no service is reached. It is signed out unless a caller signs a user in
// with SignIn; the sign-in page asked of the user signs in only the user a test's own call left for
// it (SignInPageUser). A signed-in user's folders and files are kept in memory for each storage
// (the service's own and any other by its id), each folder under its parent.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Services
{
    public abstract class LandeLiaService : IdentityAndStorageService
    {
        private const string Root = "@root";
        private readonly Dictionary<string, string> mProviderInfo = new Dictionary<string, string>();
        private readonly Dictionary<string, StorageItem> mItems = new Dictionary<string, StorageItem>();
        private readonly Dictionary<string, byte[]> mContents = new Dictionary<string, byte[]>();
        private string mUserId;
        private int mNextId;

        public void AddProviderInfo(string name, string value)
        {
            mProviderInfo[name] = value;
        }

        /// <summary>Called once the application is ready; there is no session to restore.</summary>
        public void Initialize()
        {
        }

        public override bool LoggedIn
        {
            get { return mUserId != null; }
        }

        public override string UserId
        {
            get { return mUserId ?? string.Empty; }
        }

        /// <summary>The user who signs in on the next sign-in page; none unless a test sets one.</summary>
        public string SignInPageUser { get; set; }

        /// <summary>No sign-in page can be reached here: only the user a test left for it signs in.</summary>
        public override void Login()
        {
            if (SignInPageUser != null)
                SignIn(SignInPageUser);
            SignInPageUser = null;
        }

        /// <summary>Signs the user in, as the sign-in page would.</summary>
        public void SignIn(string userId)
        {
            mUserId = userId;
        }

        public override void Logout()
        {
            mUserId = null;
        }

        private string OwnService
        {
            get
            {
                string serviceId;
                return mProviderInfo.TryGetValue("ServiceID", out serviceId) ? serviceId : string.Empty;
            }
        }

        private static string Key(string serviceId, string id)
        {
            return serviceId + "/" + id;
        }

        private StorageResponse Refused()
        {
            return new StorageResponse { Error = "Not signed in" };
        }

        public override void GetFile(string serviceId, string fileId, string parentId, out byte[] data)
        {
            if (!LoggedIn || !mContents.TryGetValue(Key(serviceId, fileId), out data))
            {
                data = new byte[0];
            }
        }

        public override StorageResponse GetStorageItems(string serviceId, string parentId)
        {
            if (!LoggedIn)
                return Refused();
            StorageResponse response = new StorageResponse();
            string parent = parentId ?? Root;
            foreach (KeyValuePair<string, StorageItem> item in mItems)
            {
                if (item.Key.StartsWith(serviceId + "/", StringComparison.Ordinal) && item.Value.parentId == parent)
                    response.ReturnedItems.AddItem(item.Value);
            }
            return response;
        }

        public override StorageResponse GetStorageItems(string parentId)
        {
            return GetStorageItems(OwnService, parentId);
        }

        /// <summary>Adds a folder to a storage; Put for the service's own.</summary>
        public StorageResponse PutFolder(string serviceId, string parentId, string folderName)
        {
            if (!LoggedIn)
                return Refused();
            StorageFolder folder = new StorageFolder((++mNextId).ToString(), folderName, parentId ?? Root);
            mItems[Key(serviceId, folder.Id)] = folder;
            StorageResponse response = new StorageResponse();
            response.ReturnedItems.AddItem(folder);
            return response;
        }

        public override StorageResponse PutFolder(string parentId, string folderName)
        {
            return PutFolder(OwnService, parentId, folderName);
        }

        /// <summary>Adds a file of the given name and contents to a storage; PutFile for the service's own.</summary>
        public StorageResponse PutFile(string serviceId, string parentId, string fileName, byte[] contents, Dictionary<string, string> metaData)
        {
            if (!LoggedIn)
                return Refused();
            StorageFile file = new StorageFile((++mNextId).ToString(), fileName, parentId ?? Root);
            return Store(serviceId, file, contents, metaData);
        }

        public override StorageResponse PutFile(string parentId, string localFileName, Dictionary<string, string> metaData, StorageProgressHandler progress)
        {
            return PutFile(OwnService, parentId, Path.GetFileName(localFileName), File.ReadAllBytes(localFileName), metaData);
        }

        public override StorageResponse UpdateFile(string parentId, string localFileName, string fileId, Dictionary<string, string> metaData, StorageProgressHandler progress)
        {
            if (!LoggedIn)
                return Refused();
            StorageItem file;
            if (!mItems.TryGetValue(Key(OwnService, fileId), out file))
                return new StorageResponse { Error = "No such file" };
            return Store(OwnService, file, File.ReadAllBytes(localFileName), metaData);
        }

        public override StorageResponse UpdateFileMetadata(string serviceId, string fileName, string fileId, string parentId, Dictionary<string, string> metaData, StorageProgressHandler progress)
        {
            if (!LoggedIn)
                return Refused();
            StorageItem file;
            if (!mItems.TryGetValue(Key(serviceId, fileId), out file))
                return new StorageResponse { Error = "No such file" };
            return Store(serviceId, file, mContents[Key(serviceId, fileId)], metaData);
        }

        private StorageResponse Store(string serviceId, StorageItem file, byte[] contents, Dictionary<string, string> metaData)
        {
            mItems[Key(serviceId, file.Id)] = file;
            mContents[Key(serviceId, file.Id)] = contents;
            if (file is StorageFile)
            {
                using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    ((StorageFile)file).Hash = BitConverter.ToString(sha.ComputeHash(contents)).Replace("-", "").ToLowerInvariant();
            }
            if (metaData != null)
            {
                foreach (KeyValuePair<string, string> entry in metaData)
                    file.MetaData[entry.Key] = entry.Value;
            }
            StorageResponse response = new StorageResponse();
            response.ReturnedItems.AddItem(file);
            return response;
        }
    }
}
