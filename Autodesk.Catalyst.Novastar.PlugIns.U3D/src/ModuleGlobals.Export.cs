/*
 * Exports component assemblies to U3D through CU3DExporter and CU3DExporterContext, alongside
 * small helpers that wrap raw pointers as iterators, node handles and allocators, most of them
 * keeping an address in their first 8 bytes. CountExportedBodies and ExportComponentInstance walk
 * a ComponentDefinition tree by its body and instance counts, while ExportSceneGroup and
 * ExportSceneInstance walk display scene nodes. ExportNodeAppearance chooses a material for a face
 * set by a fixed precedence: instance appearance, then instance or parent traits, then node or
 * graphics-cache attributes, then body material. Most of its paths end in fms. The context's path
 * object, read through fuz, is shared state: the material methods pop its top, read the owning
 * ComponentInstance and push back before querying traits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

internal partial class ModuleGlobals
{
	/// <summary>
	/// Returns a default-constructed tag; first and last are not read.
	/// </summary>
	internal unsafe static std._Scalar_ptr_iterator_tag GetScalarIteratorTag([In][Out] CSequence** first, [In][Out] CSequence** last)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void FillSequenceRange([In][Out] CSequence** _First, [In][Out] CSequence** _Last, [In][Out] std.Allocator2* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static void ConstructSequenceAt([In][Out] CSequence** _Ptr, [In][Out] CSequence** _Val)
	{
		// constructed becomes true only after the copy completes, so the finally block deletes
		// _Ptr only when the copy throws; a null _Ptr skips the copy and still counts as
		// constructed.
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *_Val;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				ModuleGlobals.delete((void*)_Ptr);
			}
		}
	}

	internal unsafe static CSequence** NullSequencePointer([In][Out] CSequence** ptr)
	{
		// Ignores ptr and always returns null.
		return null;
	}

	internal unsafe static void RegisterExitHandler2()
	{
		// Takes the address of fco and registers it with _atexit_m so that fco is called at exit.
		delegate*<void> function_pointer = &fco;
		_atexit_m(function_pointer);
	}

	internal unsafe static void ReleaseHashTableBase(std.HashTableBase* self)
	{
		// Reinterprets the base pointer as the full HashTable before passing it to fdg, so self
		// must point to a HashTable.
		fdg((std.HashTable*)self);
	}

	internal unsafe static void* FreeModelData([In][Out] CModelData* self, uint flags)
	{
		// ewd runs first while the object is still allocated; memory is released only when bit 0
		// of flags is set, so flags 0 only cleans up and flags 1 cleans up and frees. The same
		// address is returned either way and must not be dereferenced after a free.
		ewd(self);
		if ((flags & 1u) != 0u)
		{
			ModuleGlobals.delete((void*)self);
		}
		return (void*)self;
	}

	internal unsafe static std.ValueSlot* GetNodeHandleSlot(std.NodeHandle* self)
	{
		// The node address sits in the handle's first 8 bytes and the value slot lies 24 bytes
		// past it, so a node at 0x1000 yields a slot at 0x1018.
		return (std.ValueSlot*)(*(long*)self + 24L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsNotEqual(std.VectorIterator* self, [In][Out] std.VectorIterator* _Right)
	{
		// Compares only the 8-byte addresses stored at the start of each iterator, so two
		// iterators differ exactly when they hold different nodes.
		return *(long*)self != *(long*)_Right;
	}

	internal unsafe static std.NodeHandle* InitNodeHandle([In][Out] std.HashTable* self, std.NodeHandle* result, [In] ATL.CStringRef* _Keyval)
	{
		*(long*)result = fem(self, _Keyval);
		return result;
	}

	internal unsafe static std.AllocatorBase* ReturnAllocator(std.AllocatorBase* self)
	{
		return self;
	}

	internal unsafe static std.NodeHandle* SetNodeHandle(std.NodeHandle* self, std.TreeBase._Node* _Pnode, [In][Out] std.KeyComparer* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal unsafe static std.ValueSlot* GetNodeValueSlot(std.NodeHandle* self)
	{
		// Uses the same 24-byte offset as GetNodeHandleSlot, and the two must stay in step.
		return (std.ValueSlot*)(*(long*)self + 24L);
	}

	internal unsafe static std.NodeHandle* ResetNodeHandle(std.NodeHandle* self)
	{
		// Treats the handle as a NodeIterator for ffp; both casts depend on the address being at
		// offset 0.
		ffp((std.NodeIterator*)self);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsEqual(std.VectorIterator* self, [In][Out] std.VectorIterator* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal unsafe static std.TreeBase._Node* GetTreeNodeFromIterator([In][Out] std.NodeIterator* self)
	{
		// Reads the node address from the iterator's first 8 bytes.
		return *(std.TreeBase._Node**)self;
	}

	internal unsafe static void NoOpVectorRelease([In][Out] std.MapBase* self, [In] ATL.CStringRef* first, ATL.CStringRef* last)
	{
	}

	internal unsafe static std.NativeAssignHolder* ReturnElementAllocator(std.NativeAssignHolder* self)
	{
		return self;
	}

	[SpecialName]
	internal unsafe static std.NativeAssignHolder* ReturnElementAllocator(std.NativeAssignHolder* self, std.NativeAssignHolder* other)
	{
		return self;
	}

	internal unsafe static std.TreeBase._Node** GetTreeNodeSlot(std.TreeBase._Node* _Pnode)
	{
		// Reinterprets the node as a pointer to its own first field, which is read as a node
		// pointer.
		return (std.TreeBase._Node**)_Pnode;
	}

	[SpecialName]
	internal unsafe static std.AllocatorBase* ReturnAllocator(std.AllocatorBase* self, [In][Out] std.AllocatorBase* other)
	{
		return self;
	}

	internal unsafe static void FreeTreeNode([Out] std.NodeAllocator* self, std.TreeBase._Node* _Ptr, ulong __unnamed001)
	{
		// The size argument is not used; the node is freed with delete.
		ModuleGlobals.delete((void*)_Ptr);
	}

	internal unsafe static std.VectorIterator* SetVectorIterator(std.VectorIterator* self, std.TreeBase._Node* _Pnode, [In][Out] std.KeyComparer* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal unsafe static std.ValueSlot* GetVectorIteratorSlot(std.VectorIterator* self)
	{
		return (std.ValueSlot*)(*(long*)self + 24L);
	}

	internal unsafe static std.VectorIterator* ResetVectorIterator(std.VectorIterator* self)
	{
		ffp((std.NodeIterator*)self);
		return self;
	}

	internal unsafe static std.BufferIterator* CopyVectorIteratorTo([In][Out] std.MapBase* self, std.BufferIterator* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal unsafe static ulong MaxVectorSize([In][Out] std.MapBase* self)
	{
		// Returns a fixed bound that does not depend on self; MaxElementCount returns the same
		// value.
		return 2305843009213693951uL;
	}

	internal unsafe static std.NativeAssignHolder* ReturnAllocatorFromVector([In][Out] std.MapBase* self, std.NativeAssignHolder* result)
	{
		return result;
	}

	internal unsafe static ATL.CStringRef* GetBufferPointer(std.BufferIterator* self)
	{
		return *(ATL.CStringRef**)self;
	}

	internal unsafe static std.BufferIterator* AdvanceBufferPointer(std.BufferIterator* self)
	{
		*(long*)self += 8L;
		return self;
	}

	internal unsafe static std.TreeBase* InitTreeFromArgs(std.TreeBase* self, std.ArgPack* _Parg, [In][Out] std.AllocatorBase* _Al)
	{
		std.ArgPack args = *_Parg;
		return self;
	}

	internal unsafe static std.NodeIterator* SetNodeIterator([In][Out] std.NodeIterator* self, std.TreeBase._Node* _Pnode, [In][Out] std.KeyComparer* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal unsafe static ulong MaxElementCount([In][Out] std.NativeAssignHolder* self)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static std.BufferIterator* InitBufferIterator([In][Out] std.BufferIterator* self, [In][Out] ATL.CStringRef* _Parg, [In][Out] std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal unsafe static std.Cursor* ReturnCursorFrom([In][Out] std.Cursor* self, std.ArgPack _Parg)
	{
		return self;
	}

	internal unsafe static ATL.CStringRef* ReturnStringBufferArg([In][Out] ATL.CStringRef* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.NodeHandle* InsertValueFromSource([In][Out] std.HashTable* self, std.NodeHandle* result, std.VectorIterator _Where, std.ValueSource* _Val)
	{
		// fhj is applied to the table, viewed as a KeyComparer, together with _Val. Its result and
		// _Where go to fgw, which fills result.
		fgw(self, result, _Where, fhj((std.KeyComparer*)self, _Val));
		return result;
	}

	internal unsafe static std.NodeHandle* InsertValueFromSlot([In][Out] std.HashTable* self, std.NodeHandle* result, std.VectorIterator _Where, std.ValueSlot* _Val)
	{
		// Follows the same flow as InsertValueFromSource but uses fhl for a ValueSlot argument.
		fgw(self, result, _Where, fhl((std.KeyComparer*)self, _Val));
		return result;
	}

	internal unsafe static std.MapBase* ReturnVectorArg([In][Out] std.MapBase* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ATL.CStringRef* ReturnValueBuffer([In][Out] ATL.CStringRef* _Val)
	{
		return _Val;
	}

	internal unsafe static ATL.CStringRef* CastSlotToBuffer(std.ValueSlot* _Val)
	{
		return (ATL.CStringRef*)_Val;
	}

	internal unsafe static CModelData** ReturnModelDataPointer([In][Out] CModelData** _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AlwaysFalseAllocatorCompare([In][Out] std.NativeAssignHolder* _Left, [In] std.NativeAssignHolder* _Right)
	{
		// Ignores both arguments and returns false.
		return false;
	}

	internal unsafe static ATL.CStringRef* ReturnBufferArg([In][Out] ATL.CStringRef* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ATL.CStringRef* ReturnBufferValue([In][Out] ATL.CStringRef* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ValueSlot* ReturnValueSlot(std.ValueSlot* _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyValueSlot([In][Out] std.AllocatorBase* _Alval, [Out] std.ValueSlot* _Pdest)
	{
		// _Alval is not used; the slot is handed to fdp.
		fdp(_Pdest);
	}

	internal unsafe static std.NodeAllocator* ReturnNodeAllocator(std.NodeAllocator* self, [In][Out] std.AllocatorBase* allocator)
	{
		return self;
	}

	internal unsafe static void DestroySlotPointer(std.AllocatorBase* allocator, [Out] std.ValueSlot* _Ptr)
	{
		fdp(_Ptr);
	}

	internal unsafe static std.VectorIterator* ClearVectorIterator([Out] std.VectorIterator* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static std.VectorIterator* ClearIteratorNode([Out] std.VectorIterator* self)
	{
		// Unlike ClearVectorIterator, this goes through fhe instead of writing zero directly.
		fhe((std.NodeIterator*)self);
		return self;
	}

	internal unsafe static ulong MaxHashTableSize([In][Out] std.HashTable* self)
	{
		// Returns a fixed bound smaller than the one from MaxVectorSize; MaxAllocationSize returns
		// the same value.
		return 1152921504606846975uL;
	}

	internal unsafe static std.NodeHandle* ClearNodeHandle(std.NodeHandle* self)
	{
		fhe((std.NodeIterator*)self);
		return self;
	}

	internal unsafe static std.NodeIterator* ClearNodeIterator([Out] std.NodeIterator* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static ulong MaxAllocationSize(std.AllocatorBase* self)
	{
		return 1152921504606846975uL;
	}

	internal unsafe static std.ValueSource* ReturnValueSource(std.ValueSource* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ValueSlot* ReturnValueSlotArg(std.ValueSlot* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ATL.CStringRef* ReturnBufferArgTwo([In][Out] ATL.CStringRef* _Arg)
	{
		return _Arg;
	}

	internal unsafe static ATL.CStringRef* ReturnBufferArgThree([In][Out] ATL.CStringRef* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AlwaysTrueAllocatorCompare(std.NativeAssignHolder* left, [In][Out] std.NativeAssignHolder* right)
	{
		// Ignores both arguments and returns true, the opposite of AlwaysFalseAllocatorCompare.
		return true;
	}

	internal unsafe static ATL.CStringRef* CopyNonscalarRange(ATL.CStringRef* _First, ATL.CStringRef* _Last, ATL.CStringRef* _Dest, std.NativeAssignHolder* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		// Passes a default non-scalar tag and 0 as the fifth argument to fia, and returns fia's
		// result.
		return fia(_First, _Last, _Dest, _Al, 0L, tag);
	}

	internal unsafe static void DestroyValueAt(std.ValueSlot* _Ptr)
	{
		fdp(_Ptr);
	}

	internal unsafe static std.NodeHandle* ReturnNodeHandleArg(std.NodeHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void* FreeValueSlot(std.ValueSlot* slot, uint flags)
	{
		// Works like FreeModelData: fdp always runs, and bit 0 of flags decides whether the slot's
		// memory is also freed.
		fdp(slot);
		if ((flags & 1u) != 0u)
		{
			ModuleGlobals.delete((void*)slot);
		}
		return (void*)slot;
	}

	internal unsafe static ATL.CStringRef* CopyStringBuffer([In][Out] ATL.CStringRef* self, ATL.CStringRef* strSrc)
	{
		// Reinterprets both strings as CStringHandle for drw and returns self for chaining.
		drw((ATL.CStringHandle*)self, (ATL.CStringHandle*)strSrc);
		return self;
	}

	internal unsafe static void ConstructValueFromSource([In][Out] std.AllocatorBase* _Alval, [Out] std.ValueSlot* _Pdest, std.ValueSource* _Src)
	{
		fie(_Alval, _Pdest, _Src);
	}

	internal unsafe static void ConstructValueFromSlot([In][Out] std.AllocatorBase* _Alval, [Out] std.ValueSlot* _Pdest, [In][Out] std.ValueSlot* _Src)
	{
		fid(_Alval, _Pdest, _Src);
	}

	internal unsafe static ATL.CStringRef* NullStringBuffer([In][Out] ATL.CStringRef* self)
	{
		// Ignores self and returns null.
		return null;
	}

	internal unsafe static std.NodeHandle* ReturnNodeHandlePointer(std.NodeHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CModelData** ReturnModelDataPointerArg([In][Out] CModelData** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void RegisterExitHandlerTwo()
	{
		delegate*<void> function_pointer = &fjr;
		_atexit_m(function_pointer);
	}

	internal static uint GetUtf8CodePage()
	{
		// Returns the constant 3, the same code page that Utf8ToUtf16Length and ConvertUtf8ToUtf16
		// pass to MultiByteToWideChar.
		return 3u;
	}

	internal unsafe static void RegisterExitHandlerThree()
	{
		delegate*<void> function_pointer = &fld;
		_atexit_m(function_pointer);
	}

	internal unsafe static int Utf8ToUtf16Length(sbyte* pszSrc)
	{
		// A source length of -1 makes MultiByteToWideChar read through the terminating null and
		// count it, and a null output buffer makes it return only the required size. Subtracting 1
		// drops the terminator, so a 3-character ASCII string gives 4 from the call and 3 here. A
		// failed call returns 0, which becomes -1.
		return ModuleGlobals.MultiByteToWideChar(3u, 0u, pszSrc, -1, null, 0) - 1;
	}

	internal unsafe static void ConvertUtf8ToUtf16([In][Out] char* pszDest, int nDestLength, sbyte* pszSrc, int nSrcLength)
	{
		// The return value, the count of characters written, is discarded, so a buffer that is too
		// small or a failed conversion is not reported.
		ModuleGlobals.MultiByteToWideChar(3u, 0u, pszSrc, nSrcLength, pszDest, nDestLength);
	}

	internal static double AbsoluteValue(double _X)
	{
		return Math.Abs(_X);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsContextFlagSet(CU3DExporterContext* self)
	{
		// Reads only the context's first byte; any nonzero value counts as set.
		return *(sbyte*)self != 0;
	}

	internal unsafe static void* FreeExportContext([In][Out] CU3DExporterContext* self, uint flags)
	{
		// fuq always runs, and the context's memory is freed only when bit 0 of flags is set.
		fuq(self);
		if ((flags & 1u) != 0u)
		{
			ModuleGlobals.delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// A definition with bodies and no instances counts as 1, and one with instances and no bodies
	/// sums its children recursively. Any other mix, including an empty definition or one with both
	/// bodies and instances, counts as 0. Example: two part instances plus a sub-assembly holding
	/// three parts give 1 + 1 + 3 = 5.
	/// </summary>
	internal unsafe static int CountExportedBodies([In][Out] CU3DExporter* self, ComponentDefinition componentDefinition)
	{
		int total = 0;
		int bodyCount = componentDefinition.Bodies.Count;
		int instanceCount = componentDefinition.ReferencedComponentInstances.Count;
		if (instanceCount == 0 && bodyCount >= 1)
		{
			return 1;
		}
		if (bodyCount == 0 && instanceCount > 0)
		{
			ComponentInstances instances = componentDefinition.ReferencedComponentInstances;
			for (int index = 0; index < instanceCount; index++)
			{
				ComponentDefinition childDefinition = instances[index].Child;
				total += CountExportedBodies(self, childDefinition);
			}
		}
		return total;
	}

	internal unsafe static void ExportComponentInstance([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, ComponentDefinition componentDefinition, ComponentInstance componentInstance, float scale)
	{
		int bodyCount = componentDefinition.Bodies.Count;
		int instanceCount = componentDefinition.ReferencedComponentInstances.Count;
		// Uses the same counts as CountExportedBodies. A pure part goes through
		// ExportPartDefinitions, while a pure assembly or a definition with both bodies and
		// instances goes through fme with scale. Each route is wrapped by fux before and fuy after
		// on the same context, and a definition with neither bodies nor instances produces no
		// calls.
		if (instanceCount == 0 && bodyCount >= 1)
		{
			fux(pContext, componentInstance);
			ExportPartDefinitions(self, pContext, componentDefinition, componentInstance);
			fuy(pContext);
		}
		else if (bodyCount == 0)
		{
			if (instanceCount > 0)
			{
				fux(pContext, componentInstance);
				fme(self, pContext, componentDefinition, componentInstance, scale);
				fuy(pContext);
			}
		}
		else if (bodyCount >= 1 && instanceCount > 0)
		{
			fux(pContext, componentInstance);
			fme(self, pContext, componentDefinition, componentInstance, scale);
			fuy(pContext);
		}
	}

	internal unsafe static void ExportPartDefinitions([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, ComponentDefinition partComponentDefinition, ComponentInstance componentInstance)
	{
		// Reads the instance's original Transform trait along the path from fuz and unboxes it as
		// Matrix3d, so any other boxed type throws InvalidCastException; the matrix is then handed
		// to fmd.
		Matrix3d transform = (Matrix3d)componentInstance.GetTraitOriginalValue(ComponentInstanceTraitName.Transform, fuz(pContext, false));
		fmd(self, pContext, partComponentDefinition, componentInstance, transform);
	}

	internal unsafe static void ExportSceneGroup([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, Group node, CModelDatas pModelMeshData, ValueType pTransForm, Body body)
	{
		// node.UserData must be non-null, or GetType throws NullReferenceException. Groups whose
		// user data is one of the four listed body collections are not descended into; every other
		// group passes each child to fmh with the same mesh data, transform and body.
		Type userDataType = node.UserData.GetType();
		if (userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.CoalescedLineLists"
			&& userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Faces"
			&& userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Vertices"
			&& userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Meshes")
		{
			IEnumerable<Node> enumerable = node;
			IEnumerator<Node> enumerator = enumerable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Node current = enumerator.Current;
				fmh(self, pContext, current, pModelMeshData, pTransForm, body);
			}
		}
	}

	internal unsafe static void ExportSceneInstance([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, Instance node, CFaceData pFaceData, ValueType pTransForm)
	{
		// Thread user data takes precedence, so such an instance goes to fmj even when it has
		// geometry. Otherwise only an instance with geometry reaches fmt, with 0 as the last
		// argument, and an instance with neither is skipped.
		Thread thread = node.UserData as Thread;
		if (thread != null)
		{
			fmj(self, pContext, thread, node, pFaceData, pTransForm);
		}
		else if (null != node.Geometry)
		{
			fmt(self, pContext, node, pFaceData, pTransForm, 0L);
		}
	}

	internal unsafe static void ExportNodeAppearance([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, CFaceData pFaceData, Node node, Body body)
	{
		PathedStorageObject pathedStorageObject = fuz(pContext, false);
		// The path's top is popped so that Object reads the entry below it as the owning
		// ComponentInstance, and the popped item is then pushed back. Because the push goes
		// through an as-cast, a top entry that is not a ComponentDefinition is replaced by null.
		// ApplyInheritedMaterial relies on the same sequence.
		object obj = ((TypedPathedObject<IStorageObjectIdentified, IStorageObjectIdentified>)pathedStorageObject).Pop();
		ComponentInstance componentInstance = ((TypedPathedStorageObject<IStorageObjectIdentified>)pathedStorageObject).Object as ComponentInstance;
		ComponentDefinition componentDefinition = obj as ComponentDefinition;
		((TypedPathedObject<IStorageObjectIdentified, IStorageObjectIdentified>)pathedStorageObject).Push((IStorageObjectIdentified)componentDefinition);
		// An appearance found for the instance wins over every later rule; one that is neither
		// StdMaterial nor StdProteinMaterial is replaced by StdMaterial.Default.
		Appearance appearance = GetInstanceAppearance(self, componentInstance);
		if (null != appearance)
		{
			StdMaterial stdMaterial = appearance as StdMaterial;
			StdProteinMaterial stdProteinMaterial = appearance as StdProteinMaterial;
			if (stdMaterial == null && stdProteinMaterial == null)
			{
				stdMaterial = StdMaterial.Default;
			}
			fms(self, pContext, pFaceData, stdMaterial, stdProteinMaterial);
		}
		else if (componentInstance.GetTraitValue(ComponentInstanceTraitName.Material, pathedStorageObject) == null && componentInstance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedStorageObject) == null)
		{
			// Reached when the instance has neither material trait. With an Inherit protein
			// resolution the parent's material is tried first, and nothing else is applied if that
			// succeeds. Otherwise the fallbacks run in this order: the node's appearance
			// attribute, then the body's material when the definition has no materials, then the
			// definition's graphics cache attribute.
			if (componentInstance.ProteinMaterialResolution != ProteinMaterialResolution.Inherit || !ApplyInheritedMaterial(self, pContext, pFaceData, useParent: true))
			{
				AppearanceAttribute nodeAppearanceAttribute = node.Attributes.AppearanceAttribute;
				if (nodeAppearanceAttribute != null)
				{
					ApplyAppearanceAttribute(self, pContext, nodeAppearanceAttribute, pFaceData);
				}
				else if (componentDefinition.Material == null && componentDefinition.ProteinMaterial == null)
				{
					// With a null body nothing is applied on this path.
					if (null != body)
					{
						ApplyBodyMaterial(self, pContext, body, pFaceData);
					}
				}
				else
				{
					// GraphicsCache must be a Node or the cast throws; a null appearance attribute
					// on it ends up as StdMaterial.Default in ApplyAppearanceAttribute.
					Node graphicsCache = (Node)componentDefinition.GraphicsCache;
					if (null != graphicsCache)
					{
						ApplyAppearanceAttribute(self, pContext, graphicsCache.Attributes.AppearanceAttribute, pFaceData);
					}
				}
			}
		}
		else if (componentDefinition.Material != null && componentDefinition.MaterialResolution == MaterialResolution.Override)
		{
			// Reached when the instance has a material trait and the definition's Material is set
			// with Override resolution: the node's attribute is preferred, then the graphics
			// cache's, as in the fallback above.
			AppearanceAttribute nodeAppearanceAttribute = node.Attributes.AppearanceAttribute;
			if (nodeAppearanceAttribute != null)
			{
				ApplyAppearanceAttribute(self, pContext, nodeAppearanceAttribute, pFaceData);
			}
			else
			{
				Node graphicsCache = (Node)componentDefinition.GraphicsCache;
				if (null != graphicsCache)
				{
					ApplyAppearanceAttribute(self, pContext, graphicsCache.Attributes.AppearanceAttribute, pFaceData);
				}
			}
		}
		else if (componentInstance.MaterialResolution != MaterialResolution.Override && componentInstance.ProteinMaterialResolution != ProteinMaterialResolution.Override)
		{
			// Reached when neither of the instance's resolutions is Override. The whole path is
			// scanned, and any other definition with a material, or any other instance with a
			// material trait, suppresses the instance's own material. Example: a path holding a
			// sub-assembly instance with a Material trait leaves the face data untouched.
			bool overriddenElsewhere = false;
			IEnumerable<IStorageObjectIdentified> enumerable = pathedStorageObject;
			IEnumerator<IStorageObjectIdentified> enumerator = enumerable.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					ComponentInstance componentInstance2 = current as ComponentInstance;
					if (componentInstance2 == null)
					{
						ComponentDefinition componentDefinition2 = current as ComponentDefinition;
						if (componentDefinition2 != null && componentDefinition2 != componentDefinition && (componentDefinition2.Material != null || componentDefinition2.ProteinMaterial != null))
						{
							overriddenElsewhere = true;
						}
					}
					else if (componentInstance != componentInstance2)
					{
						if (componentInstance2.GetTraitValue(ComponentInstanceTraitName.Material, pathedStorageObject) != null || componentInstance2.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedStorageObject) != null)
						{
							overriddenElsewhere = true;
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			if (!overriddenElsewhere)
			{
				ApplyInheritedMaterial(self, pContext, pFaceData, useParent: false);
			}
		}
		else
		{
			// At least one of the instance's resolutions is Override here, so its own traits are
			// applied without scanning the path.
			ApplyInheritedMaterial(self, pContext, pFaceData, useParent: false);
		}
	}

	internal unsafe static void ApplyAppearanceAttribute([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, AppearanceAttribute appearanceAttribute, CFaceData pFaceData)
	{
		// A null attribute or a non-standard appearance becomes StdMaterial.Default, so fms always
		// receives at least one non-null material.
		Appearance appearance = null == appearanceAttribute ? null : appearanceAttribute.Appearance;
		StdMaterial stdMaterial = appearance as StdMaterial;
		StdProteinMaterial stdProteinMaterial = appearance as StdProteinMaterial;
		if (stdMaterial == null && stdProteinMaterial == null)
		{
			stdMaterial = StdMaterial.Default;
		}
		fms(self, pContext, pFaceData, stdMaterial, stdProteinMaterial);
	}

	internal unsafe static void ApplyAppearance([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, Appearance material, CFaceData pFaceData)
	{
		// Makes the same choice as ApplyAppearanceAttribute, but starts from an Appearance
		// directly.
		StdMaterial stdMaterial = material as StdMaterial;
		StdProteinMaterial stdProteinMaterial = material as StdProteinMaterial;
		if (stdMaterial == null && stdProteinMaterial == null)
		{
			stdMaterial = StdMaterial.Default;
		}
		fms(self, pContext, pFaceData, stdMaterial, stdProteinMaterial);
	}

	internal unsafe static void ApplyBodyMaterial([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, Body body, CFaceData pFaceData)
	{
		StdMaterial stdMaterial = null;
		StdProteinMaterial stdProteinMaterial = null;
		ProteinMaterial proteinMaterial = body.ProteinMaterial;
		Material material = body.Material;
		// Material wins when both are set. Unlike ApplyAppearance there is no default, so a body
		// with neither passes two nulls to fms.
		if (null != material)
		{
			stdMaterial = ConvertMaterial(self, material);
		}
		else
		{
			if (null != proteinMaterial)
			{
				stdProteinMaterial = ConvertProteinMaterial(self, proteinMaterial);
			}
		}
		fms(self, pContext, pFaceData, stdMaterial, stdProteinMaterial);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ApplyInheritedMaterial([In][Out] CU3DExporter* self, CU3DExporterContext* pContext, CFaceData pFaceData, [MarshalAs(UnmanagedType.U1)] bool useParent)
	{
		PathedStorageObject pathedStorageObject = fuz(pContext, false);
		object obj = ((TypedPathedObject<IStorageObjectIdentified, IStorageObjectIdentified>)pathedStorageObject).Pop();
		ComponentInstance componentInstance = ((TypedPathedStorageObject<IStorageObjectIdentified>)pathedStorageObject).Object as ComponentInstance;
		((TypedPathedObject<IStorageObjectIdentified, IStorageObjectIdentified>)pathedStorageObject).Push((IStorageObjectIdentified)(obj as ComponentDefinition));
		// With useParent the parent instance on the path is used instead. False is returned, with
		// nothing applied, when there is no parent or the parent has neither material trait, and
		// ExportNodeAppearance then moves on to the attribute fallbacks.
		if (useParent)
		{
			ComponentInstance parent = componentInstance.GetParent(pathedStorageObject);
			if (null == parent)
			{
				return false;
			}
			bool hasMaterial = parent.GetTraitValue(ComponentInstanceTraitName.Material, pathedStorageObject) != null;
			bool hasProteinMaterial = parent.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedStorageObject) != null;
			if (!hasMaterial && !hasProteinMaterial)
			{
				return false;
			}
			componentInstance = parent;
		}
		ProteinMaterial proteinMaterial = componentInstance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterial, pathedStorageObject) as ProteinMaterial;
		Material material = componentInstance.GetTraitValue(ComponentInstanceTraitName.Material, pathedStorageObject) as Material;
		StdMaterial stdMaterial = null;
		StdProteinMaterial stdProteinMaterial = null;
		// Material is preferred over ProteinMaterial; when neither is set, two nulls still go to
		// fms and true is returned.
		if (material != null)
		{
			stdMaterial = ConvertMaterial(self, material);
		}
		else
		{
			if (proteinMaterial != null)
			{
				stdProteinMaterial = ConvertProteinMaterial(self, proteinMaterial);
			}
		}
		fms(self, pContext, pFaceData, stdMaterial, stdProteinMaterial);
		return true;
	}

	internal unsafe static void* FreeListNodeHandle(std.ListNodeHandle* self, uint flags)
	{
		// Bit 0 of flags decides whether the handle's memory is freed after fpu, as in
		// FreeModelData.
		fpu((std.ListBase2*)self);
		if ((flags & 1u) != 0u)
		{
			ModuleGlobals.delete((void*)self);
		}
		return (void*)self;
	}

	internal unsafe static void ClearListNodeHandle([In][Out] std.ListNodeHandle* self)
	{
		// Runs only fpu and never frees the handle itself.
		fpu((std.ListBase2*)self);
	}
}
