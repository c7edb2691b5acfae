/*
 * Opaque 16-byte native value type; StructLayout Size pads its single 8-byte field to 16 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace AdlmModule
{
    [StructLayout(LayoutKind.Sequential, Size = 16), MiscellaneousBits(65), DebugInfoInPDB, NativeCppClass]
    internal struct adlmSTRING
    {
        private long data;
    }
}
