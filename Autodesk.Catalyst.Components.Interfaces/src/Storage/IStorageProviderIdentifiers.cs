namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Designates a query specific to Storage Provider Identification
    /// </summary>
    public interface IStorageProviderIdentifiers
    {
        /// <summary>
        /// Overwrite the identification of this provider
        /// </summary>
        /// <param name="identifiedObject">The object asking to have it's identification properly assigned.</param>
        void AcquireIdentification(IStorageObjectIdentified identifiedObject);

        /// <summary>
        /// Releases a previously acquired identification.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the object within the provider.</param>
        void RecycleIdentification(uint uniqueIdentifier);

        /// <summary>
        /// Provides an identification mapping from the unique identifier against the current provider.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the object within the provider.</param>
        /// <param name="identification">The identification record output against the unique identifier.</param>
        /// <returns>True if the identification could be found.</returns>
        bool GetIdentificationFromUniqueIdentifier(uint uniqueIdentifier, out StorageObjectIdentificationRecord identification);

        /// <summary>
        /// Provides the object containing a specific unique identifier
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the object within the provider.</param>
        /// <returns>The inflated identified storgae object.</returns>
        IStorageObjectIdentified GetObjectFromUniqueIdentifier(uint uniqueIdentifier);

    }
}
