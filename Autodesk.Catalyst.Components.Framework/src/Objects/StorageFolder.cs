/*
 * Marks a document storage folder as a data-contract StorageItem, passing the id, the name and an
 * optional parent id straight to the base class.
 */
using System.Runtime.Serialization;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>Identifies a folder in a document's internal storage</summary>
    [DataContract]
    public class StorageFolder : StorageItem
    {
        /// <summary>
        /// Passes no parent id to the base.
        /// </summary>
        public StorageFolder(string id, string name)
            : base(id, name)
        {
        }

        public StorageFolder(string id, string name, string parentId)
            : base(id, name, parentId)
        {
        }

        /// <summary>
        /// Leaves every value to the base class's parameterless constructor.
        /// </summary>
        public StorageFolder()
        {
        }
    }
}
