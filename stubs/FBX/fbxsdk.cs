// Stand-in for the FBX SDK's native classes, which the FBX importer (Novastar.PlugIns.FBX) holds only through
// pointers: opaque blocks, nothing is called on them.
using System.Runtime.InteropServices;

namespace fbxsdk_2011_3_1
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct KFbxSdkManager
    {
        private long data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct KFbxScene
    {
        private long data;
    }
}
