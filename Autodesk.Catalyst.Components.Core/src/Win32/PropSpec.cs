using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    /// <summary>
    /// Sequential layout aligns the pointer naturally, matching the native size on 32-bit and 64-bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PropSpec
    {
        public int ulKind; // When set to PRSPEC_PROPID, indicates property ID. When set to PRSPEC_LPWSTR, indicates a property name. 
        public IntPtr Name_Or_ID; // IntPtr cast of a pointer to the name OR the property ID value.
    }
}
