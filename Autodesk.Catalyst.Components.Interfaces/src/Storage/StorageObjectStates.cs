using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// The storage state of an object, as two bits: deleted (undoably, the object stays in its
	/// provider) and transient (never written). A live, stored object is None.
	/// </summary>
	[Flags]
	public enum StorageObjectStates : byte
	{
		None = 0x00,
		Deleted = 0x01,
		Transient = 0x02,

		// Names under which callers set or read the live state.
		Normal = None,
		Null = None,
		Default = None,
		Valid = None,
		Active = None,
		Clean = None,
		Okay = None,
		kNew = None,
		New = None,
		Coming = None,
		kStorageStateOK = None,
		STATE_COMMITTED = None,
		PERSISTENT_STATE = None,
		Unloaded = None,
		eStorageObjectState_AliveNormal = None,
		Evaluated = None,
		Dirty = None,
		Altered = None,
		Reload = None,

		// Names under which callers set or read the deleted state.
		IsDeleted = Deleted,
		DeletedUndoable = Deleted,
		IncompleteDeleted = Deleted,
		TransientPurged = Deleted,
		PersistentFlag = Deleted,
		Removing = Deleted,
		Going = Deleted,
		kStorageStateDeleted = Deleted,
		STATE_FLOTSAM = Deleted,
		POST_STATE = Deleted,
		Loaded = Deleted,
		eStorageObjectState_HiddenByOwner = Deleted,
	}

	/// <summary>
	/// One state of one provider; the provider hands out a single shared instance per state.
	/// </summary>
	public class StorageObjectState
	{
		private IStorageProvider mProvider;
		private StorageObjectStates mState;

		public StorageObjectState(IStorageProvider provider, StorageObjectStates state)
		{
			mProvider = provider;
			mState = state;
		}

		public IStorageProvider Provider
		{
			get { return mProvider; }
		}

		public StorageObjectStates State
		{
			get { return mState; }
		}
	}
}
