using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    /// <summary>
    /// Mirrors the Win32 ICONINFO layout, so field order must stay as declared for marshaling. The
    /// two bitmap handles are separate GDI objects from the icon itself.
    /// </summary>
    public struct IconInfo
    {
        /// <summary>
        /// Marshaled as a 4-byte Win32 BOOL, so the following int fields keep their native offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool fIcon; // Specifies whether this structure defines an icon or a cursor. A value of TRUE specifies an icon; FALSE specifies a cursor.
        public int xHotspot; // Specifies the x-coordinate of a cursor's hot spot. If this structure defines an icon, the hot spot is always in the center of the icon, and this member is ignored.
        public int yHotspot; // Specifies the y-coordinate of the cursor's hot spot. If this structure defines an icon, the hot spot is always in the center of the icon, and this member is ignored.
        public nint hbmMask; // (HBITMAP) Specifies the icon bitmask bitmap. If this structure defines a black and white icon, this bitmask is formatted so that the upper half is the icon AND bitmask and the lower half is the icon XOR bitmask. Under this condition, the height should be an even multiple of two. If this structure defines a color icon, this mask only defines the AND bitmask of the icon.
        public nint hbmColor; // (HBITMAP) Handle to the icon color bitmap. This member can be optional if this structure defines a black and white icon. The AND bitmask of hbmMask is applied with the SRCAND flag to the destination; subsequently, the color bitmap is applied (using XOR) to the destination by using the SRCINVERT flag.
    }
}
