using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// Provides system.drawing utility methods.
    /// </summary>
    public class ImageHelp
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);
        /// <summary>
        /// Converts a system.drawing bitmap item to an icon item.
        /// </summary>
        /// <param name="bitmap">The bitmap item to convert.</param>
        /// <returns>The image as an icon.</returns>
        public static Icon FromBitmapToIcon(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            // GetHicon creates an unmanaged icon handle, and Icon.FromHandle does not take
            // ownership, so a copy that owns its own handle is returned and the original handle is destroyed on Windows.
            IntPtr handle = bitmap.GetHicon();
            try
            {
                using (Icon temp = Icon.FromHandle(handle))
                {
                    return (Icon)temp.Clone();
                }
            }
            finally
            {
                if (Type.GetType("Mono.Runtime") == null) // user32: Mono lacks it
                    DestroyIcon(handle);
            }
        }

        /// <summary>
        /// Converts a system.drawing Icon to a bitmap item
        /// </summary>
        /// <param name="icon">The system.drawing icon item to convert.</param>
        /// <param name="sz">The size of the icon to get.</param>
        public static Bitmap GetBitmapFromIcon(Icon icon, System.Drawing.Size sz)
        {
            if (icon == null)
            {
                return null;
            }
            // Any failure to build the requested size is swallowed and reported as null, the same
            // as a null icon.
            try
            {
                // Picks the icon image closest to the requested size from those the icon holds.
                Icon bitIcon = new Icon(icon, sz);
                if (bitIcon != null)
                {
                    return bitIcon.ToBitmap();
                }
            }
            catch (Exception)
            { }
            return null;
        }
    }
}
