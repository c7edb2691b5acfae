using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    /// <summary>
    /// Explicit offsets fix the 8-byte size, which assumes a 4-byte pointer at offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Size = 8)]
    public struct PropSpec
    {
        [FieldOffset(0)] public int ulKind; // When set to PRSPEC_PROPID, indicates property ID. When set to PRSPEC_LPWSTR, indicates a property name. 
        [FieldOffset(4)] public IntPtr Name_Or_ID; // IntPtr cast of a pointer to the name OR the property ID value.
    }
}
