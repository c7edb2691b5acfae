// Stand-in for the C++ runtime and ATL that the C++/CLI folders (Novastar.Toolkits.CommonModule, InventorOnlyModule) were compiled against: the native
// classes they hold only through pointers, as opaque blocks; nothing is called on them.
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DataAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DataIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ExceptionBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FqAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ListBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LrIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LsIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LtIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LuIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LvIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LwIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LyLess { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LzLess { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct MpVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeBoundsKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeColorKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeMatrixKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativePointKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeRangeKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeSizeKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NhVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NiVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NodeTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PairBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QoIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QuIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QxPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ResourcePool { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RiIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SfIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SgPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SizeLimits { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SjMap { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SqMap { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StdHandleDestination { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StdHandleResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StdHandleSource { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StdHandleSourceAlt { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StdHandleTarget { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SuIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SvPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TaskQueue { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TsAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TuAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TyAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UfPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UhBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UlStringValue { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UoDestroyer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct UsList
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UtList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UuDestroyer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UvIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UwAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UxDestroyer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct UyDestroyer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VcTree
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VdTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VeIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VfTree
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VgTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VhIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ViAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VlTree
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VmTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VnIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct VrTree
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VsTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VuIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VvAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VxAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VyDestroyer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct VzAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WaValueCompare { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WbAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WcValueCompare { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WdAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WeldDataIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WfValueCompare { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WgValueCompare { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WhValueCompare { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct WiPair { }
    /// <summary>
    /// In Visual C++, _Container_base0 is an empty struct, so it adds no bytes to the containers
    /// built on it. This stub gives it 8 bytes instead.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aei { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ael { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aeo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aep { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ahg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ahh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ahi { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct eb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct el { }
    /// <summary>
    /// In Visual C++, std::exception holds a vtable pointer and a record with the message pointer
    /// and an ownership flag. That makes it 12 bytes in 32-bit builds and 24 in 64-bit builds, not
    /// 8 bytes as here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct fs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct ios_base
    {
        /// <summary>
        /// In Visual C++, ios_base::failure derives from system_error, so it is at least as large
        /// as that class and larger than this 8-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct failure { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kw { }
    /// <summary>
    /// In Visual C++, runtime_error adds no members to exception, so it has the same size as
    /// exception, which is more than the 8 bytes given here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct runtime_error { }
    /// <summary>
    /// In Visual C++, system_error adds an error_code (a value and a category pointer) on top of
    /// runtime_error, so it is larger than this block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct system_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct un { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct up { }
}

namespace ATL
{
    /// <summary>
    /// CAtlModule derives from _ATL_MODULE. That struct holds a size, a lock count, a list of
    /// termination functions and a critical section, so it is far larger than 8 bytes, as is
    /// _ATL_MODULE70 below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CAtlModule { }
    /// <summary>
    /// CComCriticalSection wraps a Win32 CRITICAL_SECTION, which is 24 bytes in 32-bit builds and
    /// 40 in 64-bit builds, not 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComCriticalSection { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComModule { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComObjectRootBase { }
    /// <summary>
    /// CComTypeInfoHolder keeps two GUID pointers, the major and minor version numbers, an
    /// ITypeInfo pointer, a reference count, and the stringdispid map pointer and count. That is
    /// much more than the 8 bytes here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct CComTypeInfoHolder
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct stringdispid { }
    }
    /// <summary>
    /// CComVariant derives from VARIANT, which is 16 bytes in 32-bit builds and 24 in 64-bit
    /// builds, so this 8-byte block does not match its size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComVariant { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComBstr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ComponentDefinitionSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DispatchPtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ElementPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FrameZone { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct HandleHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct HandleHolder2 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IAtlStringMgr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LongHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ModuleHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct MrHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct MuHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NativeStringBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NgHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NlHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NoHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NqHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NxHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OfHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OgHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OjHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OkHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct OmHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong21 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong25 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong26 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong29 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong30 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong35 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong54 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PackedLong63 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PictureRef { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PointerRef { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QqHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QsHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QvHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct QyHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RaHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RcHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ReHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RefCount { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RegistrarHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RegistrarRef { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RkHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RpHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RrHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RtHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RvHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct RxHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ShHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SkHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SlotHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SnHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SrHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SwHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SyHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TbHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TdHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TfHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TgHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TiHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TjHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TlHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TnObject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TpHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TqHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TrObject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TypeCompPtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TypeInfoOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TypeInfoProvider { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TypeLibPtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_MODULE70 { }
    /// <summary>
    /// _ATL_OBJMAP_ENTRY30 holds a CLSID pointer and several function pointers for registering and
    /// creating the class. The real entry is therefore several times larger than this block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_OBJMAP_ENTRY30 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_REGMAP_ENTRY { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _ATL_SAFE_ALLOCA_IMPL
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct cy { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aes { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ux { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct xn { }
}
