/*
 * Opaque 16-byte native value type whose 4-byte int field is padded out by StructLayout Size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace AdlmModule
{
    [StructLayout(LayoutKind.Sequential, Size = 16), DebugInfoInPDB, NativeCppClass, UnsafeValueType, MiscellaneousBits(65)]
    internal struct __s_GUID
    {
        private int data;
    }
}
