using System;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	/// <summary>
	/// One type known to the storage system: the CLR type, the factory that builds it, the
	/// persistent Guid that files store for it and the version its Save writes.
	/// </summary>
	public class RegisteredType
	{
		private RegisteredTypeFactory mFactory;
		private Type mType;
		private ulong mVersion;
		private Guid mGlobalTypeIdentifier;
		private uint mFactoryTypeIdentifier;

		public RegisteredType(RegisteredTypeFactory factory, Type type, ulong version, Guid globalTypeIdentifier, uint factoryTypeIdentifier)
		{
			mFactory = factory;
			mType = type;
			mVersion = version;
			mGlobalTypeIdentifier = globalTypeIdentifier;
			mFactoryTypeIdentifier = factoryTypeIdentifier;
		}

		/// <summary>
		/// The factory whose Create builds instances of this type.
		/// </summary>
		public RegisteredTypeFactory Factory
		{
			get { return mFactory; }
		}

		public Type Type
		{
			get { return mType; }
		}

		/// <summary>
		/// The version written with each saved instance; Load reads the stored one back through
		/// StorageObjectInformation.StorageObjectVersion.
		/// </summary>
		public ulong Version
		{
			get { return mVersion; }
		}

		public Guid GlobalTypeIdentifier
		{
			get { return mGlobalTypeIdentifier; }
		}

		/// <summary>
		/// The number the factory switches on in Create.
		/// </summary>
		public uint FactoryTypeIdentifier
		{
			get { return mFactoryTypeIdentifier; }
		}
	}
}
