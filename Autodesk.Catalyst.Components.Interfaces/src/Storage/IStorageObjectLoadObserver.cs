namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// If an IStorageObject implements this interface and is referenced either
    /// internally or externally from within a loaded object, the IStorageObject's
    /// Loaded functions will be invoked appropriately. 
    /// 
    /// Generally speaking an only implementer of this objet is a proxy cache.
    /// </summary>
    public interface IStorageObjectLoadObserver
    {
        /// <summary>
        /// Provides information on how an object implementing this interface should be handled.
        /// </summary>
        StorageObjectLoadObserverFlags Flags
        {
            // Flags tell the storage system how to treat this observer.
            get;
        }

        /// <summary>
        /// An object implementing this observer, this function is invoked when it is the member of an internal relation.
        /// </summary>
        /// <param name="parent">The parent invoking the observer.</param>
        void InternallyReferencedBy(IStorageObject parent);

        /// <summary>
        /// An object implementing this observer, this function is invoked when it is the leaf of an external relation.
        /// </summary>
        /// <param name="parent">The parent invoking the observer.</param>
        void ExternallyReferencedBy(IStorageObject parent);
    }
}
