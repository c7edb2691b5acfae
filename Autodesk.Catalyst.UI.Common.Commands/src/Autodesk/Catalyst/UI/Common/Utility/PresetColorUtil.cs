namespace Autodesk.Catalyst.UI.Common.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    using Autodesk.Catalyst.UI.Common.PlugIn;
    using Autodesk.Catalyst.UI.Common.Properties;

    /// <summary>
    /// A utility class for dealing with colors.
    /// </summary>
    public class PresetColorUtil
    {
        /// <summary>
        /// Built once in the static initializer and shared. Callers get this same instance and can
        /// change it.
        /// </summary>
        private static Dictionary<Color, string> sColorCollection = GetPresetColors();

        /// <summary>
        /// Initializes a new instance of the <see cref="PresetColorUtil"/> class.
        /// </summary>
        private PresetColorUtil()
        {
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Gets a collection of preset colors.
        /// </summary>
        public static Dictionary<Color, string> PresetColors
        {
            get
            {
                return sColorCollection;
            }
        }

        /// <summary>
        /// Gets a collection of preset colors.
        /// Adds the more option - Color.Empty.
        /// </summary>
        public static Dictionary<Color, string> PresetColorsPlusMore
        {
            get
            {
                // Builds a fresh dictionary on each access, so adding the extra entry never
                // touches the shared one.
                return GetPresetColorsPlusSelect();
            }
        }

        /// <summary>
        /// Gets the preset colors.
        /// </summary>
        /// <returns>
        /// A dictionary of colors.
        /// </returns>
        private static Dictionary<Color, string> GetPresetColors()
        {
            return new Dictionary<Color, string>()
            {
                { Color.Aqua, Resources.Color_Aqua },
                { Color.Black, Resources.Color_Black },
                { Color.Blue, Resources.Color_Blue },
                { Color.Fuchsia, Resources.Color_Fuchsia },
                { Color.Gray, Resources.Color_Gray },
                { Color.Green, Resources.Color_Green },
                { Color.Lime, Resources.Color_Lime },
                { Color.Maroon, Resources.Color_Maroon },
                { Color.Navy, Resources.Color_Navy },
                { Color.Olive, Resources.Color_Olive },
                { Color.Purple, Resources.Color_Purple },
                { Color.Red, Resources.Color_Red },
                { Color.Silver, Resources.Color_Silver },
                { Color.Teal, Resources.Color_Teal },
                { Color.White, Resources.Color_White },
                { Color.Yellow, Resources.Color_Yellow }
            };
        }

        /// <summary>
        /// Gets the preset colors plus the more option.
        /// </summary>
        /// <returns>
        /// A dictionary of colors.
        /// </returns>
        private static Dictionary<Color, string> GetPresetColorsPlusSelect()
        {
            var colors = GetPresetColors();
            // Color.Empty is the key for the "More" entry; it cannot clash with a named preset
            // because those are never Empty.
            colors.Add(Color.Empty, Resources.Color_More);

            return colors;
        }

        /// <summary>
        /// Creates an icon for display in a color based menu.
        /// </summary>
        /// <param name="color">The color of the icon.</param>
        /// <returns>
        /// A new color RGB 16x16 icon.
        /// </returns>
        public static Icon CreateColorIcon(Color color)
        {
            if (color.IsEmpty)
            {
                // An empty color stands for the "More" entry and returns the shared icon instead
                // of a swatch.
                return Statics.ColorIcon;
            }

            Icon icon = null;

            // The bitmap is disposed here, and the icon handle is separate from it.
            using (Bitmap bitmap = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // border
                graphics.DrawRectangle(new Pen(Color.Black, 1.0f), 0, 0, 16, 16);

                // fill
                graphics.FillRectangle(new SolidBrush(color), 1, 1, 14, 14);

                //// create icon
                IntPtr hIcon = bitmap.GetHicon();
                using (Icon temp = Icon.FromHandle(hIcon))
                {
                    icon = (Icon)temp.Clone();
                }

                // Under Mono, whose user32 has no DestroyIcon, the handle is no Win32 icon.
                if (Type.GetType("Mono.Runtime") == null)
                {
                    DestroyIcon(hIcon);
                }
            }

            return icon;
        }

        /// <summary>
        /// Creates a color based bitmap for tooltips. Image can be awkward in toolbars when assigned icon.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>16x16 solid color with black border.</returns>
        public static Bitmap CreateColorBitmap(Color color)
        {
            if (color.IsEmpty)
            {
                // The same "More" case as the icon, converted to a bitmap for tooltips.
                return Statics.ColorIcon.ToBitmap();
            }

            Bitmap image = null;

            using (Bitmap bitmap = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // border
                graphics.DrawRectangle(new Pen(Color.Black, 1.0f), 0, 0, 16, 16);

                // fill
                graphics.FillRectangle(new SolidBrush(color), 1, 1, 14, 14);

                //// create image
                image = new Bitmap(bitmap);
            }

            return image;
        }
    }
}
