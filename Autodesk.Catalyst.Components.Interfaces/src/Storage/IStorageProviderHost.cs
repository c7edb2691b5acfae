using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Defines a host object for a storage provider to gather information about itself, such as identifiers
    /// or restoration activities.
    /// </summary>
    public interface IStorageProviderHost
    {
        /// <summary>
        /// Provides the IDocument for a provided instance of a storage provider
        /// </summary>
        /// <param name="storageProvider">The IStorageProvider to act upon</param>
        /// <returns>IDocument that this storageProvider is associated with</returns>
        IDocument GetDocumentForStorageProvider(IStorageProvider storageProvider);

        /// <summary>
        /// Provides the IDocument instance that contains this object
        /// </summary>
        /// <param name="storageObject">The IStorageObject to act onwe</param>
        /// <returns>The IDocument that this object is associated with</returns>
        IDocument GetDocumentForStorageObject(IStorageObject storageObject);

        /// <summary>
        /// Resolves and attempts to open the file provided 
        /// </summary>
        /// <param name="descriptor">The file to open</param>
        /// <returns>An instance of a storage provider, if oen is valid</returns>
        IStorageProvider Resolve(StorageProviderDescriptorFile descriptor);

        /// <summary>
        /// Resolves and attempts to open the embedded storage provider
        /// </summary>
        /// <param name="provider">The parent storage provider</param>
        /// <param name="descriptor">The embedded storage provider to open from the parent</param>
        /// <returns>An instance of a storage provider, if one is valid</returns>
        IStorageProvider Resolve(IStorageProvider provider, StorageProviderDescriptorEmbeddedChildStorage descriptor);

        /// <summary>
        /// Embeds the content of one storage provider inside of another
        /// </summary>
        /// <param name="source">The storage provider whose content is to be copied</param>
        /// <param name="target">The storage provider that the content should be copied into</param>
        void Embed(IStorageProvider source, IStorageProvider target);

        /// <summary>
        /// Creates a new instance of a storage object identical to the source object
        /// </summary>
        /// <param name="source">The source object which to duplicate</param>
        /// <returns>A new instance identical to the source</returns>
        IStorageObject Copy(IStorageObject source);

        /// <summary>
        /// Creates a new instance of a storage object identical to the source object, but in a new provider
        /// </summary>
        /// <param name="source">The source object to duplicate</param>
        /// <param name="newProvider">The new provider the instance should be placed for</param>
        /// <returns>A new instance identical to the source, but placed in the new provider</returns>
        IStorageObject Copy(IStorageObject source, IStorageProvider newProvider);
    }
}
