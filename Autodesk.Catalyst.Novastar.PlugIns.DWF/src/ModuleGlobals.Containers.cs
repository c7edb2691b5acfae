/*
 * Thin unsafe helpers that let managed code drive native container, string, parser and importer
 * objects through raw pointers to their memory layouts. Most methods read or write the first
 * 8-byte field of a struct, which holds an element, node or string pointer. Iterator arithmetic
 * uses element sizes of 8 bytes for pointer elements and 4 bytes for ints, and map nodes expose
 * their payload 24 bytes past the node address. Several groups repeat one pattern: a null-guarded
 * pointer-slot construct with sentry-guarded cleanup, an allocator-equality pair that returns
 * fixed answers, and a teardown that calls a native routine and frees memory only when flag bit 0
 * is set. The tail of the class reads the shared __native_dllmain_reason and
 * __native_vcclrit_reason fields to report module load state, and raises the module-load
 * exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Security.Permissions;
using Microsoft.VisualC;
using Microsoft.VisualC.StlClr;
using Microsoft.VisualC.StlClr.Generic;
using DWFToolkit;
using DWFCore;
using NativeLayouts;

internal partial class ModuleGlobals
{
    /// <summary>
    /// The body is empty, so the range and allocator are left exactly as they were.
    /// </summary>
    internal static unsafe void ReleasePointerRange(NativeBlockThirtyFive** _First, NativeBlockThirtyFive** _Last, bjx* _Al, _Scalar_ptr_iterator_tag tag)
    {
    }
    /// <summary>
    /// Builds a default non-scalar tag and passes it to rdy with 0 as the fifth argument, then
    /// casts rdy's result back to StdIdRange*. The tag carries no data; its type only picks which
    /// rdy overload runs.
    /// </summary>
    internal static unsafe StdIdRange* CopyPointers(StdIdRange* _First, StdIdRange* _Last, StdIdRange* _Dest, bjm* _Al)
    {
        _Nonscalar_ptr_iterator_tag tag;
        tag = default(_Nonscalar_ptr_iterator_tag);
        return (StdIdRange*) rdy(_First, _Last, _Dest, _Al, 0L, tag);
    }
    /// <summary>
    /// Ignores both pointers, so any two arguments give the same default tag.
    /// </summary>
    internal static unsafe _Nonscalar_ptr_iterator_tag CreateNonscalarTag(StdIdRange* first, StdIdRange* last)
    {
        _Nonscalar_ptr_iterator_tag tag = default(_Nonscalar_ptr_iterator_tag);
        return tag;
    }
    /// <summary>
    /// Copies the pointer stored at _Val into the slot at _Ptr. A null destination is a no-op. The
    /// finally block deletes the slot only if the sentry was never set, which happens only when the
    /// dereference or store faults before the flag is written.
    /// </summary>
    internal static unsafe void ConstructPointerSafely(AnimationDataNode** _Ptr, AnimationDataNode** _Val)
    {
        AnimationDataNode** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Ptr;
        original = _Ptr;
        _Sentry = false;
        try
        {
            // The sentry is set before returning so that the finally block does not try to delete
            // a null slot.
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            // On the normal path and the null path, _Sentry is true here, so delete runs only
            // after an exception.
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    /// <summary>
    /// The body is empty; nothing is released.
    /// </summary>
    internal static unsafe void DestroyPointer(NativeBlockThirtyFive** _Ptr)
    {
    }
    /// <summary>
    /// Always false. Together with AreIteratorsEqual, which is always true, every pair of bjm
    /// values compares equal whatever the pointers are.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsUnequal(bjm* _Left, bjm* _Right)
    {
        return false;
    }
    /// <summary>
    /// Identity: returns the same address it was given.
    /// </summary>
    internal static unsafe StdIdRange* GetPointer(StdIdRange* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Treats Block8_85 as a single pointer slot. This writes _Right into its first 8 bytes, and
    /// ReadPointerValue reads that same slot back.
    /// </summary>
    internal static unsafe Block8_85* AssignPointerValue(Block8_85* self, StdIdRange* _Right)
    {
        *(StdIdRange**)self = _Right;
        return self;
    }
    internal static unsafe StdIdRange* ReadPointerValue(Block8_85* self)
    {
        return *(StdIdRange**)self;
    }
    /// <summary>
    /// Neither argument is read; the result is always the default tag.
    /// </summary>
    internal static unsafe _Nonscalar_ptr_iterator_tag CreateIteratorTag(Block8_27* self, AnimationDataNode*** node)
    {
        _Nonscalar_ptr_iterator_tag tag = default(_Nonscalar_ptr_iterator_tag);
        return tag;
    }
    /// <summary>
    /// Returns null whatever is passed in.
    /// </summary>
    internal static unsafe AnimationDataNode** NullNodePointer(AnimationDataNode** ignored)
    {
        return null;
    }
    internal static unsafe StdIdRange* NullPointer(StdIdRange* ignored)
    {
        return null;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(bjm* left, bjm* right)
    {
        return true;
    }
    /// <summary>
    /// The body is empty; the node storage passed in stays allocated.
    /// </summary>
    internal static unsafe void DestroyNodeAllocation(bjk* _Alval, AnimationDataNode** _Pdest)
    {
    }
    internal static unsafe StdIdRange* ReturnPointer(StdIdRange* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// The body is empty, so no memory is returned to _Alval.
    /// </summary>
    internal static unsafe void FreeNodeStorage(bjk* _Alval, AnimationDataNode** _Ptr)
    {
    }
    internal static unsafe void DestroyNodePointer(AnimationDataNode** _Ptr)
    {
    }
    /// <summary>
    /// Runs memcpy_s and maps its return code to a number of mbn calls. The copy is bounded by
    /// _S1max, the destination capacity in bytes.
    /// </summary>
    internal static unsafe void CopyMemorySecure(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        switch (memcpy_s(_S1, _S1max, _S2, _N))
        {
            // A zero return is memcpy_s success; 80 is handled the same way, with no mbn call.
            case 0:
            case 80:
            {
                break;
            }
            // This code leads to a single mbn call.
            case 12:
            {
                mbn(-2147024882);
                break;
            }
            // Both codes make two mbn calls, in the order shown.
            case 22:
            case 34:
            {
                mbn(-2147024809);
                mbn(-2147024882);
                break;
            }
            // Any other code makes three mbn calls. The last two values match those used by the
            // cases above.
            default:
            {
                mbn(-2147467259);
                mbn(-2147024809);
                mbn(-2147024882);
                break;
            }
        }
    }
    /// <summary>
    /// wcsstr returns a pointer into pszBlock at the first occurrence of pszMatch, or null when
    /// there is none. Both strings must be null-terminated wide strings.
    /// </summary>
    internal static unsafe char* FindWideSubstring(char* pszBlock, char* pszMatch)
    {
        return wcsstr(pszBlock, pszMatch);
    }
    internal static unsafe AllocatorBase* ReturnRange(AllocatorBase* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Fixed answers: AreRangesEqual always reports equal and AreRangesUnequal never does, whatever
    /// the pointers are.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreRangesEqual(AllocatorBase* left, AllocatorBase* right)
    {
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreRangesUnequal(AllocatorBase* _Left, AllocatorBase* _Right)
    {
        return false;
    }
    /// <summary>
    /// The left pointer is ignored; the result is always _Right.
    /// </summary>
    internal static unsafe AllocatorBase* SelectRange(StdIdRange* left, AllocatorBase* _Right)
    {
        return _Right;
    }
    internal static unsafe StdIdRange* ReturnPointerArg(StdIdRange* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Zeroes the first 8 bytes, so the iterator then holds a null element pointer.
    /// </summary>
    internal static unsafe Block8_59* ResetIterator(Block8_59* self)
    {
        *(long*)self = 0;
        return self;
    }
    /// <summary>
    /// Finds the distance between two iterators by subtracting their raw addresses and dividing by
    /// the pointer size. For example, addresses 0x1040 and 0x1000 differ by 64 bytes, which is 8
    /// elements on a 64-bit process.
    /// </summary>
    internal static unsafe long IteratorDistance(Block8_59* self, Block8_27* _Right)
    {
        return (*(long*)self - *(long*)_Right) / (long) sizeof(AnimationDataNode**);
    }
    /// <summary>
    /// Same zeroing as ResetIterator, for the const iterator layout.
    /// </summary>
    internal static unsafe Block8_27* ResetConstIterator(Block8_27* self)
    {
        *(long*)self = 0;
        return self;
    }
    internal static unsafe long ConstIteratorDistance(Block8_27* self, Block8_27* _Right)
    {
        return (*(long*)self - *(long*)_Right) / (long) sizeof(AnimationDataNode**);
    }
    /// <summary>
    /// Moves the stored address by _Off whole pointer elements. With 8-byte pointers, _Off = 3 adds
    /// 24 bytes, and a negative _Off moves backward.
    /// </summary>
    internal static unsafe Block8_59* AdvanceIterator(Block8_59* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * sizeof(AnimationDataNode**);
        return self;
    }
    /// <summary>
    /// Moves backward by _Off elements of 8 bytes each. _Off = 2 lowers the stored address by 16,
    /// and a negative _Off moves forward.
    /// </summary>
    internal static unsafe Block8_59* RetreatIterator(Block8_59* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * -8;
        return self;
    }
    internal static unsafe Block8_27* AdvanceConstIterator(Block8_27* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * sizeof(AnimationDataNode**);
        return self;
    }
    /// <summary>
    /// AssignIteratorFromNode and SetIteratorNode both store the node address in the iterator's
    /// first field, and GetIteratorNode reads it back.
    /// </summary>
    internal static unsafe Block8_59* AssignIteratorFromNode(Block8_59* _Iter, AnimationDataNode** _Right)
    {
        *(AnimationDataNode***)_Iter = _Right;
        return _Iter;
    }
    internal static unsafe Block8_59* SetIteratorNode(Block8_59* self, AnimationDataNode** _Right)
    {
        *(AnimationDataNode***)self = _Right;
        return self;
    }
    internal static unsafe AnimationDataNode** GetIteratorNode(Block8_59* self)
    {
        return *(AnimationDataNode***)self;
    }
    /// <summary>
    /// Stores the content pointer into the parser's first field before calling rha, so rha runs
    /// with the new content already in place.
    /// </summary>
    internal static unsafe void SetParserContent(DWFAnimationXMLParser* self, DWFContent* pContent)
    {
        *(DWFContent**)self = pContent;
        rha(self);
    }
    /// <summary>
    /// Forwards to rgu with true as the third argument.
    /// </summary>
    internal static unsafe void ParseAnimationNode(DWFAnimationXMLParser* self, AnimationDataNode* animation)
    {
        rgu(self, animation, true);
    }
    /// <summary>
    /// A null XmlNode returns 0 without calling rgz. Otherwise the result is whatever rgz returns
    /// for that node.
    /// </summary>
    internal static unsafe int ParseAnimationXml(DWFAnimationXMLParser* self, System.Xml.XmlNode animationNode, AnimationDataNode* sequence)
    {
        if (null == animationNode)
        {
            return 0;
        }
        return rgz(self, animationNode);
    }
    /// <summary>
    /// Reads the array base from the container's first field and adds _Pos elements. Pointer
    /// arithmetic scales by 8, so _Pos = 3 lands 24 bytes past the base. There is no bounds check.
    /// </summary>
    internal static unsafe CInstanceInfo** GetInfoAt(NativeBlockOne* self, ulong _Pos)
    {
        return *(CInstanceInfo***)self + _Pos;
    }
    /// <summary>
    /// Same indexing as GetInfoAt over an int array: _Pos = 5 is 20 bytes past the base. The caller
    /// must keep _Pos below the element count.
    /// </summary>
    internal static unsafe int* GetIntAt(NativeBlockThirtyFour* self, ulong _Pos)
    {
        return *(int**)self + _Pos;
    }
    /// <summary>
    /// Divides the byte difference by sizeof(int). For example, 0x2010 minus 0x2000 is 16 bytes,
    /// which gives a distance of 4.
    /// </summary>
    internal static unsafe long IntIteratorDistance(Block8_84* self, Block8_55* _Right)
    {
        return (*(long*)self - *(long*)_Right) / (long) sizeof(int);
    }
    internal static unsafe long IntConstIteratorDistance(Block8_55* self, Block8_55* _Right)
    {
        return (*(long*)self - *(long*)_Right) / (long) sizeof(int);
    }
    /// <summary>
    /// Returns the raw int pointer held in the iterator's first field.
    /// </summary>
    internal static unsafe int* GetIntPointer(Block8_84* self)
    {
        return *(int**)self;
    }
    /// <summary>
    /// Passes both bounds unchanged to rht.
    /// </summary>
    internal static unsafe void SortRange(int* _First, int* _Last)
    {
        rht(_First, _Last);
    }
    /// <summary>
    /// Calls rhu with 0 as the third argument.
    /// </summary>
    internal static unsafe void IntrosortRange(int* _First, int* _Last)
    {
        rhu(_First, _Last, 0L);
    }
    /// <summary>
    /// Swaps through a temporary. Passing the same address twice leaves the value unchanged.
    /// </summary>
    internal static unsafe void SwapInts(int* _Left, int* _Right)
    {
        int _Val;

        _Val = *_Left;
        *_Left = *_Right;
        *_Right = _Val;
    }
    internal static unsafe int* ReturnIntPointer(int* _Src)
    {
        return _Src;
    }
    /// <summary>
    /// Always null; the argument is not read.
    /// </summary>
    internal static unsafe long* NullLongPointer(int* ignored)
    {
        return null;
    }
    /// <summary>
    /// Reorders the three values with at most three swaps so that *_First &lt;= *_Mid &lt;= *_Last.
    /// For example, 5,1,3 becomes 1,5,3 after the first step, then 1,3,5 after the second, and the
    /// third step makes no change.
    /// </summary>
    internal static unsafe void MedianOfThree(int* _First, int* _Mid, int* _Last)
    {
        int midValue;
        int _Val;
        int _Val0;
        int _Val1;
        int lastValue;

        // First step: put the smaller of first and mid into first.
        midValue = *_Mid;
        _Val1 = *_First;
        if (midValue < _Val1)
        {
            _Val = midValue;
            *_Mid = _Val1;
            *_First = _Val;
        }
        // Second step: move the largest value to last. This can leave mid smaller than first
        // again.
        lastValue = *_Last;
        _Val0 = *_Mid;
        if (lastValue < _Val0)
        {
            _Val = lastValue;
            *_Last = _Val0;
            *_Mid = _Val;
        }
        // Third step: re-compare mid with first to repair any order broken by the second swap.
        _Val = *_Mid;
        _Val0 = *_First;
        if (_Val < _Val0)
        {
            _Val1 = _Val;
            *_Mid = _Val0;
            *_First = _Val1;
        }
    }
    internal static unsafe int** ReturnIntPointerPointer(int** _Arg)
    {
        return _Arg;
    }
    internal static unsafe int* ReturnIntPointerArg(int* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same temporary swap as SwapInts.
    /// </summary>
    internal static unsafe void SwapIntValues(int* _Left, int* _Right)
    {
        int _Val;

        _Val = *_Left;
        *_Left = *_Right;
        *_Right = _Val;
    }
    /// <summary>
    /// Reads the first 4 bytes of the node as an int.
    /// </summary>
    internal static unsafe int ReadNodeInt(AnimationDataNode* self)
    {
        return *(int*)self;
    }
    /// <summary>
    /// Only stores the context pointer into the writer's first field; nothing else is initialized
    /// here.
    /// </summary>
    internal static unsafe void SetWriterContext(DWFAnimationXMLWriter* self, CHoopsExporterContext* pContext)
    {
        *(CHoopsExporterContext**)self = pContext;
    }
    /// <summary>
    /// Always returns the first sink; the second argument is ignored.
    /// </summary>
    internal static unsafe DWFPublishedContentElement.NotificationSink* SelectNotificationSink(DWFPublishedContentElement.NotificationSink* _F2, DWFPublishedContentElement.NotificationSink* ignored)
    {
        return _F2;
    }
    /// <summary>
    /// Assigns by calling riv on the base-type view of both maps, then returns self so assignments
    /// can be chained.
    /// </summary>
    internal static unsafe PrimaryMap* AssignStateFrom(PrimaryMap* self, PrimaryMap* _Right)
    {
        riv((PrimaryMapBase*)self, (PrimaryMapBase*)_Right);
        return self;
    }
    /// <summary>
    /// Same pattern as AssignStateFrom, using riw on the secondary base layout.
    /// </summary>
    internal static unsafe SecondaryMap* AssignLocaleStateFrom(SecondaryMap* self, SecondaryMap* _Right)
    {
        riw((SecondaryMapBase*)self, (SecondaryMapBase*)_Right);
        return self;
    }
    internal static unsafe PrimaryEntryAllocator* ReturnPrimaryEntryAllocator(PrimaryEntryAllocator* self)
    {
        return self;
    }
    internal static unsafe SecondaryEntryAllocator* ReturnSecondaryEntryAllocator(SecondaryEntryAllocator* self)
    {
        return self;
    }
    /// <summary>
    /// Runs nta on the object first. Its memory is freed only when bit 0 of _Flags is set, so flags
    /// 0 tears the object down but keeps the storage. The original pointer is returned in both
    /// cases.
    /// </summary>
    internal static unsafe void* DeleteExporterContext(CHoopsExporterContext* self, uint _Flags)
    {
        nta(self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// The body is empty; no resource pointer in the range is released.
    /// </summary>
    internal static unsafe void DestroyResourceRange(NativeBlockTwentyFour* allocator, DWFPublishableResource** first, DWFPublishableResource** last)
    {
    }
    /// <summary>
    /// The limit 2305843009213693951 equals ulong.MaxValue / 8, which is the largest count of
    /// 8-byte pointers whose total byte size still fits in a ulong.
    /// </summary>
    internal static unsafe ulong MaxResourceCount(NativeBlockTwentyFour* allocator)
    {
        return 2305843009213693951;
    }
    /// <summary>
    /// Same null-guarded copy as ConstructPointerSafely. The cleanup call passes _Pdest itself as
    /// the second argument; it holds the same value as original because it is never reassigned.
    /// </summary>
    internal static unsafe void ConstructResourcePointer(NativeHandleA* _Alval, DWFPublishableResource** _Pdest, DWFPublishableResource** _Src)
    {
        DWFPublishableResource** original;
        bool _Sentry;

        original = _Pdest;
        _Sentry = false;
        try
        {
            if (_Pdest == null)
            {
                _Sentry = true;
                return;
            }
            *_Pdest = *_Src;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Pdest);
            }
        }
    }
    /// <summary>
    /// Same null-guarded copy, keeping a void* copy of the destination for the cleanup call.
    /// </summary>
    internal static unsafe void ConstructResourceSlot(NativeHandleA* _Alval, DWFPublishableResource** _Pdest, DWFPublishableResource** _Src)
    {
        DWFPublishableResource** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Pdest;
        original = _Pdest;
        _Sentry = false;
        try
        {
            if (_Pdest == null)
            {
                _Sentry = true;
                return;
            }
            *_Pdest = *_Src;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    internal static unsafe DWFPublishableResource** NullResourcePointer(DWFPublishableResource** ignored)
    {
        return null;
    }
    internal static unsafe DWFPublishableResource** ReturnResourcePointer(DWFPublishableResource** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Assigns the pointer at _Val into _Ptr with the same null guard and sentry-driven cleanup as
    /// the construct helpers.
    /// </summary>
    internal static unsafe void AssignResourcePointer(DWFPublishableResource** _Ptr, DWFPublishableResource** _Val)
    {
        DWFPublishableResource** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Ptr;
        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    /// <summary>
    /// The allocator argument is not read; the behavior matches ConstructResourceSlot.
    /// </summary>
    internal static unsafe void ConstructResourceSlotTracked(NativeHandleA* allocator, DWFPublishableResource** _Ptr, DWFPublishableResource** _Val)
    {
        DWFPublishableResource** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Ptr;
        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    internal static unsafe DWFPublishableResource** GetResourcePointer(DWFPublishableResource** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Matches ConstructResourcePointer, with the allocator not read.
    /// </summary>
    internal static unsafe void ConstructResourceAt(NativeHandleA* allocator, DWFPublishableResource** _Ptr, DWFPublishableResource** _Val)
    {
        DWFPublishableResource** original;
        bool _Sentry;

        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Ptr);
            }
        }
    }
    /// <summary>
    /// Same ulong.MaxValue / 8 ceiling as MaxResourceCount.
    /// </summary>
    internal static unsafe ulong MaxResourceAllocation(NativeHandleA* allocator)
    {
        return 2305843009213693951;
    }
    internal static unsafe DWFPublishableResource** ResourcePointerValue(DWFPublishableResource** _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Runs oun, then frees the importer only when _Flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DeleteImporter(CHoopsImporter* self, uint _Flags)
    {
        oun(self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Runs orj, then frees the context only when _Flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DeleteImporterContext(CHoopsImporterContext* self, uint _Flags)
    {
        orj(self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// The body is empty; the section pointers are not released.
    /// </summary>
    internal static unsafe void DestroySectionRange(StdRange* allocator, CDWFSectionInstance** first, CDWFSectionInstance** last)
    {
    }
    /// <summary>
    /// Returns the character pointer held in the first field. GetStringDataConst does the same for
    /// the const layout.
    /// </summary>
    internal static unsafe sbyte* GetStringData(azf* self)
    {
        return *(sbyte**)self;
    }
    internal static unsafe sbyte* GetStringDataConst(aze* self)
    {
        return *(sbyte**)self;
    }
    /// <summary>
    /// The same ulong.MaxValue / 8 element ceiling used for the resource pointers.
    /// </summary>
    internal static unsafe ulong MaxSectionCount(StdRange* allocator)
    {
        return 2305843009213693951;
    }
    /// <summary>
    /// Stores _Parg in the first field and returns self for chaining.
    /// </summary>
    internal static unsafe azf* SetStringData(azf* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
        *(sbyte**)self = _Parg;
        return self;
    }
    internal static unsafe aze* SetStringDataConst(aze* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
        *(sbyte**)self = _Parg;
        return self;
    }
    internal static unsafe ulong MaxSectionAllocation(StdAllocator* allocator)
    {
        return 2305843009213693951;
    }
    internal static unsafe CDWFSectionInstance** SectionPointerValue(CDWFSectionInstance** _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Null-guarded copy of a section pointer into _Pdest. Cleanup runs only if the store faults
    /// before the sentry is set.
    /// </summary>
    internal static unsafe void ConstructSectionPointer(StdAllocator* _Alval, CDWFSectionInstance** _Pdest, CDWFSectionInstance** _Src)
    {
        CDWFSectionInstance** original;
        bool _Sentry;

        original = _Pdest;
        _Sentry = false;
        try
        {
            if (_Pdest == null)
            {
                _Sentry = true;
                return;
            }
            *_Pdest = *_Src;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Pdest);
            }
        }
    }
    /// <summary>
    /// Same null-guarded copy as ConstructSectionPointer, with cleanup given a void* copy of the
    /// destination.
    /// </summary>
    internal static unsafe void ConstructSectionSlot(StdAllocator* _Alval, CDWFSectionInstance** _Pdest, CDWFSectionInstance** _Src)
    {
        CDWFSectionInstance** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Pdest;
        original = _Pdest;
        _Sentry = false;
        try
        {
            if (_Pdest == null)
            {
                _Sentry = true;
                return;
            }
            *_Pdest = *_Src;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    /// <summary>
    /// The allocator is not read; the behavior matches ConstructSectionSlot.
    /// </summary>
    internal static unsafe void ConstructSectionSlotTracked(StdAllocator* allocator, CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Ptr;
        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    internal static unsafe CDWFSectionInstance** ReturnSectionPointer(CDWFSectionInstance** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Null guard plus sentry-driven cleanup, as in ConstructSectionPointer.
    /// </summary>
    internal static unsafe void ConstructSectionAt(StdAllocator* allocator, CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original;
        bool _Sentry;

        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Ptr);
            }
        }
    }
    internal static unsafe CDWFSectionInstance** GetSectionPointer(CDWFSectionInstance** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Assigns a section pointer into _Ptr. Null _Ptr is a no-op.
    /// </summary>
    internal static unsafe void AssignSectionPointer(CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original;
        void* _Vptr;
        bool _Sentry;

        _Vptr = _Ptr;
        original = _Ptr;
        _Sentry = false;
        try
        {
            if (_Ptr == null)
            {
                _Sentry = true;
                return;
            }
            *_Ptr = *_Val;
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                delete(original, _Vptr);
            }
        }
    }
    internal static unsafe CDWFSectionInstance** NullSectionPointer(CDWFSectionInstance** ignored)
    {
        return null;
    }
    /// <summary>
    /// nLength is the capacity of pszBuffer in wide characters, and vswprintf_s uses it as the
    /// bound. The return value is passed through unchanged.
    /// </summary>
    internal static unsafe int FormatWideBuffer(char* pszBuffer, ulong nLength, char* pszFormat, sbyte* args)
    {
        return vswprintf_s(pszBuffer, nLength, pszFormat, args);
    }
    /// <summary>
    /// _vscwprintf reports how many wide characters the formatted text needs, not counting the
    /// terminator. That count plus one is a large enough nLength for FormatWideBuffer with the same
    /// format and arguments.
    /// </summary>
    internal static unsafe int CountWideFormat(char* pszFormat, sbyte* args)
    {
        return _vscwprintf(pszFormat, args);
    }
    internal static unsafe void ReleaseLocaleFacet(locale.facet* facet)
    {
        rxs(facet);
    }
    /// <summary>
    /// Always -1.
    /// </summary>
    internal static int NotFoundIndex()
    {
        return -1;
    }
    /// <summary>
    /// Compares the pointed-to values, not the addresses. Two distinct slots that both hold 7
    /// compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIntsEqual(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }
    /// <summary>
    /// The body is empty; the scene is untouched.
    /// </summary>
    internal static unsafe void ReleaseModelScene(CDWFModelScene* self)
    {
    }
    /// <summary>
    /// Tears down the scene through its DWFModelScene base by calling sky.
    /// </summary>
    internal static unsafe void DestroyModelScene(CDWFModelScene* self)
    {
        sky((DWFModelScene*)self);
    }
    /// <summary>
    /// Allocates a normal GCHandle on the Hashtable and stores the raw handle in the slot's first
    /// word. The table stays reachable until that handle is freed elsewhere, and each call creates
    /// a new handle.
    /// </summary>
    internal static unsafe ListHandleSlot* CreateHashtableHandle(ListHandleSlot* exception, System.Collections.Hashtable t)
    {
        IntPtr h;

        h = (IntPtr) GCHandle.Alloc((System.Object) t);
        *(void**)exception = h.ToPointer();
        return exception;
    }
    /// <summary>
    /// Destroys the callback through its DWFXMLCallback base by calling slc.
    /// </summary>
    internal static unsafe void DestroyXmlParserCallback(DWFXMLParserCallback* self)
    {
        slc((DWFXMLCallback*)self);
    }
    /// <summary>
    /// Both namespace handlers have empty bodies, so namespace start and end events are ignored.
    /// </summary>
    internal static unsafe void StartXmlNamespace(DWFXMLParserCallback* self, sbyte* zPrefix, sbyte* zURI)
    {
    }
    internal static unsafe void EndXmlNamespace(DWFXMLParserCallback* self, sbyte* zPrefix)
    {
    }
    internal static unsafe void ReleaseNodeMap(bkn* map)
    {
        rpa((bkp*)map);
    }
    internal static unsafe void ReleaseNodeMapAlt(bko* map)
    {
        rph((bkr*)map);
    }
    /// <summary>
    /// Calls nsn, then frees the texture data only when _Flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DeleteTextureData(TextureData* self, uint _Flags)
    {
        nsn(self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Returns roq's result directly for the given image resource.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryLoadTexture(CTextureService* self, DWFImageResource* pTexImage)
    {
        return roq(self, pTexImage);
    }
    /// <summary>
    /// The node address is read from the iterator's first field, and the payload starts 24 bytes
    /// past it.
    /// </summary>
    internal static unsafe bkt* GetPayloadAddress(bkq* self)
    {
        return (bkt*)(*(byte**)self + 24L);
    }
    /// <summary>
    /// Compares only the first 8 bytes of each iterator, which hold the node address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualIterator(bkl* self, bkl* _Right)
    {
        return (*(long*)self == *(long*)_Right ? 1 : 0) == 0;
    }
    /// <summary>
    /// Same 24-byte payload offset as GetPayloadAddress, cast to a different layout.
    /// </summary>
    internal static unsafe ReleasableBlockA* GetPayloadBdq(BufferRefC* self)
    {
        return (ReleasableBlockA*)(*(byte**)self + 24L);
    }
    internal static unsafe bkv* GetPayloadBks(bks* self)
    {
        return (bkv*)(*(byte**)self + 24L);
    }
    /// <summary>
    /// Equivalent to AreIteratorsEqualBkm negated: iterators differ exactly when their stored node
    /// addresses differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualMapIterator(bkm* self, bkm* _Right)
    {
        return (*(long*)self == *(long*)_Right ? 1 : 0) == 0;
    }
    /// <summary>
    /// Both node variants release their payload through ryr, viewed as a DWFString.
    /// </summary>
    internal static unsafe void ReleaseDwfStringNode(bkt* node)
    {
        ryr((DWFString*)node);
    }
    internal static unsafe void ReleaseDwfStringNodeAlt(bkw* node)
    {
        ryr((DWFString*)node);
    }
    /// <summary>
    /// Looks up or inserts the string key through rrg, then writes the returned node into result's
    /// first field. The caller-supplied result slot is also the return value.
    /// </summary>
    internal static unsafe bkq* InsertStringKey(bkp* self, bkq* result, DWFString* _Keyval)
    {
        *(blb._Node**)result = rrg(self, _Keyval);
        return result;
    }
    internal static unsafe bky* ReturnBkyAllocator(bky* self)
    {
        return self;
    }
    /// <summary>
    /// Integer-key counterpart of InsertStringKey, using rrq.
    /// </summary>
    internal static unsafe bks* InsertIntKey(bkr* self, bks* result, int* _Keyval)
    {
        *(blg._Node**)result = rrq(self, _Keyval);
        return result;
    }
    internal static unsafe bld* ReturnBldAllocator(bld* self)
    {
        return self;
    }
    /// <summary>
    /// Stores the node in the iterator's first field; the list pointer is not recorded.
    /// </summary>
    internal static unsafe bkq* AssignNodeIterator(bkq* self, blb._Node* _Pnode, Block32_14* _Plist)
    {
        *(blb._Node**)self = _Pnode;
        return self;
    }
    /// <summary>
    /// Returns the value stored 24 bytes past the iterator's node.
    /// </summary>
    internal static unsafe bkt* GetValueAddress(bkq* self)
    {
        return (bkt*)(*(byte**)self + 24L);
    }
    /// <summary>
    /// Passes the iterator to rsm through its bli view, then returns it.
    /// </summary>
    internal static unsafe bkq* ClearNodeIterator(bkq* self)
    {
        rsm((bli*)self);
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqualBkl(bkl* self, bkl* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    /// <summary>
    /// Returns the node pointer kept in the first field.
    /// </summary>
    internal static unsafe blb._Node* GetNodeHead(bli* self)
    {
        return *(blb._Node**)self;
    }
    internal static unsafe bks* AssignNodeIteratorBks(bks* self, blg._Node* _Pnode, Block32_16* _Plist)
    {
        *(blg._Node**)self = _Pnode;
        return self;
    }
    internal static unsafe bkv* GetValueAddressBks(bks* self)
    {
        return (bkv*)(*(byte**)self + 24L);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqualBkm(bkm* self, bkm* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }
    internal static unsafe blg._Node* GetNodeHeadBlj(blj* self)
    {
        return *(blg._Node**)self;
    }
    /// <summary>
    /// Reinterprets the node address as a pointer-to-node with no offset, so the result points at
    /// the node's first field.
    /// </summary>
    internal static unsafe blb._Node** CastNodeToPointer(blb._Node* _Pnode)
    {
        return (blb._Node**)_Pnode;
    }
    /// <summary>
    /// Returns self unchanged; nothing is copied from _Right.
    /// </summary>
    internal static unsafe bky* CopyAllocator(bky* self, bky* _Right)
    {
        return self;
    }
    /// <summary>
    /// Frees the single node with delete. The count argument is not used in the calculation.
    /// </summary>
    internal static unsafe void DeallocateNode(blk* allocator, blb._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }
    internal static unsafe blg._Node** CastNodeToPointerBlg(blg._Node* _Pnode)
    {
        return (blg._Node**)_Pnode;
    }
    internal static unsafe bld* CopyAllocatorBld(bld* self, bld* _Right)
    {
        return self;
    }
    internal static unsafe void DeallocateNodeBll(bll* allocator, blg._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Builds an iterator holding _Pnode in its first field.
    /// </summary>
    internal static unsafe bkl* ConstructIteratorFromNode(bkl* self, blb._Node* _Pnode, Block32_14* _Plist)
    {
        *(blb._Node**)self = _Pnode;
        return self;
    }
    internal static unsafe bkt* GetValueAddressBkl(bkl* self)
    {
        return (bkt*)(*(byte**)self + 24L);
    }
    internal static unsafe bkl* ClearNodeIteratorBkl(bkl* self)
    {
        rsm((bli*)self);
        return self;
    }
    internal static unsafe bkm* ConstructIteratorFromNodeBkm(bkm* self, blg._Node* _Pnode, Block32_16* _Plist)
    {
        *(blg._Node**)self = _Pnode;
        return self;
    }
    internal static unsafe bkv* GetValueAddressBkm(bkm* self)
    {
        return (bkv*)(*(byte**)self + 24L);
    }
    /// <summary>
    /// Returns self without writing any field; the comparer and allocator arguments are not stored.
    /// </summary>
    internal static unsafe blb* ConstructNodeAllocator(blb* self, NativeLayouts.StringComparer* _Parg, bky* _Al)
    {
        return self;
    }
    internal static unsafe blg* ConstructNodeAllocatorBlg(blg* self, IntRefAzt* _Parg, bld* _Al)
    {
        return self;
    }
    /// <summary>
    /// Stores the node pointer as the head field and returns self.
    /// </summary>
    internal static unsafe bli* InitializeNodeHead(bli* self, blb._Node* _Pnode, Block32_14* _Plist)
    {
        *(blb._Node**)self = _Pnode;
        return self;
    }
    internal static unsafe blj* InitializeNodeHeadBlj(blj* self, blg._Node* _Pnode, Block32_16* _Plist)
    {
        *(blg._Node**)self = _Pnode;
        return self;
    }
    internal static unsafe blm* ConstructAllocatorRef(blm* self, NativeLayouts.StringComparer _Parg)
    {
        return self;
    }
    internal static unsafe bln* ConstructAllocatorRefBln(bln* self, IntRefAzt _Parg)
    {
        return self;
    }
    /// <summary>
    /// Calls rsz on the blj view of the iterator.
    /// </summary>
    internal static unsafe bkm* ClearIteratorBkm(bkm* self)
    {
        rsz((blj*)self);
        return self;
    }
    /// <summary>
    /// Calls ruk on the container with _Val, then hands its result to rtn together with the
    /// container, the result slot and the position _Where. rtn fills result, which is then
    /// returned.
    /// </summary>
    internal static unsafe bkq* InsertAtIterator(bkp* self, bkq* result, bkl _Where, bkt* _Val)
    {
        rtn(self, result, _Where, ruk((Block32_14*)self, _Val));
        return result;
    }
    /// <summary>
    /// Integer-keyed counterpart: rum's result goes to rtp along with _Where and result.
    /// </summary>
    internal static unsafe bks* InsertAtIteratorBkr(bkr* self, bks* result, bkm _Where, bkv* _Val)
    {
        rtp(self, result, _Where, rum((Block32_16*)self, _Val));
        return result;
    }
    internal static unsafe bkt* ReturnBktPointer(bkt* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// The allocator is not read; the payload is released by ryr as a DWFString.
    /// </summary>
    internal static unsafe void ReleaseStringNodeBky(bky* _Alval, bkt* _Pdest)
    {
        ryr((DWFString*)_Pdest);
    }
    internal static unsafe DWFString* CastToDwfString(bkt* _Val)
    {
        return (DWFString*)_Val;
    }
    internal static unsafe bkv* ReturnBkvPointer(bkv* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Releases the value at _Pdest through rpx.
    /// </summary>
    internal static unsafe void ReleaseValueBld(bld* _Alval, bkv* _Pdest)
    {
        rpx(_Pdest);
    }
    internal static unsafe int* CastToInt(bkv* _Val)
    {
        return (int*)_Val;
    }
    internal static unsafe TextureData** ReturnTextureDataPointer(TextureData** _Arg)
    {
        return _Arg;
    }
    internal static unsafe blk* ReturnFirstBlk(blk* self, bky* allocator)
    {
        return self;
    }
    internal static unsafe bll* ReturnFirstBll(bll* self, bld* allocator)
    {
        return self;
    }
    internal static unsafe void ReleaseStringKey(bky* allocator, bkt* _Ptr)
    {
        ryr((DWFString*)_Ptr);
    }
    internal static unsafe void ReleaseValue(bld* allocator, bkv* _Ptr)
    {
        rpx(_Ptr);
    }
    /// <summary>
    /// Zeroes the stored node pointer so the iterator holds null.
    /// </summary>
    internal static unsafe bkl* ZeroIteratorBkl(bkl* self)
    {
        *(long*)self = 0;
        return self;
    }
    /// <summary>
    /// Calls rua on the bli view of the iterator and returns the same pointer.
    /// </summary>
    internal static unsafe bkl* ClearBklIterator(bkl* self)
    {
        rua((bli*)self);
        return self;
    }
    internal static unsafe bkm* ZeroIteratorBkm(bkm* self)
    {
        *(long*)self = 0;
        return self;
    }
    /// <summary>
    /// Calls ruc on the blj view of the iterator.
    /// </summary>
    internal static unsafe bkm* ClearBkmIterator(bkm* self)
    {
        ruc((blj*)self);
        return self;
    }
    /// <summary>
    /// 256204778801521550 times 72 is 18446744073709551600, so this limit is ulong.MaxValue / 72
    /// rounded down. MaxSizeBky returns the same value.
    /// </summary>
    internal static unsafe ulong MaxSizeBkp(bkp* container)
    {
        return 256204778801521550;
    }
    /// <summary>
    /// 1152921504606846975 equals ulong.MaxValue / 16. MaxSizeBld returns the same limit.
    /// </summary>
    internal static unsafe ulong MaxSizeBkr(bkr* container)
    {
        return 1152921504606846975;
    }
    internal static unsafe bkq* ClearBkqIterator(bkq* self)
    {
        rua((bli*)self);
        return self;
    }
    internal static unsafe bli* ZeroNodeHead(bli* self)
    {
        *(long*)self = 0;
        return self;
    }
    internal static unsafe bks* ClearBksIterator(bks* self)
    {
        ruc((blj*)self);
        return self;
    }
    internal static unsafe blj* ZeroNodeHeadBlj(blj* self)
    {
        *(long*)self = 0;
        return self;
    }
    internal static unsafe ulong MaxSizeBky(bky* allocator)
    {
        return 256204778801521550;
    }
    internal static unsafe ulong MaxSizeBld(bld* allocator)
    {
        return 1152921504606846975;
    }
    internal static unsafe bkt* ReturnBktArg(bkt* _Arg)
    {
        return _Arg;
    }
    internal static unsafe bkv* ReturnBkvArg(bkv* _Arg)
    {
        return _Arg;
    }
    internal static unsafe void ReleaseDwfString(bkt* _Ptr)
    {
        ryr((DWFString*)_Ptr);
    }
    internal static unsafe void ReleaseValueObject(bkv* _Ptr)
    {
        rpx(_Ptr);
    }
    internal static unsafe bkq* ReturnBkqArg(bkq* _Arg)
    {
        return _Arg;
    }
    internal static unsafe bks* ReturnBksArg(bks* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Calls ryr on the string, then frees the memory only when _Flags bit 0 is set. The pointer is
    /// returned either way.
    /// </summary>
    internal static unsafe void* DeleteDwfString(bkt* self, uint _Flags)
    {
        ryr((DWFString*)self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Calls rpx, then frees only when _Flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DeleteValueObject(bkv* self, uint _Flags)
    {
        rpx(self);
        if ((_Flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// All construction work is forwarded to rve with the allocator, destination and source.
    /// </summary>
    internal static unsafe void ConstructValueSlot(bld* _Alval, bkv* _Pdest, bkv* _Src)
    {
        rve(_Alval, _Pdest, _Src);
    }
    internal static unsafe bkq* ReturnBkqPointer(bkq* _Arg)
    {
        return _Arg;
    }
    internal static unsafe bks* ReturnBksPointer(bks* _Arg)
    {
        return _Arg;
    }
    internal static unsafe TextureData** ReturnTextureDataArg(TextureData** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Returns true whenever __native_dllmain_reason holds any value other than uint.MaxValue.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainNotStarted()
    {
        int started;
        if (__native_dllmain_reason != uint.MaxValue)
        {
            started = 1;
        }
        else
        {
            started = 0;
        }
        return started != 0;
    }
    /// <summary>
    /// True only when the stored DllMain reason is exactly 1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllProcessAttach()
    {
        return __native_dllmain_reason == 1;
    }
    /// <summary>
    /// True only when the stored DllMain reason is exactly 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllProcessDetach()
    {
        return __native_dllmain_reason == 0;
    }
    /// <summary>
    /// Returns true whenever __native_vcclrit_reason is anything other than uint.MaxValue.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVcclrItNotStarted()
    {
        int started;
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            started = 1;
        }
        else
        {
            started = 0;
        }
        return started != 0;
    }
    /// <summary>
    /// Returns true in three cases: the DllMain reason is still uint.MaxValue, the vcclrit reason
    /// is set, or the DllMain reason is neither 1 nor 0. For example, reason 1 with an unset
    /// vcclrit reason returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeRuntimeUnloading()
    {
        int dllMainStarted;
        if (__native_dllmain_reason != uint.MaxValue)
        {
            dllMainStarted = 1;
        }
        else
        {
            dllMainStarted = 0;
        }
        // An unset DllMain reason returns true immediately, before the vcclrit field is read.
        if (dllMainStarted == 0)
        {
            return true;
        }
        int vcclrStarted;
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            vcclrStarted = 1;
        }
        else
        {
            vcclrStarted = 0;
        }
        // Any set vcclrit reason returns true regardless of the DllMain value.
        if (vcclrStarted != 0)
        {
            return true;
        }
        int result;
        // Only the values 1 and 0 give false here; any other set reason, such as 2, gives true.
        if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }
    /// <summary>
    /// Always throws. The fixed message plus both exceptions are kept on the
    /// ModuleLoadExceptionHandlerException, so neither the first nor the second failure is lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new ModuleLoading.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    /// <summary>
    /// Always throws a ModuleLoadException carrying only the given message.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoading.ModuleLoadException(errorMessage);
    }
    /// <summary>
    /// Always throws, keeping innerException as the cause of the ModuleLoadException.
    /// </summary>
    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, System.Exception innerException)
    {
        throw new ModuleLoading.ModuleLoadException(errorMessage, innerException);
    }
    /// <summary>
    /// Adds the handler to the shared ModuleUninitializer list. Each call adds the handler again,
    /// so registering the same handler twice adds it twice.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        ModuleLoading.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
}
