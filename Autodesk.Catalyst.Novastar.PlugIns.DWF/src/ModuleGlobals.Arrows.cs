/*
 * Lets native-layout structs work with managed objects and with pointer-based containers, almost
 * entirely by reading or writing the first 8 bytes of the struct it is given. The GCHandle helpers
 * store a handle in a slot so that an ArrowItem, a Snapshot or a List<ArrowItem> can be reached
 * from unmanaged memory, and a slot must go through Init, then Set or Get, then Free. The vector
 * helpers treat each iterator as one raw pointer into an array of 8-byte CInstanceInfo* or
 * CArrowTransformationInfo* elements. The map helpers work on tree nodes for two int-keyed maps.
 * ConvertToStdProteinMaterial turns a ProteinMaterial into a StdProteinMaterial, reusing a cached
 * one when it exists, and DeleteViewData tears down a CViewData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using DWFToolkit;

#pragma warning disable 109

internal partial class ModuleGlobals
{
	/// <summary>
	/// Allocates a Normal GCHandle with a null target and writes its integer value into the first 8
	/// bytes of the slot, so the slot's later Set, Get and Free calls can find it. Until Free runs,
	/// the handle stays live even if it never gets a target.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ArrowTransformBlock* InitArrowItemHandle(ArrowTransformBlock* self)
	{
		// GCHandle.Alloc(null) is a valid call; the target is filled in later by
		// SetArrowItemHandle.
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	/// <summary>
	/// Releases the handle stored by InitArrowItemHandle and zeroes the slot. Call it exactly once
	/// per Init; any later Get or Set on the zeroed slot would turn IntPtr.Zero back into a
	/// GCHandle, which throws.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeArrowItemHandle(ArrowTransformBlock* self)
	{
		// Rebuilds the GCHandle from the raw 64-bit value that Init stored in the slot.
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Points the slot's existing handle at target, or clears it if target is null. A Normal handle
	/// keeps the ArrowItem from being collected while it is the target, and the same slot can be
	/// retargeted any number of times without reallocating. The slot is returned for chaining.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ArrowTransformBlock* SetArrowItemHandle(ArrowTransformBlock* self, ArrowItem target)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Target = target;
		return self;
	}

	/// <summary>
	/// Reads the handle from the slot and casts its target to ArrowItem; it returns null if Set was
	/// never called or was called with null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ArrowItem GetArrowItemHandle(ArrowTransformBlock* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		return (ArrowItem)gcHandle.Target;
	}

	/// <summary>
	/// Copies the first word of the container (its begin pointer) into result, which makes result
	/// an iterator at element 0. The Block8_30 overload below does the same for the const iterator.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_62* GetInstanceBegin(NativeLayouts.NativeBlockOne* self, NativeLayouts.Block8_62* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe NativeLayouts.Block8_30* GetInstanceBegin(NativeLayouts.NativeBlockOne* self, NativeLayouts.Block8_30* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	/// <summary>
	/// Works like InitArrowItemHandle, but the slot holds a Snapshot; the same Init, Set or Get,
	/// Free order applies.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe SnapshotHandleSlot* InitSnapshotHandle(SnapshotHandleSlot* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the Snapshot handle and zeroes the slot so a second Free cannot reuse a stale value.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeSnapshotHandle(SnapshotHandleSlot* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe SnapshotHandleSlot* SetSnapshotHandle(SnapshotHandleSlot* self, Autodesk.Catalyst.Components.Framework.Objects.Snapshot target)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Target = target;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.Snapshot GetSnapshotHandle(SnapshotHandleSlot* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		return (Autodesk.Catalyst.Components.Framework.Objects.Snapshot)gcHandle.Target;
	}

	/// <summary>
	/// Copies the transform container's begin pointer into a mutable iterator; GetTransformBegin
	/// further down fills a const iterator the same way.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_60* GetTransformBegin(NativeLayouts.bht* self, NativeLayouts.Block8_60* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	/// <summary>
	/// Same handle pattern as the arrow item slot, this time for a List&lt;ArrowItem&gt;, so native
	/// code can keep one managed list alive and reach it later.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ArrowItemListHandleSlot* InitArrowListHandle(ArrowItemListHandleSlot* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeArrowListHandle(ArrowItemListHandleSlot* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ArrowItemListHandleSlot* SetArrowListHandle(ArrowItemListHandleSlot* self, List<ArrowItem> target)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		gcHandle.Target = target;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe List<ArrowItem> GetArrowListHandle(ArrowItemListHandleSlot* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		return (List<ArrowItem>)gcHandle.Target;
	}

	/// <summary>
	/// Behaves the same as GetArrowListHandle: it returns the list target, or null when none has
	/// been set.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<ArrowItem> ReadArrowListHandle(ArrowItemListHandleSlot* self)
	{
		IntPtr value = new IntPtr(*(long*)self);
		GCHandle gcHandle = (GCHandle)value;
		return (List<ArrowItem>)gcHandle.Target;
	}

	/// <summary>
	/// An iterator is just the element address, so reading its word gives a CInstanceInfo**
	/// pointing at the current array slot.
	/// </summary>
	internal static unsafe CInstanceInfo** GetInstancePointer(NativeLayouts.Block8_62* self)
	{
		return (CInstanceInfo**)(*(long*)self);
	}

	internal static unsafe CInstanceInfo** GetConstInstancePointer(NativeLayouts.Block8_30* self)
	{
		return (CInstanceInfo**)(*(long*)self);
	}

	/// <summary>
	/// Compares the two stored addresses; two iterators differ exactly when they point at different
	/// slots, which is how a loop detects that it has reached end.
	/// </summary>
	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool InstanceIteratorsDiffer(NativeLayouts.Block8_30* self, NativeLayouts.Block8_30* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	/// <summary>
	/// Returns the transform iterator's stored address as a pointer to the current
	/// CArrowTransformationInfo* slot.
	/// </summary>
	internal static unsafe CArrowTransformationInfo** GetTransformPointer(NativeLayouts.Block8_60* self)
	{
		return (CArrowTransformationInfo**)(*(long*)self);
	}

	/// <summary>
	/// Inequality on raw addresses for const transform iterators, paired with
	/// ConstTransformIteratorsEqual further down, which always returns the opposite result.
	/// </summary>
	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TransformIteratorsDiffer(NativeLayouts.Block8_28* self, NativeLayouts.Block8_28* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	/// <summary>
	/// Has no body, so orphaning a range has no effect on the iterators.
	/// </summary>
	internal static unsafe void OrphanInstanceRange(NativeLayouts.NativeBlockOne* self, CInstanceInfo** first, CInstanceInfo** last)
	{
	}

	internal static unsafe void ReleaseInstanceVectorBase(NativeLayouts.bif* self)
	{
	}

	/// <summary>
	/// Both allocator initialisers return self unchanged; the allocator has no state to set up or
	/// copy.
	/// </summary>
	internal static unsafe NativeLayouts.bib* InitInstanceAllocator(NativeLayouts.bib* self)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe NativeLayouts.bib* InitInstanceAllocator(NativeLayouts.bib* self, NativeLayouts.bib* other)
	{
		return self;
	}

	/// <summary>
	/// Const counterpart of the mutable GetTransformBegin: it copies the begin word into a
	/// Block8_28 iterator.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_28* GetTransformBegin(NativeLayouts.bht* self, NativeLayouts.Block8_28* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe void OrphanTransformRange(NativeLayouts.bht* self, CArrowTransformationInfo** first, CArrowTransformationInfo** last)
	{
	}

	internal static unsafe void ReleaseTransformVectorBase(NativeLayouts.big* self)
	{
	}

	internal static unsafe NativeLayouts.bid* InitTransformAllocator(NativeLayouts.bid* self)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe NativeLayouts.bid* InitTransformAllocator(NativeLayouts.bid* self, NativeLayouts.bid* other)
	{
		return self;
	}

	/// <summary>
	/// Stores _Parg directly as the iterator's address; _Pvector is not used, so the iterator keeps
	/// no link to its container.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_62* InitInstanceIterator(NativeLayouts.Block8_62* self, CInstanceInfo** _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	/// <summary>
	/// Advances by 8 bytes, the size of one pointer element. For example, an iterator at 0x1000
	/// moves to 0x1008, the next CInstanceInfo* in the array.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_62* IncrementInstanceIterator(NativeLayouts.Block8_62* self)
	{
		*(long*)self += 8;
		return self;
	}

	internal static unsafe NativeLayouts.Block8_30* InitConstInstanceIterator(NativeLayouts.Block8_30* self, CInstanceInfo** _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	/// <summary>
	/// Const iterators step by the same 8 bytes as mutable ones, so both kinds can walk the same
	/// array in parallel.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_30* IncrementConstInstanceIterator(NativeLayouts.Block8_30* self)
	{
		*(long*)self += 8;
		return self;
	}

	/// <summary>
	/// Const iterators are equal exactly when their stored addresses match.
	/// </summary>
	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstInstanceIteratorsEqual(NativeLayouts.Block8_30* self, NativeLayouts.Block8_30* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe NativeLayouts.Block8_60* InitTransformIterator(NativeLayouts.Block8_60* self, CArrowTransformationInfo** _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe NativeLayouts.Block8_60* IncrementTransformIterator(NativeLayouts.Block8_60* self)
	{
		*(long*)self += 8;
		return self;
	}

	internal static unsafe CArrowTransformationInfo** GetConstTransformPointer(NativeLayouts.Block8_28* self)
	{
		return (CArrowTransformationInfo**)(*(long*)self);
	}

	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConstTransformIteratorsEqual(NativeLayouts.Block8_28* self, NativeLayouts.Block8_28* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	/// <summary>
	/// Returns a fixed constant; the value does not depend on self or on the vector's contents.
	/// </summary>
	internal static unsafe ulong GetInstanceVectorMaxSize(NativeLayouts.NativeBlockOne* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Has no body, so the elements in the range are left as they are.
	/// </summary>
	internal static unsafe void DestroyInstanceRange(NativeLayouts.NativeBlockOne* self, CInstanceInfo** _First, CInstanceInfo** _Last)
	{
	}

	/// <summary>
	/// Passes the block to delete; count is not used.
	/// </summary>
	internal static unsafe void DeallocateInstances(NativeLayouts.bib* self, CInstanceInfo** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe ulong GetTransformVectorMaxSize(NativeLayouts.bht* self)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe void DestroyTransformRange(NativeLayouts.bht* self, CArrowTransformationInfo** _First, CArrowTransformationInfo** _Last)
	{
	}

	internal static unsafe void DeallocateTransforms(NativeLayouts.bid* self, CArrowTransformationInfo** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe void CheckInstanceIterators(NativeLayouts.Block8_30* self, NativeLayouts.Block8_30* other)
	{
	}

	internal static unsafe NativeLayouts.Block8_28* InitConstTransformIterator(NativeLayouts.Block8_28* self, CArrowTransformationInfo** _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe NativeLayouts.Block8_28* IncrementConstTransformIterator(NativeLayouts.Block8_28* self)
	{
		*(long*)self += 8;
		return self;
	}

	internal static unsafe void CheckTransformIterators(NativeLayouts.Block8_28* self, NativeLayouts.Block8_28* other)
	{
	}

	internal static unsafe ulong GetInstanceAllocatorMaxSize(NativeLayouts.bib* self)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe ulong GetTransformAllocatorMaxSize(NativeLayouts.bid* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Pass, Forward and Move helpers of this kind return their argument unchanged, so they impose
	/// no copy or ownership transfer.
	/// </summary>
	internal static unsafe CInstanceInfo** PassInstanceValue(CInstanceInfo** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one element's pointer value from _Src into the slot at _Pdest. A null _Pdest counts
	/// as success but writes nothing, and _Alval is not used.
	/// </summary>
	internal static unsafe void ConstructInstance(NativeLayouts.bib* _Alval, CInstanceInfo** _Pdest, CInstanceInfo** _Src)
	{
		CInstanceInfo** target = _Pdest;
		bool constructed = false;
		try
		{
			// A null destination is accepted: it is marked as constructed without any write.
			bool isNull = _Pdest == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				constructed = true;
			}
		}
		finally
		{
			// constructed stays false only if the copy throws before the flag is set, so delete
			// runs only for a failed write and never on the success path.
			bool failed = !constructed;
			if (failed)
			{
				delete(target, _Pdest);
			}
		}
	}

	/// <summary>
	/// Same copy as ConstructInstance; the untyped placement pointer refers to the same address as
	/// target and is what the cleanup call receives.
	/// </summary>
	internal static unsafe void ConstructInstanceCopy(NativeLayouts.bib* _Alval, CInstanceInfo** _Pdest, CInstanceInfo** _Src)
	{
		CInstanceInfo** target = _Pdest;
		void* placement = _Pdest;
		bool constructed = false;
		try
		{
			bool isNull = _Pdest == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	internal static unsafe CArrowTransformationInfo** PassTransformValue(CArrowTransformationInfo** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Transform-array version of ConstructInstance: it copies 8 bytes from _Src into _Pdest and
	/// skips the write for a null destination.
	/// </summary>
	internal static unsafe void ConstructTransform(NativeLayouts.bid* _Alval, CArrowTransformationInfo** _Pdest, CArrowTransformationInfo** _Src)
	{
		CArrowTransformationInfo** target = _Pdest;
		bool constructed = false;
		try
		{
			bool isNull = _Pdest == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, _Pdest);
			}
		}
	}

	internal static unsafe void ConstructTransformCopy(NativeLayouts.bid* _Alval, CArrowTransformationInfo** _Pdest, CArrowTransformationInfo** _Src)
	{
		CArrowTransformationInfo** target = _Pdest;
		void* placement = _Pdest;
		bool constructed = false;
		try
		{
			bool isNull = _Pdest == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	internal static unsafe void DestroyInstances(CInstanceInfo** _First, CInstanceInfo** _Last, NativeLayouts.bib* _Al)
	{
	}

	internal static unsafe void DestroyTransforms(CArrowTransformationInfo** _First, CArrowTransformationInfo** _Last, NativeLayouts.bid* _Al)
	{
	}

	/// <summary>
	/// Allocator-level construct: it copies *_Val into *_Ptr under the same null and failure rules
	/// as ConstructInstance.
	/// </summary>
	internal static unsafe void AllocatorConstructInstance(NativeLayouts.bib* self, CInstanceInfo** _Ptr, CInstanceInfo** _Val)
	{
		CInstanceInfo** target = _Ptr;
		CInstanceInfo** placement = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	internal static unsafe void AllocatorConstructTransform(NativeLayouts.bid* self, CArrowTransformationInfo** _Ptr, CArrowTransformationInfo** _Val)
	{
		CArrowTransformationInfo** target = _Ptr;
		CArrowTransformationInfo** placement = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	/// <summary>
	/// Builds a default _Nonscalar_ptr_iterator_tag and hands it to qef with the range, destination
	/// and allocator. The tag's type picks the qef overload; its value carries no data.
	/// </summary>
	internal static unsafe CInstanceInfo** CopyInstances(NativeLayouts.Block8_30 _First, NativeLayouts.Block8_30 _Last, CInstanceInfo** _Dest, NativeLayouts.bib* _Al)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag category = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return qef(_First, _Last, _Dest, _Al, category);
	}

	/// <summary>
	/// Returns the argument unchanged.
	/// </summary>
	internal static unsafe CInstanceInfo** ForwardInstance(CInstanceInfo** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Places *_Val into the slot at _Ptr; a null _Ptr is treated as done, and delete runs only if
	/// the copy throws.
	/// </summary>
	internal static unsafe void PlaceInstance(NativeLayouts.bib* self, CInstanceInfo** _Ptr, CInstanceInfo** _Val)
	{
		CInstanceInfo** target = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, _Ptr);
			}
		}
	}

	internal static unsafe CInstanceInfo** MoveInstance(CInstanceInfo** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Transform counterpart of CopyInstances, delegating to qeh with a default non-scalar tag.
	/// </summary>
	internal static unsafe CArrowTransformationInfo** CopyTransforms(NativeLayouts.Block8_28 _First, NativeLayouts.Block8_28 _Last, CArrowTransformationInfo** _Dest, NativeLayouts.bid* _Al)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag category = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return qeh(_First, _Last, _Dest, _Al, category);
	}

	internal static unsafe CArrowTransformationInfo** ForwardTransform(CArrowTransformationInfo** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Transform version of PlaceInstance, with the same null-destination and failure rules.
	/// </summary>
	internal static unsafe void PlaceTransform(NativeLayouts.bid* self, CArrowTransformationInfo** _Ptr, CArrowTransformationInfo** _Val)
	{
		CArrowTransformationInfo** target = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, _Ptr);
			}
		}
	}

	internal static unsafe CArrowTransformationInfo** MoveTransform(CArrowTransformationInfo** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Always returns the scalar tag for raw CInstanceInfo** ranges, which selects the tagged
	/// DestroyInstances overload below.
	/// </summary>
	internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetInstancePointerCategory(CInstanceInfo** first, CInstanceInfo** last)
	{
		NativeLayouts._Scalar_ptr_iterator_tag result = default(NativeLayouts._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// This overload has no body, so destroying with the scalar tag leaves the range unchanged.
	/// </summary>
	internal static unsafe void DestroyInstances(CInstanceInfo** _First, CInstanceInfo** _Last, NativeLayouts.bib* _Al, NativeLayouts._Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetTransformPointerCategory(CArrowTransformationInfo** first, CArrowTransformationInfo** last)
	{
		NativeLayouts._Scalar_ptr_iterator_tag result = default(NativeLayouts._Scalar_ptr_iterator_tag);
		return result;
	}

	internal static unsafe void DestroyTransforms(CArrowTransformationInfo** _First, CArrowTransformationInfo** _Last, NativeLayouts.bid* _Al, NativeLayouts._Scalar_ptr_iterator_tag category)
	{
	}

	/// <summary>
	/// Free-standing in-place construct: it has no allocator argument but follows the same copy,
	/// null and cleanup rules as ConstructInstance.
	/// </summary>
	internal static unsafe void ConstructInstanceInPlace(CInstanceInfo** _Ptr, CInstanceInfo** _Val)
	{
		CInstanceInfo** target = _Ptr;
		void* placement = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	/// <summary>
	/// Transform version of ConstructInstanceInPlace, with the same null-destination and cleanup
	/// behaviour.
	/// </summary>
	internal static unsafe void ConstructTransformInPlace(CArrowTransformationInfo** _Ptr, CArrowTransformationInfo** _Val)
	{
		CArrowTransformationInfo** target = _Ptr;
		void* placement = _Ptr;
		bool constructed = false;
		try
		{
			bool isNull = _Ptr == null;
			if (isNull)
			{
				constructed = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				constructed = true;
			}
		}
		finally
		{
			bool failed = !constructed;
			if (failed)
			{
				delete(target, placement);
			}
		}
	}

	/// <summary>
	/// Returns the non-scalar tag for const instance iterators; neither self nor destination is
	/// read.
	/// </summary>
	internal static unsafe NativeLayouts._Nonscalar_ptr_iterator_tag GetInstanceIteratorCategory(NativeLayouts.Block8_30* self, CInstanceInfo*** destination)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag result = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal static unsafe NativeLayouts._Nonscalar_ptr_iterator_tag GetTransformIteratorCategory(NativeLayouts.Block8_28* self, CArrowTransformationInfo*** destination)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag result = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Ignores self and always returns a null CInstanceInfo**.
	/// </summary>
	internal static unsafe CInstanceInfo** GetNullInstancePointer(CInstanceInfo** self)
	{
		return (CInstanceInfo**)((void*)0);
	}

	internal static unsafe CArrowTransformationInfo** GetNullTransformPointer(CArrowTransformationInfo** self)
	{
		return (CArrowTransformationInfo**)((void*)0);
	}

	/// <summary>
	/// The per-element destroy helpers from here on have no body, so the pointer values in each
	/// slot are left untouched.
	/// </summary>
	internal static unsafe void DestroyInstanceAt(NativeLayouts.bib* _Alval, CInstanceInfo** _Pdest)
	{
	}

	internal static unsafe void DestroyTransformAt(NativeLayouts.bid* _Alval, CArrowTransformationInfo** _Pdest)
	{
	}

	internal static unsafe void AllocatorDestroyInstance(NativeLayouts.bib* self, CInstanceInfo** _Ptr)
	{
	}

	internal static unsafe void AllocatorDestroyTransform(NativeLayouts.bid* self, CArrowTransformationInfo** _Ptr)
	{
	}

	internal static unsafe void DestroyInstance(CInstanceInfo** _Ptr)
	{
	}

	internal static unsafe void DestroyTransform(CArrowTransformationInfo** _Ptr)
	{
	}

	/// <summary>
	/// Casts the map to its base layout and delegates teardown to qfo. DestroySecondaryMap below
	/// does the same through qfr.
	/// </summary>
	internal static unsafe void DestroyPrimaryMap(NativeLayouts.PrimaryMap* self)
	{
		qfo((NativeLayouts.PrimaryMapBase*)self);
	}

	internal static unsafe void DestroySecondaryMap(NativeLayouts.SecondaryMap* self)
	{
		qfr((NativeLayouts.SecondaryMapBase*)self);
	}

	/// <summary>
	/// Zeroes the exporter's first word. Until something else writes that word, GetPresentationView
	/// returns a null view pointer.
	/// </summary>
	internal static unsafe CViewsExporter* InitViewsExporter(CViewsExporter* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe void DestroyViewsExporter(CViewsExporter* self)
	{
	}

	/// <summary>
	/// Returns null for a null input. Otherwise it returns the cached StdProteinMaterial when the
	/// material advertises a Protein cache that holds one, or else builds a new StdProteinMaterial
	/// on the same storage provider and copies the asset fields across. A newly built result is not
	/// stored back into the cache here.
	/// </summary>
	internal static Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial ConvertToStdProteinMaterial(Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial proteinMaterial)
	{
		// The && short-circuits, so a null material never reaches the interface cast. Any set
		// Protein bit in CacheCapabilities makes the flag true.
		bool hasProteinCache = proteinMaterial != null && (((Autodesk.Catalyst.Components.Interfaces.Display.IRenderCacheContainer)proteinMaterial).CacheCapabilities & Autodesk.Catalyst.Components.Interfaces.Display.RenderCacheCapability.Protein) > Autodesk.Catalyst.Components.Interfaces.Display.RenderCacheCapability.None;
		Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial stdProteinMaterial;
		if (hasProteinCache)
		{
			// as yields null when the cache holds some other type, and execution then falls
			// through to building a fresh object.
			stdProteinMaterial = (((Autodesk.Catalyst.Components.Interfaces.Display.IRenderCacheContainer)proteinMaterial).GetProteinCache() as Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial);
			bool isCached = stdProteinMaterial != null;
			if (isCached)
			{
				return stdProteinMaterial;
			}
		}
		// This check has to come after the cache branch because that branch is skipped for null; a
		// null material ends here.
		bool isNullMaterial = proteinMaterial == null;
		if (isNullMaterial)
		{
			return null;
		}
		// With a zero AssetInstance, only the three name fields are copied and the new object
		// keeps its default AssetInstance.
		bool hasNoAsset = proteinMaterial.AssetInstance == IntPtr.Zero;
		if (hasNoAsset)
		{
			stdProteinMaterial = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)proteinMaterial)._StorageProvider);
			stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
			stdProteinMaterial.GenericName = proteinMaterial.GenericName;
		}
		else
		{
			// When an asset instance exists, its IntPtr value is copied as is, so both materials
			// refer to the same native asset.
			stdProteinMaterial = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)proteinMaterial)._StorageProvider);
			IntPtr assetInstance = proteinMaterial.AssetInstance;
			stdProteinMaterial.AssetInstance = assetInstance;
			stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
			stdProteinMaterial.GenericName = proteinMaterial.GenericName;
		}
		return stdProteinMaterial;
	}

	/// <summary>
	/// Interprets the exporter's first word, which InitViewsExporter zeroes, as the
	/// DWFContentPresentationView pointer.
	/// </summary>
	internal static unsafe DWFContentPresentationView* GetPresentationView(CViewsExporter* self)
	{
		return (DWFContentPresentationView*)(*(long*)self);
	}

	/// <summary>
	/// Delegates the copy to qfs through the base layouts and returns self so that assignments can
	/// be chained; AssignSecondaryMap uses qfz the same way.
	/// </summary>
	[SpecialName]
	internal static unsafe NativeLayouts.PrimaryMap* AssignPrimaryMap(NativeLayouts.PrimaryMap* self, NativeLayouts.PrimaryMap* _Right)
	{
		qfs((NativeLayouts.PrimaryMapBase*)self, (NativeLayouts.PrimaryMapBase*)_Right);
		return self;
	}

	[SpecialName]
	internal static unsafe NativeLayouts.SecondaryMap* AssignSecondaryMap(NativeLayouts.SecondaryMap* self, NativeLayouts.SecondaryMap* _Right)
	{
		qfz((NativeLayouts.SecondaryMapBase*)self, (NativeLayouts.SecondaryMapBase*)_Right);
		return self;
	}

	/// <summary>
	/// Stores the node pointer returned by qgr for _Keyval into result, making result an iterator
	/// at that node.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapIterator* FindInPrimaryMap(NativeLayouts.PrimaryMapBase* self, NativeLayouts.PrimaryMapIterator* result, int* _Keyval)
	{
		*(long*)result = (long)qgr(self, _Keyval);
		return result;
	}

	/// <summary>
	/// Strict less-than on the pointed-to ints. For example, 3 against 5 gives true, 5 against 3
	/// gives false, and 4 against 4 gives false both ways, which is how equal keys are recognised.
	/// </summary>
	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CompareKeys(NativeLayouts.IntLess* self, int* _Left, int* _Right)
	{
		return *_Left < *_Right;
	}

	/// <summary>
	/// Secondary-map lookup: it writes the node pointer returned by qha into result.
	/// </summary>
	internal static unsafe NativeLayouts.SecondaryMapIterator* FindInSecondaryMap(NativeLayouts.SecondaryMapBase* self, NativeLayouts.SecondaryMapIterator* result, int* _Keyval)
	{
		*(long*)result = (long)qha(self, _Keyval);
		return result;
	}

	/// <summary>
	/// The value stored in a node starts 24 bytes past the node's address; for a node at 0x2000,
	/// the entry is at 0x2018.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapEntry* GetPrimaryIteratorValue(NativeLayouts.PrimaryMapIterator* self)
	{
		return (NativeLayouts.PrimaryMapEntry*)(*(long*)self + 24L);
	}

	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PrimaryConstIteratorsEqual(NativeLayouts.PrimaryMapConstIterator* self, NativeLayouts.PrimaryMapConstIterator* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	/// <summary>
	/// Returns the node address held in the iterator's first word.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapTree._Node* GetPrimaryNode(NativeLayouts.Block8_03* self)
	{
		return (NativeLayouts.PrimaryMapTree._Node*)(*(long*)self);
	}

	/// <summary>
	/// Secondary nodes use the same 24-byte offset from node to entry as primary nodes.
	/// </summary>
	internal static unsafe NativeLayouts.SecondaryMapEntry* GetSecondaryIteratorValue(NativeLayouts.SecondaryMapIterator* self)
	{
		return (NativeLayouts.SecondaryMapEntry*)(*(long*)self + 24L);
	}

	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SecondaryConstIteratorsEqual(NativeLayouts.SecondaryMapConstIterator* self, NativeLayouts.SecondaryMapConstIterator* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe NativeLayouts.SecondaryMapTree._Node* GetSecondaryNode(NativeLayouts.Block8_02* self)
	{
		return (NativeLayouts.SecondaryMapTree._Node*)(*(long*)self);
	}

	/// <summary>
	/// Returns result unchanged; IntLess has no state to copy out of the map.
	/// </summary>
	internal static unsafe NativeLayouts.IntLess* GetPrimaryKeyComparer(NativeLayouts.PrimaryMapBase* self, NativeLayouts.IntLess* result)
	{
		return result;
	}

	[SpecialName]
	internal static unsafe NativeLayouts.PrimaryEntryAllocator* ReturnPrimaryEntryAllocator(NativeLayouts.PrimaryEntryAllocator* self, NativeLayouts.PrimaryEntryAllocator* other)
	{
		return self;
	}

	/// <summary>
	/// Passes the node to delete; count is not used.
	/// </summary>
	internal static unsafe void DeallocatePrimaryNode(NativeLayouts.PrimaryNodeAllocator* self, NativeLayouts.PrimaryMapTree._Node* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe NativeLayouts.IntLess* GetSecondaryKeyComparer(NativeLayouts.SecondaryMapBase* self, NativeLayouts.IntLess* result)
	{
		return result;
	}

	[SpecialName]
	internal static unsafe NativeLayouts.SecondaryEntryAllocator* ReturnSecondaryEntryAllocator(NativeLayouts.SecondaryEntryAllocator* self, NativeLayouts.SecondaryEntryAllocator* other)
	{
		return self;
	}

	internal static unsafe void DeallocateSecondaryNode(NativeLayouts.SecondaryNodeAllocator* self, NativeLayouts.SecondaryMapTree._Node* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Map iterators store only the node pointer; _Plist is not used.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapIterator* InitPrimaryIterator(NativeLayouts.PrimaryMapIterator* self, NativeLayouts.PrimaryMapTree._Node* _Pnode, NativeLayouts.Block32_20* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe NativeLayouts.PrimaryMapEntry* GetPrimaryConstIteratorValue(NativeLayouts.PrimaryMapConstIterator* self)
	{
		return (NativeLayouts.PrimaryMapEntry*)(*(long*)self + 24L);
	}

	internal static unsafe NativeLayouts.SecondaryMapIterator* InitSecondaryIterator(NativeLayouts.SecondaryMapIterator* self, NativeLayouts.SecondaryMapTree._Node* _Pnode, NativeLayouts.Block32_19* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapEntry* GetSecondaryConstIteratorValue(NativeLayouts.SecondaryMapConstIterator* self)
	{
		return (NativeLayouts.SecondaryMapEntry*)(*(long*)self + 24L);
	}

	/// <summary>
	/// The left link is read from the node's first 8 bytes, so the node pointer itself serves as
	/// the address of that link.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapTree._Node** GetPrimaryLeftLink(NativeLayouts.PrimaryMapTree._Node* _Pnode)
	{
		return (NativeLayouts.PrimaryMapTree._Node**)_Pnode;
	}

	internal static unsafe NativeLayouts.PrimaryMapTree* InitPrimaryTree(NativeLayouts.PrimaryMapTree* self, NativeLayouts.IntLess* _Parg, NativeLayouts.PrimaryEntryAllocator* _Al)
	{
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapTree._Node** GetSecondaryLeftLink(NativeLayouts.SecondaryMapTree._Node* _Pnode)
	{
		return (NativeLayouts.SecondaryMapTree._Node**)_Pnode;
	}

	internal static unsafe NativeLayouts.SecondaryMapTree* InitSecondaryTree(NativeLayouts.SecondaryMapTree* self, NativeLayouts.IntLess* _Parg, NativeLayouts.SecondaryEntryAllocator* _Al)
	{
		return self;
	}

	/// <summary>
	/// Const iterators hold a node pointer exactly as mutable iterators do, which lets the Equal
	/// and Differ helpers compare raw addresses.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapConstIterator* InitPrimaryConstIterator(NativeLayouts.PrimaryMapConstIterator* self, NativeLayouts.PrimaryMapTree._Node* _Pnode, NativeLayouts.Block32_20* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PrimaryConstIteratorsDiffer(NativeLayouts.PrimaryMapConstIterator* self, NativeLayouts.PrimaryMapConstIterator* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	internal static unsafe NativeLayouts.SecondaryMapConstIterator* InitSecondaryConstIterator(NativeLayouts.SecondaryMapConstIterator* self, NativeLayouts.SecondaryMapTree._Node* _Pnode, NativeLayouts.Block32_19* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	[return:
	MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SecondaryConstIteratorsDiffer(NativeLayouts.SecondaryMapConstIterator* self, NativeLayouts.SecondaryMapConstIterator* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	internal static unsafe NativeLayouts.PrimaryCompareBase* InitPrimaryCompareBase(NativeLayouts.PrimaryCompareBase* self, NativeLayouts.IntLess _Parg)
	{
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryCompareBase* InitSecondaryCompareBase(NativeLayouts.SecondaryCompareBase* self, NativeLayouts.IntLess _Parg)
	{
		return self;
	}

	/// <summary>
	/// Reinterprets the const iterator as its Block8_03 base and initialises it through qjd; the
	/// secondary version below uses qje.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapConstIterator* InitPrimaryConstIteratorBase(NativeLayouts.PrimaryMapConstIterator* self)
	{
		qjd((NativeLayouts.Block8_03*)self);
		return self;
	}

	internal static unsafe NativeLayouts.Block8_03* InitPrimaryNodeIterator(NativeLayouts.Block8_03* self, NativeLayouts.PrimaryMapTree._Node* _Pnode, NativeLayouts.Block32_20* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapConstIterator* InitSecondaryConstIteratorBase(NativeLayouts.SecondaryMapConstIterator* self)
	{
		qje((NativeLayouts.Block8_02*)self);
		return self;
	}

	internal static unsafe NativeLayouts.Block8_02* InitSecondaryNodeIterator(NativeLayouts.Block8_02* self, NativeLayouts.SecondaryMapTree._Node* _Pnode, NativeLayouts.Block32_19* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	/// <summary>
	/// qks is called first with the map and the entry, and its return value is passed to qjv
	/// together with the position hint _Where and result. This method never writes result itself.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapIterator* InsertIntoPrimaryMap(NativeLayouts.PrimaryMapBase* self, NativeLayouts.PrimaryMapIterator* result, NativeLayouts.PrimaryMapConstIterator _Where, NativeLayouts.PrimaryMapEntry* _Val)
	{
		qjv(self, result, _Where, qks((NativeLayouts.Block32_20*)self, _Val));
		return result;
	}

	/// <summary>
	/// Secondary-map insert: qku runs first with the map and the entry, and qjy then receives its
	/// return value along with _Where and result.
	/// </summary>
	internal static unsafe NativeLayouts.SecondaryMapIterator* InsertIntoSecondaryMap(NativeLayouts.SecondaryMapBase* self, NativeLayouts.SecondaryMapIterator* result, NativeLayouts.SecondaryMapConstIterator _Where, NativeLayouts.SecondaryMapEntry* _Val)
	{
		qjy(self, result, _Where, qku((NativeLayouts.Block32_19*)self, _Val));
		return result;
	}

	/// <summary>
	/// The int key sits at offset 0 of the entry, so the entry pointer is reinterpreted directly as
	/// the key pointer.
	/// </summary>
	internal static unsafe int* GetPrimaryKey(NativeLayouts.PrimaryMapEntry* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe int* GetSecondaryKey(NativeLayouts.SecondaryMapEntry* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe DWFObject** ForwardDwfObject(DWFObject** _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFInstance** ForwardDwfInstance(DWFInstance** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.PrimaryMapEntry* ForwardPrimaryEntry(NativeLayouts.PrimaryMapEntry* _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyPrimaryEntryAt(NativeLayouts.PrimaryEntryAllocator* _Alval, NativeLayouts.PrimaryMapEntry* _Pdest)
	{
	}

	internal static unsafe NativeLayouts.PrimaryNodeAllocator* InitPrimaryNodeAllocator(NativeLayouts.PrimaryNodeAllocator* self, NativeLayouts.PrimaryEntryAllocator* other)
	{
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapEntry* ForwardSecondaryEntry(NativeLayouts.SecondaryMapEntry* _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroySecondaryEntryAt(NativeLayouts.SecondaryEntryAllocator* _Alval, NativeLayouts.SecondaryMapEntry* _Pdest)
	{
	}

	internal static unsafe NativeLayouts.SecondaryNodeAllocator* InitSecondaryNodeAllocator(NativeLayouts.SecondaryNodeAllocator* self, NativeLayouts.SecondaryEntryAllocator* other)
	{
		return self;
	}

	internal static unsafe void AllocatorDestroyPrimaryEntry(NativeLayouts.PrimaryEntryAllocator* self, NativeLayouts.PrimaryMapEntry* _Ptr)
	{
	}

	internal static unsafe void AllocatorDestroySecondaryEntry(NativeLayouts.SecondaryEntryAllocator* self, NativeLayouts.SecondaryMapEntry* _Ptr)
	{
	}

	/// <summary>
	/// This overload leaves the iterator null (all-zero word) rather than pointing at any node.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapConstIterator* InitPrimaryConstIterator(NativeLayouts.PrimaryMapConstIterator* self)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Delegates to qki on the Block8_03 base; ResetPrimaryIterator further down makes the same
	/// call.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapConstIterator* ResetPrimaryConstIterator(NativeLayouts.PrimaryMapConstIterator* self)
	{
		qki((NativeLayouts.Block8_03*)self);
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapConstIterator* InitSecondaryConstIterator(NativeLayouts.SecondaryMapConstIterator* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapConstIterator* ResetSecondaryConstIterator(NativeLayouts.SecondaryMapConstIterator* self)
	{
		qkk((NativeLayouts.Block8_02*)self);
		return self;
	}

	/// <summary>
	/// Returns a fixed constant, different from the vector limit above; the map's contents are not
	/// read.
	/// </summary>
	internal static unsafe ulong GetPrimaryMapMaxSize(NativeLayouts.PrimaryMapBase* self)
	{
		return 1152921504606846975uL;
	}

	internal static unsafe ulong GetSecondaryMapMaxSize(NativeLayouts.SecondaryMapBase* self)
	{
		return 1152921504606846975uL;
	}

	internal static unsafe NativeLayouts.PrimaryMapIterator* ResetPrimaryIterator(NativeLayouts.PrimaryMapIterator* self)
	{
		qki((NativeLayouts.Block8_03*)self);
		return self;
	}

	internal static unsafe NativeLayouts.Block8_03* InitPrimaryNodeIterator(NativeLayouts.Block8_03* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe NativeLayouts.SecondaryMapIterator* ResetSecondaryIterator(NativeLayouts.SecondaryMapIterator* self)
	{
		qkk((NativeLayouts.Block8_02*)self);
		return self;
	}

	internal static unsafe NativeLayouts.Block8_02* InitSecondaryNodeIterator(NativeLayouts.Block8_02* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe ulong GetPrimaryAllocatorMaxSize(NativeLayouts.PrimaryEntryAllocator* self)
	{
		return 1152921504606846975uL;
	}

	internal static unsafe ulong GetSecondaryAllocatorMaxSize(NativeLayouts.SecondaryEntryAllocator* self)
	{
		return 1152921504606846975uL;
	}

	/// <summary>
	/// Returns the pointer unchanged, so moving an entry does not relocate or copy it.
	/// </summary>
	internal static unsafe NativeLayouts.PrimaryMapEntry* MovePrimaryEntry(NativeLayouts.PrimaryMapEntry* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.SecondaryMapEntry* MoveSecondaryEntry(NativeLayouts.SecondaryMapEntry* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.PrimaryMapEntry* PassPrimaryEntry(NativeLayouts.PrimaryMapEntry* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.SecondaryMapEntry* PassSecondaryEntry(NativeLayouts.SecondaryMapEntry* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void DestroyPrimaryEntry(NativeLayouts.PrimaryMapEntry* _Ptr)
	{
	}

	internal static unsafe void DestroySecondaryEntry(NativeLayouts.SecondaryMapEntry* _Ptr)
	{
	}

	internal static unsafe NativeLayouts.PrimaryMapIterator* MovePrimaryIterator(NativeLayouts.PrimaryMapIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.SecondaryMapIterator* MoveSecondaryIterator(NativeLayouts.SecondaryMapIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.PrimaryMapIterator* ForwardPrimaryIterator(NativeLayouts.PrimaryMapIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts.SecondaryMapIterator* ForwardSecondaryIterator(NativeLayouts.SecondaryMapIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* ForwardKey(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFObject** MoveDwfObject(DWFObject** _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFInstance** MoveDwfInstance(DWFInstance** _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* MoveKey(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* PassKey(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFObject** PassDwfObject(DWFObject** _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFInstance** PassDwfInstance(DWFInstance** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Tears the view data down in two stages: pyg always runs first, and the memory is released
	/// only when bit 0 of flags is set. For example, flags 1 or 3 free it, while flags 0 or 2 leave
	/// it allocated.
	/// </summary>
	internal static unsafe void* DeleteViewData(CViewData* self, uint flags)
	{
		// This runs before any delete, so pyg still sees valid memory.
		pyg(self);
		// Only the lowest bit is tested; all other bits of flags are ignored.
		bool freeMemory = (flags & 1U) > 0U;
		if (freeMemory)
		{
			delete(self);
		}
		// self is returned even after it has been freed, so callers must not dereference the
		// result when bit 0 was set.
		return self;
	}
}
