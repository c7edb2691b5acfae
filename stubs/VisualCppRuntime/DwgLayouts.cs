// Stand-in for the C++ runtime and ATL that the C++/CLI DWG plug-in (Novastar.PlugIns.DWG) was compiled against: the native
// containers, allocators and strings it holds only through pointers, as opaque blocks; nothing is called on them.
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BodyAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DefinitionAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DequeEntry { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DequeEntryBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FirstContainerBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct InstanceAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IntKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IntLess { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IntPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IteratorNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PairAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SecondContainer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SecondContainerBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SetHead { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SetHeadBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SetIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SetIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SetNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct hw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ij { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct im { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jt { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ky { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct lc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct IteratorTree
    {
        /// <summary>
        /// In the Visual C++ library, a tree node holds left, parent and right links, a colour, a
        /// nil flag and the stored value. It is therefore larger than the 8 bytes given to this
        /// _Node and to the one in SetTree.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct SetTree
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct jy
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct ke
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct kk
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct locale
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct facet { }
    }
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeString { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeStringBase { }
}
