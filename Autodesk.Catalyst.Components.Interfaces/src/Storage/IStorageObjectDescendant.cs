using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Interface for an object that is the descendant of another
    /// </summary>
    public interface IStorageObjectDescendant
    {
        /// <summary>
        /// The ancestor of this descendant
        /// </summary>
        IStorageObjectAncestor Ancestor
        {
            // Together with Kind, this lets the ancestor's GetDescendant find this object by an
            // exact Guid match.
            get;
        }

        /// <summary>
        /// The kind of the descendant
        /// </summary>
        Guid Kind
        {
            get;
        }
    }
}
