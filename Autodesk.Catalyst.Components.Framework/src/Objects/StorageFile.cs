using System.Runtime.Serialization;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A file of the online storage, beside its folders.
    /// </summary>
    [DataContract]
    public class StorageFile : StorageItem
    {
        public StorageFile(string id, string name, string parentId)
            : base(id, name, parentId)
        {
        }

        /// <summary>The hash of the file's contents, by which a link to the shared file names it.</summary>
        [DataMember]
        public string Hash { get; set; }
    }
}
