/*
 * SVG text element whose string, position, font details and child spans are set through plain
 * properties before saving. SaveAttributes writes the position and font attributes, then the
 * style, then the text as element content, then each span in the order it was added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;


namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    public class SVGText : SVGElement
    {
        string mString;
        float mFontSize;
        Autodesk.Catalyst.Components.Core.Math.Point2d mPosition;

        string mFont;
        bool mBold;
        bool mItalic;
        bool mUnderline;

        List<SVGTextSpan> mTextSpans = new List<SVGTextSpan>();

        public SVGText(SVGFile file)
            : base("text", file)
        {

        }

        public string Text
        {
            get { return mString; }
            set 
            { 
                mString = value;
            }
        }

        public float FontSize
        {
            get { return mFontSize; }
            set { mFontSize = value; }
        }

        public Autodesk.Catalyst.Components.Core.Math.Point2d Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public string Font
        {
            get { return mFont; }
            set { mFont = value; }
        }

        public bool Bold
        {
            get { return mBold; }
            set { mBold = value; }
        }

        public bool Italic
        {
            get { return mItalic; }
            set { mItalic = value; }
        }

        public bool Underline
        {
            get { return mUnderline; }
            set { mUnderline = value; }
        }

        public void AddTextSpan(SVGTextSpan span)
        {
            mTextSpans.Add(span);
        }


        protected override void SaveAttributes(XmlWriter writer)
        {
            // Force all decimal numbers to en-US to avoid locale issues
            // in the SVG world that uses just the . character as a decimal separator
            CultureInfo ci = new CultureInfo("en-US");
            writer.WriteAttributeString("x", mPosition.x.ToString(ci));
            writer.WriteAttributeString("y", mPosition.y.ToString(ci));

            // The font size is written as a bare number with no unit, so 10.5f becomes 10.5.
            writer.WriteAttributeString("font-size", mFontSize.ToString(ci));
            writer.WriteAttributeString("font-family", mFont);

            // Each style flag adds its attribute only when true; false writes nothing, leaving the
            // SVG default in effect.
            if (mBold)
                writer.WriteAttributeString("font-weight", "bold");
            if (mItalic)
                writer.WriteAttributeString("font-style", "italic");
            if (mUnderline)
                writer.WriteAttributeString("text-decoration", "underline");

            // The style is an attribute, so it goes before the text content. Null or empty text
            // writes no content.
            SaveStyleInformation(writer);
            if (!string.IsNullOrEmpty(mString))
            {
                // XmlWriter accepts no further attributes on this element once content is written,
                // so every attribute call must stay above this line.
                writer.WriteValue(mString);
            }

            if(mTextSpans.Count > 0)
            {
                // Each span saves into this still-open element after the text, so spans follow the
                // plain text in document order.
                foreach (SVGTextSpan span in mTextSpans)
                {
                    span.Save(writer);
                }
            }

        }
    }
}
