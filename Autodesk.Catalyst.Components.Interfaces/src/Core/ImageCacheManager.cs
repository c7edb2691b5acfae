using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// Derives images for the user interface from icons and bitmaps, and keeps each derived image,
	/// so asking again for the same source, size and form gives the same instance.
	/// </summary>
	public class ImageCacheManager
	{
		private Dictionary<string, Bitmap> mCache = new Dictionary<string, Bitmap>();

		private Bitmap Cached(object source, string form, System.Func<Bitmap> create)
		{
			string key = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(source) + "|" + form;
			Bitmap image;
			if (!mCache.TryGetValue(key, out image))
			{
				image = create();
				mCache[key] = image;
			}

			return image;
		}

		/// <summary>
		/// The icon's image of the size nearest the one asked, drawn at that size; null for no icon.
		/// </summary>
		public Bitmap GetImageFromIcon(Icon icon, Size size)
		{
			if (icon == null)
			{
				return null;
			}

			return Cached(icon, "icon" + size, delegate
			{
				using (Icon sized = new Icon(icon, size))
				{
					Bitmap image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
					using (Graphics g = Graphics.FromImage(image))
					{
						g.DrawIcon(sized, new Rectangle(Point.Empty, size));
					}

					return image;
				}
			});
		}

		/// <summary>
		/// The image with a one-pixel white outline around its shape, to stand out on a dark
		/// background.
		/// </summary>
		public Bitmap GetOutlinedImageFromImage(Bitmap image)
		{
			if (image == null)
			{
				return null;
			}

			return Cached(image, "outlined", delegate
			{
				Bitmap result = new Bitmap(image);
				for (int y = 0; y < image.Height; y++)
				{
					for (int x = 0; x < image.Width; x++)
					{
						if (!IsOpaque(image, x, y) && TouchesShape(image, x, y))
						{
							result.SetPixel(x, y, Color.White);
						}
					}
				}

				return result;
			});
		}

		/// <summary>
		/// The outline of the image's shape only: its opaque pixels that touch a transparent one
		/// (or the border); the inside is left transparent.
		/// </summary>
		public Bitmap GetContourFromImage(Bitmap image)
		{
			if (image == null)
			{
				return null;
			}

			return Cached(image, "contour", delegate
			{
				Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
				for (int y = 0; y < image.Height; y++)
				{
					for (int x = 0; x < image.Width; x++)
					{
						if (IsOpaque(image, x, y) && TouchesBackground(image, x, y))
						{
							result.SetPixel(x, y, image.GetPixel(x, y));
						}
					}
				}

				return result;
			});
		}

		/// <summary>
		/// The image stretched to the size with its margins kept: the corners are copied as they
		/// are, the edges stretched along their length and the middle in both directions.
		/// </summary>
		public Bitmap GetBitmap(Image image, Size size, Margins margins)
		{
			if (image == null)
			{
				return null;
			}

			return Cached(image, "sliced" + size + margins.Left + "," + margins.Right + "," + margins.Top + "," + margins.Bottom, delegate
			{
				Bitmap result = new Bitmap(System.Math.Max(size.Width, 1), System.Math.Max(size.Height, 1), PixelFormat.Format32bppArgb);
				int[] sx = { 0, margins.Left, image.Width - margins.Right, image.Width };
				int[] sy = { 0, margins.Top, image.Height - margins.Bottom, image.Height };
				int[] dx = { 0, margins.Left, size.Width - margins.Right, size.Width };
				int[] dy = { 0, margins.Top, size.Height - margins.Bottom, size.Height };
				using (Graphics g = Graphics.FromImage(result))
				{
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					g.PixelOffsetMode = PixelOffsetMode.Half;
					for (int row = 0; row < 3; row++)
					{
						for (int col = 0; col < 3; col++)
						{
							Rectangle source = Rectangle.FromLTRB(sx[col], sy[row], sx[col + 1], sy[row + 1]);
							Rectangle target = Rectangle.FromLTRB(dx[col], dy[row], dx[col + 1], dy[row + 1]);
							if (source.Width > 0 && source.Height > 0 && target.Width > 0 && target.Height > 0)
							{
								g.DrawImage(image, target, source, GraphicsUnit.Pixel);
							}
						}
					}
				}

				return result;
			});
		}

		private static bool IsOpaque(Bitmap image, int x, int y)
		{
			return image.GetPixel(x, y).A > 127;
		}

		private static bool TouchesShape(Bitmap image, int x, int y)
		{
			for (int j = y - 1; j <= y + 1; j++)
			{
				for (int i = x - 1; i <= x + 1; i++)
				{
					if (i >= 0 && j >= 0 && i < image.Width && j < image.Height && IsOpaque(image, i, j))
					{
						return true;
					}
				}
			}

			return false;
		}

		private static bool TouchesBackground(Bitmap image, int x, int y)
		{
			for (int j = y - 1; j <= y + 1; j++)
			{
				for (int i = x - 1; i <= x + 1; i++)
				{
					if (i < 0 || j < 0 || i >= image.Width || j >= image.Height || !IsOpaque(image, i, j))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
