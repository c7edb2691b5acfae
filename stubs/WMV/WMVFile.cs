// Stand-in for the WMV encoder library's native classes, which the WMV encoder holds only through
// pointers: opaque blocks, nothing is called on them.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct WMVFile
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct WMVConfig
{
    private long data;
}
