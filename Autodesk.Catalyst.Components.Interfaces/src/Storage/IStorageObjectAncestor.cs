using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Interface for an object that has well defined descendants
    /// </summary>
    public interface IStorageObjectAncestor
    {
        /// <summary>
        /// Retrieves the requested IStorageObjectDescendant for this ancestor, if it exists. The requested kind
        /// must match exactly.
        /// </summary>
        /// <param name="kind">Guid associated with the descendant</param>
        /// <returns>The requested IStorageObjectDescendant object or null if it does not exist.</returns>
        IStorageObjectDescendant GetDescendant(System.Guid kind);
    }
}
