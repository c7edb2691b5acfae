/*
 * Provides the low-level helpers that the native stream importer calls: construct, destroy,
 * forward and max-size routines over native memory layouts; GCHandle-backed slots that let native
 * structs refer to managed objects; wrappers over C runtime string and memory calls; and the
 * opcode reader hooks. Each Read hook first has ReadOpcode (or the compression reader) parse its
 * handler and then passes the parsed handler to the importer context from GetImporterContext, so
 * that context is the state all the hooks share. A handle slot stores a GCHandle as a 64-bit
 * integer in its first eight bytes. Create and Copy allocate a new handle, Set retargets the
 * existing one, and Free releases it and zeroes the slot, so every created or copied slot needs
 * its own Free. Construct helpers write into caller-supplied memory and skip a null destination.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.DrawingTools;
using Autodesk.Catalyst.Components.Controls.DrawingTools.Arrows;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Material = Autodesk.Catalyst.Components.Interfaces.Core.Material;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Win32 code that AddWithOverflowCheck passes to HRESULT_FROM_WIN32 when a sum would not fit
    /// in an int.
    /// </summary>
    private const uint ErrorArithmeticOverflow = 534;

    /// <summary>
    /// Ignores the allocator and releases the block by reinterpreting it for ReleaseBlockC, just as
    /// DestroyArenaBlock does without an allocator.
    /// </summary>
    internal static unsafe void AllocatorDestroyArenaBlock(NativeLayouts.ArenaBlockA* c, NativeLayouts.ArenaBlockB* _Ptr) { ReleaseBlockC((NativeLayouts.ReleasableBlockC*)_Ptr); }

    /// <summary>
    /// Placement-constructs a raw byte pointer slot as a copy of _Val by allocating a second
    /// GCHandle to the same managed target, so the source and destination slots must each be
    /// released on their own.
    /// </summary>
    internal static unsafe void AllocatorConstructRawPointer(NativeLayouts.ByteAllocator* c, RawBytePointer* _Ptr, RawBytePointer* _Val)
    {
        // Remains false only if an exception leaves the try block early, which is the one case
        // where the finally clause cleans up the destination.
        bool constructed = false;
        try
        {
            // A null destination is skipped, but construction is still treated as successful.
            if (_Ptr != null)
            {
                // The source slot holds the handle's IntPtr value as a 64-bit integer, which is
                // turned back into a GCHandle to reach its target.
                GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)_Val));
                IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
                *(long*)_Ptr = copy.ToInt64();
            }
            constructed = true;
        }
        finally
        {
            // Runs only on the exception path; the two-argument delete is called on the
            // destination, and the exception then keeps propagating.
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    /// <summary>
    /// Copies the segment pointer itself into the destination slot, so both slots refer to the same
    /// entry.
    /// </summary>
    internal static unsafe void AllocatorConstructSegment(NativeLayouts.SegmentAllocator* c, SegmentEntry** _Ptr, SegmentEntry** _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null) { *_Ptr = *_Val; }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    /// <summary>
    /// Segment slots and arrays of them hold plain pointers, so destroying them does nothing and
    /// never frees the entries.
    /// </summary>
    internal static unsafe void AllocatorDestroySegment(NativeLayouts.SegmentAllocator* c, SegmentEntry** _Ptr) { }
    internal static unsafe void AllocatorDestroySegmentArray(NativeLayouts.SegmentArrayAllocator* c, SegmentEntry*** _Ptr) { }
    /// <summary>
    /// Releases the iterator through ReleaseBlockIterator; the allocator argument plays no part.
    /// </summary>
    internal static unsafe void AllocatorDestroyBlockIterator(NativeLayouts.WideBlockAllocator* c, NativeLayouts.BlockIterator* _Ptr) { ReleaseBlockIterator(_Ptr); }
    /// <summary>
    /// Clear helpers zero the slot's first eight bytes so it holds no handle value. Init helpers
    /// hand the same memory to the matching buffer initializer, and both return the slot for
    /// chaining.
    /// </summary>
    internal static unsafe NativeLayouts.HandleSlotA* ClearHandleSlotA(NativeLayouts.HandleSlotA* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.HandleSlotA* InitHandleSlotA(NativeLayouts.HandleSlotA* c) { InitHandleBufferA((NativeLayouts.HandleBufferA*)c); return c; }
    internal static unsafe NativeLayouts.HandleSlotB* ClearHandleSlotB(NativeLayouts.HandleSlotB* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.HandleSlotB* InitHandleSlotB(NativeLayouts.HandleSlotB* c) { InitHandleBufferB((NativeLayouts.HandleBufferB*)c); return c; }
    internal static unsafe NativeLayouts.HandleSlotC* ClearHandleSlotC(NativeLayouts.HandleSlotC* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.HandleSlotC* InitHandleSlotC(NativeLayouts.HandleSlotC* c) { InitHandleBufferC((NativeLayouts.HandleBufferC*)c); return c; }

    /// <summary>
    /// Copy constructor for a raw byte pointer slot: the target held by r gets a new GCHandle,
    /// which is stored in c. The two slots then own separate handles to one object.
    /// </summary>
    internal static unsafe RawBytePointer* CopyRawBytePointer(RawBytePointer* c, RawBytePointer* r)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(long*)c = copy.ToInt64();
        return c;
    }

    internal static unsafe NativeLayouts.HandleSlotD* ClearHandleSlotD(NativeLayouts.HandleSlotD* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.HandleSlotD* InitHandleSlotD(NativeLayouts.HandleSlotD* c) { InitHandleBufferD((NativeLayouts.HandleBufferD*)c); return c; }
    /// <summary>
    /// Each GetMaxSize overload ignores its argument and returns a fixed element-count ceiling
    /// chosen by the pointer's layout type. Bdp, Beg, SizeLimitA and WideBlockAllocator share one
    /// value, Bds shares one with SizeLimitB, and Bdy shares one with ArenaBlockA.
    /// </summary>
    internal static unsafe ulong GetMaxSize(NativeLayouts.BdpElement* c) { return 1152921504606846975ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.BdsElement* c) { return 144115188075855871ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.BdyElement* c) { return 96076792050570581ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.BegElement* c) { return 1152921504606846975ul; }
    /// <summary>
    /// BufferRef initializers run the handle buffer initializer on the same memory through a
    /// pointer cast, so each BufferRef starts with its matching handle buffer layout.
    /// </summary>
    internal static unsafe NativeLayouts.BufferRefA* InitBufferRefA(NativeLayouts.BufferRefA* c) { InitHandleBufferA((NativeLayouts.HandleBufferA*)c); return c; }
    internal static unsafe NativeLayouts.HandleBufferA* ClearHandleBufferA(NativeLayouts.HandleBufferA* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.BufferRefB* InitBufferRefB(NativeLayouts.BufferRefB* c) { InitHandleBufferB((NativeLayouts.HandleBufferB*)c); return c; }
    internal static unsafe NativeLayouts.HandleBufferB* ClearHandleBufferB(NativeLayouts.HandleBufferB* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.BufferRefC* InitBufferRefC(NativeLayouts.BufferRefC* c) { InitHandleBufferC((NativeLayouts.HandleBufferC*)c); return c; }
    internal static unsafe NativeLayouts.HandleBufferC* ClearHandleBufferC(NativeLayouts.HandleBufferC* c) { *(long*)c = 0L; return c; }
    internal static unsafe NativeLayouts.BufferRefD* InitBufferRefD(NativeLayouts.BufferRefD* c) { InitHandleBufferD((NativeLayouts.HandleBufferD*)c); return c; }
    internal static unsafe NativeLayouts.HandleBufferD* ClearHandleBufferD(NativeLayouts.HandleBufferD* c) { *(long*)c = 0L; return c; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.SizeLimitA* c) { return 1152921504606846975ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.SizeLimitB* c) { return 144115188075855871ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.ArenaBlockA* c) { return 96076792050570581ul; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.WideBlockAllocator* c) { return 1152921504606846975ul; }
    /// <summary>
    /// Writes the sum only when it fits. For tLeft 2147483600 and tRight 100, int.MaxValue minus
    /// tLeft is 47, which is less than 100, so *ptResult stays untouched and the overflow HRESULT
    /// is returned. For 5 and 7, 12 is stored and 0 is returned.
    /// </summary>
    internal static unsafe int AddWithOverflowCheck(int* ptResult, int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft < tRight) return HRESULT_FROM_WIN32(ErrorArithmeticOverflow);
        *ptResult = (tLeft + tRight); return (0);
    }
    /// <summary>
    /// Forward and Move helpers return their argument unchanged and do not copy or move the data it
    /// points to.
    /// </summary>
    internal static unsafe int* ForwardInt(int* _Arg) { return _Arg; }

    /// <summary>
    /// Same guarded construction as the segment case, copying a single int value into the
    /// destination.
    /// </summary>
    internal static unsafe void ContainerConstructInt(NativeLayouts.ContainerRj* c, int* _Ptr, int* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null) { *_Ptr = *_Val; }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    internal static unsafe NativeLayouts.ReleasableBlockA* ForwardReleasableBlockA(NativeLayouts.ReleasableBlockA* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.ValueBlockA* ForwardValueBlockA(NativeLayouts.ValueBlockA* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.ArenaBlockB* ForwardArenaBlockB(NativeLayouts.ArenaBlockB* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BlockIterator* ForwardBlockIterator(NativeLayouts.BlockIterator* _Arg) { return _Arg; }
    /// <summary>
    /// The returned tag carries no data; only its type matters to routines that take a tag
    /// parameter, such as the Core copy helpers below.
    /// </summary>
    internal static unsafe NativeLayouts._Nonscalar_ptr_iterator_tag GetRawPointerIteratorCategory(RawBytePointer* c, RawBytePointer* e) { return default(NativeLayouts._Nonscalar_ptr_iterator_tag); }
    internal static unsafe SegmentEntry** ForwardSegment(SegmentEntry** _Arg) { return _Arg; }
    /// <summary>
    /// Delegates copying the strings from _First to _Last into uninitialized memory at _Dest to the
    /// Core routine, passing 0 and a nonscalar tag, and returns what that routine returns.
    /// </summary>
    internal static unsafe DWFCore.DWFString* UninitializedCopyStrings(DWFCore.DWFString* _First, DWFCore.DWFString* _Last, DWFCore.DWFString* _Dest, NativeLayouts.StringAllocator* _Al) { return UninitializedCopyStringsCore(_First, _Last, _Dest, _Al, 0L, default(NativeLayouts._Nonscalar_ptr_iterator_tag)); }
    internal static unsafe RawBytePointer* UninitializedCopyRawPointers(RawBytePointer* _First, RawBytePointer* _Last, RawBytePointer* _Dest, NativeLayouts.ByteAllocator* _Al) { return UninitializedCopyRawPointersCore(_First, _Last, _Dest, _Al, 0L, default(NativeLayouts._Nonscalar_ptr_iterator_tag)); }
    internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetSegmentArrayIteratorCategory(SegmentEntry*** c, SegmentEntry*** e) { return default(NativeLayouts._Scalar_ptr_iterator_tag); }
    /// <summary>
    /// Returns null whatever the argument is.
    /// </summary>
    internal static unsafe SegmentEntry*** NullSegmentArray(SegmentEntry*** c) { return (null); }
    /// <summary>
    /// The scalar-tag destroy overloads for segment arrays and defined instances are empty, because
    /// a range of plain pointers needs no per-element cleanup here.
    /// </summary>
    internal static unsafe void DestroySegmentArrayRange(SegmentEntry*** _First, SegmentEntry*** _Last, NativeLayouts.SegmentArrayAllocator* _Al, NativeLayouts._Scalar_ptr_iterator_tag __unnamed003) { }
    internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetInstanceIteratorCategory(DWFToolkit.DWFDefinedObjectInstance** c, DWFToolkit.DWFDefinedObjectInstance** e) { return default(NativeLayouts._Scalar_ptr_iterator_tag); }
    internal static unsafe void DestroyInstanceRange(DWFToolkit.DWFDefinedObjectInstance** _First, DWFToolkit.DWFDefinedObjectInstance** _Last, DWFToolkit.DefinedInstanceAllocator* _Al, NativeLayouts._Scalar_ptr_iterator_tag __unnamed003) { }
    internal static unsafe NativeLayouts.ValueBlockA* MoveValueBlockA(NativeLayouts.ValueBlockA* _Arg) { return _Arg; }
    /// <summary>
    /// Copy-constructs a value block at _Pdest from _Src through ConstructValueBlockCore, with
    /// _Alval passed along.
    /// </summary>
    internal static unsafe void AllocatorConstructValueBlock(NativeLayouts.SizeLimitB* _Alval, NativeLayouts.ValueBlockA* _Pdest, NativeLayouts.ValueBlockA* _Src) { ConstructValueBlockCore(_Alval, _Pdest, _Src); }
    /// <summary>
    /// Destroy helpers only run the release routine; the Delete variants further down can also free
    /// the memory.
    /// </summary>
    internal static unsafe void DestroyReleasableBlockA(NativeLayouts.ReleasableBlockA* _Ptr) { ReleaseBlockB((NativeLayouts.ReleasableBlockB*)_Ptr); }
    internal static unsafe void DestroyArenaBlock(NativeLayouts.ArenaBlockB* _Ptr) { ReleaseBlockC((NativeLayouts.ReleasableBlockC*)_Ptr); }

    /// <summary>
    /// Allocator-free twin of AllocatorConstructSegment, with the same null check and exception
    /// cleanup.
    /// </summary>
    internal static unsafe void ConstructSegment(SegmentEntry** _Ptr, SegmentEntry** _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null) { *_Ptr = *_Val; }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    internal static unsafe void DestroySegment(SegmentEntry** _Ptr) { }
    internal static unsafe void DestroySegmentArray(SegmentEntry*** _Ptr) { }
    /// <summary>
    /// Releases the iterator state without freeing its memory.
    /// </summary>
    internal static unsafe void DestroyBlockIterator(NativeLayouts.BlockIterator* _Ptr) { ReleaseBlockIterator(_Ptr); }
    internal static unsafe NativeLayouts.BufferRefC* ForwardBufferRefC(NativeLayouts.BufferRefC* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefD* ForwardBufferRefD(NativeLayouts.BufferRefD* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefB* ForwardBufferRefB(NativeLayouts.BufferRefB* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefA* ForwardBufferRefA(NativeLayouts.BufferRefA* _Arg) { return _Arg; }
    /// <summary>
    /// Deleting-destructor pattern: the block is always released, and its memory is freed only when
    /// bit 0 of e is set. An e of 1 releases and frees, an e of 0 only releases, and c is returned
    /// in both cases.
    /// </summary>
    internal static unsafe void* DeleteReleasableBlockA(NativeLayouts.ReleasableBlockA* c, uint e) { ReleaseBlockB((NativeLayouts.ReleasableBlockB*)c); if ((e & 1u) != 0u) { delete((void*)c); } return c; }
    internal static unsafe void* DeleteArenaBlock(NativeLayouts.ArenaBlockB* c, uint e) { ReleaseBlockC((NativeLayouts.ReleasableBlockC*)c); if ((e & 1u) != 0u) { delete((void*)c); } return c; }
    internal static unsafe void* DeleteBlockIterator(NativeLayouts.BlockIterator* c, uint e) { ReleaseBlockIterator(c); if ((e & 1u) != 0u) { delete((void*)c); } return c; }

    /// <summary>
    /// Assigns into an existing slot. The Body obtained from r becomes the new target of the handle
    /// already stored in c, so no handle is allocated and c must already hold a live handle value.
    /// </summary>
    internal static unsafe RawBytePointer* AssignRawBytePointer(RawBytePointer* c, RawBytePointer* r)
    {
        Body body = GetBody(r);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = body;
        return c;
    }

    /// <summary>
    /// Same shape as AllocatorConstructValueBlock, but delegates to MoveConstructValueBlockCore.
    /// </summary>
    internal static unsafe void AllocatorMoveConstructValueBlock(NativeLayouts.SizeLimitB* _Alval, NativeLayouts.ValueBlockA* _Pdest, NativeLayouts.ValueBlockA* _Src) { MoveConstructValueBlockCore(_Alval, _Pdest, _Src); }
    /// <summary>
    /// Construct helpers for arena blocks and block iterators pass the allocator, destination and
    /// source straight to their Core routines.
    /// </summary>
    internal static unsafe void AllocatorConstructArenaBlock(NativeLayouts.ArenaBlockA* _Alval, NativeLayouts.ArenaBlockB* _Pdest, NativeLayouts.ArenaBlockB* _Src) { ConstructArenaBlockCore(_Alval, _Pdest, _Src); }
    internal static unsafe void AllocatorConstructBlockIterator(NativeLayouts.WideBlockAllocator* _Alval, NativeLayouts.BlockIterator* _Pdest, NativeLayouts.BlockIterator* _Src) { ConstructBlockIteratorCore(_Alval, _Pdest, _Src); }
    internal static unsafe RawBytePointer* ForwardRawBytePointer(RawBytePointer* _Arg) { return _Arg; }
    /// <summary>
    /// Both helpers return null whatever the argument is.
    /// </summary>
    internal static unsafe DWFCore.DWFString* NullString(DWFCore.DWFString* c) { return (null); }
    internal static unsafe RawBytePointer* NullRawBytePointer(RawBytePointer* c) { return (null); }
    /// <summary>
    /// Releases the slot's handle through ReleaseRawBytePointer; the allocator is not used.
    /// </summary>
    internal static unsafe void DestroyRawPointerValue(NativeLayouts.ByteAllocator* _Alval, RawBytePointer* _Pdest) { ReleaseRawBytePointer(_Pdest); }
    internal static unsafe NativeLayouts.BufferRefC* MoveBufferRefC(NativeLayouts.BufferRefC* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefD* MoveBufferRefD(NativeLayouts.BufferRefD* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefB* MoveBufferRefB(NativeLayouts.BufferRefB* _Arg) { return _Arg; }
    internal static unsafe NativeLayouts.BufferRefA* MoveBufferRefA(NativeLayouts.BufferRefA* _Arg) { return _Arg; }
    internal static unsafe void AllocatorDestroyRawPointer(NativeLayouts.ByteAllocator* c, RawBytePointer* _Ptr) { ReleaseRawBytePointer(_Ptr); }

    /// <summary>
    /// Copy-constructs a string at _Pdest with CopyConstructString, passing 1 as the third
    /// argument, under the same cleanup-on-exception guard. AllocatorConstructString,
    /// AllocatorConstructStringAt and ConstructStringCopy repeat this body exactly.
    /// </summary>
    internal static unsafe void ConstructStringValue(NativeLayouts.StringAllocator* _Alval, DWFCore.DWFString* _Pdest, DWFCore.DWFString* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null) { CopyConstructString(_Pdest, _Src, 1); }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Pdest, (void*)_Pdest); }
        }
    }

    internal static unsafe void DestroyRawBytePointer(RawBytePointer* _Ptr) { ReleaseRawBytePointer(_Ptr); }
    /// <summary>
    /// Releases the slot's handle, then frees the slot's memory only when bit 0 of e is set.
    /// </summary>
    internal static unsafe void* DeleteRawBytePointer(RawBytePointer* c, uint e) { ReleaseRawBytePointer(c); if ((e & 1u) != 0u) { delete((void*)c); } return c; }

    internal static unsafe void AllocatorConstructString(NativeLayouts.StringAllocator* c, DWFCore.DWFString* _Ptr, DWFCore.DWFString* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null) { CopyConstructString(_Ptr, _Val, 1); }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    internal static unsafe DWFCore.DWFString* ForwardString(DWFCore.DWFString* _Arg) { return _Arg; }
    internal static unsafe ATL.AtlStringRef* ForwardAtlStringRef(ATL.AtlStringRef* _Arg) { return _Arg; }
    internal static unsafe DWFCore.DWFString* MoveString(DWFCore.DWFString* _Arg) { return _Arg; }
    internal static unsafe CContentGroup* ForwardContentGroup(CContentGroup* _Arg) { return _Arg; }
    internal static unsafe SegmentEntry** MoveSegment(SegmentEntry** _Arg) { return _Arg; }
    internal static unsafe ATL.AtlStringRef* MoveAtlStringRef(ATL.AtlStringRef* _Arg) { return _Arg; }
    internal static unsafe DWFCore.DWFString* ForwardStringArg(DWFCore.DWFString* _Arg) { return _Arg; }
    /// <summary>
    /// Converts a Win32 code to an HRESULT. A value that is zero or negative as an int comes back
    /// unchanged. Otherwise the low 16 bits are kept and 0x80070000 is ORed in, so 534 (0x216)
    /// becomes 0x80070216.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x) { uint result = ((int)(x) <= 0 ? x : (x & 0x0000FFFFu) | (7u << 16) | 0x80000000u); return (int)result; }
    /// <summary>
    /// Returns the iswspace result unchanged: nonzero for a whitespace character, 0 otherwise.
    /// </summary>
    internal static int IsWhitespace([MarshalAs(UnmanagedType.U2)] char ch) { return iswspace(ch); }
    /// <summary>
    /// Returns true when StringLess orders _Left before _Right; the comparer object is ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareStrings(NativeLayouts.StringComparer* c, DWFCore.DWFString* _Left, DWFCore.DWFString* _Right) { return StringLess(_Left, _Right); }

    /// <summary>
    /// Moves _N bytes from _S2 into a destination of capacity _S1max with memmove_s, then maps any
    /// nonzero result code to an HRESULT passed to ThrowHResult.
    /// </summary>
    internal static unsafe void CheckedMemoryMove(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        int result = memmove_s(_S1, _S1max, _S2, _N);
        // Result 0 and result 80 both return without calling ThrowHResult.
        if (result == 0 || result == 80) return;
        // Code 12 skips this block and reaches the last ThrowHResult. Codes 22 and 34 reach the
        // second call. Every other code reaches the first call inside the inner check.
        if (result != 12)
        {
            if (result != 22 && result != 34) ThrowHResult(-2147467259);
            ThrowHResult(-2147024809);
        }
        ThrowHResult(-2147024882);
    }

    /// <summary>
    /// wcschr and wcsstr return a pointer into pszBlock at the first match, or null when there is
    /// none.
    /// </summary>
    internal static unsafe char* FindChar(char* pszBlock, [MarshalAs(UnmanagedType.U2)] char chMatch) { return wcschr(pszBlock, chMatch); }
    internal static unsafe char* FindSubstring(char* pszBlock, char* pszMatch) { return wcsstr(pszBlock, pszMatch); }
    internal static unsafe DWFCore.DWFString* MoveStringArg(DWFCore.DWFString* _Arg) { return _Arg; }

    internal static unsafe void AllocatorConstructStringAt(NativeLayouts.StringAllocator* c, DWFCore.DWFString* _Ptr, DWFCore.DWFString* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null) { CopyConstructString(_Ptr, _Val, 1); }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Ptr, (void*)_Ptr); }
        }
    }

    internal static unsafe DWFCore.DWFString* AddressOfString(DWFCore.DWFString* _Arg) { return _Arg; }

    internal static unsafe void ConstructStringCopy(NativeLayouts.StringAllocator* _Alval, DWFCore.DWFString* _Pdest, DWFCore.DWFString* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null) { CopyConstructString(_Pdest, _Src, 1); }
            constructed = true;
        }
        finally
        {
            if (!constructed) { delete((void*)_Pdest, (void*)_Pdest); }
        }
    }

    /// <summary>
    /// Delegates moving the strings into uninitialized memory at _Dest to the Core routine with a
    /// nonscalar tag, and returns its result.
    /// </summary>
    internal static unsafe DWFCore.DWFString* UninitializedMoveStrings(DWFCore.DWFString* _First, DWFCore.DWFString* _Last, DWFCore.DWFString* _Dest, NativeLayouts.StringAllocator* _Al) { return UninitializedMoveStringsCore(_First, _Last, _Dest, _Al, default(NativeLayouts._Nonscalar_ptr_iterator_tag)); }
    internal static unsafe void DestroyNativeBlockThree(NativeLayouts.NativeBlockThree* c) { ReleaseNativeBlockThree(c); }
    /// <summary>
    /// Parses the camera opcode, imports it into the shared context, then marks the context as
    /// having imported a camera; the status returned is the one from the read.
    /// </summary>
    internal static unsafe TK_Status ReadCamera(CHoopsTKCameraHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); CHoopsImporterContext* ctxt = GetImporterContext(); ImportCamera(ctxt, (TK_Camera*)c); SetCameraImported(ctxt, true); return st; }
    /// <summary>
    /// After the read, the context closes the current segment.
    /// </summary>
    internal static unsafe TK_Status ReadCloseSegment(CHoopsTKCloseSegmentHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); CloseSegment(GetImporterContext()); return st; }
    /// <summary>
    /// Both color hooks read their opcode and then pass the handler to ImportColor, cast to the
    /// handler's own color record type.
    /// </summary>
    internal static unsafe TK_Status ReadColor(CHoopsTKColorHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); ImportColor(GetImporterContext(), (TK_Color*)c); return st; }
    internal static unsafe TK_Status ReadColorRgb(CHoopsTKColorRGBHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); ImportColor(GetImporterContext(), (TK_Color_RGB*)c); return st; }
    /// <summary>
    /// Compression is parsed by its own reader instead of ReadOpcode, after which the context is
    /// told that compressed data begins.
    /// </summary>
    internal static unsafe TK_Status ReadCompression(CHoopsTKCompressionHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadCompressionOpcode((TK_Compression*)c, tk); BeginCompression(GetImporterContext()); return st; }
    /// <summary>
    /// The parsed handler is passed to the context as a referenced-segment record.
    /// </summary>
    internal static unsafe TK_Status ReadIncludeSegment(CHoopsTKIncludeSegmentHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); IncludeSegment(GetImporterContext(), (TK_Referenced_Segment*)c); return st; }
    /// <summary>
    /// After the read, opcode 36 is imported as the primary matrix and 37 as the secondary; any
    /// other opcode is read but not imported.
    /// </summary>
    internal static unsafe TK_Status ReadMatrix(CHoopsTKMatrixHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); switch (GetOpcode((BBaseOpcodeHandler*)c)) { case 36: ImportPrimaryMatrix(GetImporterContext(), (TK_Matrix*)c); break; case 37: ImportSecondaryMatrix(GetImporterContext(), (TK_Matrix*)c); break; } return st; }

    internal static unsafe TK_Status ReadOpenSegment(CHoopsTKOpenSegmentHandler* c, BStreamFileToolkit* tk)
    {
        TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk);
        string name;
        CHoopsImporterContext* context = GetImporterContext();
        // The segment name comes from the handler as a byte string; when it is null, the empty
        // default is passed on to OpenSegment.
        sbyte* cname = GetSegmentName((TK_Open_Segment*)c);
        name = string.Empty;
        if (cname != null)
        {
            name = new string(cname);
            // When the context resolves numeric segments and the name starts with a digit, the
            // name is parsed and stored as the toolkit index, then rebuilt from that stored index
            // with the invariant culture. A name of 007 is therefore opened as 7.
            if (ResolvesNumericSegments(context) && name.Length > 0 && char.IsDigit(name, 0))
            {
                SetToolkitIndex(tk, int.Parse(name));
                int defAttr = GetToolkitIndex(tk);
                name = defAttr.ToString(CultureInfo.InvariantCulture);
            }
        }
        // The segment is opened with the possibly rewritten name; the status returned is still the
        // one from the read.
        OpenSegment(context, (TK_Open_Segment*)c, name);
        return st;
    }

    /// <summary>
    /// Builds vectors from (p1, p2) and from (p2, p3) and writes their cross product to normal
    /// without normalizing it; the method returns true in every case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeNormal(CHoopsTKShellHandler* c, Point3f p1, Point3f p2, Point3f p3, Vector3f* normal) { Vector3f v1 = new Vector3f(p1, p2); Vector3f v2 = new Vector3f(p2, p3); Vector3f normalVector = v1.crossProduct(v2); *normal = normalVector; return true; }
    /// <summary>
    /// Only parses the text opcode; nothing is passed to the importer context.
    /// </summary>
    internal static unsafe TK_Status ReadText(CHoopsTKTextHandler* c, BStreamFileToolkit* tk) { return ReadOpcode((BBaseOpcodeHandler*)c, tk); }
    /// <summary>
    /// The void allocators hold no state, so construction, initialization and destruction do
    /// nothing besides returning the pointer.
    /// </summary>
    internal static unsafe NativeLayouts.VoidAllocatorA* ConstructVoidAllocatorA(NativeLayouts.VoidAllocatorA* c, NativeLayouts.VoidAllocatorB* _Al) { return c; }
    internal static unsafe NativeLayouts.VoidAllocatorB* InitVoidAllocatorB(NativeLayouts.VoidAllocatorB* c) { return c; }
    internal static unsafe void DestroyVoidAllocatorA(NativeLayouts.VoidAllocatorA* c) { }
    /// <summary>
    /// memmove allows the two ranges to overlap and returns _First1.
    /// </summary>
    internal static unsafe sbyte* CopyChars(sbyte* _First1, sbyte* _First2, ulong _Count) { return (sbyte*)memmove(_First1, _First2, _Count); }
    internal static unsafe ulong GetMaxSize(NativeLayouts.VoidAllocatorB* c) { return ulong.MaxValue; }
    internal static unsafe ulong GetMaxSize(NativeLayouts.ByteSizeSource* c) { return 18446744073709551614ul; }
    /// <summary>
    /// Frees the buffer with delete; the size argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateChars(NativeLayouts.VoidAllocatorB* c, sbyte* _Ptr, ulong __unnamed001) { delete((void*)_Ptr); }
    internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right) { *_Left = *_Right; }
    internal static unsafe TK_Status ReadVisibility(CHoopsTKVisibilityHandler* c, BStreamFileToolkit* tk) { TK_Status st = ReadOpcode((BBaseOpcodeHandler*)c, tk); ImportVisibility(GetImporterContext(), (TK_Visibility*)c); return st; }
    /// <summary>
    /// memchr returns a pointer to the first of the _Count bytes that equals *_Ch, or null if none
    /// does.
    /// </summary>
    internal static unsafe sbyte* FindCharInRange(sbyte* _First, ulong _Count, sbyte* _Ch) { return (sbyte*)memchr(_First, *_Ch, _Count); }
    internal static unsafe NativeLayouts.VoidAllocatorB* SelectAllocator(NativeLayouts.ByteSizeSource* c, NativeLayouts.VoidAllocatorB* e) { return e; }
    /// <summary>
    /// Returns a StdProteinMaterial for the given material, either the one already cached on it or
    /// a newly built one.
    /// </summary>
    internal static StdProteinMaterial GetProteinMaterial(ProteinMaterial proteinMaterial)
    {
        // The cache is reused only when the capability flag reports a protein cache and that cache
        // really is a StdProteinMaterial; in every other case a new material is built.
        if (proteinMaterial != null && (((IRenderCacheContainer)proteinMaterial).CacheCapabilities & RenderCacheContainerCapabilities.ContainsProteinCache) != 0)
        {
            StdProteinMaterial spm = ((IRenderCacheContainer)proteinMaterial).GetProteinCache() as StdProteinMaterial;
            if (spm != null) return spm;
        }
        StdProteinMaterial genericMaterial;
        // Both branches create a material on the same storage provider and copy the definition,
        // library and generic names. Only a nonzero AssetInstance is carried over in addition, and
        // the new material is returned without being stored in any cache.
        if (proteinMaterial.AssetInstance == IntPtr.Zero)
        {
            genericMaterial = new StdProteinMaterial(((StorageObject)proteinMaterial)._StorageProvider);
            genericMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
            genericMaterial.LibraryName = proteinMaterial.LibraryName;
            genericMaterial.GenericName = proteinMaterial.GenericName;
        }
        else
        {
            genericMaterial = new StdProteinMaterial(((StorageObject)proteinMaterial)._StorageProvider);
            IntPtr assetInstance = proteinMaterial.AssetInstance;
            genericMaterial.AssetInstance = assetInstance;
            genericMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
            genericMaterial.LibraryName = proteinMaterial.LibraryName;
            genericMaterial.GenericName = proteinMaterial.GenericName;
        }
        return genericMaterial;
    }
    /// <summary>
    /// Visibility lives in the first byte of CInstanceInfo: it is written as a bool and read back
    /// as true for any nonzero byte.
    /// </summary>
    internal static unsafe void SetVisibility(CInstanceInfo* c, [MarshalAs(UnmanagedType.U1)] bool visibility) { *(bool*)c = visibility; }
    internal static unsafe void InitInstanceInfo(CInstanceInfo* c) { }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetVisibility(CInstanceInfo* c) { return *(byte*)c != 0; }
    /// <summary>
    /// Arrow items are stored and loaded by treating CArrowTransformationInfo as an
    /// ArrowTransformBlock.
    /// </summary>
    internal static unsafe void SetArrowItem(CArrowTransformationInfo* c, ArrowItem arrowItem) { StoreArrowItem((ArrowTransformBlock*)c, arrowItem); }
    internal static unsafe ArrowItem GetArrowItem(CArrowTransformationInfo* c) { return LoadArrowItem((ArrowTransformBlock*)c); }
    /// <summary>
    /// Destroys the instance info, then frees its memory only when bit 0 of e is set.
    /// </summary>
    internal static unsafe void* DeleteInstanceInfo(CInstanceInfo* c, uint e) { DestroyInstanceInfo(c); if ((e & 1u) != 0u) { delete((void*)c); } return c; }
    /// <summary>
    /// The view id string sits at the start of CViewData, so GetViewId returns the struct pointer
    /// itself and SetViewId assigns into that same memory.
    /// </summary>
    internal static unsafe void SetViewId(CViewData* c, DWFCore.DWFString* ID) { AssignString((DWFCore.DWFString*)c, ID); }
    internal static unsafe DWFCore.DWFString* GetViewId(CViewData* c) { return (DWFCore.DWFString*)c; }
    internal static unsafe void DestroyViewData(CViewData* c) { }
    /// <summary>
    /// Returns the module-wide CurrentCamera pointer without checking it.
    /// </summary>
    internal static unsafe W3DCamera* GetCamera() { return CurrentCamera; }

    /// <summary>
    /// Allocates a normal GCHandle for t, which keeps t reachable until the handle is freed, and
    /// stores the handle value in the slot.
    /// </summary>
    internal static unsafe HandleSlot2* CreateRcHandle(HandleSlot2* c, ValueType t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    /// <summary>
    /// Gives c its own new handle to r's target, leaving r's handle untouched; each slot must be
    /// freed separately.
    /// </summary>
    internal static unsafe HandleSlot2* CopyRcHandle(HandleSlot2* c, HandleSlot2* r)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(long*)c = copy.ToInt64();
        return c;
    }

    /// <summary>
    /// Create helpers for materials, components and pathed objects follow the same pattern:
    /// allocate a handle to t and store its value in the slot.
    /// </summary>
    internal static unsafe MaterialHandle* CreateReHandle(MaterialHandle* c, Material t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    internal static unsafe ComponentHandle* CreateRdHandle(ComponentHandle* c, ComponentInstance t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    internal static unsafe ComponentHandle* CopyRdHandle(ComponentHandle* c, ComponentHandle* r)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(long*)c = copy.ToInt64();
        return c;
    }

    internal static unsafe PathedObjectHandle* CreatePathedHandle(PathedObjectHandle* c, PathedObject t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    internal static unsafe PathedObjectHandle* CopyPathedHandle(PathedObjectHandle* c, PathedObjectHandle* r)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(long*)c = copy.ToInt64();
        return c;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so the slot no longer holds the freed handle's
    /// value.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreePathedHandle(PathedObjectHandle* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    /// <summary>
    /// Retargets the existing handle to t without allocating, so the slot keeps the same handle
    /// value.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe PathedObjectHandle* SetPathedTarget(PathedObjectHandle* c, PathedObject t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = t;
        return c;
    }

    /// <summary>
    /// Allocates a handle with a null target, so the slot already holds a valid handle that
    /// SetArrayTarget can later point at an array.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ArrayObjectHandle* CreateArrayHandle(ArrayObjectHandle* c)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)c = handle.ToInt64();
        return c;
    }

    /// <summary>
    /// Allocates a handle to the array t; freeing it is left to FreeArrayHandle.
    /// </summary>
    internal static unsafe ArrayObjectHandle* CreateArrayHandle(ArrayObjectHandle* c, ValueType[] t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeArrayHandle(ArrayObjectHandle* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe ArrayObjectHandle* SetArrayTarget(ArrayObjectHandle* c, ValueType[] t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = t;
        return c;
    }

    /// <summary>
    /// Casts the handle's target back to ValueType[]; a null target comes back as null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ValueType[] GetArrayTarget(ArrayObjectHandle* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (ValueType[])handle.Target;
    }

    /// <summary>
    /// Same null-target handle as CreateArrayHandle, for an array of Quatd to be attached later
    /// with SetQuatTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe QuatObjectHandle* CreateQuatHandle(QuatObjectHandle* c)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*)c = handle.ToInt64();
        return c;
    }

    /// <summary>
    /// Allocates a handle to the Quatd array t; freeing it is left to FreeQuatHandle.
    /// </summary>
    internal static unsafe QuatObjectHandle* CreateQuatHandle(QuatObjectHandle* c, Quatd[] t)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)c = handle.ToInt64();
        return c;
    }

    /// <summary>
    /// Frees the quaternion array handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeQuatHandle(QuatObjectHandle* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Free();
        *(long*)c = 0L;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe QuatObjectHandle* SetQuatTarget(QuatObjectHandle* c, Quatd[] t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        handle.Target = t;
        return c;
    }

    /// <summary>
    /// Casts the handle's target back to Quatd[]; a null target comes back as null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Quatd[] GetQuatTarget(QuatObjectHandle* c)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)c));
        return (Quatd[])handle.Target;
    }
}
