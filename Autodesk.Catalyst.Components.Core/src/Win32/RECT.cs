/*
 * Four 32-bit edges in left, top, right, bottom order; sequential layout makes this order the
 * memory layout.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
