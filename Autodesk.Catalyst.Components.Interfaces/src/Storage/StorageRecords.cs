using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// Identity of an IStorageObjectIdentified within its provider.
	/// </summary>
	public struct StorageObjectIdentificationRecord
	{
		public uint UniqueIdentifier;
		public uint VersionIdentifier;
	}

	/// <summary>
	/// A provider's record of another provider that its objects refer to.
	/// </summary>
	public struct StorageProviderImportRecord
	{
		/// <summary>The id that handles and monikers store for the import; 0 is the provider itself.</summary>
		public uint ImportIdentifier;
		public IStorageProvider Provider;

		public StorageProviderImportRecord(uint importIdentifier, IStorageProvider provider)
		{
			ImportIdentifier = importIdentifier;
			Provider = provider;
		}
	}
}
