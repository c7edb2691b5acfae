using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Context shared across nested Save and Load calls; CurrentObject follows a stack of pushed
    /// objects.
    /// </summary>
    public interface IStorageContext
    {
        /// <summary>
        /// Provides access to the storage provider from which this contecxt was opened.
        /// </summary>
        IStorageProvider Provider
        {
            get;
        }

        /// <summary>
        /// Provides access to the storage stream that can be read from or written into.
        /// </summary>
        IStorageStream CurrentStream
        {
            // The stream that reads and writes in the current scope go through.
            get;
        }

        /// <summary>
        /// When within the scope of the object's Save or Load member functions, this provides
        /// the information about the object being loaded or saved into.
        /// </summary>
        StorageObjectInformation CurrentObject
        {
            get;
        }

        /// <summary>
        /// Convenience property to help identify the IDocument that originates with a storage context.
        /// </summary>
        IDocument CurrentDocument
        {
            get;
        }

        /// <summary>
        /// Sets the current position within the stream. Zero indexed.
        /// </summary>
        uint CurrentPosition
        {
            get;
            // Zero-based position within CurrentStream; moving it changes where the next read or
            // write happens.
            set;
        }

        /// <summary>
        /// Inforamtion on how this context should handle certain cases.
        /// </summary>
        StorageContextFlags Flags
        {
            get;
            // Settable so a context's handling can be changed while it is in use.
            set;
        }

        /// <summary>
        /// When within the scope of serialization of an object, that object indicates if
        /// it needs to increase its score to IStorageObject methods. In the normal
        /// course of events where this object is invoked from within the scope of another
        /// object, this method sets the current object for the context to the passed in value.
        /// </summary>
        /// <param name="storageObject">THe object to be set as the current object.</param>
        void PushStorageObject(StorageObjectInformation storageObject);

        /// <summary>
        /// Removes the current object from the context. The CurrentObject property will likely
        /// become null. For proper nested serialization, use this method to unlink the recently pushed storage
        /// object from this context.
        /// </summary>
        void PopStorageObject();

        /// <summary>
        /// How many objects are on the stack
        /// </summary>
        uint PushedStorageObjects
        {
            // Depth of the push stack; zero means no object is current.
            get;
        }

        /// <summary>
        /// Describes the global settings of the storgae providers. A reference to this interface should be deposited when 
        /// initializing the serialization system.
        /// </summary>
        StorageProviderDescriptor Descriptor
        {
            get;
        }

        /// <summary>
        /// When an object one stored is being written back, these represent the objects in their
        /// place that should be utilized instead of the originals.
        /// </summary>
        Dictionary<uint, IStorageObjectIdentified> ObjectReplacements
        {
            get;
            // Keyed by a uint object id; entries replace the originals when objects are written
            // back.
            set;
        }

        /// <summary>
        /// Tell the context that the migrator is required
        /// </summary>
        void RequiresMigration(Migrator migratorRequired);
    }
}
