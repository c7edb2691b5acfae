/*
 * Opaque 32-byte native value type; StructLayout Size pads its single 8-byte field to 32 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace AdlmModule
{
    [StructLayout(LayoutKind.Sequential, Size = 32), MiscellaneousBits(65), NativeCppClass, DebugInfoInPDB]
    internal struct adlmPRODKEY
    {
        private long data;
    }
}
