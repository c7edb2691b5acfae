/*
 * Static helpers that give the U3D import plug-in direct access to native memory, each reading or
 * writing a pointer-sized slot at the start of a native structure. They turn CRT error numbers
 * into HRESULT throws, look up Win32 string-table resources, and walk list and map nodes by raw
 * address arithmetic. Several helper groups keep managed objects (a Stream and the translator
 * open/import options and results) reachable from native structures through a GCHandle stored in
 * the structure's first 8 bytes. Those handle helpers must run in the order Alloc, then Set, then
 * Get as often as needed, then Free. The Attach helpers store a pointer into a smart-pointer slot
 * and write zero through the pointer they were given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using std;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Framework;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Writes the HRESULT into the first 4 bytes of the exception object and returns the same
    /// pointer so the call can be chained.
    /// </summary>
    internal static unsafe CAtlException* SetHResult(CAtlException* a, int hr)
    {
        *(int*)a = hr;
        return a;
    }

    /// <summary>
    /// Maps a CRT errno to a thrown HRESULT through ThrowHResult. 0 (success) and 80 (STRUNCATE)
    /// return without throwing. 12 (ENOMEM) maps to 0x8007000E, 22 (EINVAL) and 34 (ERANGE) first
    /// raise 0x80070057, and any other value first raises 0x80004005.
    /// </summary>
    internal static int ThrowForErrno(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                return nError;
            case 12:
                ThrowHResult(unchecked((int)0x8007000E));
                return nError;
            case 22:
            case 34:
                ThrowHResult(unchecked((int)0x80070057));
                ThrowHResult(unchecked((int)0x8007000E));
                return nError;
            default:
                ThrowHResult(unchecked((int)0x80004005));
                ThrowHResult(unchecked((int)0x80070057));
                ThrowHResult(unchecked((int)0x8007000E));
                return nError;
        }
    }

    /// <summary>
    /// Copies _N wide characters into a buffer of _N1 characters with wmemcpy_s, then applies the
    /// same errno-to-HRESULT mapping as ThrowForErrno. For example, _N = 12 with _N1 = 8 makes
    /// wmemcpy_s report an error, which reaches a ThrowHResult call.
    /// </summary>
    internal static unsafe void CopyWideChars(char* _S1, ulong _N1, char* _S2, ulong _N)
    {
        int nError = wmemcpy_s(_S1, _N1, _S2, _N);
        switch (nError)
        {
            case 0:
            case 80:
                return;
            case 12:
                ThrowHResult(unchecked((int)0x8007000E));
                return;
            case 22:
            case 34:
                ThrowHResult(unchecked((int)0x80070057));
                ThrowHResult(unchecked((int)0x8007000E));
                return;
            default:
                ThrowHResult(unchecked((int)0x80004005));
                ThrowHResult(unchecked((int)0x80070057));
                ThrowHResult(unchecked((int)0x8007000E));
                return;
        }
    }

    /// <summary>
    /// Deletes the Win32 critical section held at the start of the structure; the structure must
    /// not be entered again afterwards. The result is always 0.
    /// </summary>
    internal static unsafe int ReleaseCriticalSection(CComCriticalSection* p)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)p);
        return 0;
    }

    /// <summary>
    /// String resources are grouped in blocks of 16 under resource type 6 (RT_STRING), and block
    /// numbers start at 1. For id 35, 35 &gt;&gt; 4 = 2, so block 3 is requested, and
    /// GetStringResourceImage then picks the entry inside that block.
    /// </summary>
    internal static unsafe ATLSTRINGRESOURCEIMAGE* FindStringResource(HINSTANCE__* hInstance, uint id)
    {
        HRSRC__* hResource = FindResourceW(hInstance, (ulong)(uint)(ushort)((id >> 4) + 1u), 6L);
        // A missing block gives null rather than throwing, so callers must check the result.
        if (hResource == null)
        {
            return null;
        }

        return GetStringResourceImage(hInstance, hResource, id);
    }

    /// <summary>
    /// Same block arithmetic as FindStringResource, but FindResourceExW also matches wLanguage, so
    /// a block present only in other languages yields null.
    /// </summary>
    internal static unsafe ATLSTRINGRESOURCEIMAGE* FindStringResourceWithLanguage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
    {
        HRSRC__* hResource = FindResourceExW(hInstance, 6L, (ulong)(uint)(ushort)((id >> 4) + 1u), wLanguage);
        if (hResource == null)
        {
            return null;
        }

        return GetStringResourceImage(hInstance, hResource, id);
    }

    /// <summary>
    /// The first 8 bytes hold the BSTR pointer. A null BSTR returns null instead of allocating an
    /// empty string. Otherwise SysAllocStringByteLen allocates a new BSTR with the same byte
    /// length, and the caller owns the result.
    /// </summary>
    internal static unsafe char* CopyBstr(CComBSTR* p)
    {
        ulong ulLen = (ulong)(*(long*)p);
        if ((byte)(ulLen == 0ul ? 1 : 0) != 0)
        {
            return null;
        }

        if (ulLen != 0ul)
        {
            return SysAllocStringByteLen(*(sbyte**)p, SysStringByteLen((char*)ulLen));
        }

        return SysAllocStringByteLen(null, 0u);
    }

    /// <summary>
    /// Only a null BSTR pointer counts as empty; an allocated zero-length BSTR returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(CComBSTR* a)
    {
        return (byte)(*(long*)a == 0L ? 1 : 0) != 0;
    }

    /// <summary>
    /// VariantCopy clears the destination before copying, so p must already hold a valid (possibly
    /// empty) VARIANT. The HRESULT is returned, not thrown.
    /// </summary>
    internal static unsafe int CopyVariant(CComVariant* p, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)p, pSrc);
    }

    /// <summary>
    /// Moves handle ownership: the source slot is zeroed before the destination is written, so only
    /// p0 holds the handle afterwards.
    /// </summary>
    [SpecialName]
    internal static unsafe CHandle* MoveHandleFrom(CHandle* p0, CHandle* p)
    {
        long value = *(long*)p;
        *(long*)p = 0L;
        *(long*)p0 = value;
        return p0;
    }

    /// <summary>
    /// Overwrites the slot without releasing any handle it held before.
    /// </summary>
    internal static unsafe void SetHandle(CHandle* p, void* h)
    {
        *(long*)p = (long)h;
    }

    /// <summary>
    /// Hands the handle to the caller and zeroes the slot, so the holder no longer owns it.
    /// </summary>
    internal static unsafe void* DetachHandle(CHandle* p)
    {
        long hTemp = *(long*)p;
        *(long*)p = 0L;
        return (void*)hTemp;
    }

    internal static unsafe CAtlReleaseManagedClassFactories* GetReleaseFactoriesSelf(CAtlReleaseManagedClassFactories* p)
    {
        return p;
    }

    /// <summary>
    /// _atexit_m queues FirstExitHandler to run as managed exit handling begins; each call adds one
    /// more registration.
    /// </summary>
    internal static unsafe void RegisterFirstExitHandler()
    {
        _atexit_m((delegate*<void>)(&FirstExitHandler));
    }

    /// <summary>
    /// _vscwprintf returns the formatted length without the terminating null, so a buffer for
    /// FormatToBuffer needs this count plus one. For example, "%d" with 123 gives 3, so the buffer
    /// needs 4.
    /// </summary>
    internal static unsafe int CountFormattedChars(char* pszFormat, sbyte* args)
    {
        return _vscwprintf(pszFormat, args);
    }

    /// <summary>
    /// nLength is counted in wide characters and includes room for the terminator; vswprintf_s
    /// returns the number written or a negative value on failure.
    /// </summary>
    internal static unsafe int FormatToBuffer(char* pszBuffer, ulong nLength, char* pszFormat, sbyte* args)
    {
        return vswprintf_s(pszBuffer, nLength, pszFormat, args);
    }

    /// <summary>
    /// Returns the supplied length unchanged and never looks at pszSrc.
    /// </summary>
    internal static unsafe int GetLengthArg(char* pszSrc, int nLength)
    {
        return nLength;
    }

    [SpecialName]
    internal static unsafe _Exception_ptr* CopyExceptionPtr(_Exception_ptr* p, _Exception_ptr* _Rhs)
    {
        // __ExceptionPtrCopy makes p share the exception referenced by _Rhs, and p is returned so
        // the assignment can be chained.
        __ExceptionPtrCopy((void*)p, (void*)_Rhs);
        return p;
    }

    internal static unsafe void DetachIterator(_Iterator_base0* p, void* _Cont)
    {
    }

    /// <summary>
    /// Copies the parent's first pointer-sized field into the iterator. A null parent leaves the
    /// iterator untouched.
    /// </summary>
    internal static unsafe void AttachIteratorToContainer(_Iterator_base12* p, _Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(long*)p = *(long*)_Parent;
        }
    }

    [SpecialName]
    internal static unsafe CategoryHolder* CopyAssignCq(CategoryHolder* p, CategoryHolder* _Right)
    {
        return p;
    }

    /// <summary>
    /// Calls CompareStrings with both strings, discards its result, and returns p.
    /// </summary>
    internal static unsafe IFXString* AppendString(IFXString* p, IFXString* operand)
    {
        CompareStrings(p, operand);
        return p;
    }

    internal static unsafe IFXVector3* GetVector3Self(IFXVector3* p)
    {
        return p;
    }

    internal static unsafe IFXVector4* GetVector4Self(IFXVector4* p)
    {
        return p;
    }

    internal static unsafe IFXMatrix4x4* GetMatrix4x4Self(IFXMatrix4x4* p)
    {
        return p;
    }

    /// <summary>
    /// Hands the matrix to CloneMatrix4x4 and ignores any value it returns.
    /// </summary>
    internal static unsafe void InitializeMatrix(IFXMatrix4x4* p)
    {
        CloneMatrix4x4(p);
    }

    /// <summary>
    /// Works because the matrix's elements start at offset 0, so the result points at its first
    /// float.
    /// </summary>
    internal static unsafe float* AsMatrixFloatPointer(IFXMatrix4x4* a)
    {
        return (float*)a;
    }

    /// <summary>
    /// Sets only the first byte of the context to zero and leaves everything else unchanged.
    /// </summary>
    internal static unsafe void ClearExporterFlag(CU3DExporterContext* p)
    {
        *(sbyte*)p = 0;
    }

    /// <summary>
    /// The first 8 bytes hold the character buffer pointer, not the header; GetStringDataHeader
    /// steps back from that same pointer.
    /// </summary>
    internal static unsafe char* GetStringBuffer(CStringHandle* p)
    {
        return *(char**)p;
    }

    /// <summary>
    /// A list node keeps its value 24 bytes past its start, after the link fields. If the iterator
    /// holds node address 0x1000, the value is at 0x1018.
    /// </summary>
    internal static unsafe ValuePointer* GetListValuePointer(ListIterator* p)
    {
        return (ValuePointer*)(*(long*)p + 24L);
    }

    internal static unsafe ListIterator* ResetListIterator(ListIterator* p)
    {
        InitListHead((ListHead*)p);
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsDz(ListHandle* p, ListHandle* _Right)
    {
        // Two handles differ exactly when their stored node addresses differ; node contents are
        // not compared.
        return (byte)((byte)(*(long*)p == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe CStringData* GetStringDataHeader(CStringHandle* p)
    {
        // The string header sits 24 bytes before the character data. For a buffer at 0x2018, the
        // header is at 0x2000.
        return (CStringData*)(*(long*)p - 24L);
    }

    /// <summary>
    /// Only the node address is stored; _Plist is accepted but not recorded.
    /// </summary>
    internal static unsafe ListIterator* SetListIteratorNode(ListIterator* p, ListNodeStore._Node* _Pnode, ListValueStore* _Plist)
    {
        *(long*)p = (long)_Pnode;
        return p;
    }

    /// <summary>
    /// Same 24-byte offset from node to value as GetListValuePointer.
    /// </summary>
    internal static unsafe ValuePointer* GetListElementPointer(ListIterator* p)
    {
        return (ValuePointer*)(*(long*)p + 24L);
    }

    internal static unsafe ListHandle* ResetListHead(ListHandle* p)
    {
        InitListHead((ListHead*)p);
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsDz(ListHandle* p, ListHandle* _Right)
    {
        return (byte)(*(long*)p == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns 0 when no module holds resource nID; otherwise the overload loads from the module
    /// that was found.
    /// </summary>
    internal static unsafe int LoadStringById(CStringRef* p, uint nID)
    {
        HINSTANCE__* hInst = FindResourceInstance(nID, 0);
        if (hInst == null)
        {
            return 0;
        }
        return LoadStringById(p, hInst, nID);
    }

    /// <summary>
    /// Lengths are given in wide characters and doubled to bytes for memcpy_s. nDestLen 10 with
    /// nChars 4 gives a 20-byte destination and an 8-byte copy. The ranges must not overlap;
    /// MoveChars handles overlap.
    /// </summary>
    internal static unsafe void CopyChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
    {
        memcpy_s((void*)pchDest, nDestLen * 2ul, (void*)pchSrc, (ulong)nChars * 2ul);
    }

    /// <summary>
    /// Raises HRESULT 0x8007000E through ThrowHResult.
    /// </summary>
    internal static void ThrowNotImplemented()
    {
        ThrowHResult(unchecked((int)0x8007000E));
    }

    /// <summary>
    /// Reinterprets the node's address as a pointer to its first pointer-sized field.
    /// </summary>
    internal static unsafe ListNodeStore._Node** AsNodeDoublePointer(ListNodeStore._Node* _Pnode)
    {
        return (ListNodeStore._Node**)_Pnode;
    }

    internal static unsafe ListHandle* SetDzNode(ListHandle* p, ListNodeStore._Node* _Pnode, ListValueStore* _Plist)
    {
        *(long*)p = (long)_Pnode;
        return p;
    }

    internal static unsafe ValuePointer* GetDzValuePointer(ListHandle* p)
    {
        return (ValuePointer*)(*(long*)p + 24L);
    }

    internal static unsafe ListHead* SetEdNode(ListHead* p, ListNodeStore._Node* _Pnode, ListValueStore* _Plist)
    {
        *(long*)p = (long)_Pnode;
        return p;
    }

    /// <summary>
    /// Finds which loaded module holds resource nID; returns null when none does.
    /// </summary>
    internal static unsafe HINSTANCE__* GetModuleHandleById(uint nID)
    {
        return FindResourceInstance(nID, 0);
    }

    internal static unsafe char* GetCharBuffer(CStringHandle* p)
    {
        return *(char**)p;
    }

    /// <summary>
    /// memmove_s copies correctly even when source and destination overlap, which lets text shift
    /// inside one buffer. Counts are doubled to bytes as in CopyChars.
    /// </summary>
    internal static unsafe void MoveChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
    {
        memmove_s((void*)pchDest, nDestLen * 2ul, (void*)pchSrc, (ulong)nChars * 2ul);
    }

    internal static unsafe void RegisterSecondExitHandler()
    {
        _atexit_m((delegate*<void>)(&SecondExitHandler));
    }

    /// <summary>
    /// new string(char*) copies up to the first null character, and a null buffer gives an empty
    /// string.
    /// </summary>
    internal static unsafe string ToManagedString(CStringRef* other)
    {
        return new string(*(char**)other);
    }

    /// <summary>
    /// Adds one to the 32-bit counter at the start of the node; the increment is not atomic.
    /// </summary>
    internal static unsafe void IncrementListNodeCount(IFXListNode* p)
    {
        int ref_count = *(int*)p + 1;
        *(int*)p = ref_count;
    }

    internal static unsafe void RegisterWideExitHandler()
    {
        _atexit_m((delegate*<void>)(&WideExitHandler));
    }

    internal static unsafe void RegisterDxExitHandler()
    {
        _atexit_m((delegate*<void>)(&DxExitHandler));
    }

    /// <summary>
    /// Returns the supplied address and allocates nothing, so constructing the object at _Where is
    /// up to the caller.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* p, void* _Where)
    {
    }

    /// <summary>
    /// Bit 0 of flags decides whether memory is freed after destruction: flags 1 destructs and
    /// frees, flags 0 only destructs. p is returned either way, so it must not be used after a
    /// freeing call.
    /// </summary>
    internal static unsafe void* DestroyAndFreeAz(DequeBase* p, uint flags)
    {
        DestructSnapshotTable((SnapshotTable*)p);
        if ((flags & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    /// <summary>
    /// Same flag rule as DestroyAndFreeAz: the storyboard data is always destructed, and freed only
    /// when bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyStoryboardData(CStoryboardData* p, uint flags)
    {
        StoryboardDataDestructor(p);
        if ((flags & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    internal static unsafe void DestructAz(DequeBase* p)
    {
        DestructSnapshotTable((SnapshotTable*)p);
    }

    internal static unsafe void DestroyMs(MapBase* p)
    {
        TidyMapBase(p);
    }

    /// <summary>
    /// Copies the map's first pointer into the iterator, which puts the iterator at the map's first
    /// stored entry.
    /// </summary>
    internal static unsafe MapIterator* CopyMsToMt(MapBase* p, MapIterator* result)
    {
        *(long*)result = *(long*)p;
        return result;
    }

    /// <summary>
    /// Reads the entry address the iterator currently holds; AdvanceMtPointer moves it by one
    /// 8-byte slot.
    /// </summary>
    internal static unsafe CStringRef* GetStringPointer(MapIterator* p)
    {
        return *(CStringRef**)p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsMt(MapIterator* p, MapIterator* _Right)
    {
        return (byte)((byte)(*(long*)p == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Orders two strings by CompareWideStrings. A null right-hand buffer raises 0x80004005 before
    /// comparing, while the left-hand buffer is passed on unchecked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LessThanStrings(ArgPack* p, CStringRef* _Left, CStringRef* _Right)
    {
        char* right = *(char**)_Right;
        if (right == null)
        {
            ThrowHResult(unchecked((int)0x80004005));
        }
        return CompareWideStrings(*(char**)_Left, right) < 0;
    }

    /// <summary>
    /// Stores the node FindLowerBound returns for the key, meaning the first entry not ordered
    /// before _Keyval.
    /// </summary>
    internal static unsafe ListIterator* AssignFromKey(SnapshotTable* p, ListIterator* result, CStringRef* _Keyval)
    {
        *(long*)result = (long)FindLowerBound(p, _Keyval);
        return result;
    }

    internal static unsafe NativeCopyHolder* GetMvSelf(NativeCopyHolder* p)
    {
        return p;
    }

    internal static unsafe ListNodeStore._Node* GetNodeFromHead(ListHead* p)
    {
        return *(ListNodeStore._Node**)p;
    }

    internal static unsafe void DisposeMy(MapAllocator* p)
    {
    }

    internal static unsafe MapIterator* SetMtArgument(MapIterator* p, CStringRef* _Parg, _Container_base0* _Pvector)
    {
        *(long*)p = (long)_Parg;
        return p;
    }

    /// <summary>
    /// Adds 8 bytes, one pointer slot. An iterator at 0x3000 moves to 0x3008.
    /// </summary>
    internal static unsafe MapIterator* AdvanceMtPointer(MapIterator* p)
    {
        *(long*)p = *(long*)p + 8L;
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsMt(MapIterator* p, MapIterator* _Right)
    {
        return (byte)(*(long*)p == *(long*)_Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// Same ordering and null check as LessThanStrings, but without the unused argument pack.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LessThanStringChecked(CStringRef* str1, CStringRef* str2)
    {
        char* right = *(char**)str2;
        if (right == null)
        {
            ThrowHResult(unchecked((int)0x80004005));
        }
        return CompareWideStrings(*(char**)str1, right) < 0;
    }

    [SpecialName]
    internal static unsafe NativeCopyHolder* AssignMv(NativeCopyHolder* p, NativeCopyHolder* _Right)
    {
        return p;
    }

    /// <summary>
    /// Frees a single node; count is ignored, so this only fits memory from a single allocation.
    /// </summary>
    internal static unsafe void FreeNode(NodeAllocator* p, ListNodeStore._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeString(NativeAssignHolder* p, CStringRef* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void CopyMt(MapIterator* p, MapIterator* _Right)
    {
    }

    /// <summary>
    /// Returns the sign of CompareWideStrings: negative, zero or positive. A null psz raises
    /// 0x80004005 first.
    /// </summary>
    internal static unsafe int CompareToString(CStringRef* p, char* psz)
    {
        if (psz == null)
        {
            ThrowHResult(unchecked((int)0x80004005));
        }
        return CompareWideStrings(*(char**)p, psz);
    }

    internal static unsafe ListNodeStore* InitFromArgument(ListNodeStore* p, ArgPack* _Parg, NativeCopyHolder* _Al)
    {
        return p;
    }

    internal static unsafe ArgHolder* GetNcSelf(ArgHolder* p, ArgPack _Parg)
    {
        return p;
    }

    /// <summary>
    /// BuyNode allocates a node holding a copy of *_Val, and InsertNodeAt links it into the table
    /// at _Where and writes the new position to result.
    /// </summary>
    internal static unsafe ListIterator* InsertNode(SnapshotTable* p, ListIterator* result, ListHandle _Where, ValuePointer* _Val)
    {
        InsertNodeAt(p, result, _Where, BuyNode((ListValueStore*)p, _Val));
        return result;
    }

    internal static unsafe CStringRef* AsStringPointer(ValuePointer* _Val)
    {
        return (CStringRef*)_Val;
    }

    internal static unsafe CSnapshotData** GetSnapshotRef(CSnapshotData** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyRange(CStringRef* _First, CStringRef* _Last, NativeAssignHolder* _Al)
    {
        // Calls the overload that takes a _Nonscalar_ptr_iterator_tag, so the range is handled
        // element by element.
        CopyRange(_First, _Last, _Al, new _Nonscalar_ptr_iterator_tag());
    }

    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    internal static unsafe ValuePointer* GetValueRef(ValuePointer* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyValue(NativeCopyHolder* _Alval, ValuePointer* _Pdest)
    {
        DestructValuePointer(_Pdest);
    }

    internal static unsafe NodeAllocator* GetMzSelf(NodeAllocator* p, NativeCopyHolder* _Right)
    {
        return p;
    }

    internal static unsafe void DestroyNodeValue(NativeCopyHolder* p, ValuePointer* _Ptr)
    {
        DestructValuePointer(_Ptr);
    }

    /// <summary>
    /// Zeroing the node pointer makes the handle refer to no node.
    /// </summary>
    internal static unsafe ListHandle* ClearDzNode(ListHandle* p)
    {
        *(long*)p = 0L;
        return p;
    }

    internal static unsafe ListHandle* ResetDz(ListHandle* p)
    {
        ResetListHeadNode((ListHead*)p);
        return p;
    }

    /// <summary>
    /// Returns 2^60 − 1, the largest element count this table reports.
    /// </summary>
    internal static unsafe ulong GetMaxSizeDw(SnapshotTable* p)
    {
        return 1152921504606846975ul;
    }

    internal static unsafe ListIterator* ResetDx(ListIterator* p)
    {
        ResetListHeadNode((ListHead*)p);
        return p;
    }

    internal static unsafe ListHead* ClearEdNode(ListHead* p)
    {
        *(long*)p = 0L;
        return p;
    }

    /// <summary>
    /// Returns the same limit as GetMaxSizeDw, 2^60 − 1.
    /// </summary>
    internal static unsafe ulong GetMaxSizeMv(NativeCopyHolder* p)
    {
        return 1152921504606846975ul;
    }

    internal static unsafe ValuePointer* GetArgRef(ValuePointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag CreateIteratorTag(CStringRef* _First, CStringRef* _Last)
    {
        return new _Nonscalar_ptr_iterator_tag();
    }

    internal static unsafe sbyte* GetSbytePointer(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyAt(ValuePointer* _Ptr)
    {
        DestructValuePointer(_Ptr);
    }

    internal static unsafe ListIterator* GetDxRef(ListIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* GetBoolRef(bool* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The value is always destructed; bit 0 of flags then decides whether its memory is freed too,
    /// as in the other DestroyAndFree helpers.
    /// </summary>
    internal static unsafe void* DestroyAndFreeValue(ValuePointer* p, uint flags)
    {
        DestructValuePointer(p);
        if ((flags & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    /// <summary>
    /// ConstructValue builds the copy of _Src in the memory at _Pdest, which must not yet hold a
    /// live value.
    /// </summary>
    internal static unsafe void ConstructCopy(NativeCopyHolder* _Alval, ValuePointer* _Pdest, ValuePointer* _Src)
    {
        ConstructValue(_Alval, _Pdest, _Src);
    }

    internal static unsafe ListIterator* ReturnDxRef(ListIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* ReturnBoolRef(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CStringRef* ReturnStringRef(CStringRef* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CSnapshotData** ReturnSnapshotRef(CSnapshotData** _Arg)
    {
        return _Arg;
    }

    internal static unsafe CStringRef* ReturnStringRefAlt(CStringRef* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void RegisterThirdExitHandler()
    {
        _atexit_m((delegate*<void>)(&ThirdExitHandler));
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal handle with no target yet, and its value is stored in
    /// the first 8 bytes. SetGcHandleStream must run before GetStreamFromHandle returns anything
    /// but null.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe StreamHandle* AllocGcHandle(StreamHandle* a)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)a = (long)gcHandle.ToPointer();
        return a;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so the freed value cannot be read back from it by
    /// mistake.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(StreamHandle* a0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)a0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Free();
        *(long*)a0 = 0L;
    }

    /// <summary>
    /// Changing Target keeps the handle value the same, so native code that copied the slot stays
    /// valid; the Stream stays reachable until it is replaced or the handle is freed.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe StreamHandle* SetGcHandleStream(StreamHandle* a0, Stream t)
    {
        IntPtr gcHandle = new IntPtr(*(long*)a0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Target = (object)t;
        return a0;
    }

    /// <summary>
    /// Returns null while no Stream has been set; the cast throws if the target is an object other
    /// than a Stream.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Stream GetStreamFromHandle(StreamHandle* a0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)a0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        return (Stream)gcHandle0.Target;
    }

    /// <summary>
    /// Reads the same handle slot as GetStreamFromHandle and gives the same result.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Stream GetStreamFromHandleAlt(StreamHandle* a0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)a0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        return (Stream)gcHandle0.Target;
    }

    internal static unsafe void RegisterFourthExitHandler()
    {
        _atexit_m((delegate*<void>)(&FourthExitHandler));
    }

    internal static unsafe float* AsVector3Floats(IFXVector3* A_A)
    {
        return (float*)A_A;
    }

    internal static unsafe float* AsVector4Floats(IFXVector4* A_A)
    {
        return (float*)A_A;
    }

    /// <summary>
    /// Reads the importer's first 8 bytes as the open-options handle, so that slot must have been
    /// allocated and set with AllocOpenOptionsHandle and SetOpenOptions.
    /// </summary>
    internal static unsafe TranslatorOpenOptions GetImporterOpenOptions(CU3DImporter* a)
    {
        return GetOpenOptions((OpenOptionsHandle*)a);
    }

    internal static unsafe int GetImporterZero(CU3DImporter* a0)
    {
        return 0;
    }

    /// <summary>
    /// Returns 0 without touching the context or the light.
    /// </summary>
    internal static unsafe int VisitLight(CU3DImporter* a0, CU3DImporterContext* context, IFXLight* pLight)
    {
        return 0;
    }

    internal static unsafe int VisitView(CU3DImporter* a0, CU3DImporterContext* context, IFXView* pView)
    {
        return 0;
    }

    internal static unsafe int VisitNode(CU3DImporter* a0, CU3DImporterContext* context, IFXNode* pNode)
    {
        return 0;
    }

    /// <summary>
    /// Builds edge vectors from (p1, p2) and (p2, p3) and writes their cross product, unnormalized,
    /// to *normal. Its length is twice the triangle's area. For p1 = (0,0,0), p2 = (1,0,0), p3 =
    /// (1,1,0) the result is (0,0,1). The result is always true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeTriangleNormal(CU3DImporter* p0000, Point3f p1, Point3f p2, Point3f p3, Vector3f* normal)
    {
        Vector3f edge1 = new Vector3f(p1, p2);
        Vector3f edge2 = new Vector3f(p2, p3);
        Vector3f cross = edge1.crossProduct(edge2);
        *normal = cross;
        return true;
    }

    /// <summary>
    /// Reads the first 4 bytes as a signed int and converts it to uint. A stored -1 becomes
    /// 4294967295.
    /// </summary>
    internal static unsafe uint GetUintValue(UintHolder* p00)
    {
        return (uint)*(int*)p00;
    }

    internal static unsafe ushort GetUshortValue(UshortHolder* p0000)
    {
        return *(ushort*)p0000;
    }

    /// <summary>
    /// Same handle life cycle as the Stream helpers: Alloc creates an empty handle, SetOpenOptions
    /// fills it, GetOpenOptions reads it, and FreeOpenOptionsHandle ends it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe OpenOptionsHandle* AllocOpenOptionsHandle(OpenOptionsHandle* p)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)p = (long)gcHandle.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeOpenOptionsHandle(OpenOptionsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Free();
        *(long*)p0 = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe OpenOptionsHandle* SetOpenOptions(OpenOptionsHandle* p0, TranslatorOpenOptions t)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Target = (object)t;
        return p0;
    }

    /// <summary>
    /// Returns null until SetOpenOptions has stored an object.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TranslatorOpenOptions GetOpenOptions(OpenOptionsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorOpenOptions t = (TranslatorOpenOptions)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// Creates the empty results handle that SetOpenResults later fills.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe OpenResultsHandle* AllocOpenResultsHandle(OpenResultsHandle* p)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)p = (long)gcHandle.ToPointer();
        return p;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeOpenResultsHandle(OpenResultsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Free();
        *(long*)p0 = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe OpenResultsHandle* SetOpenResults(OpenResultsHandle* p0, TranslatorOpenResults t)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Target = (object)t;
        return p0;
    }

    [SecuritySafeCritical]
    internal static unsafe TranslatorOpenResults GetOpenResults(OpenResultsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorOpenResults t = (TranslatorOpenResults)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// Reads the same handle as GetOpenResults and returns the same object, not a copy.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TranslatorOpenResults GetOpenResultsCopy(OpenResultsHandle* pText)
    {
        IntPtr gcHandle = new IntPtr(*(long*)pText);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorOpenResults t = (TranslatorOpenResults)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// Import options follow the same Alloc, Set, Get, Free order; the handle has no target until
    /// SetImportOptions runs.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ImportOptionsHandle* AllocImportOptionsHandle(ImportOptionsHandle* p)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)p = (long)gcHandle.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeImportOptionsHandle(ImportOptionsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Free();
        *(long*)p0 = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ImportOptionsHandle* SetImportOptions(ImportOptionsHandle* p0, TranslatorImportOptions t)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Target = (object)t;
        return p0;
    }

    [SecuritySafeCritical]
    internal static unsafe TranslatorImportOptions GetImportOptions(ImportOptionsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorImportOptions t = (TranslatorImportOptions)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// Import results use their own handle slot, with the same life cycle as the options handles.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ImportResultsHandle* AllocImportResultsHandle(ImportResultsHandle* p)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)p = (long)gcHandle.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeImportResultsHandle(ImportResultsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Free();
        *(long*)p0 = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ImportResultsHandle* SetImportResults(ImportResultsHandle* p0, TranslatorImportResults t)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        gcHandle0.Target = (object)t;
        return p0;
    }

    [SecuritySafeCritical]
    internal static unsafe TranslatorImportResults GetImportResults(ImportResultsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorImportResults t = (TranslatorImportResults)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// Reads the same handle as GetImportResults and returns the same object reference.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TranslatorImportResults GetImportResultsCopy(ImportResultsHandle* p0)
    {
        IntPtr gcHandle = new IntPtr(*(long*)p0);
        GCHandle gcHandle0 = (GCHandle)gcHandle;
        TranslatorImportResults t = (TranslatorImportResults)gcHandle0.Target;
        return t;
    }

    /// <summary>
    /// The first 8 bytes hold the element array's base address, and each element is 4 bytes. _Pos 3
    /// on a base of 0x4000 gives 0x400C. The caller must keep _Pos below the element count.
    /// </summary>
    internal static unsafe uint* GetElementAt(UintVector* p0, ulong _Pos)
    {
        return (uint*)((long)(_Pos * 4ul) + *(long*)p0);
    }

    internal static unsafe void ReserveNodes(UintVector* p, uint* _First, uint* _Last)
    {
    }

    internal static unsafe void ReleaseNodes(UintVectorRange* p)
    {
    }

    internal static unsafe NativePairHolder* GetBufferStart(NativePairHolder* p)
    {
        return p;
    }

    [SpecialName]
    internal static unsafe NativePairHolder* AssignBuffer(NativePairHolder* p, NativePairHolder* _Right)
    {
        return p;
    }

    /// <summary>
    /// Returns 2^62 − 1 (ulong.MaxValue / 4), so a count times the 4-byte element size still fits
    /// in 64 bits.
    /// </summary>
    internal static unsafe ulong GetMaxBufferSize(UintVector* p)
    {
        return 4611686018427387903ul;
    }

    internal static unsafe void ReserveRange(UintVector* p, uint* _First, uint* _Last)
    {
    }

    /// <summary>
    /// Frees the whole buffer at once; count is not used.
    /// </summary>
    internal static unsafe void FreeBuffer(NativePairHolder* p, uint* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe ulong GetMaxBufferSizeAlt(NativePairHolder* p)
    {
        return 4611686018427387903ul;
    }

    /// <summary>
    /// Stores the value of rpPtr (the address of the caller's pointer variable) in the slot, then
    /// writes zero through rpPtr, which clears that variable.
    /// </summary>
    internal static unsafe CoreServicesPtr* AttachCoreServices(CoreServicesPtr* p, IFXCoreServices** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same store-then-clear order as AttachCoreServices.
    /// </summary>
    internal static unsafe SceneGraphPtr* AttachSceneGraph(SceneGraphPtr* p, IFXSceneGraph** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe SchedulerPtr* AttachScheduler(SchedulerPtr* p, IFXScheduler** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe PalettePtr* AttachPalette(PalettePtr* p, IFXPalette** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same store-then-clear order; afterwards the caller's variable reads zero.
    /// </summary>
    internal static unsafe C4InputStreamPtr* AttachC4InputStream(C4InputStreamPtr* p, IFXC4InputStream** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe LoadManagerPtr* AttachLoadManager(LoadManagerPtr* p, IFXLoadManager** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ViewPtr* AttachView(ViewPtr* p, IFXView** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe NodePtr* AttachNode(NodePtr* p, IFXNode** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ModifierChainPtr* AttachModifierChain(ModifierChainPtr* p, IFXModifierChain** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ModifierDataPacketPtr* AttachModifierDataPacket(ModifierDataPacketPtr* p, IFXModifierDataPacket** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same store-then-clear order, applied to the data-element iterator slot.
    /// </summary>
    internal static unsafe ModifierDataElementIteratorPtr* AttachModifierDataIterator(ModifierDataElementIteratorPtr* p, IFXModifierDataElementIterator** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe BoundSphereDataElementPtr* AttachBoundSphereElement(BoundSphereDataElementPtr* p, IFXBoundSphereDataElement** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same pattern for the generic unknown-interface slot.
    /// </summary>
    internal static unsafe UnknownPtr* AttachUnknown(UnknownPtr* p, IFXUnknown** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe RenderablePtr* AttachRenderable(RenderablePtr* p, IFXRenderable** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe MeshGroupPtr* AttachMeshGroup(MeshGroupPtr* p, IFXMeshGroup** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same store-then-clear order for the mesh slot.
    /// </summary>
    internal static unsafe MeshPtr* AttachMesh(MeshPtr* p, IFXMesh** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ShaderListPtr* AttachShaderList(ShaderListPtr* p, IFXShaderList** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ShaderPtr* AttachShader(ShaderPtr* p, IFXShader** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe ShaderLitTexturePtr* AttachShaderLitTexture(ShaderLitTexturePtr* p, IFXShaderLitTexture** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    internal static unsafe InterleavedDataPtr* AttachInterleavedData(InterleavedDataPtr* p, IFXInterleavedData** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }

    /// <summary>
    /// Same store-then-clear order as the other Attach helpers; it ends the set.
    /// </summary>
    internal static unsafe MaterialResourcePtr* AttachMaterialResource(MaterialResourcePtr* p, IFXMaterialResource** rpPtr)
    {
        *(long*)p = (long)rpPtr;
        *(long*)rpPtr = 0L;
        return p;
    }
}
