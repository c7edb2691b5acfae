namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Identifies an IStorageObject that has a unique identifier specific to its host storage provider. 
    /// This identification is meant to be immutable for storage provider implementations.
    /// </summary>
    public interface IStorageObjectIdentified : IStorageObject
    {
        /// <summary>
        /// Identification identifier of the object with regard to its storage provider.
        /// </summary>
        StorageObjectIdentificationRecord Identification
        {
            get;
            // Settable, but each storage provider treats the identification as immutable once
            // assigned.
            set;
        }
    }
}
