/*
 * Exports the arrow annotations of snapshots and storyboards into an exporter context, and
 * supplies small helpers for native containers, strings, handles and resources.
 * ExportStoryboardsAndSnapshots drives the export. It passes each snapshot to ExportSnapshot,
 * including each snapshot reached through storyboard sequences. ExportSnapshot flattens the
 * snapshot's traits, finds the arrows they touch, and hands each visible one to ExportArrowItem
 * while the snapshot sits on the active 3D sheet's trait system. The remaining helpers read and
 * write raw native memory: an iterator is one 8-byte address stepped by the element size, and
 * managed objects are reached through GCHandle values kept in native slots.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Annotations.Objects;

using Components = Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;

using Autodesk.Catalyst.Components.Framework.Objects;

internal unsafe partial class ModuleGlobals
{
	internal static unsafe ArrowExporter* AsArrowExporterPointer(ArrowExporter* exporter)
	{
		return exporter;
	}

	internal static unsafe void ReleaseArrowExporter(ArrowExporter* exporter)
	{
	}

	/// <summary>
	/// Standalone snapshots go first, then snapshots reached through storyboards. A snapshot that
	/// appears in both places is exported once for each place it appears.
	/// </summary>
	internal static unsafe void ExportStoryboardsAndSnapshots(CHoopsExporterContext* context)
	{
		// Update the snapshot annotation elements
		foreach (Snapshot snapshot in GetSnapshots(context))
		{
			ExportSnapshot(context, snapshot);
		}

		// Update the snapshot annotation elements in storyboards
		foreach (Storyboard storyboard in GetStoryboards(context))
		{
			ExportStoryboard(context, storyboard);
		}
	}

	/// <summary>
	/// Walks the sequence in order and recurses into nested storyboards depth-first, so snapshots
	/// inside a sub-storyboard are exported before the parent's later entries. An entry that is
	/// neither a storyboard entry nor a snapshot entry is skipped.
	/// </summary>
	internal static unsafe void ExportStoryboard(CHoopsExporterContext* context, Storyboard storyboard)
	{
		// walk all sequences in the storyboard
		foreach (SequenceEntry sequenceEntry in storyboard.Sequence)
		{
			StoryboardSequenceEntry storyboardSequenceEntry = sequenceEntry as StoryboardSequenceEntry;
			if (null != storyboardSequenceEntry)
			{
				Storyboard substoryboard = storyboardSequenceEntry.Storyboard;
				ExportStoryboard(context, substoryboard);
			}

			SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntry as SnapshotSequenceEntry;
			if (null != snapshotSequenceEntry)
			{
				Snapshot snapshot = snapshotSequenceEntry.Snapshot;
				ExportSnapshot(context, snapshot);
			}
		}
	}

	/// <summary>
	/// Exports the arrows that the snapshot makes visible. The snapshot's traits are flattened to
	/// find every arrow they touch, and the snapshot is pushed onto the active 3D sheet's trait
	/// system for the export. Each arrow whose visibility trait in the snapshot is true becomes an
	/// ArrowItem and is exported. Nothing is exported when there is no active model document, the
	/// active sheet is not a ModelSheet3D, or that sheet has no trait system.
	/// </summary>
	internal static unsafe void ExportSnapshot(CHoopsExporterContext* context, Snapshot snapshot)
	{
		ITrait snapLayerTrait = null;
		// The stack holds only this snapshot, so FlattenedLayer is the merged view of its traits;
		// both the arrow scan and ArrowItem.Initialize read it.
		TraitLayerStack traitLayerStack = new TraitLayerStack(Components.Interfaces.Storage.GlobalStorageProvider.Instance);
		traitLayerStack.Push(snapshot, true);

		TraitLayer flattenedLayer = traitLayerStack.FlattenedLayer;
		{
			ModelDocument modelDocument = GetActiveModelDocument(context);
			if (null != modelDocument)
			{
				ModelSheet3D modelSheet3D = modelDocument.ActiveModelSheet as ModelSheet3D;
				if (null != modelSheet3D)
				{
					TraitSystem traitSystem = modelSheet3D.TraitSystem;
					if (null != traitSystem)
					{
						// The ExportArrowItem calls below run while this layer is on the sheet's
						// trait system. The PopTraitLayer call after the loop must stay paired
						// with this push.
						traitSystem.PushTraitLayer(snapshot);

						List<Arrow> arrowList = new List<Arrow>();
						// Several traits can share one owner, so arrows are de-duplicated here.
						// Traits with no owner, or owned by something other than an Arrow, are
						// ignored. Example: traits colour(A), visibility(A), colour(B) give the
						// list [A, B] in first-seen order.
						foreach (ITrait trait in flattenedLayer)
						{
							if (null == trait || null == trait.Owner)
							{
								continue;
							}

							Arrow arrow = trait.Owner as Arrow;
							if (null != arrow)
							{
								// List.Contains is a linear scan, so this de-duplication costs
								// time quadratic in the number of distinct arrows.
								if (!arrowList.Contains(arrow))
								{
									arrowList.Add(arrow);
								}
							}
						}

						foreach (Arrow arrow in arrowList)
						{
							// The trait built here with false serves only as a lookup key; the
							// visibility that counts is the value stored in the snapshot.
							AnnotationTraits.VisibilityTrait visibilityTrait = new AnnotationTraits.VisibilityTrait(arrow, false);

							snapLayerTrait = null;
							// An arrow is exported only when the snapshot holds a visibility trait
							// for it whose value is true. A missing trait or a false value skips
							// the arrow.
							if (snapshot.TryGetValue(visibilityTrait, out snapLayerTrait) && snapLayerTrait != null && (bool)snapLayerTrait.Value == true)
							{
								ArrowItem item = new ArrowItem();

								// These are the same two steps that CreateArrowItem performs.
								item.Initialize(flattenedLayer, arrow);

								if(null != item)
								{
									ExportArrowItem(context, snapshot, item);
								}
							}                        
						}

						// Layers are popped in reverse order of pushing: first the sheet's trait
						// system, then the local stack.
						traitSystem.PopTraitLayer();
						traitLayerStack.Pop();
					}
				}
			}
		}
	} 

	/// <summary>
	/// Builds an ArrowItem and initializes it from the given layer and arrow in one call;
	/// ExportSnapshot performs the same steps inline.
	/// </summary>
	internal static ArrowItem CreateArrowItem(TraitLayer traitLayer, Arrow arrow)
    {
	    ArrowItem item = new ArrowItem();
	    item.Initialize(traitLayer, arrow);
	    return item;
    }

	// Start methods from vector.h

	internal static unsafe bool IsInstanceLessThan(DWFCore.ma* comparer, DWFToolkit.DWFInstance** rLHS, DWFToolkit.DWFInstance** rRHS)
	{
		// Compares the two instance pointers by address, not by content, so the resulting order
		// follows the objects' positions in memory.
		return *rLHS < *rRHS;
	}

	/// <summary>
	/// Copies only the first 8 bytes of the source block, the element address, into the target
	/// iterator. Anything past those bytes is left untouched.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_43* CopyIterator(NativeLayouts.NativeBlockSixteen* source, NativeLayouts.Block8_43* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	/// <summary>
	/// An iterator here is just the element address held in its first 8 bytes, and this reads that
	/// address back.
	/// </summary>
	internal static unsafe DWFToolkit.DWFInstance** GetIteratorTarget(NativeLayouts.Block8_43* iterator)
	{
		return *(DWFToolkit.DWFInstance***)iterator;
	}

	/// <summary>
	/// Two iterators are equal when their stored addresses match; the container is not checked.
	/// </summary>
	internal static unsafe bool IteratorEquals(NativeLayouts.Block8_43* iterator, NativeLayouts.Block8_43* _Right)
	{
		return *(long*)iterator == *(long*)_Right;
	}

	internal static unsafe void ReleaseAllocator(NativeLayouts.nf* allocator)
	{
	}

	/// <summary>
	/// Stores the element address in the iterator's first 8 bytes and ignores the container
	/// argument.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_43* ConstructIterator(NativeLayouts.Block8_43* iterator, DWFToolkit.DWFInstance** _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(DWFToolkit.DWFInstance***)iterator = _Parg;
		return iterator;
	}

	internal static unsafe void AssignIterator(NativeLayouts.Block8_43* iterator, NativeLayouts.Block8_43* other)
	{
	}

	internal static unsafe void DestroyRange(NativeLayouts.NativeBlockSixteen* vector, DWFToolkit.DWFInstance** _First, DWFToolkit.DWFInstance** _Last)
	{
	}

	// Start methods from allocators

	internal static unsafe NativeLayouts.nr* AssignAllocatorRef(NativeLayouts.nr* allocator, NativeLayouts.nr* other)
	{
		return allocator;
	}

	/// <summary>
	/// count is not used; the block at _Ptr is handed to delete as a whole.
	/// </summary>
	internal static unsafe void DeallocateInstances(NativeLayouts.nr* allocator, DWFToolkit.DWFInstance** _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe ulong MaxInstanceCount(NativeLayouts.NativeBlockSixteen* vector)
	{
		// A fixed limit of 2^61 - 1 that does not depend on the vector; MaxAllocationCount returns
		// the same value.
		return 2305843009213693951ul;
	}

	internal static unsafe ulong MaxAllocationCount(NativeLayouts.nr* allocator)
	{
		return 2305843009213693951ul;
	}

	internal static unsafe void DestroyRangeWithAllocator(DWFToolkit.DWFInstance** _First, DWFToolkit.DWFInstance** _Last, NativeLayouts.nr* _Al)
	{
	}

	/// <summary>
	/// Always tags the range as non-scalar and returns whatever CopyRangeNonscalar returns.
	/// </summary>
	internal static unsafe DWFToolkit.DWFInstance** CopyRangeUninitialized(NativeLayouts.Block8_43 _First, NativeLayouts.Block8_43 _Last, DWFToolkit.DWFInstance** _Dest, NativeLayouts.nr* _Al)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag category = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return CopyRangeNonscalar(_First, _Last, _Dest, _Al, category);
	}

	internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetScalarIteratorTag(DWFToolkit.DWFInstance** first, DWFToolkit.DWFInstance** last)
	{
		return default(NativeLayouts._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyRangeTagged(DWFToolkit.DWFInstance** _First, DWFToolkit.DWFInstance** _Last, NativeLayouts.nr* _Al, NativeLayouts._Scalar_ptr_iterator_tag category)
	{
	}

	/// <summary>
	/// Allocates a second GCHandle to the same target rather than copying the handle value. Source
	/// and target then hold different handles, each of which must be freed on its own, and the
	/// object itself is shared, not copied.
	/// </summary>
	internal static unsafe HandleSlot* CopyGCHandle(HandleSlot* target, HandleSlot* source)
	{
		IntPtr sourcePointer = new IntPtr(*(long*)source);
		GCHandle sourceHandle = GCHandle.FromIntPtr(sourcePointer);
		IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
		*(void**)target = copy.ToPointer();
		return target;
	}

	internal static unsafe NativeLayouts._Nonscalar_ptr_iterator_tag GetNonscalarIteratorTag(NativeLayouts.Block8_43* iterator, DWFToolkit.DWFInstance*** pointer)
	{
		return default(NativeLayouts._Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Steps the stored address by 8 bytes, one DWFInstance pointer. Example: an iterator at 0x1000
	/// moves to 0x1008.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_43* AdvanceIterator(NativeLayouts.Block8_43* iterator)
	{
		*(long*)iterator = *(long*)iterator + 8L;
		return iterator;
	}

	internal static unsafe bool IteratorNotEquals(NativeLayouts.Block8_43* iterator, NativeLayouts.Block8_43* _Right)
	{
		return *(long*)iterator != *(long*)_Right;
	}

	/// <summary>
	/// A null destination makes this a no-op. Otherwise the pointer value is copied, not the
	/// instance it points to.
	/// </summary>
	internal static unsafe void ConstructInstanceAt(NativeLayouts.nr* _Alval, DWFToolkit.DWFInstance** _Pdest, DWFToolkit.DWFInstance** _Src)
	{
		if (_Pdest != null)
		{
			*_Pdest = *_Src;
		}
	}

	internal static unsafe void DisposeInstanceAt(NativeLayouts.nr* _Alval, DWFToolkit.DWFInstance** _Pdest)
	{
	}

	/// <summary>
	/// Follows the same rule as ConstructInstanceAt: a null target is skipped and the pointer value
	/// is copied.
	/// </summary>
	internal static unsafe void ConstructInstanceFromValue(NativeLayouts.nr* allocator, DWFToolkit.DWFInstance** _Ptr, DWFToolkit.DWFInstance** _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal static unsafe void DisposeInstance(NativeLayouts.nr* allocator, DWFToolkit.DWFInstance** _Ptr)
	{
	}

	internal static unsafe DWFToolkit.DWFInstance** ToInstancePointer(DWFToolkit.DWFInstance** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructInstance(DWFToolkit.DWFInstance** _Ptr, DWFToolkit.DWFInstance** _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal static unsafe void DestroyInstance(DWFToolkit.DWFInstance** _Ptr)
	{
	}

	internal static unsafe void delete(void* pointer, void* where)
	{
	}

	/// <summary>
	/// Allocates nothing: size is ignored and the supplied address is returned as the place to
	/// construct into.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* _Where)
	{
		return _Where;
	}

	// Start methods from iterator_base

	internal static unsafe void DetachIterator(NativeLayouts._Iterator_base0* iterator, void* container)
	{
	}

	// Start methods from CDWFPartsListImporter

	internal static unsafe CDWFPartsListImporter* AsPartsListImporterPointer(CDWFPartsListImporter* importer)
	{
		return importer;
	}

	internal static unsafe void ReleasePartsListImporter(CDWFPartsListImporter* importer)
	{
	}

	/// <summary>
	/// Removes every underscore and colon, so names that differ only in those characters compare as
	/// the same. Example: "Part_No:1" becomes "PartNo1". A null name throws NullReferenceException.
	/// </summary>
	internal static unsafe string NormalizePropertyName(CDWFPartsListImporter* importer, string gcPropName)
	{
		return gcPropName.Replace("_", "").Replace(":", "");
	}

	internal static unsafe DWFCore.DWFString* GetDwfStringPointer(NativeLayouts.Block8_64* iterator)
	{
		return *(DWFCore.DWFString**)iterator;
	}

	internal static unsafe int* GetIntPointer(NativeLayouts.Block8_55* iterator)
	{
		return *(int**)iterator;
	}

	internal static unsafe bool IntIteratorNotEquals(NativeLayouts.Block8_55* iterator, NativeLayouts.Block8_55* _Right)
	{
		return *(long*)iterator != *(long*)_Right;
	}

	/// <summary>
	/// The slot's first 8 bytes hold a GCHandle as an integer. The handle is rebuilt and its target
	/// cast to ComponentInstance, which throws InvalidCastException if the target is another type.
	/// The handle is not freed here.
	/// </summary>
	internal static unsafe ComponentInstance GetComponentInstance(ComponentHandle* handle)
	{
		IntPtr pointer = new IntPtr(*(long*)handle);
		GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
		return (ComponentInstance)gcHandle.Target;
	}

	/// <summary>
	/// DWFString elements are stepped 64 bytes at a time. AdvanceStringIterator uses the same
	/// stride, so both iterator kinds walk storage laid out with that element size.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_64* AdvanceDwfStringIterator(NativeLayouts.Block8_64* iterator)
	{
		*(long*)iterator = *(long*)iterator + 64L;
		return iterator;
	}

	internal static unsafe NativeLayouts.Block8_55* CopyIntIterator(NativeLayouts.NativeBlockThirtyFour* source, NativeLayouts.Block8_55* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe void ReleaseRangeAllocator(NativeLayouts.rl* allocator)
	{
	}

	internal static unsafe NativeLayouts.ContainerRj* AssignIntAllocator(NativeLayouts.ContainerRj* allocator, NativeLayouts.ContainerRj* other)
	{
		return allocator;
	}

	/// <summary>
	/// Int iterators step by 4 bytes, one int. Example: 0x2000 moves to 0x2004.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_55* AdvanceIntIterator(NativeLayouts.Block8_55* iterator)
	{
		*(long*)iterator = *(long*)iterator + 4L;
		return iterator;
	}

	internal static unsafe bool IntIteratorEquals(NativeLayouts.Block8_55* iterator, NativeLayouts.Block8_55* _Right)
	{
		return *(long*)iterator == *(long*)_Right;
	}

	internal static unsafe ulong MaxIntCount(NativeLayouts.NativeBlockThirtyFour* vector)
	{
		// A fixed limit of 2^62 - 1 that does not depend on the vector; MaxIntAllocationCount
		// returns the same value.
		return 4611686018427387903ul;
	}

	internal static unsafe void DestroyIntRange(NativeLayouts.NativeBlockThirtyFour* vector, int* _First, int* _Last)
	{
	}

	/// <summary>
	/// As with DeallocateInstances, count is ignored and the whole block goes to delete.
	/// </summary>
	internal static unsafe void DeallocateIntBlock(NativeLayouts.ContainerRj* allocator, int* _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe NativeLayouts.Block8_55* ConstructIntIterator(NativeLayouts.Block8_55* iterator, int* _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(int**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe void AssignIntIterator(NativeLayouts.Block8_55* iterator, NativeLayouts.Block8_55* other)
	{
	}

	internal static unsafe ulong MaxIntAllocationCount(NativeLayouts.ContainerRj* allocator)
	{
		return 4611686018427387903ul;
	}

	internal static unsafe void ConstructIntAt(NativeLayouts.ContainerRj* _Alval, int* _Pdest, int* _Src)
	{
		if (_Pdest != null)
		{
			*_Pdest = *_Src;
		}
	}

	internal static unsafe void DestroyIntRangeWithAllocator(int* _First, int* _Last, NativeLayouts.ContainerRj* _Al)
	{
	}

	internal static unsafe void ConstructIntFromValue(NativeLayouts.ContainerRj* allocator, int* _Ptr, int* _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	/// <summary>
	/// Forwards int ranges to CopyIntRangeNonscalar in the same way CopyRangeUninitialized forwards
	/// pointer ranges.
	/// </summary>
	internal static unsafe int* CopyIntRangeUninitialized(NativeLayouts.Block8_55 _First, NativeLayouts.Block8_55 _Last, int* _Dest, NativeLayouts.ContainerRj* _Al)
	{
		NativeLayouts._Nonscalar_ptr_iterator_tag category = default(NativeLayouts._Nonscalar_ptr_iterator_tag);
		return CopyIntRangeNonscalar(_First, _Last, _Dest, _Al, category);
	}

	internal static unsafe int* ToIntPointer(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetIntScalarIteratorTag(int* first, int* last)
	{
		return default(NativeLayouts._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyIntRangeTagged(int* _First, int* _Last, NativeLayouts.ContainerRj* _Al, NativeLayouts._Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe void ConstructIntInstance(int* _Ptr, int* _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal static unsafe NativeLayouts._Nonscalar_ptr_iterator_tag GetIntNonscalarIteratorTag(NativeLayouts.Block8_55* iterator, int** pointer)
	{
		return default(NativeLayouts._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void DisposeIntAt(NativeLayouts.ContainerRj* _Alval, int* _Pdest)
	{
	}

	internal static unsafe void DisposeIntBlock(NativeLayouts.ContainerRj* allocator, int* _Ptr)
	{
	}

	internal static unsafe void ReleaseIntPointer(int* _Ptr)
	{
	}

	internal static unsafe NativeLayouts.Block8_32* AdvanceStringIterator(NativeLayouts.Block8_32* iterator)
	{
		*(long*)iterator = *(long*)iterator + 64L;
		return iterator;
	}

	internal static unsafe DWFCore.DWFString* GetStringPointer(NativeLayouts.Block8_32* iterator)
	{
		return *(DWFCore.DWFString**)iterator;
	}

	internal static unsafe void AssignStringIterator(NativeLayouts.Block8_32* iterator, NativeLayouts.Block8_32* other)
	{
	}

	internal static unsafe bool StringIteratorEquals(NativeLayouts.Block8_32* iterator, NativeLayouts.Block8_32* _Right)
	{
		return *(long*)iterator == *(long*)_Right;
	}

	internal static unsafe bool StringIteratorNotEquals(NativeLayouts.Block8_32* iterator, NativeLayouts.Block8_32* _Right)
	{
		return *(long*)iterator != *(long*)_Right;
	}

	internal static unsafe NativeLayouts.Block8_32* ConstructStringIterator(NativeLayouts.Block8_32* iterator, DWFCore.DWFString* _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(DWFCore.DWFString**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe NativeLayouts.Block8_64* ConstructDwfStringIterator(NativeLayouts.Block8_64* iterator, DWFCore.DWFString* _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(DWFCore.DWFString**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe NativeLayouts.Block8_64* CopyDwfStringIterator(NativeLayouts.NativeBlockThree* source, NativeLayouts.Block8_64* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	// Start methods from CString

	internal static unsafe char* GetCharPointer(ATL.rp* text)
	{
		// The string object's first 8 bytes hold its character buffer pointer; GetCharBuffer reads
		// the same field.
		return *(char**)text;
	}

	internal static unsafe NativeLayouts.rq* AssignCharAllocator(NativeLayouts.rq* allocator, NativeLayouts.rq* other)
	{
		return allocator;
	}

	/// <summary>
	/// Win32 string tables keep 16 strings per block and number blocks from 1, so the block name is
	/// (id &gt;&gt; 4) + 1, passed as an integer resource name. Example: id 37 gives 37 &gt;&gt; 4
	/// = 2, so block 3. FindResourceExW takes the type before the name. Returns null when that
	/// block is absent for the language.
	/// </summary>
	internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImageForLanguage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
	{
		// resource type 6 is the string table
		HRSRC__* resource = FindResourceExW(hInstance, (char*)6, (char*)(ushort)((id >> 4) + 1u), wLanguage);
		if (resource == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, resource, id);
	}

	internal static unsafe HINSTANCE__* GetInstanceForResourceId(uint nID)
	{
		return FindResourceInstance(nID, 0);
	}

	/// <summary>
	/// Uses the same block lookup as the language overload, but through FindResourceW, which takes
	/// the name before the type. Returns null when no block exists.
	/// </summary>
	internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
	{
		// resource type 6 is the string table
		HRSRC__* resource = FindResourceW(hInstance, (char*)(ushort)((id >> 4) + 1u), (char*)6);
		if (resource == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, resource, id);
	}

	/// <summary>
	/// Returns nLength unchanged; the buffer is not scanned.
	/// </summary>
	internal static unsafe int SafeStringLength(char* pszSrc, int nLength)
	{
		return nLength;
	}

	/// <summary>
	/// Passes 0 and 80 through as success values and turns other codes into thrown HRESULTs. Code
	/// 12 goes straight to the 0x8007000E call, the same code ThrowOutOfMemory uses. Codes 22 and
	/// 34 reach the 0x80070057 call first, and any other value reaches the 0x80004005 call first.
	/// </summary>
	internal static int ConvertErrorToHResult(int nError)
	{
		if (nError == 0 || nError == 80)
		{
			return nError;
		}
		if (nError != 12)
		{
			if (nError != 22 && nError != 34)
			{
				ThrowHResult(unchecked((int)0x80004005));
			}
			ThrowHResult(unchecked((int)0x80070057));
		}
		ThrowHResult(unchecked((int)0x8007000E));
		return nError;
	}

	internal static unsafe void CopyWideStringSafe(char* _S1, ulong _N1, char* _S2, ulong _N)
	{
		// wmemcpy_s results follow the same mapping as ConvertErrorToHResult: 0 and 80 return
		// normally, and every other code reaches the matching ThrowHResult calls.
		int error = wmemcpy_s(_S1, _N1, _S2, _N);
		if (error == 0 || error == 80)
		{
			return;
		}
		if (error != 12)
		{
			if (error != 22 && error != 34)
			{
				ThrowHResult(unchecked((int)0x80004005));
			}
			ThrowHResult(unchecked((int)0x80070057));
		}
		ThrowHResult(unchecked((int)0x8007000E));
	}

	/// <summary>
	/// Returns 0 when no module holds the resource id; otherwise delegates to the overload that
	/// takes the module.
	/// </summary>
	internal static unsafe int LoadStringFromResourceId(ATL.AtlStringRef* text, uint nID)
	{
		HINSTANCE__* instance = FindResourceInstance(nID, 0);
		if (instance == null)
		{
			return 0;
		}
		return LoadStringFromResourceId(text, instance, nID);
	}

	internal static unsafe char* GetCharBuffer(ATL.rp* text)
	{
		return *(char**)text;
	}

	/// <summary>
	/// Lengths are in characters but memmove_s takes bytes, so both are doubled for 2-byte chars.
	/// Example: nChars 5 moves 10 bytes into a buffer of nDestLen * 2 bytes. memmove_s allows the
	/// ranges to overlap.
	/// </summary>
	internal static unsafe void MoveChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
	{
		memmove_s((void*)pchDest, nDestLen * 2ul, (void*)pchSrc, (ulong)nChars * 2ul);
	}

	/// <summary>
	/// Stores hr in the first 4 bytes of the exception object and returns that object.
	/// </summary>
	internal static unsafe ATL.CAtlException* SetExceptionHResult(ATL.CAtlException* exception, int hr)
	{
		*(int*)exception = hr;
		return exception;
	}

	internal static void ThrowOutOfMemory()
	{
		ThrowHResult(unchecked((int)0x8007000E));
	}

	internal static unsafe void CopyChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
	{
		// Uses the same char-to-byte doubling as MoveChars, but memcpy_s does not allow source and
		// destination to overlap.
		memcpy_s((void*)pchDest, nDestLen * 2ul, (void*)pchSrc, (ulong)nChars * 2ul);
	}

	internal static unsafe ATL.CStringData* GetStringDataHeader(ATL.rp* text)
	{
		// The CStringData header sits directly before the characters, so stepping back 24 bytes
		// from the buffer address reaches it. Example: a buffer at 0x5018 has its header at
		// 0x5000.
		return (ATL.CStringData*)(*(long*)text - 24L);
	}

	// Start methods from DWFThumbnailImporter

	internal static unsafe DWFThumbnailImporter* AsThumbnailImporterPointer(DWFThumbnailImporter* importer)
	{
		return importer;
	}

	internal static unsafe void ReleaseThumbnailImporter(DWFThumbnailImporter* importer)
	{
	}

	/// <summary>
	/// Replaces the target of the existing handle in place. The handle value in the slot stays the
	/// same, so every holder of that handle sees the new bitmap.
	/// </summary>
	internal static unsafe ObjectHandleSlot* SetBitmapHandleTarget(ObjectHandleSlot* slot, Bitmap bitmap)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
		gcHandle.Target = bitmap;
		return slot;
	}

	internal static unsafe Bitmap GetBitmapFromHandle(ObjectHandleSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
		return (Bitmap)gcHandle.Target;
	}

	/// <summary>
	/// Performs the same lookup as GetBitmapFromHandle; the cast throws if the handle holds
	/// something other than a Bitmap.
	/// </summary>
	internal static unsafe Bitmap ReadBitmapFromHandle(ObjectHandleSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
		return (Bitmap)gcHandle.Target;
	}

	internal static unsafe char* AllocateBstr(char* pchData, int nDataLength)
	{
		// SysAllocStringLen copies nDataLength characters into a new BSTR, which the caller owns
		// and frees with SysFreeString.
		return SysAllocStringLen(pchData, (uint)nDataLength);
	}

	// Start methods from exception_ptr

	internal static unsafe NativeLayouts._Exception_ptr* AssignExceptionPtr(NativeLayouts._Exception_ptr* target, NativeLayouts._Exception_ptr* _Rhs)
	{
		// The copy is done by __ExceptionPtrCopy, and target is returned so assignments can chain.
		__ExceptionPtrCopy((void*)target, (void*)_Rhs);
		return target;
	}

	internal static unsafe void AttachIteratorToContainer(NativeLayouts._Iterator_base12* iterator, NativeLayouts._Container_base12* _Parent)
	{
		// With a null parent the iterator is left as it was; otherwise its first 8 bytes take the
		// parent's first 8 bytes.
		if (_Parent != null)
		{
			*(long*)iterator = *(long*)_Parent;
		}
	}

	internal static unsafe NativeLayouts.wh* AssignHandleRef(NativeLayouts.wh* handle, NativeLayouts.wh* other)
	{
		return handle;
	}

	//Start methods from runtime_error

	internal static unsafe void DestroyRuntimeError(NativeLayouts.runtime_error* error)
	{
		// This and the other two error teardown helpers below destroy their object only through
		// its exception base part.
		DestroyException((NativeLayouts.exception*)error);
	}

	// Start methods from locale

	internal static unsafe NativeLayouts.locale* AssignLocale(NativeLayouts.locale* target, NativeLayouts.locale* _Right)
	{
		// Both locales end up sharing one implementation, whose reference count is raised once for
		// the new holder.
		long implementation = *(long*)_Right;
		*(long*)target = implementation;
		IncrementLocaleReference(implementation);
		return target;
	}

	internal static unsafe void DestroySystemError(NativeLayouts.system_error* error)
	{
		DestroyException((NativeLayouts.exception*)error);
	}

	// Start methods from ios_base

	internal static unsafe void DestroyIosFailure(NativeLayouts.ios_base.failure* failure)
	{
		DestroyException((NativeLayouts.exception*)failure);
	}

	// Start methods from XMLSerialize

	internal static unsafe void ReleaseXmlSerializable(DWFToolkit.DWFXMLSerializable* serializable)
	{
		// Only the DWFXMLSerializableBase part is destroyed, through a cast to that base.
		DestroyXmlSerializableBase((DWFCore.DWFXMLSerializableBase*)serializable);
	}

	// Start methods from DWFModelSceneChangeHandler

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetInstanceChangeType(DWFToolkit.DWFModelScene._W3DInstance* handler)
	{
		// Each change-type helper ignores its argument and returns a constant. Instance options,
		// attribute lock, colour, transform and visibility report kChangeType_Instance; instance,
		// camera, cutting planes and display mode report kChangeType_Other.
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Other;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetInstanceOptionsChangeType(DWFToolkit.DWFModelScene._W3DInstanceOptions* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Instance;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetAttributeLockChangeType(DWFToolkit.DWFModelScene._W3DAttributeLock* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Instance;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetCameraChangeType(DWFToolkit.DWFModelScene._W3DCamera* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Other;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetColorChangeType(DWFToolkit.DWFModelScene._W3DColor* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Instance;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetCuttingPlanesChangeType(DWFToolkit.DWFModelScene._W3DCuttingPlanes* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Other;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetTransformChangeType(DWFToolkit.DWFModelScene._W3DTransform* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Instance;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetVisibilityChangeType(DWFToolkit.DWFModelScene._W3DVisibility* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Instance;
	}

	internal static unsafe DWFToolkit.DWFModelSceneChangeHandler.teChangeType GetDisplayModeChangeType(DWFToolkit.DWFModelScene._W3DDisplayMode* handler)
	{
		return DWFToolkit.DWFModelSceneChangeHandler.teChangeType.kChangeType_Other;
	}

	internal static unsafe int DestroyCriticalSection(ATL.CComCriticalSection* section)
	{
		// Returns 0 whatever DeleteCriticalSection does.
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
		return 0;
	}

	// Start methods from CComBSTR

	internal static unsafe char* CopyBstrValue(ATL.CComBSTR* bstr)
	{
		// A null BSTR maps to null. Otherwise the copy uses the byte length, so embedded nulls and
		// odd byte counts are kept exactly.
		char* value = *(char**)bstr;
		if (value == null)
		{
			return null;
		}
		return SysAllocStringByteLen((sbyte*)value, SysStringByteLen(value));
	}

	internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* bstr)
	{
		// Only a null pointer counts as empty; an allocated zero-length BSTR returns false.
		return *(char**)bstr == null;
	}

	internal static unsafe int CopyVariant(ATL.CComVariant* variant, tagVARIANT* pSrc)
	{
		// The CComVariant is treated as the tagVARIANT it wraps, and VariantCopy's HRESULT is
		// returned.
		return VariantCopy((tagVARIANT*)variant, pSrc);
	}

	// Start methods from CHandle

	internal static unsafe ATL.CHandle* TransferHandle(ATL.CHandle* target, ATL.CHandle* h)
	{
		// Moves ownership: the source is cleared and the target is set, so afterwards only the
		// target holds the value.
		void* value = *(void**)h;
		*(void**)h = null;
		*(void**)target = value;
		return target;
	}

	internal static unsafe void AttachHandle(ATL.CHandle* handle, void* h)
	{
		*(void**)handle = h;
	}

	internal static unsafe void* DetachHandle(ATL.CHandle* handle)
	{
		// Returns the handle and clears the slot, passing ownership to the caller.
		void* h = *(void**)handle;
		*(void**)handle = null;
		return h;
	}

	// Start methods from CAtlReleaseManagedClassFactories

	internal static unsafe ATL.CAtlReleaseManagedClassFactories* GetManagedClassFactoryRelease(ATL.CAtlReleaseManagedClassFactories* factories)
	{
		return factories;
	}

	internal static unsafe void RegisterExitHandler()
	{
		// Registers ReleaseManagedClassFactories with _atexit_m so that it runs among the
		// process's exit handlers.
		_atexit_m(&ReleaseManagedClassFactories);
	}

	internal static unsafe bool IsEntityLessThan(DWFCore.abf* comparer, DWFToolkit.DWFEntity** rLHS, DWFToolkit.DWFEntity** rRHS)
	{
		// Compares addresses, as IsInstanceLessThan does; IsUserAttributeEqual likewise tests
		// pointer identity.
		return *rLHS < *rRHS;
	}

	internal static unsafe bool IsUserAttributeLessThan(DWFCore.adn* comparer, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** rLHS, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** rRHS)
	{
		return *rLHS < *rRHS;
	}

	internal static unsafe bool IsUserAttributeEqual(DWFCore.ado* comparer, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** rLHS, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** rRHS)
	{
		return *rLHS == *rRHS;
	}

	internal static unsafe NativeLayouts.VoidAllocatorB* AssignIteratorRef(NativeLayouts.VoidAllocatorB* allocator, NativeLayouts.VoidAllocatorB* other)
	{
		return allocator;
	}

	/// <summary>
	/// This and the other Copy*Iterator helpers below copy just the first 8 bytes, the element
	/// address, from a source block into a target iterator.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_32* CopyStringIterator(NativeLayouts.NativeBlockThree* source, NativeLayouts.Block8_32* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_51* CopyDmIterator(NativeLayouts.NativeBlockTwentyNine* source, NativeLayouts.Block8_51* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_53* CopyDnIterator(NativeLayouts.NativeBlockThirtyOne* source, NativeLayouts.Block8_53* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_50* CopyDpIterator(NativeLayouts.NativeBlockTwentySeven* source, NativeLayouts.Block8_50* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_52* CopyDqIterator(NativeLayouts.NativeBlockThirty* source, NativeLayouts.Block8_52* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_34* CopyDaIterator(NativeLayouts.NativeBlockSix* source, NativeLayouts.Block8_34* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_35* CopyDcIterator(NativeLayouts.NativeBlockEight* source, NativeLayouts.Block8_35* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_45* CopyDrIterator(NativeLayouts.NativeBlockEighteen* source, NativeLayouts.Block8_45* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_42* CopyDeIterator(NativeLayouts.NativeBlockFifteen* source, NativeLayouts.Block8_42* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}

	internal static unsafe NativeLayouts.Block8_41* CopyDfIterator(NativeLayouts.NativeBlockFourteen* source, NativeLayouts.Block8_41* target)
	{
		*(long*)target = *(long*)source;
		return target;
	}
}
