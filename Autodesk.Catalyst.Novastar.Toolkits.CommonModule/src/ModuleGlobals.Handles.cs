/*
 * Helpers that work on raw native memory, where most handles and iterators are a single
 * pointer-sized slot at their own address. The helpers read that slot, set it to null, compare two
 * slots, point it at a tree or list node, or offset it to reach a node's stored pair. Checked
 * readers and the Is...Null family raise a fixed error through _com_issue_error in two cases: a
 * checked reader finds an empty slot, or a caller passes a nonzero @null argument. A GCHandleRef
 * stores a managed GCHandle as an Int64 in eight bytes, which lets native structures refer to
 * managed objects. Allocation must come before resolving a GCHandleRef, and FreeGCHandle ends its
 * life by releasing the handle and nulling the slot. Allocator-style helpers return self without
 * copying state, and their deallocators ignore the element count and free with delete.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Core.Math;
using Inventor;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Reads eight bytes at self as an Int64, turns them back into the GCHandle they encode, and
    /// casts its Target to Curve3d. A handle whose target is null gives null, and a target of
    /// another type fails the cast. The slot must hold a live handle, such as one written by
    /// AllocateGCHandle or AssignGCHandle and not yet freed by FreeGCHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Curve3d ResolveCurve3dHandle(GcHandle* self) => (Curve3d)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;

    /// <summary>
    /// Reinterprets the handle as a pointer to a TnObject pointer and returns what it holds, with
    /// no null check.
    /// </summary>
    internal static unsafe ATL.TnObject* ReadTnHandle(ATL.TlHandle* self) => *(ATL.TnObject* *)self;

    /// <summary>
    /// Checked read: returns the FlatPattern pointer stored in the handle, but raises the fixed
    /// error code instead of returning when the slot is empty. Callers can use the result without
    /// testing it for null.
    /// </summary>
    internal static unsafe FlatPattern* ReadFlatPatternHandle(FlatPatternHandle* self)
    {
        FlatPattern* pattern = *(FlatPattern* *)self;
        // An empty handle does not reach the return. _com_issue_error is expected to throw, so an
        // empty slot never comes back as a null result.
        if (pattern == null)
            _com_issue_error(-2147467261);
        return pattern;
    }

    /// <summary>
    /// Non-throwing counterpart to ReadFlatPatternHandle. It reports true only when the slot holds
    /// a non-null FlatPattern pointer, so a caller can test the handle first and avoid the error
    /// path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFlatPatternHandleSet(FlatPatternHandle* self) => *(FlatPattern* *)self != null;

    /// <summary>
    /// Unchecked read of the RenderStyle slot. It may return null; use ReadRenderStyleChecked when
    /// an empty slot should raise an error.
    /// </summary>
    internal static unsafe RenderStyle* ReadRenderStyleHandle(RenderStyleHandle* self) => *(RenderStyle* *)self;

    /// <summary>
    /// Same pattern as ReadFlatPatternHandle. The stored RenderStyle pointer comes back only when
    /// it is non-null, and an empty slot raises the fixed error code.
    /// </summary>
    internal static unsafe RenderStyle* ReadRenderStyleChecked(RenderStyleHandle* self)
    {
        RenderStyle* style = *(RenderStyle* *)self;
        if (style == null)
            _com_issue_error(-2147467261);
        return style;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRenderStyleNull(RenderStyleHandle* self, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        // Negating the null test means an empty slot gives false and a filled slot gives true.
        return (*(RenderStyle* *)self == null) == false;
    }

    /// <summary>
    /// Checked read of the InventorServerObject slot. Callers get a non-null pointer or the raised
    /// error, never null.
    /// </summary>
    internal static unsafe InventorServerObject* ReadInventorServerHandle(InventorServerHandle* self)
    {
        InventorServerObject* server = *(InventorServerObject* *)self;
        if (server == null)
            _com_issue_error(-2147467261);
        return server;
    }

    /// <summary>
    /// Checked read of the Documents slot, with the same null-raises-error rule as the other
    /// checked readers.
    /// </summary>
    internal static unsafe Documents* ReadDocumentsHandle(DocumentsHandle* self)
    {
        Documents* documents = *(Documents* *)self;
        if (documents == null)
            _com_issue_error(-2147467261);
        return documents;
    }

    /// <summary>
    /// Writes null into the pointer-sized slot at self and returns self, so a caller can chain a
    /// further call on the cleared handle. The many Clear...Handle helpers below follow the same
    /// pattern for their own handle types.
    /// </summary>
    internal static unsafe ATL.OkHandle* ClearOkHandle(ATL.OkHandle* self)
    {
        *(ATL.OkHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Returns the Document pointer held in a TpHandle slot. CastToDocumentHandlePointer gives the
    /// slot's address instead, so a callee can write a new pointer into it.
    /// </summary>
    internal static unsafe Document* ReadDocumentHandle(ATL.TpHandle* self) => *(Document* *)self;

    /// <summary>
    /// Exposes the TpHandle itself as a Document** without reading it. This suits out-parameters
    /// that fill the slot in place.
    /// </summary>
    internal static unsafe Document** CastToDocumentHandlePointer(ATL.TpHandle* self) => (Document**)self;

    internal static unsafe ATL.TrObject* ReadTrHandle(ATL.TqHandle* self) => *(ATL.TrObject* *)self;

    /// <summary>
    /// Forwards to ReleasePairBlock, treating the QxPair memory as a PairBlock, so both types share
    /// one release routine.
    /// </summary>
    internal static unsafe void ReleaseQxNodes(std.QxPair* self) => ReleasePairBlock((std.PairBlock*)self);

    /// <summary>
    /// Same forwarding as ReleaseQxNodes, with UfPair memory handed to ReleaseUhBlock.
    /// </summary>
    internal static unsafe void ReleaseUfNodes(std.UfPair* self) => ReleaseUhBlock((std.UhBlock*)self);

    /// <summary>
    /// Returns the first pointer-sized field of the buffer, read as the start of its character
    /// data.
    /// </summary>
    internal static unsafe char* ReadCharPointer(ATL.NativeStringBuffer* self) => *(char* *)self;

    /// <summary>
    /// Assignment between these allocators copies nothing and yields self. The target stays as it
    /// was, and chained assignments still work.
    /// </summary>
    [SpecialName]
    internal static unsafe std.TsAllocator* AssignTs(std.TsAllocator* self, std.TsAllocator* other) => self;

    /// <summary>
    /// Returns self untouched and ignores the allocator argument; no construction work happens
    /// here.
    /// </summary>
    internal static unsafe std.UlStringValue* ConstructUlFromAllocator(std.UlStringValue* self, std.TuAllocator* _Al) => self;

    /// <summary>
    /// Destruction does nothing here, so any storage owned by the value must be released elsewhere.
    /// </summary>
    internal static unsafe void DestroyUl(std.UlStringValue* self)
    {
    }

    [SpecialName]
    internal static unsafe std.TuAllocator* AssignTu(std.TuAllocator* self, std.TuAllocator* other) => self;

    /// <summary>
    /// Orders two native strings for a tree comparator by reading the character pointer stored in
    /// each and comparing them with CompareWideStrings. It returns true only when the result is
    /// below zero, so equal strings give false both ways and count as the same key.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareLessThan(std.LyLess* self, ATL.NativeString* _Left, ATL.NativeString* _Right)
    {
        // The right operand's character pointer is checked first. A null right string goes to
        // ThrowHResult with its own error code, which differs from the code used by
        // _com_issue_error elsewhere in this file.
        char* right = *(char* *)_Right;
        if (right == null)
            ThrowHResult(-2147467259);
        return CompareWideStrings(*(char* *)_Left, right) < 0;
    }

    internal static unsafe ATL.ComponentDefinitionSlot* ClearQiHandle(ATL.ComponentDefinitionSlot* self)
    {
        *(ATL.ComponentDefinitionSlot* *)self = null;
        return self;
    }

    /// <summary>
    /// Destroying a range of MrHandle elements needs no per-element work, so first and last are
    /// ignored.
    /// </summary>
    internal static unsafe void NoOpQlRange(std.StdHandleSourceAlt* self, ATL.MrHandle* first, ATL.MrHandle* last)
    {
    }

    internal static unsafe void NoOpUo(std.UoDestroyer* self)
    {
    }

    /// <summary>
    /// Returns self. The ReturnXxSelf helpers act as constructors that need no setup.
    /// </summary>
    internal static unsafe std.NativeRangeKey* ReturnTwSelf(std.NativeRangeKey* self) => self;

    [SpecialName]
    internal static unsafe std.NativeRangeKey* AssignTw(std.NativeRangeKey* self, std.NativeRangeKey* other) => self;

    /// <summary>
    /// Runs a key lookup through FindQoNode and stores the found node pointer into the iterator at
    /// result. It returns result, so the caller receives the iterator it supplied, now positioned.
    /// </summary>
    internal static unsafe std.QoIterator* InitQoFromKey(std.ExceptionBase* self, std.QoIterator* result, ATL.NativeString* _Keyval)
    {
        *(std.QoIterator* *)result = FindQoNode(self, _Keyval);
        return result;
    }

    internal static unsafe std.NativeBoundsKey* ReturnUpSelf(std.NativeBoundsKey* self) => self;

    internal static unsafe ATL.QqHandle* ClearQqHandle(ATL.QqHandle* self)
    {
        *(ATL.QqHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.QsHandle* ClearQsHandle(ATL.QsHandle* self)
    {
        *(ATL.QsHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Copies the first pointer-sized field of the vector into the iterator, which leaves the
    /// iterator at the vector's first element.
    /// </summary>
    internal static unsafe std.LsIterator* CopyMpToLs(std.MpVector* self, std.LsIterator* result)
    {
        *(std.LsIterator* *)result = *(std.LsIterator* *)self;
        return result;
    }

    internal static unsafe void NoOpMpRange(std.MpVector* self, ATL.NativeString* first, ATL.NativeString* last)
    {
    }

    internal static unsafe void NoOpUu(std.UuDestroyer* self)
    {
    }

    internal static unsafe std.TyAllocator* ReturnTySelf(std.TyAllocator* self) => self;

    [SpecialName]
    internal static unsafe std.TyAllocator* AssignTy(std.TyAllocator* self, std.TyAllocator* other) => self;

    internal static unsafe ATL.QvHandle* ClearQvHandle(ATL.QvHandle* self)
    {
        *(ATL.QvHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Forwards to ResetUvIterator on the same memory, which treats an LrIterator and a UvIterator
    /// as having the same layout.
    /// </summary>
    internal static unsafe std.LrIterator* ResetLrList(std.LrIterator* self)
    {
        ResetUvIterator((std.UvIterator*)self);
        return self;
    }

    /// <summary>
    /// Reads the list node pointer that a UvIterator holds. The iterator is just this one pointer.
    /// </summary>
    internal static unsafe std.UsList._Node* ReadUvNodePointer(std.UvIterator* self) => *(std.UsList._Node* *)self;

    /// <summary>
    /// Points the iterator at _Pnode. The owning list _Plist is accepted but not recorded, so the
    /// iterator cannot check which container it belongs to.
    /// </summary>
    internal static unsafe std.QoIterator* InitQoFromNode(std.QoIterator* self, std.UsList._Node* _Pnode, std.UtList* _Plist)
    {
        *(std.UsList._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Takes the node pointer held in the iterator and steps 24 bytes into the node to reach the
    /// stored pair. For a node at address 0x1000 the result is 0x1018. This is only valid while the
    /// iterator points at a real node.
    /// </summary>
    internal static unsafe std.QxPair* GetQoNodeHeaderAddress(std.QoIterator* self) => (std.QxPair*)((byte*)((std.QoIterator* *)self)[0] + 24);

    /// <summary>
    /// Builds the pair in place by treating its memory as a PairBlock and handing both values to
    /// ConstructPairBlock, then returns the same address.
    /// </summary>
    internal static unsafe std.QxPair* EmplaceQxPair(std.QxPair* self, ATL.NativeString* _Val1, ATL.MrHandle* _Val2)
    {
        ConstructPairBlock((std.PairBlock*)self, _Val1, _Val2);
        return self;
    }

    internal static unsafe ATL.QyHandle* ClearQyHandle(ATL.QyHandle* self)
    {
        *(ATL.QyHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.MuHandle* ClearMuHandle(ATL.MuHandle* self)
    {
        *(ATL.MuHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.RcHandle* ClearRcHandle(ATL.RcHandle* self)
    {
        *(ATL.RcHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.ReHandle* ClearReHandle(ATL.ReHandle* self)
    {
        *(ATL.ReHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Two iterators are equal when they hold the same pointer, meaning the same position. Their
    /// containers are not compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLsEqual(std.LsIterator* self, std.LsIterator* _Right)
    {
        return *(std.LsIterator* *)self == *(std.LsIterator* *)_Right;
    }

    /// <summary>
    /// Stores the element address _Parg as the iterator's position and ignores the vector argument.
    /// The other InitXxFromArg helpers below do the same for their element types.
    /// </summary>
    internal static unsafe std.QuIterator* InitQuFromArg(std.QuIterator* self, ATL.NativeString* _Parg, std._Container_base0* _Pvector)
    {
        *(ATL.NativeString* *)self = _Parg;
        return self;
    }

    /// <summary>
    /// Moves the stored pointer forward by 8 bytes, one slot. An iterator at 0x2000 moves to
    /// 0x2008. Nothing checks against the end, so callers compare with IsRiEqual before reading.
    /// </summary>
    internal static unsafe std.RiIterator* AdvanceRiIterator(std.RiIterator* self)
    {
        *(byte* *)self = *(byte* *)self + 8;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRiEqual(std.RiIterator* self, std.RiIterator* _Right)
    {
        return *(std.RiIterator* *)self == *(std.RiIterator* *)_Right;
    }

    internal static unsafe std.StdHandleResult* InitQmFromArg(std.StdHandleResult* self, ATL.MrHandle* _Parg, std._Container_base0* _Pvector)
    {
        *(ATL.MrHandle* *)self = _Parg;
        return self;
    }

    internal static unsafe ATL.RkHandle* ClearRkHandle(ATL.RkHandle* self)
    {
        *(ATL.RkHandle* *)self = null;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRmNull(ResultHandle* self, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(ResultHandle* *)self == null;
    }

    internal static unsafe ATL.NeHandle* ClearNeHandle(ATL.NeHandle* self)
    {
        *(ATL.NeHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.RrHandle* ClearRrHandle(ATL.RrHandle* self)
    {
        *(ATL.RrHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.RtHandle* ClearRtHandle(ATL.RtHandle* self)
    {
        *(ATL.RtHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.RvHandle* ClearRvHandle(ATL.RvHandle* self)
    {
        *(ATL.RvHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.NgHandle* ClearNgHandle(ATL.NgHandle* self)
    {
        *(ATL.NgHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Destroying a range of ResultHandle elements needs no per-element work.
    /// </summary>
    internal static unsafe void NoOpNhRange(std.NhVector* self, ResultHandle* first, ResultHandle* last)
    {
    }

    internal static unsafe void NoOpUx(std.UxDestroyer* self)
    {
    }

    internal static unsafe std.NativePointKey* ReturnUbSelf(std.NativePointKey* self) => self;

    [SpecialName]
    internal static unsafe std.NativePointKey* AssignUb(std.NativePointKey* self, std.NativePointKey* other) => self;

    /// <summary>
    /// Destroying a range of OptionsHandle elements needs no per-element work.
    /// </summary>
    internal static unsafe void NoOpNiRange(std.NiVector* self, OptionsHandle* first, OptionsHandle* last)
    {
    }

    internal static unsafe void NoOpUy(std.UyDestroyer* self)
    {
    }

    internal static unsafe std.NativeSizeKey* ReturnUdSelf(std.NativeSizeKey* self) => self;

    [SpecialName]
    internal static unsafe std.NativeSizeKey* AssignUd(std.NativeSizeKey* self, std.NativeSizeKey* other) => self;

    /// <summary>
    /// Lookup by string key in the tree. The node found by FindSfNode becomes the position of the
    /// iterator at result.
    /// </summary>
    internal static unsafe std.SfIterator* InitSfFromKey(std.NodeTree* self, std.SfIterator* result, ATL.NativeString* _Keyval)
    {
        *(std.SfIterator* *)result = FindSfNode(self, _Keyval);
        return result;
    }

    internal static unsafe std.NativeMatrixKey* ReturnUzSelf(std.NativeMatrixKey* self) => self;

    /// <summary>
    /// Creates a GCHandle with a null target and stores it as an Int64 in the eight bytes at self.
    /// Target is null until it is assigned, so ResolveCurve3dHandle returns null on a fresh slot.
    /// Every such allocation should be paired with one FreeGCHandle.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe GCHandleRef* AllocateGCHandle(GCHandleRef* self)
    {
        *(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return self;
    }

    /// <summary>
    /// Releases the GCHandle encoded in the slot, then nulls the slot. The slot must hold a live
    /// handle, because freeing one already freed throws.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(GCHandleRef* self)
    {
        // Free runs before the slot is nulled, because the handle has to be rebuilt from the
        // stored value. Nulling the slot afterwards keeps it from pointing at a released handle.
        GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
        *(GCHandleRef* *)self = null;
    }

    /// <summary>
    /// Assignment does not share source's handle. It allocates a new GCHandle to the same target,
    /// so each slot owns its own handle and must be freed on its own. Whatever handle self held
    /// before is overwritten.
    /// </summary>
    [SpecialName]
    internal static unsafe GCHandleRef* AssignGCHandle(GCHandleRef* self, GCHandleRef* source)
    {
        *(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(new IntPtr(*(long*)source)).Target)).ToInt64();
        return self;
    }

    /// <summary>
    /// Points the tree iterator at _Pnode. The tree argument is ignored.
    /// </summary>
    internal static unsafe std.SfIterator* InitSfFromNode(std.SfIterator* self, std.VcTree._Node* _Pnode, std.VdTree* _Plist)
    {
        *(std.VcTree._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Same 24-byte node offset as GetQoNodeHeaderAddress, here giving the SgPair stored in a
    /// VcTree node.
    /// </summary>
    internal static unsafe std.SgPair* GetSfNodeHeaderAddress(std.SfIterator* self) => (std.SgPair*)((byte*)((std.SfIterator* *)self)[0] + 24);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLtEqual(std.LtIterator* self, std.LtIterator* _Right)
    {
        return *(std.LtIterator* *)self == *(std.LtIterator* *)_Right;
    }

    internal static unsafe std.VcTree._Node* ReadVeNodePointer(std.VeIterator* self) => *(std.VcTree._Node* *)self;

    internal static unsafe ATL.NlHandle* ClearNlHandle(ATL.NlHandle* self)
    {
        *(ATL.NlHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Looks up a string key through FindLvNode and writes the found node into the result iterator.
    /// Compare it with IsLvNotEqual against an end iterator before using it.
    /// </summary>
    internal static unsafe std.LvIterator* InitLvFromKey(std.SjMap* self, std.LvIterator* result, ATL.NativeString* _Keyval)
    {
        *(std.LvIterator* *)result = FindLvNode(self, _Keyval);
        return result;
    }

    internal static unsafe ATL.NoHandle* ClearNoHandle(ATL.NoHandle* self)
    {
        *(ATL.NoHandle* *)self = null;
        return self;
    }

    internal static unsafe std.LvIterator* InitLvFromNode(std.LvIterator* self, std.VfTree._Node* _Pnode, std.VgTree* _Plist)
    {
        *(std.VfTree._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe std.VfTree._Node* ReadVhNodePointer(std.VhIterator* self) => *(std.VfTree._Node* *)self;

    internal static unsafe ATL.NqHandle* ClearNqHandle(ATL.NqHandle* self)
    {
        *(ATL.NqHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Integer-key lookup: _Keyval points at the int key, and FindLwNode supplies the node that
    /// becomes result's position.
    /// </summary>
    internal static unsafe std.LwIterator* InitLwFromKey(std.SqMap* self, std.LwIterator* result, int* _Keyval)
    {
        *(std.LwIterator* *)result = FindLwNode(self, _Keyval);
        return result;
    }

    internal static unsafe std.ViAllocator* ReturnViSelf(std.ViAllocator* self) => self;

    /// <summary>
    /// Strict less-than on two ints for tree ordering. For example, (2, 3) gives true, while (3, 3)
    /// and (4, 3) give false, so equal keys count as equivalent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessInt(std.LzLess* self, int* _Left, int* _Right)
    {
        return *_Left < *_Right;
    }

    internal static unsafe ATL.SrHandle* ClearSrHandle(ATL.SrHandle* self)
    {
        *(ATL.SrHandle* *)self = null;
        return self;
    }

    internal static unsafe std.LwIterator* InitLwFromNode(std.LwIterator* self, std.VlTree._Node* _Pnode, std.VmTree* _Plist)
    {
        *(std.VlTree._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe std.VlTree._Node* ReadVnNodePointer(std.VnIterator* self) => *(std.VlTree._Node* *)self;

    internal static unsafe PaHandle* ClearPaHandle(PaHandle* self)
    {
        *(PaHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Integer-key lookup through FindSuNode. As with the other InitXxFromKey helpers, result is
    /// both filled in and returned.
    /// </summary>
    internal static unsafe std.SuIterator* InitSuFromKey(std.ListBase* self, std.SuIterator* result, int* _Keyval)
    {
        *(std.SuIterator* *)result = FindSuNode(self, _Keyval);
        return result;
    }

    internal static unsafe std.NativeColorKey* ReturnVoSelf(std.NativeColorKey* self) => self;

    internal static unsafe std.SuIterator* InitSuFromNode(std.SuIterator* self, std.VrTree._Node* _Pnode, std.VsTree* _Plist)
    {
        *(std.VrTree._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Returns the SvPair at the fixed 24-byte offset inside the node this iterator points at.
    /// </summary>
    internal static unsafe std.SvPair* GetSuNodeHeaderAddress(std.SuIterator* self) => (std.SvPair*)((byte*)((std.SuIterator* *)self)[0] + 24);

    /// <summary>
    /// Resets the iterator by forwarding to ResetVuIterator, relying on the two iterator types
    /// sharing one layout.
    /// </summary>
    internal static unsafe std.SuIterator* ResetSuList(std.SuIterator* self)
    {
        ResetVuIterator((std.VuIterator*)self);
        return self;
    }

    internal static unsafe std.LuIterator* ClearLuHandle(std.LuIterator* self)
    {
        *(std.LuIterator* *)self = null;
        return self;
    }

    internal static unsafe std.VrTree._Node* ReadVuNodePointer(std.VuIterator* self) => *(std.VrTree._Node* *)self;

    internal static unsafe ATL.NxHandle* ClearNxHandle(ATL.NxHandle* self)
    {
        *(ATL.NxHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.SyHandle* ClearSyHandle(ATL.SyHandle* self)
    {
        *(ATL.SyHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.OeHandle* ClearOeHandle(ATL.OeHandle* self)
    {
        *(ATL.OeHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TdHandle* ClearTdHandle(ATL.TdHandle* self)
    {
        *(ATL.TdHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TfHandle* ClearTfHandle(ATL.TfHandle* self)
    {
        *(ATL.TfHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.OfHandle* ClearOfHandle(ATL.OfHandle* self)
    {
        *(ATL.OfHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.OgHandle* ClearOgHandle(ATL.OgHandle* self)
    {
        *(ATL.OgHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Positions the iterator at a slot in an array of CCosmeticWeldData pointers.
    /// AdvancePkIterator then moves it along that array.
    /// </summary>
    internal static unsafe std.StdHandleDestination* InitPkFromWeldArg(std.StdHandleDestination* self, CCosmeticWeldData** _Parg, std._Container_base0* _Pvector)
    {
        *(CCosmeticWeldData** *)self = _Parg;
        return self;
    }

    /// <summary>
    /// Steps one 8-byte slot. For an array of CCosmeticWeldData pointers, that is exactly one
    /// element per call.
    /// </summary>
    internal static unsafe std.StdHandleDestination* AdvancePkIterator(std.StdHandleDestination* self)
    {
        *(byte* *)self = *(byte* *)self + 8;
        return self;
    }

    internal static unsafe std.WeldDataIterator* ClearAuHandle(std.WeldDataIterator* self)
    {
        *(std.WeldDataIterator* *)self = null;
        return self;
    }

    internal static unsafe ATL.TjHandle* ClearTjHandle(ATL.TjHandle* self)
    {
        *(ATL.TjHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Positions the iterator at a GcHandle element and ignores the vector argument.
    /// </summary>
    internal static unsafe std.StdHandleTarget* InitPlFromArg(std.StdHandleTarget* self, GcHandle* _Parg, std._Container_base0* _Pvector)
    {
        *(GcHandle* *)self = _Parg;
        return self;
    }

    /// <summary>
    /// Advances by 8 bytes to the next GcHandle element. Callers must stop at the end themselves.
    /// </summary>
    internal static unsafe std.StdHandleTarget* AdvancePlIterator(std.StdHandleTarget* self)
    {
        *(byte* *)self = *(byte* *)self + 8;
        return self;
    }

    internal static unsafe std.DataIterator* ClearAvHandle(std.DataIterator* self)
    {
        *(std.DataIterator* *)self = null;
        return self;
    }

    internal static unsafe ATL.OjHandle* ClearOjHandle(ATL.OjHandle* self)
    {
        *(ATL.OjHandle* *)self = null;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRenderStyleZeroChecked(RenderStyleHandle* self, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(RenderStyle* *)self == null;
    }

    internal static unsafe ATL.TpHandle* ClearTpHandle(ATL.TpHandle* self)
    {
        *(ATL.TpHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.OmHandle* ClearOmHandle(ATL.OmHandle* self)
    {
        *(ATL.OmHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Builds the key/handle pair in place as a UhBlock through ConstructUhBlock and returns the
    /// pair's own address.
    /// </summary>
    internal static unsafe std.UfPair* InitUfFromKey(std.UfPair* self, ATL.NativeString* _Val1, GCHandleRef* _Val2)
    {
        ConstructUhBlock((std.UhBlock*)self, _Val1, _Val2);
        return self;
    }

    /// <summary>
    /// Finds the module instance for string resource nID and forwards to the three-argument
    /// overload with that instance.
    /// </summary>
    internal static unsafe int ResolveInstanceIndex(ATL.NativeString* self, uint nID)
    {
        HINSTANCE__* local = FindStringResourceInstance(nID, 0);
        // When no instance is found, the method returns 0 without calling the overload, so 0 marks
        // a resource that was not found.
        return local != null ? ResolveInstanceIndex(self, local, nID) : 0;
    }

    /// <summary>
    /// Frees the buffer with delete. The element count is not used, so the same pointer must not be
    /// freed twice. The other Deallocate...Buffer helpers work the same way.
    /// </summary>
    internal static unsafe void DeallocateTuBuffer(std.TuAllocator* self, char* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// The largest element count is fixed and does not depend on self. 0x1FFFFFFFFFFFFFFF times 8
    /// is 0xFFFFFFFFFFFFFFF8, which still fits in a ulong.
    /// </summary>
    internal static unsafe ulong GetQlMaxSize(std.StdHandleSourceAlt* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe void DeallocateTwBuffer(std.NativeRangeKey* self, ATL.MrHandle* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Reinterprets a list node as the address of its first pointer field, without reading or
    /// changing memory.
    /// </summary>
    internal static unsafe std.UsList._Node** CastUsNodePointer(std.UsList._Node* _Pnode) => (std.UsList._Node**)_Pnode;

    [SpecialName]
    internal static unsafe std.NativeBoundsKey* AssignUp(std.NativeBoundsKey* self, std.NativeBoundsKey* other) => self;

    internal static unsafe void DeallocateVxBuffer(std.VxAllocator* self, std.UsList._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Same fixed upper bound as GetQlMaxSize.
    /// </summary>
    internal static unsafe ulong GetMpMaxSize(std.MpVector* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe void DeallocateTyBuffer(std.TyAllocator* self, ATL.NativeString* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Points the list iterator at _Pnode and ignores the owning list.
    /// </summary>
    internal static unsafe std.LrIterator* InitLrFromNode(std.LrIterator* self, std.UsList._Node* _Pnode, std.UtList* _Plist)
    {
        *(std.UsList._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe ATL.RaHandle* ClearRaHandle(ATL.RaHandle* self)
    {
        *(ATL.RaHandle* *)self = null;
        return self;
    }

    internal static unsafe std.LsIterator* InitLsFromArg(std.LsIterator* self, ATL.NativeString* _Parg, std._Container_base0* _Pvector)
    {
        *(ATL.NativeString* *)self = _Parg;
        return self;
    }

    /// <summary>
    /// Copying an iterator does nothing here, because the pointer is copied by the caller's plain
    /// memory copy.
    /// </summary>
    internal static unsafe void NoOpLsCopy(std.LsIterator* self, std.LsIterator* other)
    {
    }

    internal static unsafe std.RiIterator* InitRiFromArg(std.RiIterator* self, ATL.MrHandle* _Parg, std._Container_base0* _Pvector)
    {
        *(ATL.MrHandle* *)self = _Parg;
        return self;
    }

    internal static unsafe void NoOpRiCopy(std.RiIterator* self, std.RiIterator* other)
    {
    }

    internal static unsafe void NoOpVy(std.VyDestroyer* self)
    {
    }

    internal static unsafe std.VvAllocator* ReturnVvSelf(std.VvAllocator* self) => self;

    [SpecialName]
    internal static unsafe std.VvAllocator* AssignVv(std.VvAllocator* self, std.VvAllocator* other) => self;

    internal static unsafe ATL.RpHandle* ClearRpHandle(ATL.RpHandle* self)
    {
        *(ATL.RpHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.RxHandle* ClearRxHandle(ATL.RxHandle* self)
    {
        *(ATL.RxHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Fixed maximum count for the ResultHandle vector. Any requested size above it should be
    /// refused before allocating.
    /// </summary>
    internal static unsafe ulong GetNhMaxSize(std.NhVector* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe void DeallocateUbBuffer(std.NativePointKey* self, ResultHandle* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe ulong GetNiMaxSize(std.NiVector* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe void DeallocateUdBuffer(std.NativeSizeKey* self, OptionsHandle* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Node-pointer reinterpretation for VcTree nodes, matching CastUsNodePointer.
    /// </summary>
    internal static unsafe std.VcTree._Node** CastVcNodePointer(std.VcTree._Node* _Pnode) => (std.VcTree._Node**)_Pnode;

    [SpecialName]
    internal static unsafe std.NativeMatrixKey* AssignUz(std.NativeMatrixKey* self, std.NativeMatrixKey* other) => self;

    internal static unsafe void DeallocateVzBuffer(std.VzAllocator* self, std.VcTree._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe std.LtIterator* InitLtFromNode(std.LtIterator* self, std.VcTree._Node* _Pnode, std.VdTree* _Plist)
    {
        *(std.VcTree._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Returns the SgPair 24 bytes into the node held by an LtIterator, the same offset
    /// GetSfNodeHeaderAddress uses.
    /// </summary>
    internal static unsafe std.SgPair* GetLtNodeHeaderAddress(std.LtIterator* self) => (std.SgPair*)((byte*)((std.LtIterator* *)self)[0] + 24);

    internal static unsafe ATL.ShHandle* ClearShHandle(ATL.ShHandle* self)
    {
        *(ATL.ShHandle* *)self = null;
        return self;
    }

    internal static unsafe std.VfTree._Node** CastVfNodePointer(std.VfTree._Node* _Pnode) => (std.VfTree._Node**)_Pnode;

    /// <summary>
    /// Identity helper that returns its argument unchanged, so generic forwarding code can pass a
    /// value straight through.
    /// </summary>
    internal static unsafe ATL.NativeString* ReturnArgSelf(ATL.NativeString* _Val) => _Val;

    internal static unsafe void DeallocateWbBuffer(std.WbAllocator* self, std.VfTree._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe ATL.SkHandle* ClearSkHandle(ATL.SkHandle* self)
    {
        *(ATL.SkHandle* *)self = null;
        return self;
    }

    internal static unsafe std.VhIterator* InitVhFromNode(std.VhIterator* self, std.VfTree._Node* _Pnode, std.VgTree* _Plist)
    {
        *(std.VfTree._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe ATL.SnHandle* ClearSnHandle(ATL.SnHandle* self)
    {
        *(ATL.SnHandle* *)self = null;
        return self;
    }

    internal static unsafe std.VlTree._Node** CastVlNodePointer(std.VlTree._Node* _Pnode) => (std.VlTree._Node**)_Pnode;

    /// <summary>
    /// Identity helper for int pointers, matching ReturnArgSelf.
    /// </summary>
    internal static unsafe int* ReturnIntPtrSelf(int* _Val) => _Val;

    [SpecialName]
    internal static unsafe std.ViAllocator* AssignVi(std.ViAllocator* self, std.ViAllocator* other) => self;

    internal static unsafe void DeallocateWdBuffer(std.WdAllocator* self, std.VlTree._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe std.VnIterator* InitVnFromNode(std.VnIterator* self, std.VlTree._Node* _Pnode, std.VmTree* _Plist)
    {
        *(std.VlTree._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe std.VrTree._Node** CastVrNodePointer(std.VrTree._Node* _Pnode) => (std.VrTree._Node**)_Pnode;

    [SpecialName]
    internal static unsafe std.NativeColorKey* AssignVo(std.NativeColorKey* self, std.NativeColorKey* other) => self;

    internal static unsafe void DeallocateWeBuffer(std.WeAllocator* self, std.VrTree._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe std.LuIterator* InitLuFromNode(std.LuIterator* self, std.VrTree._Node* _Pnode, std.VsTree* _Plist)
    {
        *(std.VrTree._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Gets the SvPair for an LuIterator by adding 24 bytes to its node pointer.
    /// </summary>
    internal static unsafe std.SvPair* GetLuNodeHeaderAddress(std.LuIterator* self) => (std.SvPair*)((byte*)((std.LuIterator* *)self)[0] + 24);

    /// <summary>
    /// Resets by forwarding to ResetVuIterator on the same memory.
    /// </summary>
    internal static unsafe std.LuIterator* ResetLuList(std.LuIterator* self)
    {
        ResetVuIterator((std.VuIterator*)self);
        return self;
    }

    internal static unsafe std.VuIterator* ClearVuHandle(std.VuIterator* self)
    {
        *(std.VuIterator* *)self = null;
        return self;
    }

    internal static unsafe ATL.SwHandle* ClearSwHandle(ATL.SwHandle* self)
    {
        *(ATL.SwHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TbHandle* ClearTbHandle(ATL.TbHandle* self)
    {
        *(ATL.TbHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TgHandle* ClearTgHandle(ATL.TgHandle* self)
    {
        *(ATL.TgHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TiHandle* ClearTiHandle(ATL.TiHandle* self)
    {
        *(ATL.TiHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TlHandle* ClearTlHandle(ATL.TlHandle* self)
    {
        *(ATL.TlHandle* *)self = null;
        return self;
    }

    internal static unsafe ATL.TqHandle* ClearTqHandle(ATL.TqHandle* self)
    {
        *(ATL.TqHandle* *)self = null;
        return self;
    }

    /// <summary>
    /// Copies nChars UTF-16 characters into a buffer nDestLen characters long. Both lengths are
    /// doubled into byte counts, so nDestLen 10 and nChars 3 become 20 and 6 bytes. Through
    /// memmove_s, overlapping source and destination are allowed, and a copy larger than the
    /// destination is refused.
    /// </summary>
    internal static unsafe void CopyChars2(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
    {
        // nChars is widened to long before doubling, so the byte count does not overflow int
        // arithmetic.
        memmove_s(pchDest, nDestLen * 2, pchSrc, (ulong)((long)nChars * 2));
    }

    /// <summary>
    /// Fixed maximum count, 0x7FFFFFFFFFFFFFFE, that does not depend on self.
    /// </summary>
    internal static unsafe ulong GetFqMaxSize(std.FqAllocator* self) => 0x7FFFFFFFFFFFFFFEUL;

    internal static unsafe ulong GetTwMaxSize(std.NativeRangeKey* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe std.UsList* InitUsFromArg(std.UsList* self, std.LyLess* _Parg, std.NativeBoundsKey* _Al)
    {
        std.LyLess local = *_Parg;
        return self;
    }

    internal static unsafe ulong GetTyMaxSize(std.TyAllocator* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe std.UvIterator* InitUvFromNode(std.UvIterator* self, std.UsList._Node* _Pnode, std.UtList* _Plist)
    {
        *(std.UsList._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Destroying a range of doubles needs no work, so the bounds are ignored.
    /// </summary>
    internal static unsafe void NoOpUwRange(std.UwAllocator* self, double* _First, double* _Last)
    {
    }

    internal static unsafe void DeallocateVvBuffer(std.VvAllocator* self, double* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    internal static unsafe ulong GetUbMaxSize(std.NativePointKey* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe ulong GetUdMaxSize(std.NativeSizeKey* self) => 0x1FFFFFFFFFFFFFFFUL;

    internal static unsafe std.VcTree* InitVcFromArg(std.VcTree* self, std.LyLess* _Parg, std.NativeMatrixKey* _Al)
    {
        std.LyLess local = *_Parg;
        return self;
    }

    internal static unsafe std.VeIterator* InitVeFromNode(std.VeIterator* self, std.VcTree._Node* _Pnode, std.VdTree* _Plist)
    {
        *(std.VcTree._Node* *)self = _Pnode;
        return self;
    }

    internal static unsafe std.VfTree* InitVfFromArg(std.VfTree* self, std.LyLess* _Parg, std.TyAllocator* _Al)
    {
        std.LyLess local = *_Parg;
        return self;
    }

    /// <summary>
    /// Returns true when the two iterators hold different node pointers. This is the usual test of
    /// a lookup result against an end iterator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLvNotEqual(std.LvIterator* self, std.LvIterator* _Right)
    {
        return (*(std.LvIterator* *)self == *(std.LvIterator* *)_Right) == false;
    }

    internal static unsafe std.VlTree* InitVlFromArg(std.VlTree* self, std.LzLess* _Parg, std.ViAllocator* _Al)
    {
        std.LzLess local = *_Parg;
        return self;
    }

    /// <summary>
    /// Pointer-inequality test for LwIterator, with the same meaning as IsLvNotEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLwNotEqual(std.LwIterator* self, std.LwIterator* _Right)
    {
        return (*(std.LwIterator* *)self == *(std.LwIterator* *)_Right) == false;
    }

    internal static unsafe std.VrTree* InitVrFromArg(std.VrTree* self, std.LzLess* _Parg, std.NativeColorKey* _Al)
    {
        std.LzLess local = *_Parg;
        return self;
    }

    internal static unsafe std.VuIterator* InitVuFromNode(std.VuIterator* self, std.VrTree._Node* _Pnode, std.VsTree* _Plist)
    {
        *(std.VrTree._Node* *)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Returns the instance found for string resource nID. It may be null, which
    /// ResolveInstanceIndex treats as not found.
    /// </summary>
    internal static unsafe HINSTANCE__* ResolveHinstance(uint nID) => FindStringResourceInstance(nID, 0);

    /// <summary>
    /// Fixed maximum count for this allocator, 0x7FFFFFFFFFFFFFFF.
    /// </summary>
    internal static unsafe ulong GetTuMaxSize(std.TuAllocator* self) => 0x7FFFFFFFFFFFFFFFUL;

    internal static unsafe std.WfValueCompare* ReturnWfSelf(std.WfValueCompare* self, std.LyLess _Parg) => self;

    internal static unsafe std.WgValueCompare* ReturnWgSelf(std.WgValueCompare* self, std.LyLess _Parg) => self;

    /// <summary>
    /// Resets by forwarding to ResetVeIterator on the same memory.
    /// </summary>
    internal static unsafe std.LtIterator* ResetLtList(std.LtIterator* self)
    {
        ResetVeIterator((std.VeIterator*)self);
        return self;
    }

    internal static unsafe std.WaValueCompare* ReturnWaSelf(std.WaValueCompare* self, std.LyLess _Parg) => self;

    /// <summary>
    /// Resets by forwarding to ResetVhIterator.
    /// </summary>
    internal static unsafe std.LvIterator* ResetLvList(std.LvIterator* self)
    {
        ResetVhIterator((std.VhIterator*)self);
        return self;
    }

    internal static unsafe std.WcValueCompare* ReturnWcSelf(std.WcValueCompare* self, std.LzLess _Parg) => self;

    /// <summary>
    /// Resets by forwarding to ResetVnIterator.
    /// </summary>
    internal static unsafe std.LwIterator* ResetLwList(std.LwIterator* self)
    {
        ResetVnIterator((std.VnIterator*)self);
        return self;
    }

    internal static unsafe std.WhValueCompare* ReturnWhSelf(std.WhValueCompare* self, std.LzLess _Parg) => self;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRhNull(int @null, DefinitionHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(DefinitionHandle* *)handle == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRnNotNull(int @null, ValueHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return (*(ValueHandle* *)handle == null) == false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOoNull(int @null, OutputHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(OutputHandle* *)handle == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRzNotNull(int @null, FlagHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return (*(FlagHandle* *)handle == null) == false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOsNull(int @null, OptionsHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(OptionsHandle* *)handle == null;
    }

    /// <summary>
    /// Clears self, then asks QueryOccurrenceInterface to fill it from occurrence, and returns
    /// self.
    /// </summary>
    internal static unsafe OccurrenceHandle* InitSaFromOccurrence(OccurrenceHandle* self, ComponentOccurrence* occurrence)
    {
        *(OccurrenceHandle* *)self = null;
        // Because self is cleared first, a query that does not fill the slot leaves the handle
        // null rather than holding an old value.
        var ret = QueryOccurrenceInterface(self, occurrence);
        // Only negative codes other than -2147467262 raise an error. That one code is let through,
        // so the handle comes back empty and callers should test it with IsSaNull.
        if (ret < 0 && ret != -2147467262)
            _com_issue_error(ret);
        return self;
    }

    /// <summary>
    /// Same query and error rule as InitSaFromOccurrence, but self is not cleared first, so the
    /// query starts from whatever the handle already holds.
    /// </summary>
    internal static unsafe OccurrenceHandle* ReinitSaFromOccurrence(OccurrenceHandle* self, ComponentOccurrence* occurrence)
    {
        var ret = QueryOccurrenceInterface(self, occurrence);
        if (ret < 0 && ret != -2147467262)
            _com_issue_error(ret);
        return self;
    }

    /// <summary>
    /// Returns true when the OccurrenceHandle slot is empty. This is the check to use after an
    /// occurrence query that returned the tolerated code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSaNull(int @null, OccurrenceHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(OccurrenceHandle* *)handle == null;
    }

    /// <summary>
    /// Clears self, queries it from definition with QueryDefinitionInterface, and raises on any
    /// negative code except -2147467262. A tolerated failure leaves the handle null, which IsRhNull
    /// detects.
    /// </summary>
    internal static unsafe DefinitionHandle* InitRhFromDefinition(DefinitionHandle* self, ComponentDefinition* definition)
    {
        *(DefinitionHandle* *)self = null;
        var ret = QueryDefinitionInterface(self, definition);
        if (ret < 0 && ret != -2147467262)
            _com_issue_error(ret);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOpNull(int @null, OperandHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(OperandHandle* *)handle == null;
    }

    /// <summary>
    /// Inserts a string key into the map. It first allocates a tree node holding _Val, then passes
    /// that node to InsertWiNode with the flag false.
    /// </summary>
    internal static unsafe std.WiPair* InitWiFromKey(std.SjMap* self, std.WiPair* result, ATL.NativeString* _Val)
    {
        // The node is allocated before insertion and handed to InsertWiNode. InsertWiNode writes
        // the outcome into result, which this method then returns.
        InsertWiNode(self, result, AllocateVgNode((std.VgTree*)self, _Val), false);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSmNotNull(int @null, SourceHandle* handle)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return (*(SourceHandle* *)handle == null) == false;
    }
}
