/*
 * Static helpers for scaling bitmaps and for converting between pixels and inches at a given dpi.
 */
using System.CodeDom.Compiler;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility
{
	public class GraphicsUtility
	{
		public static Bitmap ResampleBitmap(Bitmap bmp, int resampleWidth, int resampleHeight)
		{
			Bitmap bitmap = new Bitmap(resampleWidth, resampleHeight, bmp.PixelFormat);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			// The whole source is stretched into the target size, so mismatched proportions
			// distort it.
			graphics.DrawImage(bmp, new Rectangle(0, 0, resampleWidth, resampleHeight));
			return bitmap;
		}

		public static float Pixel2Inch(int pixel, int dpi)
		{
			// Float division keeps fractions: 150 pixels at 96 dpi gives 1.5625 inches.
			return (float)pixel / dpi;
		}

		public static int Inch2Pixel(float inch, int dpi)
		{
			float pixels = inch * dpi;
			// Clamping keeps the cast from overflowing, and the cast truncates, so 1.99 pixels
			// becomes 1.
			if (pixels > int.MaxValue)
			{
				return int.MaxValue;
			}
			return (int)pixels;
		}
	}
}
