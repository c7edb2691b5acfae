/*
 * Fixed 16-byte tagged union: a type code at offset 0, with every value field overlaying offset 8.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct PropVariant
    {
        //immplement other types as needed here using FieldOffset(8)
        [FieldOffset(0)] public short variantType;
        [FieldOffset(8)] public IntPtr pointerValue;
        /// <summary>
        /// Shares offset 8, so writing any value field overwrites the others.
        /// </summary>
        [FieldOffset(8)] public byte byteValue;
        [FieldOffset(8)] public long longValue;
    }
}
