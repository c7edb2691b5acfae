using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// Describes where a storage provider keeps its data.
	/// </summary>
	public abstract class StorageProviderDescriptor
	{
	}

	/// <summary>
	/// Data kept in memory only, as for copies and the global provider.
	/// </summary>
	public class StorageProviderDescriptorMemory : StorageProviderDescriptor
	{
	}

	/// <summary>
	/// Data kept in a file.
	/// </summary>
	public class StorageProviderDescriptorFile : StorageProviderDescriptor
	{
		private string mFileName;

		public StorageProviderDescriptorFile(string fileName)
		{
			mFileName = fileName;
		}

		public string FileName
		{
			get { return mFileName; }
		}
	}

	/// <summary>
	/// Data kept as a child storage embedded in another provider, found there by its Guid.
	/// </summary>
	public class StorageProviderDescriptorEmbeddedChildStorage : StorageProviderDescriptor
	{
		private Guid mGuid;
		private EmbeddedStorageType mStorageType;

		public StorageProviderDescriptorEmbeddedChildStorage(Guid guid, EmbeddedStorageType storageType)
		{
			mGuid = guid;
			mStorageType = storageType;
		}

		public Guid Guid
		{
			get { return mGuid; }
		}

		public EmbeddedStorageType StorageType
		{
			get { return mStorageType; }
		}
	}
}
