// Stand-in for the Windows SDK's COM and window types that the C++/CLI folders (Novastar.Toolkits.CommonModule, InventorOnlyModule) hold through
// pointers: opaque blocks of the native size.
using System.Runtime.InteropServices;

/// <summary>
/// Gives the native Windows, COM and MFC types that are reached only through pointers as empty
/// structs of a fixed byte size, with no fields or members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IDispatch { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AFX_MODULE_STATE { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CArchive { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CDumpContext { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPicture { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IRegistrar { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStorage { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStream { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITypeInfo { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITypeInfo2 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITypeLib { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct tagSAFEARRAY { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct _variant_t { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct COleMessageFilter { }
