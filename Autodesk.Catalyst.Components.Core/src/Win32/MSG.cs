using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    // Defines the message structure
    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        /// <summary>
        /// The window handle and the two message parameters are pointer-sized, so this layout
        /// matches the native message structure in a 32-bit and in a 64-bit process.
        /// </summary>
        public nint hwnd;
        public int message;
        public nint wParam;
        public nint lParam;
        public int time;
        private POINT pt;
    }
}
