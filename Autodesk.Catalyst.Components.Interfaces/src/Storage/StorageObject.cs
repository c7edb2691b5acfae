using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// Base of the objects that a storage provider saves and loads. It keeps the provider and the
	/// storage state; a state change tells the object itself (entering or leaving Deleted) and then
	/// the listeners of the storage object events.
	/// </summary>
	public abstract class StorageObject : IStorageObject
	{
		private IStorageProvider mStorageProvider;
		private StorageObjectStates mState = StorageObjectStates.None;
		private ulong mObjectID;

		/// <summary>
		/// Readies the objects this one refers to for a copy; nothing in the base.
		/// </summary>
		public virtual void PrepareForCloning(Autodesk.Catalyst.Components.Interfaces.Cloning.ClonePreparationContext context)
		{
		}

		/// <summary>
		/// Mends the references of a pasted copy; nothing in the base.
		/// </summary>
		public virtual void PostPasteFixup(Autodesk.Catalyst.Components.Interfaces.Cloning.PasteContainerContext context)
		{
		}

		/// <summary>
		/// Activation constructor: the object is about to be loaded from the context's provider.
		/// </summary>
		protected StorageObject(IRegisteredTypeActivationContext context)
		{
			mStorageProvider = (context == null) ? null : context.StorageProvider;
			mObjectID = StorageObjectIdProvider.AcquireObjectID();
		}

		protected StorageObject(IStorageProvider provider)
		{
			mStorageProvider = provider;
			mObjectID = StorageObjectIdProvider.AcquireObjectID();
		}

		/// <summary>
		/// An object of the provider that starts in the given state (a transient one, say).
		/// </summary>
		protected StorageObject(IStorageProvider provider, StorageObjectStates state)
			: this(provider)
		{
			mState = state;
		}

		/// <summary>
		/// The provider that saves and loads this object.
		/// </summary>
		public IStorageProvider _StorageProvider
		{
			get { return mStorageProvider; }
			set { mStorageProvider = value; }
		}

		public StorageObjectStates _StorageState
		{
			get { return mState; }
		}

		/// <summary>
		/// An object is valid while it belongs to a provider and is not deleted.
		/// </summary>
		public bool _IsValid
		{
			get { return (mStorageProvider != null) && ((mState & StorageObjectStates.Deleted) == 0); }
		}

		/// <summary>
		/// Sets the state. Entering Deleted calls _StorageStateChangedToDeleted, leaving it calls
		/// _StorageStateChangedFromDeleted; then the state change event is fired. Setting the
		/// current state again does nothing.
		/// </summary>
		public void _StorageChangeState(StorageObjectStates newState)
		{
			StorageObjectStates oldState = mState;
			if (oldState == newState)
			{
				return;
			}

			mState = newState;

			bool wasDeleted = (oldState & StorageObjectStates.Deleted) != 0;
			bool isDeleted = (newState & StorageObjectStates.Deleted) != 0;
			if (isDeleted && !wasDeleted)
			{
				_StorageStateChangedToDeleted();
			}
			else if (wasDeleted && !isDeleted)
			{
				_StorageStateChangedFromDeleted();
			}

			StorageObjectEvents events = PlugIn.PlugIn.gStorageObjectEvents;
			if (events != null)
			{
				events.FireStorageObjectStateChanged(new StorageObjectEventContext(PlugIn.PlugIn.gApplication, this, oldState));
			}
		}

		protected virtual void _StorageStateChangedToDeleted()
		{
		}

		protected virtual void _StorageStateChangedFromDeleted()
		{
		}

		/// <summary>
		/// Writes the object's data into context.CurrentStream; the base holds none.
		/// </summary>
		public virtual void Save(IStorageContext context)
		{
		}

		/// <summary>
		/// Reads back what Save wrote.
		/// </summary>
		public virtual void Load(IStorageContext context)
		{
		}

		#region IStorageObject Members

		IStorageProvider IStorageObject.StorageProvider
		{
			get { return mStorageProvider; }
			set { mStorageProvider = value; }
		}

		public StorageObjectStates State
		{
			get { return mState; }
		}

		public void ChangeState(StorageObjectStates newState)
		{
			_StorageChangeState(newState);
		}

		/// <summary>
		/// A process-wide number, unique among the objects created in this session.
		/// </summary>
		public ulong ObjectID
		{
			get { return mObjectID; }
		}

		IDocument IStorageObject.Document
		{
			get { return _StorageDocument; }
		}

		/// <summary>
		/// The document that the object's provider belongs to, as the storage provider host finds
		/// it; null without a host.
		/// </summary>
		public IDocument _StorageDocument
		{
			get
			{
				IStorageProviderHost host = Singletons.StorageProviderHost;
				return (host == null) ? null : host.GetDocumentForStorageObject(this);
			}
		}

		/// <summary>
		/// A storage object knows no parent of its own; objects kept in a hierarchy say theirs.
		/// </summary>
		IStorageObject IStorageObject.Parent
		{
			get { return null; }
		}

		#endregion
	}

	/// <summary>
	/// A storage object with an identity in its provider, taken from the provider when the object
	/// is created and stored with it.
	/// </summary>
	public abstract class StorageObjectIdentified : StorageObject, IStorageObjectIdentified
	{
		private StorageObjectIdentificationRecord mIdentification;

		protected StorageObjectIdentified(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected StorageObjectIdentified(IStorageProvider provider)
			: base(provider)
		{
			AcquireIdentifier();
		}

		/// <summary>
		/// Takes a new identification from the object's current provider.
		/// </summary>
		protected void AcquireIdentifier()
		{
			IStorageProvider provider = _StorageProvider;
			if (provider != null && provider.Identifiers != null)
			{
				provider.Identifiers.AcquireIdentification(this);
			}
		}

		public StorageObjectIdentificationRecord _StorageIdentification
		{
			get { return mIdentification; }
		}

		public StorageObjectIdentificationRecord Identification
		{
			get { return mIdentification; }
			set { mIdentification = value; }
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SaveUInt32("UniqueIdentifier", mIdentification.UniqueIdentifier);
			context.CurrentStream.SaveUInt32("VersionIdentifier", mIdentification.VersionIdentifier);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Load(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.LoadUInt32("UniqueIdentifier", out mIdentification.UniqueIdentifier);
			context.CurrentStream.LoadUInt32("VersionIdentifier", out mIdentification.VersionIdentifier);
		}
	}
}
