namespace Autodesk.Catalyst.Components.Core.Win32
{
    // Contains information about a notification message.
    public struct NMHDR
    {
        /// <summary>
        /// Handle-sized fields keep this header's layout matching the native one in both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public nint hWndFrom; // Window handle to the control sending a message.
        public nint idFrom; // Identifier of the control sending a message.
        public ushort code; // Specifies the notification code.
    }
}
