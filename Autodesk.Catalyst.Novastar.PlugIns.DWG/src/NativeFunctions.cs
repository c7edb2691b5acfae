// The native functions of the module that its managed fragments call: the C++ runtime's memory, string and
// container helpers over the opaque blocks of NativeLayouts.cs (a block is one pointer), and the native
// importer's parts, which are absent (see README, Left out).
using System;
using System.Runtime.InteropServices;
using System.Xml;
using Autodesk.Catalyst.Components.Interfaces.Storage;

internal unsafe partial class ModuleGlobals
{
    /// <summary>
    /// Marshal.ThrowExceptionForHR throws the exception matching a failure HRESULT and returns
    /// quietly for success codes.
    /// </summary>
    internal static void ThrowHResult(int hresult)
    {
        Marshal.ThrowExceptionForHR(hresult);
    }

    /// <summary>
    /// Allocates size bytes of unmanaged memory; AllocHGlobal throws OutOfMemoryException instead
    /// of returning null when it cannot.
    /// </summary>
    internal static void* ccq(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    /// <summary>
    /// Frees a block from ccq; ccr does exactly the same.
    /// </summary>
    internal static void ccp(void* pointer)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }

    internal static void ccr(void* pointer)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }

    /// <summary>
    /// Copies the given number of bytes from source to destination and returns destination. The
    /// same count is passed as the destination bound, so the copy is never refused on size.
    /// </summary>
    internal static void* memmove(void* destination, void* source, ulong bytes)
    {
        Buffer.MemoryCopy(source, destination, bytes, bytes);
        return destination;
    }

    /// <summary>
    /// Counts are in chars. Null pointers and a count larger than the destination each return their
    /// own non-zero code without copying; otherwise count chars are copied and zero is returned.
    /// </summary>
    internal static int wmemcpy_s(char* destination, ulong destinationSize, char* source, ulong count)
    {
        if (destination == null || source == null)
        {
            return 22;
        }
        if (count > destinationSize)
        {
            return 34;
        }
        // Sizes are doubled into bytes because a char is two bytes: a destination of 10 chars and
        // a count of 4 copy eight bytes within a 20-byte bound.
        Buffer.MemoryCopy(source, destination, destinationSize * 2ul, count * 2ul);
        return 0;
    }

    /// <summary>
    /// Moves exactly eight bytes, the whole of any block declared in NativeLayouts.cs.
    /// </summary>
    static void Copy(void* target, void* source)
    {
        *(long*)target = *(long*)source;
    }

    /// <summary>
    /// Zeroes the block's eight bytes.
    /// </summary>
    static void Clear(void* block)
    {
        *(long*)block = 0L;
    }

    /// <summary>
    /// Each copy or construct helper from here to bso copies the first eight bytes of source over
    /// target and nothing behind them.
    /// </summary>
    internal static void CopyNativeString(ATL.NativeStringBase* target, ATL.NativeStringBase* source) { Copy(target, source); }
    internal static void CopyFirstContainer(std.FirstContainerBase* target, std.FirstContainerBase* source) { Copy(target, source); }
    internal static void CopySecondContainer(std.SecondContainerBase* target, std.SecondContainerBase* source) { Copy(target, source); }
    internal static void ConstructPairAssign(std.IntPair* target, std.IntPair* source) { Copy(target, source); }
    internal static void ConstructPairCopy(std.IntPair* target, std.IntPair* source) { Copy(target, source); }
    internal static void bfb(XrefPendingInstance* target, XrefPendingInstance* source) { Copy(target, source); }
    internal static void bro(std.jr* allocator, std.im* target, std.im* source) { Copy(target, source); }
    internal static void bsq(std.jq* target, std.ij* source) { Copy(target, source); }
    internal static void bso(std.jq* target, std.jq* source) { Copy(target, source); }
    /// <summary>
    /// Each destroy, init and tidy helper below only zeroes the first eight bytes of its block.
    /// </summary>
    internal static void DestroyFirstContainer(std.FirstContainerBase* container) { Clear(container); }
    internal static void DestroySecondContainer(std.SecondContainerBase* container) { Clear(container); }
    internal static void DestroyFacet(std.locale.facet* facet) { Clear(facet); }
    internal static void DestroyDequeEntry(std.DequeEntryBase* entry) { Clear(entry); }
    internal static void InitSetHead(std.SetHeadBase* head) { Clear(head); }
    internal static void InitSetIterator(std.SetIteratorBase* iterator) { Clear(iterator); }
    internal static void TidySetHead(std.SetHeadBase* head) { Clear(head); }
    internal static void TidySetIterator(std.SetIteratorBase* iterator) { Clear(iterator); }
    internal static void boi(std.jh* buffer) { Clear(buffer); }
    internal static void bqw(std.kn* iterator) { Clear(iterator); }
    internal static void brr(std.kn* iterator) { Clear(iterator); }
    internal static void brz(std.lc* node) { Clear(node); }

    internal static void ImportDefinitionNode(CFusionDWGImporter* importer, XmlNode node)
    {
        throw new NotSupportedException("The native DWG importer is not part of this build.");
    }

    internal static void ImportInstanceNode(CFusionDWGImporter* importer, XmlNode node)
    {
        throw new NotSupportedException("The native DWG importer is not part of this build.");
    }

    internal static PathedStorageObject GetStartPoint(CFusionDWGImporter* importer, bool withinEmbedDoc)
    {
        throw new NotSupportedException("The native DWG importer is not part of this build.");
    }

    internal static bool ImportBlockRecordEntities(CFusionDWGImporter* importer, AcDbBlockTableRecord* record)
    {
        throw new NotSupportedException("The native DWG importer is not part of this build.");
    }
}
