using System.Xml;
using System.Globalization;


namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    /// <summary>
    /// A straight SVG line segment from (x1, y1) to (x2, y2).
    /// </summary>
    public class SVGLine : SVGElement
    {
        private float mX1;

        private float mY1;

        private float mX2;

        private float mY2;

        /// <summary>
        /// Creates a new instance of the SVGLine class.
        /// </summary>
        /// <param name="x1">The x1 coordinate.</param>
        /// <param name="y1">The y1 coordinate.</param>
        /// <param name="x2">The x2 coordinate.</param>
        /// <param name="y2">The y2 coordinate.</param>
        /// <param name="file">The file.</param>
        public SVGLine(float x1, float y1, float x2, float y2, SVGFile file)
            : base("line", file)
        {
            mX1 = x1;
            mX2 = x2;
            mY1 = y1;
            mY2 = y2;
        }

        /// <summary>
        /// Saves the SVGLine attributes into the given XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        protected override void SaveAttributes(XmlWriter writer)
        {
            // Culture en-US always writes a period as the decimal separator. A culture that uses a
            // comma would produce coordinates that SVG cannot parse.
            CultureInfo cultureInfo = new CultureInfo("en-US");

            // attributes
            writer.WriteAttributeString("x1", mX1.ToString(cultureInfo));
            writer.WriteAttributeString("y1", mY1.ToString(cultureInfo));
            writer.WriteAttributeString("x2", mX2.ToString(cultureInfo));
            writer.WriteAttributeString("y2", mY2.ToString(cultureInfo));

            // Style attributes are written after the coordinates, so all attributes belong to the
            // same line element.
            base.SaveStyleInformation(writer);
        }
    }
}
