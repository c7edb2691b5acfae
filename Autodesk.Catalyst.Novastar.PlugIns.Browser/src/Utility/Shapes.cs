using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Utility
{
    /// <summary>
    /// A static class with useful drawing methods for headsup displays
    /// </summary>
    public static class Shapes
    {

        #region Static Interface

        #region 2DShapes

        /// <summary>
        /// A method that returns a 2d rectangle with a properly computed outline
        /// based on the requested extent.
        /// </summary>
        /// <param name="rect"> The box of the rect</param>
        /// <param name="fillcolor">The fill color</param>
        /// <param name="outlinecolor">The outline color</param>
        public static Triangles Box2D(Rectangle rect,
                                  Color fillcolor,
                                  Color outlinecolor)
        {
            // Passing Color.Empty as the outline selects the fill-only path with no gradient.
            return Box2D(rect, fillcolor, outlinecolor, Color.Empty, Fade.None);
        }

        /// <summary>
        /// A method that returns a 2d rectangle with a properly computed outline
        /// based on the requested extend, plus fade-color parameters to compute
        /// a gradiant based on the given direction.
        /// </summary>
        /// <param name="rect"> The box of the rect</param>
        /// <param name="fillcolor">The fill color</param>
        /// <param name="outlinecolor">The outline color</param>
        /// <param name="fadecolor">The fade-color</param>
        /// <param name="fadedirection">The fadedirection</param>
        public static Triangles Box2D(Rectangle rect, Color fillcolor,
                                  Color outlinecolor, Color fadecolor, Fade fadedirection)
        {
            // This uses Color equality, so only Color.Empty itself skips the outline. A colour
            // built with zero alpha is not equal to Color.Empty and still gets an outline.
            if (outlinecolor == Color.Empty)
            {
                return InnerArea(rect, fillcolor, fadecolor, fadedirection);
            }
            else
            {
                return BoxWithOutline(rect, fillcolor, outlinecolor, fadecolor, fadedirection);
            }
        }

        /// <summary>
        ///  A method that returns a 2d rectangle with a color by the fillcolor, fadecolor and
        ///  fadedirection parameters.
        /// <param name="rect">The box of the rect</param>
        /// <param name="fillcolor">The fill color</param>
        /// <param name="outlinecolor">The outline color</param>
        /// <param name="fadecolor">The fade-color</param>
        /// <param name="fadedirection">The fadedirection</param>
        /// </summary>
        internal static Triangles BoxWithOutline(Rectangle rect, Color fillcolor,
                                Color outlinecolor, Color fadecolor, Fade fadedirection)
        {
            // Layout: 20 vertices of x, y, z (60 floats) form five quads. The inner fill, inset by
            // 1 pixel, uses vertices 0–3. One-pixel strips follow along the left (4–7), bottom
            // (8–11), right (12–15) and top (16–19) edges. Each corner pixel is covered by two
            // strips.
            Triangles bxarea
                = new Triangles(GlobalStorageProvider.Instance, TriangleFormat.Format016);

            // We need a 60 position buffer for the triangle primitive, note the coords
            float[] positions = new float[60];

            // We need 30 indices for triangle render, we draw the inner square
            // and four outline strips

            if (fillcolor != Color.Empty)
            {
                // First attach an inner rectangle in
                positions[0] = rect.Left + 1;
                // Example: rect (10, 20, 100, 50) puts the fill corners at 11..109 by 21..69 and
                // the outline edges at x 10 and 110, y 20 and 70.
                positions[1] = rect.Top + 1;
                positions[2] = 0;

                positions[3] = rect.Left + 1;
                positions[4] = rect.Bottom - 1;
                positions[5] = 0;

                positions[6] = rect.Right - 1;
                positions[7] = rect.Bottom - 1;
                positions[8] = 0;

                positions[9] = rect.Right - 1;
                positions[10] = rect.Top + 1;
                positions[11] = 0;
            }

            // Then attach an outer recangle
            positions[12] = rect.Left;
            positions[13] = rect.Top;
            positions[14] = 0;

            positions[15] = rect.Left;
            positions[16] = rect.Bottom;
            positions[17] = 0;

            positions[18] = rect.Left + 1;
            positions[19] = rect.Bottom;
            positions[20] = 0;

            positions[21] = rect.Left + 1;
            positions[22] = rect.Top;
            positions[23] = 0;


            positions[24] = rect.Left;
            positions[25] = rect.Bottom - 1;
            positions[26] = 0;

            positions[27] = rect.Left;
            positions[28] = rect.Bottom;
            positions[29] = 0;

            positions[30] = rect.Right;
            positions[31] = rect.Bottom;
            positions[32] = 0;

            positions[33] = rect.Right;
            positions[34] = rect.Bottom - 1;
            positions[35] = 0;


            positions[36] = rect.Right - 1;
            positions[37] = rect.Top;
            positions[38] = 0;

            positions[39] = rect.Right - 1;
            positions[40] = rect.Bottom;
            positions[41] = 0;

            positions[42] = rect.Right;
            positions[43] = rect.Bottom;
            positions[44] = 0;

            positions[45] = rect.Right;
            positions[46] = rect.Top;
            positions[47] = 0;


            positions[48] = rect.Left;
            positions[49] = rect.Top;
            positions[50] = 0;

            positions[51] = rect.Left;
            positions[52] = rect.Top + 1;
            positions[53] = 0;

            positions[54] = rect.Right;
            positions[55] = rect.Top + 1;
            positions[56] = 0;

            positions[57] = rect.Right;
            positions[58] = rect.Top;
            positions[59] = 0;


            bxarea.Positions = positions;
            // 10 triangles make 5 quads. Each quad's indices run first, first+1, first+2, then
            // first, first+2, first+3, giving 30 indices in total.
            bxarea.PrimitiveCount = 10;

            bxarea.Indices =
                new int[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7, 8, 9, 10, 8, 10, 11,
                            12, 13, 14, 12, 14, 15, 16, 17, 18, 16, 18, 19 };

            // Vertex - e.g. position - colors array
            Color[] vertexcolors = SetVertexColors(fillcolor, fadecolor, fadedirection);

            Color[] colors = new Color[20];
            // Entries 0–3 carry the fill or gradient in the inner quad's vertex order. With an
            // empty fill, those vertices stay at the origin, so the quad has zero area and draws
            // nothing.
            colors[0] = vertexcolors[0];
            colors[1] = vertexcolors[1];
            colors[2] = vertexcolors[2];
            colors[3] = vertexcolors[3];

            // All 16 outline vertices take the single outline colour, so the outline never gets a
            // gradient.
            for (int i = 4; i < 20; i++)
            {
                colors[i] = outlinecolor;
            }

            bxarea.Colors = colors;

            return bxarea;
        }

        /// <summary>
        ///  A method that returns a 2d rectangle with a color by the fillcolor, fadecolor and
        ///  fadedirection parameters.
        /// <param name="rect">The box of the rect</param>
        /// <param name="fillcolor">The fill color</param>
        /// <param name="fadecolor">The fade-color</param>
        /// <param name="fadedirection">The fadedirection</param>
        /// </summary>
        internal static Triangles InnerArea(Rectangle rect, Color fillcolor,
                                Color fadecolor, Fade fadedirection)
        {
            // The same inset-by-one quad as the inner fill in BoxWithOutline, without an outline.
            // A side of 2 pixels gives it zero size, and a smaller side inverts it.
            Triangles bxarea
                = new Triangles(GlobalStorageProvider.Instance, TriangleFormat.Format016);

            // We need a 12 position buffer for the triangle primitive, note the coords
            bxarea.Positions =
                new float[] { rect.Left + 1, rect.Top + 1, 0,
							  rect.Left + 1, rect.Bottom - 1, 0,
                              rect.Right - 1, rect.Bottom - 1 , 0,
                              rect.Right - 1, rect.Top + 1, 0 };

            // We need 6 indices for triangle render
            bxarea.PrimitiveCount = 2;
            bxarea.Indices = new int[] { 0, 1, 2, 0, 2, 3 };

            // Vertex - e.g. position - colors array
            bxarea.Colors = SetVertexColors(fillcolor, fadecolor, fadedirection);

            return bxarea;
        }


        /// <summary>
        /// Set the vertex colors for the quad
        /// </summary>
        internal static Color[] SetVertexColors(Color fillcolor, Color fadecolor,
                                    Fade fadedirection)
        {
            // The indexes follow the quad's vertex order: 0 top-left, 1 bottom-left, 2
            // bottom-right, 3 top-right. For example, Fade.Top gives vertices 0 and 3 the fade
            // colour, so the top edge takes the fade colour and the bottom edge the fill colour.
            Color[] vertexcolors = new Color[4];
            switch (fadedirection)
            {
                case Fade.Top:
                    vertexcolors[0] = fadecolor;
                    vertexcolors[1] = fillcolor;
                    vertexcolors[2] = fillcolor;
                    vertexcolors[3] = fadecolor;
                    break;

                case Fade.Bottom:
                    vertexcolors[0] = fillcolor;
                    vertexcolors[1] = fadecolor;
                    vertexcolors[2] = fadecolor;
                    vertexcolors[3] = fillcolor;
                    break;

                case Fade.Left:
                    vertexcolors[0] = fadecolor;
                    vertexcolors[1] = fadecolor;
                    vertexcolors[2] = fillcolor;
                    vertexcolors[3] = fillcolor;
                    break;

                case Fade.Right:
                    vertexcolors[0] = fillcolor;
                    vertexcolors[1] = fillcolor;
                    vertexcolors[2] = fadecolor;
                    vertexcolors[3] = fadecolor;
                    break;

                case Fade.None:
                    vertexcolors[0] = fillcolor;
                    vertexcolors[1] = fillcolor;
                    vertexcolors[2] = fillcolor;
                    vertexcolors[3] = fillcolor;
                    break;

                // Any value outside the listed Fade members falls back to a flat fill, the same as
                // Fade.None.
                default:
                    vertexcolors[0] = fillcolor;
                    vertexcolors[1] = fillcolor;
                    vertexcolors[2] = fillcolor;
                    vertexcolors[3] = fillcolor;
                    break;
            }

            return vertexcolors;
        }

        #endregion


        #region Colors

        /// <summary>
        /// Help highlight color definition
        /// </summary>
        public static Color ItemHighlightColor
        {
            get
            {
                return Color.FromArgb(254, 0, 255, 255);   // Cyan
            }
        }

        /// <summary>
        /// Transparentize a color by a given factor
        /// </summary>
        /// <param name="c"> The given color</param>
        /// <param name="percentage">The transparency percent-factor</param>
        /// <returns>A semi-transparent color</returns>
        public static Color TransparentColor(Color c, int percentage)
        {
            // Only alpha is scaled; red, green and blue are kept. A percentage of 0 keeps alpha,
            // and 100 gives alpha 0. Example: alpha 254 at 25 percent gives 254 * 0.75 = 190.5,
            // truncated to 190. Values outside 0–100 can push alpha outside 0–255, which
            // Color.FromArgb rejects with an ArgumentException.
            float opacity = (100 - percentage) / 100f;
            return (Color.FromArgb((int)(c.A * opacity), (int)(c.R), (int)(c.G), (int)(c.B)));
        }
        #endregion
        #endregion
    }
}
