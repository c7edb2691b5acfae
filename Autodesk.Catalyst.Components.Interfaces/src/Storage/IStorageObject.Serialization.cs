namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Defines the interface for actually performing serialization between in memory objects
    /// and objects contained within a storage provider and representing a complete entity.
    /// </summary>
    public partial interface IStorageObject
    {
        /// <summary>
        /// Instructs an object to serialize itself. The Save function does not call the other object's
        /// Save function or Load function unless that object is the storage object for an embedded
        /// storage provider.
        /// </summary>
        /// <param name="context">Provides access to serialization context between objects.</param>
        void Save(IStorageContext context);

        /// <summary>
        /// Instructs an object to deserialize itself. 
        /// </summary>
        /// <param name="context">Provides access to serialization context between objects.</param>
        void Load(IStorageContext context);

        /// <summary>
        /// While Saving or Loading, this provides the storage provider being operated upon. This is
        /// defaulted within the context of the object being serialized.
        /// </summary>
        IStorageProvider StorageProvider
        {
            // Settable because the provider is assigned for the object being serialized.
            get; set;
        }

        /// <summary>
        /// Identifies the state of the object. Treat this as a simple data variable. The storage
        /// provider's host framework will store the backing data.
        /// </summary>
        StorageObjectStates State
        {
            // Read-only; changes go through ChangeState so the object can act on them.
            get;
        }

        /// <summary>
        /// Updates the state of the object. This signals that the object itself should take steps to 
        /// update itself to reflect the changing state. 
        /// </summary>
        /// <param name="newState">The new state that the object should update itself equivalently to.</param>
        /// <remarks>
        /// Substainially complex objects like component definitions may try to act lazily (not loading
        /// themselves unless otherwise instructed) and not perform actions like clearing the object until
        /// the State changes to Clean. Implement ChangeState as defined in this base interface to force
        /// an object to saturate itself into whatever the state the manipulador code wants it to be.
        /// </remarks>
        void ChangeState(StorageObjectStates newState);

        /// <summary>
        /// Identifies the object ID of this storage object. This is important when generating definitions. Very few
        /// implementations of this function exist, as it's only really appropriate for the component definitions to have
        /// Object ID's.
        /// </summary>
        ulong ObjectID
        {
            // Mostly meaningful for component definitions; other implementations may not assign
            // one.
            get;
        }
    }
}
