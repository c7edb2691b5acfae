// Stand-in for the renderer: reads an image into neighborhoods, the connected regions of one colour.

using System;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Display.Imaging
{
    /// <summary>
    /// A run of pixels of one row.
    /// </summary>
    public struct Span
    {
        public Span(int y, int left, int right)
        {
            Y = y;
            Left = left;
            Right = right;
        }

        public int Y;
        public int Left;
        public int Right;
    }

    /// <summary>
    /// A connected region of one colour, kept as row spans.
    /// </summary>
    public class Neighborhood
    {
        private readonly List<Span> mSpans = new List<Span>();

        public Neighborhood(uint color)
        {
            Color = color;
        }

        /// <summary>
        /// The colour as ARGB.
        /// </summary>
        public uint Color { get; private set; }

        public List<Span> Spans
        {
            get { return mSpans; }
        }

        /// <summary>
        /// The number of pixels.
        /// </summary>
        public long Area
        {
            get
            {
                long area = 0;
                foreach (Span span in mSpans)
                {
                    area += span.Right - span.Left + 1;
                }
                return area;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                if (mSpans.Count == 0)
                {
                    return Rectangle.Empty;
                }
                int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
                foreach (Span span in mSpans)
                {
                    left = Math.Min(left, span.Left);
                    right = Math.Max(right, span.Right);
                    top = Math.Min(top, span.Y);
                    bottom = Math.Max(bottom, span.Y);
                }
                return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
            }
        }

        /// <summary>
        /// The pixel of the region nearest the point.
        /// </summary>
        public Point FindClosestPointOnNeighborhood(Point point)
        {
            Point best = point;
            long bestDistance = long.MaxValue;
            foreach (Span span in mSpans)
            {
                int x = Math.Max(span.Left, Math.Min(span.Right, point.X));
                long dx = x - point.X, dy = span.Y - point.Y;
                long distance = dx * dx + dy * dy;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = new Point(x, span.Y);
                }
            }
            return best;
        }
    }

    public class Neighborhoods : List<Neighborhood>
    {
    }

    public class RasterImage
    {
        private readonly Bitmap mBitmap;

        public RasterImage(Bitmap bitmap)
        {
            mBitmap = bitmap;
        }

        /// <summary>
        /// The regions of the image, four-connected, of pixels that are not fully transparent.
        /// </summary>
        public Neighborhoods Neighborhoods
        {
            get
            {
                Neighborhoods result = new Neighborhoods();
                if (mBitmap == null)
                {
                    return result;
                }
                int width = mBitmap.Width, height = mBitmap.Height;
                bool[,] seen = new bool[width, height];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = mBitmap.GetPixel(x, y);
                        if (seen[x, y] || c.A == 0)
                        {
                            continue;
                        }
                        Neighborhood region = new Neighborhood((uint)c.ToArgb());
                        Stack<Point> todo = new Stack<Point>();
                        todo.Push(new Point(x, y));
                        seen[x, y] = true;
                        List<Point> pixels = new List<Point>();
                        while (todo.Count > 0)
                        {
                            Point p = todo.Pop();
                            pixels.Add(p);
                            foreach (Point n in new Point[] { new Point(p.X + 1, p.Y), new Point(p.X - 1, p.Y), new Point(p.X, p.Y + 1), new Point(p.X, p.Y - 1) })
                            {
                                if (n.X >= 0 && n.Y >= 0 && n.X < width && n.Y < height && !seen[n.X, n.Y] && mBitmap.GetPixel(n.X, n.Y).ToArgb() == c.ToArgb())
                                {
                                    seen[n.X, n.Y] = true;
                                    todo.Push(n);
                                }
                            }
                        }
                        pixels.Sort((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
                        for (int i = 0; i < pixels.Count; )
                        {
                            int j = i;
                            while (j + 1 < pixels.Count && pixels[j + 1].Y == pixels[i].Y && pixels[j + 1].X == pixels[j].X + 1)
                            {
                                j++;
                            }
                            region.Spans.Add(new Span(pixels[i].Y, pixels[i].X, pixels[j].X));
                            i = j + 1;
                        }
                        result.Add(region);
                    }
                }
                return result;
            }
        }
    }
}
