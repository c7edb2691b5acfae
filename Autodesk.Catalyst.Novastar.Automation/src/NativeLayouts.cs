// The native types of the automation server (Novastar.Automation), as its C++/CLI module held them through pointers: opaque
// blocks of the Windows, COM, ATL and C++ runtime headers and of the server's own native classes. Each root
// is one pointer, the GCHandle of the managed object it keeps.
using System.Runtime.InteropServices;

/// <summary>
/// The Size values are the only layout these empty structs carry. Application allocates
/// sizeof(ApplicationRoot) bytes of unmanaged memory, so changing a root's Size changes the block
/// handed to InitApplicationRoot and FreeApplicationRoot.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ApplicationRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DocumentRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StoryboardRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SnapshotRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TransitionRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PublishAreaRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TableAnnotationRoot { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringRoot { }

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CPubDocument { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CStoryboard { }
/// <summary>
/// The one field fills all 8 bytes, so the SnapshotRoot sits at offset 0, and a CSnapshot pointer
/// addresses its root directly.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CSnapshot { internal SnapshotRoot root; }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CTransition { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CPublisherServerModule { }

/// <summary>
/// 16 bytes is the Windows GUID layout: one 4-byte, two 2-byte and eight 1-byte fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
/// <summary>
/// Interface types are reached only through pointers; 8 bytes is the vtable pointer that begins
/// every COM object on 64-bit.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ITypeLib { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IRegistrar { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IStream { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IErrorInfo { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ICreateErrorInfo { }
/// <summary>
/// The handle structs of the Windows headers hold a single int, hence 4 bytes; handles are passed
/// as pointers to them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
/// <summary>
/// These sizes follow the 64-bit Windows layouts, where embedded pointers take 8 bytes. For
/// example, SECURITY_ATTRIBUTES is a 4-byte length padded to 8, an 8-byte pointer, and a 4-byte
/// flag padded to 8, giving 24.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _SECURITY_ATTRIBUTES { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _EXCEPTION_POINTERS { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct tagMSG { }
/// <summary>
/// SAFEARRAY puts its data pointer at offset 16 and one 8-byte SAFEARRAYBOUND after it, which gives
/// 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct tagSAFEARRAY { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct tagSAFEARRAYBOUND { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct _s__ThrowInfo { }

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ApplicationDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DocumentDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StoryboardDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SnapshotDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TransitionDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PublishAreaDispatch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TableAnnotationDispatch { }
    /// <summary>
    /// CComBSTR wraps a single BSTR pointer, so it takes 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CComBSTR { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AtlModuleBase { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CAtlModule { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ExeModule { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _ATL_CATMAP_ENTRY { }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct _ATL_COM_MODULE70 { }
    /// <summary>
    /// An interface map entry holds three pointer-sized fields, 3 × 8 = 24; a registry map entry
    /// holds two string pointers, giving 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _ATL_INTMAP_ENTRY { }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct _ATL_MODULE70 { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _ATL_REGMAP_ENTRY { }

    /// <summary>
    /// The outer struct has no fields or layout attribute and serves only as the enclosing name of
    /// stringdispid, as in the ATL class.
    /// </summary>
    internal struct CComTypeInfoHolder
    {
        /// <summary>
        /// A CComBSTR (8) plus two 4-byte ints make 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct stringdispid { }
    }
}
