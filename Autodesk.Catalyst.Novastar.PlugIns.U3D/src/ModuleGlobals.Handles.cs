/*
 * Gives native structures a way to hold managed objects, and supplies the small element, iterator
 * and allocator routines their pointer-based containers call. Each handle family (node
 * definitions, documents, strings, materials, protein materials, trait owners, rendering styles)
 * keeps a GCHandle in the first 8-byte word of a native struct. A slot is used in the order Alloc,
 * then any number of Set and Get calls, then one Free, which zeroes the word again. Iterator
 * helpers treat an iterator as one 8-byte word holding a node or element address.
 * GetOrCreateStdProteinMaterial turns a ProteinMaterial into a display-side StdProteinMaterial.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Model.Objects;

unsafe partial class ModuleGlobals
{
	/// <summary>
	/// Stores the address of rpPtr in the first word of a, then clears the pointer slot that rpPtr
	/// points at, so the bound slot starts out null. Returns a so calls can be chained.
	/// </summary>
	internal static LightRef* BindLightRef(
		LightRef* a,
		IFXLight** rpPtr)
	{
		*(long*)a = (long)rpPtr;
		*(long*)rpPtr = 0;
		return a;
	}

	/// <summary>
	/// Works the same way as BindLightRef, for a model pointer slot: a records rpPtr's address and
	/// *rpPtr is set to zero.
	/// </summary>
	internal static ModelRef* BindModelRef(
		ModelRef* a,
		IFXModel** rpPtr)
	{
		*(long*)a = (long)rpPtr;
		*(long*)rpPtr = 0;
		return a;
	}

	/// <summary>
	/// Returns its argument unchanged. PassThroughUIntArg and PassThroughUIntAlt behave the same
	/// way.
	/// </summary>
	internal static uint* PassThroughUIntPtr(
		uint* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one 4-byte value from _Src into _Pdest when _Pdest is not null. A null destination
	/// writes nothing and still counts as success. _Alval is never read.
	/// </summary>
	internal static void ConstructIntElement(
		std.NativePairHolder* _Alval,
		uint* _Pdest,
		uint* _Src)
	{
		uint* a = _Pdest;
		// Success flag. The finally block checks it to tell a completed write from one that threw
		// partway.
		bool b = false;

		try
		{
			// Note: Null reference check for _Pdest
			if (_Pdest != null)
			{
				// Note: Assignment (=) operation
				*(int*)_Pdest = *(int*)_Src;
			}
			// Set only after the write, so an exception while reading _Src or writing _Pdest
			// leaves it false.
			b = true;
		}
		finally
		{
			// Runs only on the exceptional path, handing the destination pointer to delete before
			// the exception continues.
			if (!b)
			{
				delete(a, _Pdest);
			}
		}
	}

	/// <summary>
	/// Same copy as ConstructIntElement. Here delete receives b, which holds the same address as
	/// _Pdest, viewed as void*.
	/// </summary>
	internal static void ConstructIntElementAlt(
		std.NativePairHolder* _Alval,
		uint* _Pdest,
		uint* _Src)
	{
		uint* a = _Pdest;
		void* b = _Pdest;
		bool g = false;

		try
		{
			// Note: Null reference check for _Pdest
			if (_Pdest != null)
			{
				// Note: Assignment (=) operation
				*(int*)_Pdest = *(int*)_Src;
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(a, b);
			}
		}
	}

	/// <summary>
	/// Does nothing. No element in the range from _First to _Last is read or changed.
	/// </summary>
	internal static void DestroyUIntRange(
		uint* _First,
		uint* _Last,
		std.NativePairHolder* _Al)
	{
	}

	/// <summary>
	/// Same guarded 4-byte copy as ConstructIntElement, writing *_Val into *_Ptr when _Ptr is not
	/// null.
	/// </summary>
	internal static void ConstructIntAt(
		std.NativePairHolder* a,
		uint* _Ptr,
		uint* _Val)
	{
		uint* b = _Ptr;
		void* g = _Ptr;
		bool h = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				// Note: Assignment (=) operation
				*(int*)_Ptr = *(int*)_Val;
			}
			h = true;
		}
		finally
		{
			if (!h)
			{
				delete(b, g);
			}
		}
	}

	internal static uint* PassThroughUIntArg(
		uint* _Arg)
	{
		return _Arg;
	}

	internal static void ConstructIntCopy(
		std.NativePairHolder* a,
		uint* _Ptr,
		uint* _Val)
	{
		uint* b = _Ptr;
		bool g = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				// Note: Assignment (=) operation
				*(int*)_Ptr = *(int*)_Val;
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(b, _Ptr);
			}
		}
	}

	internal static uint* PassThroughUIntAlt(
		uint* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns a default tag value. Both pointer arguments are ignored, so any range yields the
	/// same tag.
	/// </summary>
	internal static std._Scalar_ptr_iterator_tag MakeScalarIteratorTag(
		uint* a,
		uint* b)
	{
		std._Scalar_ptr_iterator_tag g = default(std._Scalar_ptr_iterator_tag);
		return g;
	}

	/// <summary>
	/// Does nothing, whatever range or tag it is given.
	/// </summary>
	internal static void DestroyUIntRangeTagged(
		uint* _First,
		uint* _Last,
		std.NativePairHolder* _Al,
		std._Scalar_ptr_iterator_tag a3)
	{
	}

	/// <summary>
	/// Same guarded 4-byte copy as ConstructIntAt, without an allocator parameter.
	/// </summary>
	internal static void ConstructIntValue(
		uint* _Ptr,
		uint* _Val)
	{
		uint* a = _Ptr;
		void* b = _Ptr;
		bool g = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				// Note: Assignment (=) operation
				*(int*)_Ptr = *(int*)_Val;
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(a, b);
			}
		}
	}

	/// <summary>
	/// Always returns null, whatever pointer is passed in.
	/// </summary>
	internal static uint* NullUIntPtr(
		uint* a)
	{
		return null;
	}

	/// <summary>
	/// Hands ems to _atexit_m. RegisterExitHandlerUt, RegisterExitHandlerWb and
	/// RegisterExitHandlerZf differ from this one only in the callback they pass.
	/// </summary>
	internal static void RegisterExitHandler()
	{
		_atexit_m(ems);
	}

	internal static void ReleaseIteratorBase(
		std._Iterator_base12* a)
	{
	}

	/// <summary>
	/// Reinterprets the list base as a ListHead2 and passes it to eno.
	/// </summary>
	internal static void ReleaseListBase(
		std.ListBase* a)
	{
		eno((std.ListHead2*)a);
	}

	/// <summary>
	/// Treats the importer context's first word as a document GCHandle and sets its target.
	/// AllocDocumentHandle must already have run on that context, or the stored word is not a valid
	/// handle.
	/// </summary>
	internal static void BindImporterDocument(
		CU3DImporterContext* a,
		Autodesk.Catalyst.Components.Model.Objects.ModelDocument document)
	{
		SetDocumentTarget((DocumentHandle*)a, document);
	}

	/// <summary>
	/// Allocates a fresh node-definition GCHandle into the pair's first word and returns the pair.
	/// ReleaseNodePairHandle undoes this.
	/// </summary>
	internal static NodeDefinitionPair* InitNodePairHandle(
		NodeDefinitionPair* a)
	{
		AllocNodeHandle((NodeHandle*)a);
		return a;
	}

	/// <summary>
	/// Frees the GCHandle in the pair's first word and zeroes that word. Calling it twice on the
	/// same pair converts a zero word back to a handle, which throws.
	/// </summary>
	internal static void ReleaseNodePairHandle(
		NodeDefinitionPair* a)
	{
		FreeNodeHandle((NodeHandle*)a);
	}

	/// <summary>
	/// Reads the document held by the importer context's handle. This returns null until
	/// BindImporterDocument has set a target.
	/// </summary>
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetImporterDocument(
		CU3DImporterContext* a)
	{
		return GetDocumentTarget((DocumentHandle*)a);
	}

	/// <summary>
	/// Creates a GCHandle whose target starts as null and writes its IntPtr into the slot's first 8
	/// bytes. SetNodeDefinition later fills in the target without allocating a new handle.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static NodeHandle* AllocNodeHandle(
		NodeHandle* a)
	{
		// GCHandle.Alloc with a null object is allowed and yields a Normal handle. The target can
		// be replaced in place later.
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	/// <summary>
	/// Releases the handle in the slot. The slot is then zeroed, so a stale handle value is not
	/// left behind for a second Free or Get.
	/// </summary>
	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeNodeHandle(
		NodeHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	/// <summary>
	/// Replaces the target of the existing handle in place, so the slot keeps the same handle
	/// value. Passing null clears the reference while leaving the handle allocated.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe NodeHandle* SetNodeDefinition(
		NodeHandle* a,
		Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	/// <summary>
	/// Rebuilds the GCHandle from the slot and casts its target. A null target gives null, and a
	/// target of another type makes the cast throw InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition GetNodeDefinition(
		NodeHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition)gchObject.Target;
	}

	/// <summary>
	/// Document handles follow the same Alloc, Set, Get, Free order as node handles. Only the
	/// target type differs.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static DocumentHandle* AllocDocumentHandle(
		DocumentHandle* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Model.Objects.ModelDocument));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeDocumentHandle(
		DocumentHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe DocumentHandle* SetDocumentTarget(
		DocumentHandle* a,
		Autodesk.Catalyst.Components.Model.Objects.ModelDocument t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetDocumentTarget(
		DocumentHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)gchObject.Target;
	}

	/// <summary>
	/// Views the base as a NodePairAllocator and returns what eoq yields for it. SetNodePairHead
	/// and ClearNodePairTree pass the same view to eor and eos.
	/// </summary>
	internal static NodeDefinitionPair* GetNodePairHead(
		std.NodePairBase* a)
	{
		return eoq((std.NodePairAllocator*)(a));
	}

	internal static void SetNodePairHead(
		std.NodePairBase* a,
		NodeDefinitionPair* _Val)
	{
		eor((std.NodePairAllocator*)(a), (NodeDefinitionPair*)(_Val));
	}

	internal static void ClearNodePairTree(
		std.NodePairBase* a)
	{
		eos((std.NodePairAllocator*)(a));
	}

	/// <summary>
	/// Reads the node address stored in the iterator and returns the address 24 bytes past it. For
	/// a node at 0x2000 the result is 0x2018. GetListValueAddress and GetTreeValueAddress compute
	/// the same offset.
	/// </summary>
	internal static std.NodePointer* GetListIteratorPtr(
		std.ListIterator2* a)
	{
		return (std.NodePointer*)(*(long*)a + 24);
	}

	/// <summary>
	/// Compares the first words of both iterators and returns the negation. It is true when they
	/// hold different node addresses and false when they hold the same one.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameTreeIterator(
		std.TreeIterator* a,
		std.TreeIterator* _Right)
	{
		bool g = *(long*)a == *(long*)_Right;
		return !g;
	}

	internal static std.ListIterator2* MakeListIterator(
		std.ListHead2* a,
		std.ListIterator2* b,
		IFXNode** _Keyval)
	{
		*(long*)b = (long)epe(a, _Keyval);
		return b;
	}

	internal static std.NativeSwapHolder* PassThroughNodeAllocator(
		std.NativeSwapHolder* a)
	{
		return a;
	}

	/// <summary>
	/// Orders two node pointers by address. For *_Left = 0x10 and *_Right = 0x20 it returns true,
	/// and for equal pointers it returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLessNodeKey(
		std.TreeComparer* a,
		IFXNode** _Left,
		IFXNode** _Right)
	{
		// The values are compared as unsigned so that an address with the top bit set still ranks
		// above lower addresses. A signed comparison would rank it as negative.
		ulong left = (ulong)*(long*)_Left;
		ulong right = (ulong)*(long*)_Right;
		bool g = left < right;
		return g;
	}

	/// <summary>
	/// Stores only the node address in the iterator. The list argument is not recorded.
	/// </summary>
	internal static std.ListIterator2* MakeListIteratorFromNode(
		std.ListIterator2* a,
		std.TreeNodeBase._Node* _Pnode,
		std.TreeList* _Plist)
	{
		// Note: Assignment (=) operation
		*(long*)a = (long)_Pnode;
		return a;
	}

	internal static std.NodePointer* GetListValueAddress(
		std.ListIterator2* a)
	{
		return (std.NodePointer*)(*(long*)a + 24);
	}

	/// <summary>
	/// Unlike IsSameTreeIterator, this returns true exactly when both iterators hold the same node
	/// address.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameTreeNode(
		std.TreeIterator* a,
		std.TreeIterator* _Right)
	{
		bool g = *(long*)a == *(long*)_Right;
		return g;
	}

	/// <summary>
	/// The tree head's first word is read back as a node pointer. The head stores nothing else that
	/// this reads.
	/// </summary>
	internal static std.TreeNodeBase._Node* GetTreeHeadNode(
		std.TreeHead* a)
	{
		return (std.TreeNodeBase._Node*)(*(long*)a);
	}

	internal static void ResetNodeBlockBase(
		std.NodeBlockBase* a)
	{
	}

	internal static void ResetNodeBlockRef(
		std.NodeBlockRef* a)
	{
	}

	/// <summary>
	/// Returns a without reading b, so the assignment copies no state.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static std.NativeSwapHolder* AssignNodeAllocator(
		std.NativeSwapHolder* a,
		std.NativeSwapHolder* b)
	{
		return a;
	}

	/// <summary>
	/// Releases the node with delete. The count a1 does not change what is freed.
	/// </summary>
	internal static void FreeTreeNodeBlock(
		std.NodeBlockAllocator* a,
		std.TreeNodeBase._Node* _Ptr,
		ulong a1)
	{
		// Note: Call to implicit deallocation function operator delete(void*)
		delete(_Ptr);
	}

	internal static std.NodeAllocatorRef* PassThroughNodeAllocatorRef(
		std.NodeAllocatorRef* a)
	{
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static std.NodeAllocatorRef* AssignNodeAllocatorRef(
		std.NodeAllocatorRef* a,
		std.NodeAllocatorRef* b)
	{
		return a;
	}

	internal static void FreeNodePairEntry(
		std.NodeAllocatorRef* a,
		NodeDefinitionPair* _Ptr,
		ulong a1)
	{
		// Note: Call to implicit deallocation function operator delete(void*)
		delete(_Ptr);
	}

	internal static void FreeNodePairPtrBlock(
		std.NodePtrAllocator* a,
		NodeDefinitionPair** _Ptr,
		ulong a1)
	{
		// Note: Call to implicit deallocation function operator delete(void*)
		delete(_Ptr);
	}

	internal static std.TreeIterator* MakeTreeIteratorFromNode(
		std.TreeIterator* a,
		std.TreeNodeBase._Node* _Pnode,
		std.TreeList* _Plist)
	{
		// Note: Assignment (=) operation
		*(long*)a = (long)_Pnode;
		return a;
	}

	internal static std.NodePointer* GetTreeValueAddress(
		std.TreeIterator* a)
	{
		return (std.NodePointer*)(*(long*)a + 24);
	}

	internal static void FreeContainerProxyBlock(
		std.ContainerAllocator* a,
		std._Container_proxy* _Ptr,
		ulong a1)
	{
		// Note: Call to implicit deallocation function operator delete(void*)
		delete(_Ptr);
	}

	internal static std.TreeNodeBase._Node** CastToTreeNodePtr(
		std.TreeNodeBase._Node* _Pnode)
	{
		return (std.TreeNodeBase._Node**)_Pnode;
	}

	internal static std.TreeNodeBase* CopyTreeComparer(
		std.TreeNodeBase* a,
		std.TreeComparer* _Parg,
		std.NativeSwapHolder* _Al)
	{
		std.TreeComparer t = *_Parg;
		return a;
	}

	/// <summary>
	/// Allocates a second, independent GCHandle to the same target as r's handle and writes it into
	/// a. Both slots then own a handle, and each must be freed on its own.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static NodeHandle* CloneNodeHandle(
		NodeHandle* a,
		NodeHandle* r)
	{
		IntPtr t = new IntPtr(*(long*)r);
		GCHandle gchObject = (GCHandle)t;
		// The new handle references the object, not r's handle. Freeing r afterwards leaves a's
		// target in place.
		IntPtr ptr = (IntPtr)GCHandle.Alloc(gchObject.Target);
		*(long*)a = (long)ptr.ToPointer();
		return a;
	}

	/// <summary>
	/// The argument is not read. Every call returns the same constant, as do the other MaxSize
	/// methods for node and list allocators.
	/// </summary>
	internal static ulong MaxSizeNodePairAllocator(
		std.NodePairAllocator* a)
	{
		return 1152921504606846975;
	}

	internal static std.TreeHead* MakeTreeHeadFromNode(
		std.TreeHead* a,
		std.TreeNodeBase._Node* _Pnode,
		std.TreeList* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}

	internal static std.ComparerRef* PassThroughComparerRef(
		std.ComparerRef* a,
		std.TreeComparer _Parg)
	{
		return a;
	}

	internal static ulong MaxSizeNodeAllocatorRef(
		std.NodeAllocatorRef* a)
	{
		return 1152921504606846975;
	}

	/// <summary>
	/// Reinterprets the iterator as a tree head and passes it to eqz, then returns the same
	/// pointer.
	/// </summary>
	internal static std.TreeIterator* ResetTreeIteratorHead(
		std.TreeIterator* a)
	{
		eqz((std.TreeHead*)a);
		return a;
	}

	/// <summary>
	/// Copies the first word of _Pdeque into a. When _Pdeque is null, a is left unchanged rather
	/// than cleared.
	/// </summary>
	internal static void CopyNodeBlockRef(
		std.NodeBlockRef* a,
		std.NodePairAllocator* _Pdeque)
	{
		if (_Pdeque != null)
		{
			*(long*)a = *(long*)_Pdeque;
		}
	}

	/// <summary>
	/// Calls esm on the list and value first, then passes its result with _Where to erv. The
	/// iterator b, filled by erv, is returned.
	/// </summary>
	internal static std.ListIterator2* InsertListNodeAt(
		std.ListHead2* a,
		std.ListIterator2* b,
		std.TreeIterator _Where,
		std.NodePointer* _Val)
	{
		erv(a, b, _Where, esm((std.TreeList*)a, _Val));
		return b;
	}

	internal static IFXNode** CastToNodePairPtr(
		std.NodePointer* _Val)
	{
		return (IFXNode**)_Val;
	}

	/// <summary>
	/// Passes both pairs to esu, exactly as ConstructNodePairElement does. The allocator argument
	/// is ignored.
	/// </summary>
	internal static void DestroyNodePairElement(
		std.NodeAllocatorRef* _Alval,
		NodeDefinitionPair* _Pdest,
		NodeDefinitionPair* _Src)
	{
		esu(_Pdest, _Src);
	}

	/// <summary>
	/// Frees the node GCHandle at the start of the pair. FreeNodePair and DestroyNodePairElementPtr
	/// do the same, so at most one of them may run per pair.
	/// </summary>
	internal static void FreeNodePairElementAt(
		std.NodeAllocatorRef* _Alval,
		NodeDefinitionPair* _Pdest)
	{
		FreeNodeHandle((NodeHandle*)_Pdest);
	}

	internal static void ReleaseNodePtrBuffer(
		std.NodePtrAllocator* _Alval,
		NodeDefinitionPair** _Pdest)
	{
	}

	internal static std.ContainerAllocator* PassThroughContainerAllocator(
		std.ContainerAllocator* a,
		std.NodeAllocatorRef* b)
	{
		return a;
	}

	internal static void ReleaseContainerProxy(
		std.ContainerAllocator* _Alval,
		std._Container_proxy* _Pdest)
	{
	}

	internal static NodeHandle* PassThroughNodeHandle(
		NodeHandle* _Arg)
	{
		return _Arg;
	}

	internal static void DestroyNodePairPtrRange(
		NodeDefinitionPair** _First,
		NodeDefinitionPair** _Last,
		std.NodePtrAllocator* _Al)
	{
	}

	internal static std.NodePtrAllocator* PassThroughNodePtrAllocator(
		std.NodePtrAllocator* a,
		std.NodeAllocatorRef* b)
	{
		return a;
	}

	internal static std.NodePointer* PassThroughNodePointer(
		std.NodePointer* _Val)
	{
		return _Val;
	}

	internal static std.NodeBlockAllocator* PassThroughBlockAllocator(
		std.NodeBlockAllocator* a,
		std.NativeSwapHolder* b)
	{
		return a;
	}

	internal static void ConstructNodePairElement(
		std.NodeAllocatorRef* a,
		NodeDefinitionPair* _Ptr,
		NodeDefinitionPair* _Val)
	{
		esu(_Ptr, _Val);
	}

	internal static void DestroyNodePairElementPtr(
		std.NodeAllocatorRef* a,
		NodeDefinitionPair* _Ptr)
	{
		FreeNodeHandle((NodeHandle*)_Ptr);
	}

	internal static void FreeNodePtrElement(
		std.NodePtrAllocator* a,
		NodeDefinitionPair** _Ptr)
	{
	}

	internal static void ReleaseContainerProxyPtr(
		std.ContainerAllocator* a,
		std._Container_proxy* _Ptr)
	{
	}

	/// <summary>
	/// Zeroes the iterator's word, leaving it pointing at no node.
	/// </summary>
	internal static std.TreeIterator* ClearTreeIterator(
		std.TreeIterator* a)
	{
		*(long*)a = 0;
		return a;
	}

	/// <summary>
	/// Passes the iterator to esh as a tree head. ClearListIteratorTail makes the same call for
	/// list iterators.
	/// </summary>
	internal static std.TreeIterator* ClearTreeIteratorTail(
		std.TreeIterator* a)
	{
		esh((std.TreeHead*)a);
		return a;
	}

	internal static ulong MaxSizeListHead(
		std.ListHead2* a)
	{
		return 1152921504606846975;
	}

	internal static std.ListIterator2* ClearListIteratorTail(
		std.ListIterator2* a)
	{
		esh((std.TreeHead*)a);
		return a;
	}

	internal static std.TreeHead* ClearTreeHead(
		std.TreeHead* a)
	{
		*(long*)a = 0;
		return a;
	}

	internal static ulong MaxSizeNodeAllocator(
		std.NativeSwapHolder* a)
	{
		return 1152921504606846975;
	}

	internal static std.NodePointer* PassThroughNodePointerArg(
		std.NodePointer* _Arg)
	{
		return _Arg;
	}

	internal static NodeDefinitionPair* PassThroughNodePair(
		NodeDefinitionPair* _Arg)
	{
		return _Arg;
	}

	internal static std._Scalar_ptr_iterator_tag MakeNodePtrIteratorTag(
		NodeDefinitionPair** a,
		NodeDefinitionPair** b)
	{
		std._Scalar_ptr_iterator_tag g = default(std._Scalar_ptr_iterator_tag);
		return g;
	}

	internal static NodeDefinitionPair** NullNodePtr(
		NodeDefinitionPair** a)
	{
		return null;
	}

	internal static void DestroyNodePtrRangeTagged(
		NodeDefinitionPair** _First,
		NodeDefinitionPair** _Last,
		std.NodePtrAllocator* _Al,
		std._Scalar_ptr_iterator_tag a4)
	{
	}

	internal static std._Container_proxy* PassThroughContainerProxy(
		std._Container_proxy* _Arg)
	{
		return _Arg;
	}

	internal static void FreeNodePair(
		NodeDefinitionPair* _Ptr)
	{
		FreeNodeHandle((NodeHandle*)_Ptr);
	}

	internal static void ReleaseNodePairPtr(
		NodeDefinitionPair** _Ptr)
	{
	}

	internal static void ReleaseContainerPtr(
		std._Container_proxy* _Ptr)
	{
	}

	internal static std.ListIterator2* PassThroughListIterator(
		std.ListIterator2* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Always frees the pair's node GCHandle first. The storage itself is deleted only when bit 0
	/// of a1 is set: a1 = 1 or 3 deletes it, while a1 = 0 or 2 keeps it. The original pointer is
	/// returned either way.
	/// </summary>
	internal static void* FreeNodePairStorage(
		NodeDefinitionPair* a,
		uint a1)
	{
		FreeNodeHandle((NodeHandle*)a);

		if ((a1 & 1) != 0)
		{
			delete(a);
		}

		return a;
	}

	/// <summary>
	/// Same guarded pattern as ConstructIntElement, but the copy is done by eti. If eti throws, the
	/// destination goes to delete.
	/// </summary>
	internal static void ConstructNodePointer(
		std.NativeSwapHolder* _Alval,
		std.NodePointer* _Pdest,
		std.NodePointer* _Src)
	{
		std.NodePointer* a = _Pdest;
		bool b = false;

		try
		{
			// Note: Null reference check for _Pdest
			if (_Pdest != null)
			{
				eti(_Pdest, _Src);
			}
			b = true;
		}
		finally
		{
			if (!b)
			{
				delete(a, _Pdest);
			}
		}
	}

	internal static std.ListIterator2* PassThroughListIteratorArg(
		std.ListIterator2* _Arg)
	{
		return _Arg;
	}

	internal static void ConstructNodePointerAt(
		std.NativeSwapHolder* a,
		std.NodePointer* _Ptr,
		std.NodePointer* _Val)
	{
		std.NodePointer* t = _Ptr;
		bool g = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				eti(_Ptr, _Val);
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(t, _Ptr);
			}
		}
	}

	internal static IFXNode** PassThroughIFXNodePtr(
		IFXNode** _Arg)
	{
		return _Arg;
	}

	internal static NodeHandle* PassThroughNodeHandleArg(
		NodeHandle* _Arg)
	{
		return _Arg;
	}

	internal static IFXNode** PassThroughIFXNodePtrArg(
		IFXNode** _Arg)
	{
		return _Arg;
	}

	internal static void RegisterExitHandlerUt()
	{
		_atexit_m(eut);
	}

	internal static void RegisterExitHandlerWb()
	{
		_atexit_m(ewb);
	}

	/// <summary>
	/// Stores the model name through the string GCHandle in the model data's first word.
	/// AllocStringHandle must have prepared that word before this is called.
	/// </summary>
	internal static void SetModelName(
		CModelData* a,
		string pModelName)
	{
		SetStringTarget((NativeContext*)a, pModelName);
	}

	/// <summary>
	/// Returns the cached StdProteinMaterial when the source material offers a protein cache and
	/// that cache holds a StdProteinMaterial. Otherwise it builds a new one, or returns null when
	/// no source material is given. A newly built material
	/// is never written back to the cache here, so each call on an uncached material returns a
	/// distinct object.
	/// </summary>
	internal static Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial GetOrCreateStdProteinMaterial(
		CModelData* a,
		Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial proteinMaterial)
	{
		// Short-circuit evaluation checks null before the interface cast. The explicit cast throws
		// InvalidCastException if the material does not implement IRenderCacheContainer.
		if (null != proteinMaterial && 0 != (((Autodesk.Catalyst.Components.Interfaces.Display.IRenderCacheContainer)proteinMaterial).CacheCapabilities & Autodesk.Catalyst.Components.Interfaces.Display.RenderCacheCapabilities.ProteinCache))
		{
			Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial retVal = ((Autodesk.Catalyst.Components.Interfaces.Display.IRenderCacheContainer)proteinMaterial).GetProteinCache() as Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial;

			if (null != retVal)
			{
				return retVal;
			}
		}

		// Reached only when there is no cache hit. A null source ends here, so the constructor
		// below always gets a non-null material.
		if (null == proteinMaterial)
		{
			return null;
		}

		// The two branches build the same material and differ only in copying AssetInstance. A
		// zero instance is simply not copied over.
		if (proteinMaterial.AssetInstance == IntPtr.Zero)
		{
			// The storage provider comes from the source viewed as a StorageObject. A source of
			// another type makes this cast throw.
			Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial material = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)proteinMaterial)._StorageProvider);
			material.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			material.LibraryName = proteinMaterial.LibraryName;
			material.GenericName = proteinMaterial.GenericName;
			return material;
		}
		else
		{
			Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial material = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)proteinMaterial)._StorageProvider);
			material.AssetInstance = proteinMaterial.AssetInstance;
			material.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			material.LibraryName = proteinMaterial.LibraryName;
			material.GenericName = proteinMaterial.GenericName;
			return material;
		}
	}

	/// <summary>
	/// String handles start with a null target. SetStringTarget fills them and FreeStringHandle
	/// zeroes the slot.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static NativeContext* AllocStringHandle(
		NativeContext* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(string));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeStringHandle(
		NativeContext* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe NativeContext* SetStringTarget(
		NativeContext* a,
		string t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe string GetStringTarget(
		NativeContext* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (string)gchObject.Target;
	}

	/// <summary>
	/// Material handles follow the same Alloc, Set, Get, Free order, with a Material target.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static MaterialHandle* AllocMaterialHandle(
		MaterialHandle* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Interfaces.Core.Material));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeMaterialHandle(
		MaterialHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe MaterialHandle* SetMaterialTarget(
		MaterialHandle* a,
		Autodesk.Catalyst.Components.Interfaces.Core.Material t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.Material GetMaterialTarget(
		MaterialHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Interfaces.Core.Material)gchObject.Target;
	}

	/// <summary>
	/// Returns exactly what GetMaterialTarget returns for the same slot.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.Material GetMaterialTargetAlt(
		MaterialHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Interfaces.Core.Material)gchObject.Target;
	}

	/// <summary>
	/// Protein-material handles follow the same order. The slot has to be allocated before
	/// SetProteinTarget can rebuild a handle from it.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static ProteinHandle* AllocProteinHandle(
		ProteinHandle* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeProteinHandle(
		ProteinHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe ProteinHandle* SetProteinTarget(
		ProteinHandle* a,
		Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial GetProteinTarget(
		ProteinHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial)gchObject.Target;
	}

	/// <summary>
	/// Trait-owner handles hold an ITraitOwner. Null is a valid target, and GetTraitOwnerTarget
	/// then returns null.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static TraitOwnerHandle* AllocTraitOwnerHandle(
		TraitOwnerHandle* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Interfaces.Traits.ITraitOwner));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeTraitOwnerHandle(
		TraitOwnerHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe TraitOwnerHandle* SetTraitOwnerTarget(
		TraitOwnerHandle* a,
		Autodesk.Catalyst.Components.Interfaces.Traits.ITraitOwner t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Interfaces.Traits.ITraitOwner GetTraitOwnerTarget(
		TraitOwnerHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Interfaces.Traits.ITraitOwner)gchObject.Target;
	}

	/// <summary>
	/// Rendering-style handles complete the set. They are allocated, filled, read and freed the
	/// same way as the other families.
	/// </summary>
	[SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static StyleHandle* AllocStyleHandle(
		StyleHandle* a)
	{
		IntPtr t = (IntPtr)GCHandle.Alloc(default(Autodesk.Catalyst.Components.Framework.Objects.RenderingStyle));
		*(long*)a = (long)t.ToPointer();
		return a;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeStyleHandle(
		StyleHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		gchObject.Free();
		*(long*)a = 0;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe StyleHandle* SetStyleTarget(
		StyleHandle* a,
		Autodesk.Catalyst.Components.Framework.Objects.RenderingStyle t)
	{
		IntPtr ptr = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)ptr;
		gchObject.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.RenderingStyle GetStyleTarget(
		StyleHandle* a)
	{
		IntPtr t = new IntPtr(*(long*)a);
		GCHandle gchObject = (GCHandle)t;
		return (Autodesk.Catalyst.Components.Framework.Objects.RenderingStyle)gchObject.Target;
	}

	internal static void RegisterExitHandlerZf()
	{
		_atexit_m(ezf);
	}

	/// <summary>
	/// Runs ezh on the sequence, then deletes it only when bit 0 of a1 is set, as in
	/// FreeNodePairStorage. For a1 = 1 the memory is released, and for a1 = 0 only ezh runs.
	/// </summary>
	internal static void* DeleteSequenceNode(
		CSequence* a,
		uint a1)
	{
		ezh(a);

		if ((a1 & 1) != 0)
		{
			delete(a);
		}

		return a;
	}

	/// <summary>
	/// Copies the base's first word into the iterator, so the iterator starts at whatever element
	/// address that word holds.
	/// </summary>
	internal static std.SequenceIterator* CopySequenceIterator(
		std.SequenceBase* a,
		std.SequenceIterator* b)
	{
		// Note: Assignment (=) operation
		*(long*)b = *(long*)a;
		return b;
	}

	internal static CSequence** GetSequenceIteratorPtr(
		std.SequenceIterator* a)
	{
		return (CSequence**)(*(long*)a);
	}

	/// <summary>
	/// Returns true when the two boundaries hold different addresses, and false when they are
	/// equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameSequenceBoundary(
		std.SequenceIteratorPtr* a,
		std.SequenceIteratorPtr* _Right)
	{
		// Note: Inequality (!=) operation
		bool g = *(long*)a == *(long*)_Right;
		return !g;
	}

	internal static void ReleaseSequenceBufferPtr(
		std.SequenceBase* a,
		CSequence** _First,
		CSequence** _Last)
	{
	}

	internal static void ResetSequenceBlockBase(
		std.SequenceBlockBase* a)
	{
	}

	internal static std.Allocator2* PassThroughSequenceAllocator(
		std.Allocator2* a)
	{
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static std.Allocator2* AssignSequenceAllocator(
		std.Allocator2* a,
		std.Allocator2* b)
	{
		return a;
	}

	/// <summary>
	/// Stores the element address in the iterator. The container argument is not recorded.
	/// </summary>
	internal static std.SequenceIterator* MakeSequenceIterator(
		std.SequenceIterator* a,
		CSequence** _Parg,
		std._Container_base0* _Pvector)
	{
		// Note: Assignment (=) operation
		*(long*)a = (long)_Parg;
		return a;
	}

	/// <summary>
	/// Moves forward one 8-byte pointer element. An iterator at 0x1000 moves to 0x1008, and there
	/// is no check against the end boundary.
	/// </summary>
	internal static std.SequenceIterator* AdvanceSequenceIterator(
		std.SequenceIterator* a)
	{
		*(long*)a = *(long*)a + 8;
		return a;
	}

	internal static CSequence** GetSequenceBoundaryPtr(
		std.SequenceIteratorPtr* a)
	{
		return (CSequence**)(*(long*)a);
	}

	/// <summary>
	/// Unlike IsSameSequenceBoundary, this returns true exactly when the two addresses match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameSequenceBoundaryPtr(
		std.SequenceIteratorPtr* a,
		std.SequenceIteratorPtr* _Right)
	{
		bool g = *(long*)a == *(long*)_Right;
		return g;
	}

	/// <summary>
	/// Returns the same constant for any base. MaxSizeSequenceAllocator returns the same value.
	/// </summary>
	internal static ulong MaxSizeSequenceBase(
		std.SequenceBase* a)
	{
		return 2305843009213693951;
	}

	internal static void ClearSequenceRange(
		std.SequenceBase* a,
		CSequence** _First,
		CSequence** _Last)
	{
	}

	/// <summary>
	/// Releases the pointer block with delete. The count a1 is not used to decide what is freed.
	/// </summary>
	internal static void FreeSequenceBlock(
		std.Allocator2* a,
		CSequence** _Ptr,
		ulong a1)
	{
		// Note: Call to implicit deallocation function operator delete(void*)
		delete(_Ptr);
	}

	internal static std.SequenceIteratorPtr* MakeSequenceBoundary(
		std.SequenceIteratorPtr* a,
		CSequence** _Parg,
		std._Container_base0* _Pvector)
	{
		// Note: Assignment (=) operation
		*(long*)a = (long)_Parg;
		return a;
	}

	internal static std.SequenceIteratorPtr* AdvanceSequenceBoundary(
		std.SequenceIteratorPtr* a)
	{
		*(long*)a = *(long*)a + 8;
		return a;
	}

	/// <summary>
	/// Does nothing, so b's position is not copied into a.
	/// </summary>
	internal static void AssignSequenceBoundary(
		std.SequenceIteratorPtr* a,
		std.SequenceIteratorPtr* b)
	{
	}

	internal static ulong MaxSizeSequenceAllocator(
		std.Allocator2* a)
	{
		return 2305843009213693951;
	}

	internal static CSequence** PassThroughSequencePtr(
		CSequence** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one 8-byte sequence pointer from _Src into _Pdest when _Pdest is not null. If the
	/// copy throws, the destination goes to delete.
	/// </summary>
	internal static void ConstructSequenceElement(
		std.Allocator2* _Alval,
		CSequence** _Pdest,
		CSequence** _Src)
	{
		CSequence** a = _Pdest;
		bool b = false;

		try
		{
			// Note: Null reference check for _Pdest
			if (_Pdest != null)
			{
				// Note: Assignment (=) operation
				*(long*)_Pdest = *(long*)_Src;
			}
			b = true;
		}
		finally
		{
			if (!b)
			{
				delete(a, _Pdest);
			}
		}
	}

	internal static void ConstructSequenceElementAlt(
		std.Allocator2* _Alval,
		CSequence** _Pdest,
		CSequence** _Src)
	{
		CSequence** a = _Pdest;
		void* b = _Pdest;
		bool g = false;

		try
		{
			// Note: Null reference check for _Pdest
			if (_Pdest != null)
			{
				// Note: Assignment (=) operation
				*(long*)_Pdest = *(long*)_Src;
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(a, b);
			}
		}
	}

	internal static void DestroySequenceRange(
		CSequence** _First,
		CSequence** _Last,
		std.Allocator2* _Al)
	{
	}

	/// <summary>
	/// Same guarded 8-byte copy as ConstructSequenceElement, with the destination also viewed as
	/// void* for delete.
	/// </summary>
	internal static void ConstructSequenceAt(
		std.Allocator2* a,
		CSequence** _Ptr,
		CSequence** _Val)
	{
		CSequence** b = _Ptr;
		void* g = _Ptr;
		bool h = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				// Note: Assignment (=) operation
				*(long*)_Ptr = *(long*)_Val;
			}
			h = true;
		}
		finally
		{
			if (!h)
			{
				delete(b, g);
			}
		}
	}

	internal static CSequence** PassThroughSequencePtrArg(
		CSequence** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same guarded 8-byte pointer copy as ConstructSequenceAt.
	/// </summary>
	internal static void ConstructSequenceCopy(
		std.Allocator2* a,
		CSequence** _Ptr,
		CSequence** _Val)
	{
		CSequence** b = _Ptr;
		bool g = false;

		try
		{
			// Note: Null reference check for _Ptr
			if (_Ptr != null)
			{
				// Note: Assignment (=) operation
				*(long*)_Ptr = *(long*)_Val;
			}
			g = true;
		}
		finally
		{
			if (!g)
			{
				delete(b, _Ptr);
			}
		}
	}

	/// <summary>
	/// Returns its argument unchanged, like PassThroughSequencePtr and PassThroughSequencePtrArg.
	/// </summary>
	internal static CSequence** PassThroughSequencePtrAlt(
		CSequence** _Arg)
	{
		return _Arg;
	}
}
