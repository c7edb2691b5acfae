/*
 * Notification payload: a notification header followed by two pointer-sized fields, kept in
 * declared order by sequential layout.
 */
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct OfNotify
    {
        public NMHDR hdr;
        public nint ipOfn;
        public nint ipFile;
    }
}
