/*
 * Opaque 112-byte native value type; Size reserves 112 bytes though only one 8-byte field is
 * declared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace AdlmModule
{
    [StructLayout(LayoutKind.Sequential, Size = 112), MiscellaneousBits(65), DebugInfoInPDB, NativeCppClass, UnsafeValueType]
    internal struct adlmLICENSEINFO
    {
        private long data;
    }
}
