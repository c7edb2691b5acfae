// Stand-in for the C++ runtime containers that the U3D translator (Novastar.PlugIns.U3D) holds through pointers:
// opaque blocks.
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 40)] public struct DequeBase { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] public struct SnapshotTable { }
}
