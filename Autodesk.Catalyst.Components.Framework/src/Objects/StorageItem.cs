using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>Identifies a file or folder in an online storage: its id, its name and the folder it is in.</summary>
    [DataContract]
    public class StorageItem
    {
        /// <summary>
        /// One step of the path of an item.
        /// </summary>
        [DataContract]
        public class ParentData
        {
            public ParentData()
            {
            }

            public ParentData(string id, string name)
            {
                Id = id;
                Name = name;
            }

            [DataMember]
            public string Id { get; set; }

            [DataMember]
            public string Name { get; set; }
        }

        public StorageItem()
        {
        }

        public StorageItem(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public StorageItem(string id, string name, string parentId)
            : this(id, name)
        {
            this.parentId = parentId;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string parentId { get; set; }

        /// <summary>
        /// The extension of the item's name, with its dot.
        /// </summary>
        public string FileType
        {
            get { return Path.GetExtension(Name ?? string.Empty); }
        }

        /// <summary>
        /// The item and the folders above it: the item first, the top folder last.
        /// </summary>
        public ParentData[] ParentPaths { get; set; }

        /// <summary>
        /// The item's metadata (title, description, sizes...) as the storage service keeps it.
        /// </summary>
        [DataMember]
        public StorageItemMetaData MetaData
        {
            get { return mMetaData ?? (mMetaData = new StorageItemMetaData()); }
            set { mMetaData = value; }
        }

        private StorageItemMetaData mMetaData;

        /// <summary>
        /// The path of an item in the given folder (null for the top).
        /// </summary>
        public static ParentData[] GetParentPath(StorageItem item, StorageItem parent)
        {
            List<ParentData> path = new List<ParentData>();
            path.Add(new ParentData(item.Id, item.Name));
            if (parent != null)
            {
                path.AddRange(parent.ParentPaths ?? GetParentPath(parent, null));
            }
            return path.ToArray();
        }
    }

    /// <summary>
    /// The metadata of a stored item: values by name, the names compared without regard to case.
    /// </summary>
    [CollectionDataContract(ItemName = "Entry", KeyName = "Name", ValueName = "Value")]
    public class StorageItemMetaData : Dictionary<string, string>
    {
        public StorageItemMetaData()
            : base(System.StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// The value of the name; empty when the item has none.
        /// </summary>
        public string GetValue(string name)
        {
            string value;
            return TryGetValue(name, out value) && value != null ? value : string.Empty;
        }
    }
}
