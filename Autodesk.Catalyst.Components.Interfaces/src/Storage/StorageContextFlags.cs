using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// How a storage context handles a save or load.
	/// </summary>
	[Flags]
	public enum StorageContextFlags : ulong
	{
		None = 0x00,
		/// <summary>Every object is loaded at once rather than on first use.</summary>
		Full = 0x01,
		/// <summary>The objects are written for a copy and paste.</summary>
		Clone = 0x02,
		/// <summary>Handles are resolved against objects already in memory.</summary>
		CONTEXT_LOCKUP = 0x04,
		/// <summary>The file header is left out, as for an in-memory transaction record.</summary>
		CONTEXT_REDUCED_HEADER = 0x08,
	}

	/// <summary>
	/// How the storage system treats an IStorageObjectLoadObserver.
	/// </summary>
	[Flags]
	public enum StorageObjectLoadObserverFlags : uint
	{
		None = 0x00,
	}
}
