using System;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Defines the interface for a storage provider, which is a container of storage objects that is display stated
    /// independent store.
    /// </summary>
    public interface IStorageProvider
    {
        /// <summary>
        /// Returns the Guid that is the UniqueIdentifier for this storage provider, which should be found in its storage
        /// stream. Optimally, this value changes when new content is store to the provider.
        /// </summary>
        Guid UniqueIdentifier
        {
            // Read from the stored stream; it may change when new content is stored.
            get;
        }

        /// <summary>
        /// Provides access to the storage context for a particular storage provider.
        /// </summary>
        IStorageContext Context
        {
            // The single context used for this provider's serialization scope.
            get;
        }

        /// <summary>
        /// Saves a object into the storage provider with pointer information. This acquires references against the
        /// provider, so null handling is bypassed.
        /// </summary>
        /// <param name="identifier">The identification to write the object.</param>
        /// <param name="o">The object to print. The type will be deduced from the object.</param>
        void SaveObject(string identifier, object o);

        /// <summary>
        /// Loads an object from a pointer inside the storage provider.
        /// This acquires references against the provider, so null handling is bypassed.
        /// </summary>
        /// <param name="identifier">The identification to read from the provider.</param>
        /// <returns>An instance of an object deserialized with no pointers.</returns>
        object LoadObject(string identifier);

        /// <summary>
        /// Loads an object from a pointer inside the storage provider and installs it inside the
        /// a pre-allocated found inside the provider's object table
        /// This acquires references against the provider, so null handling is bypassed.
        /// </summary>
        /// <param name="identifier">The identification to read from the provider.</param>
        /// <param name="knownDestination">The object the provider will allocate and use during load and deserialize</param>
        void LoadObject(string identifier, IStorageObject knownDestination);

        /// <summary>
        /// Loads a portion of the storage provider into a handle for lazy deserialization later.
        /// This does not acquire references.
        /// </summary>
        /// <typeparam name="T">Generic type to be utilized to specify anything about the expected object.</typeparam>
        /// <param name="handle">The handle to place information into.</param>
        void BindHandle<T>(StorageObjectHandle<T> handle) where T : class, IStorageObject;

        /// <summary>
        /// Loads a portion of the storage provider into a handle for lazy deserializetion later.
        /// This does not acquire references
        /// </summary>
        /// <typeparam name="T">Generic type to be untilized to specify anything about the expected object.</typeparam>
        /// <param name="handle">The handle to place information into.</param>
        /// <param name="type">The registered type for the given handle</param>
        void BindHandle<T>(StorageObjectHandle<T> handle, out RegisteredType type) where T : class, IStorageObject;

        /// <summary>
        /// Provided a descriptor to a source that contains embedded storage, retrieves the embedded storage from the
        /// parent storage provider. Retrieved providers return this as their Provider. 
        /// This does not acquire references.
        /// </summary>
        /// <param name="descriptor">The descriptor that one would normally find utilized.</param>
        /// <returns>The embedded storage provider.</returns>
        IStorageProvider LoadEmbeddedStorage(StorageProviderDescriptorEmbeddedChildStorage descriptor);

        /// <summary>
        /// Checks if the specified object is a handle to an object within this provider
        /// </summary>
        /// <param name="source">The object to check against</param>
        /// <param name="handle">If found, it will be filled with the accompaniying handle</param>
        /// <returns>True if an object was found</returns>
        bool FindHandle(object source, out StorageObjectHandle<IStorageObject> handle);

        /// <summary>
        /// Creates a new storage stream for the provided identifier within this storage provider
        /// </summary>
        IStorageStream PushStream(string identifier);

        /// <summary>
        /// Checks if the provided object is being saved by this provider.
        /// </summary>
        /// <param name="o">The object to be checked</param>
        /// <returns>True if the provider is saving the provided object.</returns>
        bool IsSavingObject(object o);

        /// <summary>
        /// Checks if the provided object is being loaded by this provider.
        /// </summary>
        /// <param name="o">The object to be checked</param>
        /// <returns>True if the provider is loading the provided object</returns>
        bool IsLoadingObject(object o);

        /// <summary>
        /// Provides an internal interface which commands can utilize to further control the nature
        /// of the the current storage provider during Save and Load execution. These commands are 
        /// enforced anywhere, and only really function during save and load scopes.
        /// </summary>
        IStorageProviderImports Imports
        {
            // Import controls only take effect during Save and Load.
            get;
        }

        /// <summary>
        /// Provides an internal interface which commands can utilize for integrating the concept
        /// of persistent storage into their current workflow.
        /// </summary>
        IStorageProviderIdentifiers Identifiers
        { 
            // Identifier allocation and lookup for IStorageObjectIdentified objects.
            get;
        }

        /// <summary>
        /// Provides a mirror object for the provided state.
        /// </summary>
        /// <param name="state">A provided state the storage provider supports</param>
        /// <returns>The mirrored object.</returns>
        StorageObjectState GetStorageObjectState(StorageObjectStates state);

        /// <summary>
        /// Releases all references the identified storage object had within this provider
        /// </summary>
        /// <param name="storageObject">The threshold of which to operate</param>
        void ReleaseReferences(IStorageObject storageObject);

        /// <summary>
        /// Acquires all references the identified storage object had within this provider
        /// </summary>
        /// <param name="storageObject">The threshold of which to operate</param>
        void AcquireReferences(IStorageObject storageObject);

        /// <summary>
        /// Removes all objects within this provider that have non-existent references
        /// </summary>
        /// <remarks>
        /// Because this function will reference count-down all objects currently without
        /// references, this method will rarely be required. Function as-is, but this should
        /// be removed absolutely if it later becomes obsolete.
        /// </remarks>
        void GCObjectTable();
    }
}
