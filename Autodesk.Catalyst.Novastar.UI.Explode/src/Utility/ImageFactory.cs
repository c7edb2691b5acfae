using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Utility
{
    /// <summary>
    /// Makes the images of the explosion panel that carry text: a copy of a background with the
    /// text drawn on it, centred.
    /// </summary>
    internal class ImageFactory
    {
        public static readonly ImageFactory Instance = new ImageFactory();

        public Bitmap RenderImage(Bitmap background, string text)
        {
            Bitmap image = new Bitmap(background);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                graphics.DrawString(text, SystemFonts.DefaultFont, Brushes.Black, new RectangleF(0, 0, image.Width, image.Height), format);
            }
            return image;
        }
    }
}
