using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Defines the storage provider for being able to import external providers into itself.
    /// </summary>
    public interface IStorageProviderImports
    {
        /// <summary>
        /// Increment a reference count against an imported provider. If nothing exists yet, this will
        /// add the actual instance.
        /// </summary>
        /// <param name="importedProvider">The provider that was loaded via this storage provdier as a proxy.</param>
        void IncrementImports(IStorageProvider importedProvider);

        /// <summary>
        /// Decrement a reference count against an imported deprovider. If this returns zero, it should be removed
        /// deinit be done on it.
        /// </summary>
        /// <param name="importedProvider">The provider that was loaded via this storage provider as a proxy.</param>
        void DecrementImports(IStorageProvider importedProvider);

        /// <summary>
        /// Embeds the target provider within this provider as a child storage that we can load.
        /// </summary>
        /// <param name="importedProvider">The provider that was loaded via this storage provider as a proxy.</param>
        /// <param name="storageType">The type of storage this provider provides.</param>
        void EmbedChildImport(IStorageProvider importedProvider, EmbeddedStorageType storageType);

        /// <summary>
        /// Removes the embedded provider from this storage provider.
        /// </summary>
        /// <param name="importedProvider">The provider that was loaded via this storage provider as a proxy.</param>
        void UnEmbedChildImport(IStorageProvider importedProvider);

        /// <summary>
        /// Attempts to retrieve an import record for a given provider.
        /// </summary>
        /// <param name="importedProvider">The provider that was loaded via this storage provider as a proxy.</param>
        /// <param name="importRecord">The import record.</param>
        /// <returns>True if the record was located.</returns>
        bool GetImport(IStorageProvider importedProvider, out StorageProviderImportRecord importRecord);

        /// <summary>
        /// Resolves an import into the correct provider
        /// </summary>
        /// <param name="importRecordId">The record identifier original provided to create a proxy.</param>
        /// <returns>The storage provider represented.</returns>
        IStorageProvider Resolve(uint importRecordId);
    }
}
