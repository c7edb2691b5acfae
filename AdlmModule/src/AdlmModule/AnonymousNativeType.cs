/*
 * Opaque 8-byte value type marked NativeCppClass; managed code sees only its single private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace AdlmModule
{
    [StructLayout(LayoutKind.Sequential, Size = 8), MiscellaneousBits(65), NativeCppClass, DebugInfoInPDB]
    internal struct AnonymousNativeType
    {
        private long data;
    }
}
