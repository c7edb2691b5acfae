using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    // Defines the message structure
    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        /// <summary>
        /// All fields are 32-bit ints, so this layout matches the native message structure only in
        /// a 32-bit process.
        /// </summary>
        public int hwnd;
        public int message;
        public int wParam;
        public int lParam;
        public int time;
        private POINT pt;
    }
}
