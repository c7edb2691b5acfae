using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// BaseClassStorageObjectInformation object.
	/// </summary>
	public class BaseClassStorageObjectInformation : StorageObjectInformation
	{
		/// <summary>
		/// The base type.
		/// </summary>
		private Type mBaseType;

		/// <summary>
		/// Constructor of BaseClassStorageObjectInformation.
		/// </summary>
		/// <param name="storageObject">An IStorageObject object.</param>
		/// <param name="storageObjectRegisteredType">The storage object registered type</param>
		/// <param name="baseType">The base type.</param>
		public BaseClassStorageObjectInformation(IStorageObject storageObject, Autodesk.Catalyst.Components.Interfaces.Types.RegisteredType storageObjectRegisteredType, Type baseType)
			: base(storageObject, storageObjectRegisteredType)
		{
			// The base type is stored as given and may be null; the registered type and storage
			// object are kept by the base class.
			mBaseType = baseType;
		}

		/// <summary>
		/// Gets the BaseType.
		/// </summary>
		public Type BaseType
		{
			get { return mBaseType; }
		}
	}
}
