using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// StorageObjectInformation object.
	/// </summary>
	public class StorageObjectInformation
	{
		/// <summary>
		/// The IStorageObject.
		/// </summary>
		private IStorageObject mStorageObject;

		/// <summary>
		/// The StorageObjectRegisteredType.
		/// </summary>
		private RegisteredType mStorageObjectRegisteredType;

		/// <summary>
		/// Whether migration is required.
		/// </summary>
		private bool mRequiresMigration;

		/// <summary>
		/// Constructor of StorageObjectInformation.
		/// </summary>
		/// <param name="storageObject">The storage object.</param>
		/// <param name="storageObjectRegisteredType">The storage object registered type</param>
		public StorageObjectInformation(IStorageObject storageObject, RegisteredType storageObjectRegisteredType)
		{
			// Neither argument is checked, so either may be null.
			mStorageObject = storageObject;
			mStorageObjectRegisteredType = storageObjectRegisteredType;
		}

		/// <summary>
		/// Gets an IStorageObject object.
		/// </summary>
		public IStorageObject StorageObject
		{
			get { return mStorageObject; }			
		}
		
		/// <summary>
		/// Gets the StorageObjectRegisteredType.
		/// </summary>
		public RegisteredType StorageObjectRegisteredType
		{
			get { return mStorageObjectRegisteredType; }			
		}

		/// <summary>
		/// Gets the StorageObjectVersion.
		/// </summary>
		public System.UInt64 StorageObjectVersion
		{
			// The version is read from the registered type on each call, so a null registered type
			// throws NullReferenceException here.
			get { return mStorageObjectRegisteredType.Version; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the migration is required.
		/// </summary>
		public bool IsMigrationRequired
		{
			// Nothing in this class sets this flag; it stays false until a caller assigns it.
			set { mRequiresMigration = value;  }
			get { return mRequiresMigration; }
		}
	}
}
