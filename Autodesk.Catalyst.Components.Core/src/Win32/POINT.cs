/*
 * Two 32-bit coordinates in declared order; MSG embeds this as its point field.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }
}
