// Stand-in for the graphics system's native types that the overlay context holds only through
// pointers: opaque blocks, nothing is called on them.
using System.Runtime.InteropServices;

namespace OGS.Devices
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct ATarget
    {
        private long data;
    }
}

namespace OGS.Graphics
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct IStage
    {
        private long data;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct AgentSet
{
    private long data;
}
