using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    /// <summary>
    /// Reports how much of a file has gone up or down.
    /// </summary>
    public delegate void StorageProgressHandler(long done, long total);

    /// <summary>
    /// The user's account with an online service and the files kept there: signing in and out,
    /// and the folders and files of the storage. A plug-in that talks to such a service registers
    /// it; the application has none of its own.
    /// </summary>
    public abstract class IdentityAndStorageService : Service
    {
        public static Guid IdentityAndStorageServiceType = new Guid("{0C3E9B57-4B0B-4E86-9E2D-5A1F7C8D6B21}");

        public override Guid ServiceType
        {
            get { return IdentityAndStorageServiceType; }
        }

        /// <summary>
        /// Whether the user is signed in.
        /// </summary>
        public abstract bool LoggedIn { get; }

        /// <summary>
        /// The signed-in user's name with the service; empty when signed out.
        /// </summary>
        public abstract string UserId { get; }

        /// <summary>
        /// Asks the user to sign in.
        /// </summary>
        public abstract void Login();

        public abstract void Logout();

        /// <summary>
        /// The contents of a stored file.
        /// </summary>
        public abstract void GetFile(string serviceId, string fileId, string parentId, out byte[] data);

        /// <summary>
        /// The items of a folder of a service's storage (the top folder for a null parent).
        /// </summary>
        public abstract StorageResponse GetStorageItems(string serviceId, string parentId);

        /// <summary>
        /// The items of a folder of the user's own storage.
        /// </summary>
        public abstract StorageResponse GetStorageItems(string parentId);

        public abstract StorageResponse PutFolder(string parentId, string folderName);

        public abstract StorageResponse PutFile(string parentId, string localFileName, Dictionary<string, string> metaData, StorageProgressHandler progress);

        public abstract StorageResponse UpdateFile(string parentId, string localFileName, string fileId, Dictionary<string, string> metaData, StorageProgressHandler progress);

        public abstract StorageResponse UpdateFileMetadata(string serviceId, string fileName, string fileId, string parentId, Dictionary<string, string> metaData, StorageProgressHandler progress);
    }

    /// <summary>
    /// The answer of the storage: the items it returned, or the error it gave.
    /// </summary>
    public class StorageResponse
    {
        private StorageItems mReturnedItems = new StorageItems();

        /// <summary>
        /// The error the service gave; null or empty when it succeeded.
        /// </summary>
        public string Error { get; set; }

        public StorageItems ReturnedItems
        {
            get { return mReturnedItems; }
            set { mReturnedItems = value ?? new StorageItems(); }
        }
    }

    /// <summary>
    /// Stored items by their identifier.
    /// </summary>
    public class StorageItems : Dictionary<string, StorageItem>
    {
        /// <summary>
        /// Adds the item, replacing one of the same identifier.
        /// </summary>
        public void AddItem(StorageItem item)
        {
            this[item.Id ?? string.Empty] = item;
        }
    }
}
