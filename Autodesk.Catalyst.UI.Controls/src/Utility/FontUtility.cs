using System.Drawing;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public static class FontUtility
    {
        /// <summary>
        /// The font of the same family and size in the given style.
        /// </summary>
        public static Font CreateFont(Font font, FontStyle style)
        {
            return new Font(font, style);
        }
    }
}
