using System.Globalization;
using System.Xml;


namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    public class SVGTextSpan : SVGElement
    {
        string mText;
        float mX;
        float mY;

        public SVGTextSpan(SVGFile file)
            : base("tspan", file)
        {
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public float X
        {
            get { return mX; }
            set { mX = value; }
        }

        public float Y
        {
            get { return mY; }
            set { mY = value; }
        }


        /// <summary>
        /// A span writes only position and text, with no style information. Under a comma locale,
        /// 12.5 is still written as "12.5".
        /// </summary>
        protected override void SaveAttributes(XmlWriter writer)
        {
            // Force all decimal numbers to en-US to avoid locale issues
            // in the SVG world that uses just the . character as a decimal separator
            CultureInfo ci = new CultureInfo("en-US");
            writer.WriteAttributeString("x", mX.ToString(ci));
            writer.WriteAttributeString("y", mY.ToString(ci));

            // The text goes in as element content, after the x and y attributes.
            writer.WriteValue(mText);
        }
    }
}
