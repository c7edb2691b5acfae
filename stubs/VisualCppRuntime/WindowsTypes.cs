// Stand-in for the Windows SDK's COM and window types that the C++/CLI folders (041, 042) hold through
// pointers: opaque blocks of the native size.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)] public struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IDispatch { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HINSTANCE__ { }
