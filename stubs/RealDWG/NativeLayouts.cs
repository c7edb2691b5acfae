// Stand-in for the DWG reading library (RealDWG) that the DWG plug-in (Novastar.PlugIns.DWG) reads drawings with: its native
// classes that the plug-in holds only through pointers, as opaque blocks.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcCmTransparency { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcDbBlockTableRecord { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcDbObjectId { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcGePoint3d { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcGiContext { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcGiContextImp { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct TextParams { }

public static class AcDb
{
    public enum LineWeight { }
}
