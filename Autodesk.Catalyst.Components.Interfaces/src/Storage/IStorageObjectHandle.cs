using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// A handle that lets one defer loading of large objects.
    /// </summary>
    public interface IStorageObjectHandle
    {
        /// <summary>
        /// Provides access to the target object. If NULL, the object is presently not loaded and one must
        /// load the target before using it. As the object is not loaded, this could be NULL or not-NULL.
        /// </summary>
        object Target
        {
            // A null Target does not prove the object is absent; check HasTarget before use.
            get;
        }

        /// <summary>
        /// Provides the underlying record handle.
        /// </summary>
        UInt32 Handle
        {
            // Zero means the handle points at no persistent record.
            get;
        }

        /// <summary>
        /// Returns true if this unit has a non-zero handle against a persistent storage provider.
        /// </summary>
        bool HasHandle
        {
            // True only when Handle is non-zero against a persistent provider.
            get;
        }

        /// <summary>
        /// Returns true if the target is available for requests to Target.
        /// </summary>
        bool HasTarget
        {
            get;
        }

        /// <summary>
        /// If the handle is a generic value type, this holds the type with which the handle was initialized.
        /// </summary>
        Type Type
        {
            // Holds the type given when the handle was created as a generic value type.
            get;
        }

        /// <summary>
        /// Attempts to load the target for an object using a IStorageContext representing the IStorageProvider
        /// that was utilized originally to create or specified during creation of the handle.
        /// </summary>
        void LoadTarget();

        /// <summary>
        /// Attempts to load a target object using the specific IStorageProvider
        /// represented by the parameter IStorageProvider.
        /// </summary>
        /// <param name="provider">Target IStorageProvider for loading</param>
        void LoadTarget(IStorageProvider provider);
    }
}
