using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Globals = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// Reads the values of the standard annotation styles file (one XML element a style, its
    /// settings as attributes) and writes the descriptions of the styles. Shapes and arrowheads are
    /// named in the file by the names of the shapes of the ShapeService (or by their identifier);
    /// colors are "R,G,B" (or "#RRGGBB", or a color name); sizes are "Width,Height".
    /// </summary>
    public static class StdStyleReaderUtility
    {
        // The shapes of the service of the running application; a list of its own when no
        // application has registered one (a style read before the plug-ins are active).
        private static ShapeService gShapes;

        private static ShapeService Shapes
        {
            get
            {
                Framework.Objects.Application application = Framework.Objects.Application.ApplicationInstance;
                ShapeService service = (application == null || application.ServiceManager == null) ? null :
                    application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
                if (service != null)
                {
                    return service;
                }
                return gShapes ?? (gShapes = new ShapeService());
            }
        }

        #region Shapes and arrowheads
        /// <summary>
        /// The identifier of the outline (callout, label, detail view) of that name; Guid.Empty for
        /// a name no outline has.
        /// </summary>
        public static Guid ConvertToShapeStyle(string shapeName)
        {
            return Find(shapeName, false);
        }

        /// <summary>
        /// The identifier of the arrowhead of that name; Guid.Empty for a name no arrowhead has.
        /// </summary>
        public static Guid ConvertToArrowheadGuid(string arrowheadName)
        {
            return Find(arrowheadName, true);
        }

        public static string GetShapeDisplayName(Guid shapeGuid)
        {
            return DisplayName(shapeGuid);
        }

        public static string GetArrowheadDisplayName(Guid arrowheadGuid)
        {
            return DisplayName(arrowheadGuid);
        }

        private static Guid Find(string name, bool arrowhead)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Guid.Empty;
            }
            Guid id;
            if (Guid.TryParse(name, out id))
            {
                return id;
            }
            string key = Key(name);
            foreach (Shape shape in Shapes.Shapes)
            {
                if ((arrowhead ? shape.IsArrowHead : shape.IsShape) && Key(shape.Name) == key)
                {
                    return shape.UniqueIdentifier;
                }
            }
            return Guid.Empty;
        }

        // Names match whatever their case and spaces ("Filled Arrow" is "FilledArrow").
        private static string Key(string name)
        {
            return (name ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
        }

        private static string DisplayName(Guid id)
        {
            foreach (Shape shape in Shapes.Shapes)
            {
                if (shape.UniqueIdentifier == id)
                {
                    return shape.Name;
                }
            }
            return string.Empty;
        }
        #endregion

        #region Values
        /// <summary>
        /// A color of the file: "R,G,B" (each 0..255), "#RRGGBB" or the name of a known color;
        /// black for a text that is none of these.
        /// </summary>
        public static Color ConvertStringToRGB(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Color.Black;
            }
            string value = text.Trim();
            string[] parts = value.Split(',', ';');
            if (parts.Length == 3)
            {
                int r, g, b;
                if (int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) &&
                    int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out g) &&
                    int.TryParse(parts[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out b))
                {
                    return Color.FromArgb(Clamp(r), Clamp(g), Clamp(b));
                }
            }
            if (value.StartsWith("#", StringComparison.Ordinal) && value.Length == 7)
            {
                int rgb;
                if (int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                {
                    return Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
                }
            }
            Color named = Color.FromName(value);
            return named.IsKnownColor ? Color.FromArgb(named.R, named.G, named.B) : Color.Black;
        }

        /// <summary>
        /// A size of the file: "Width,Height" (or "WidthxHeight"); Size.Empty for any other text.
        /// </summary>
        public static Size ConvertStringToSize(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Size.Empty;
            }
            string[] parts = text.Split(',', ';', 'x', 'X');
            double width, height;
            if (parts.Length == 2 &&
                double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out width) &&
                double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out height))
            {
                return new Size((int)Math.Round(width), (int)Math.Round(height));
            }
            return Size.Empty;
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }

        private static bool ToBool(string text)
        {
            text = text.Trim();
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Fonts
        /// <summary>
        /// Puts the font settings of the element (FontName, FontSize, FontColor, FontBold,
        /// FontItalic, FontUnderline) into the rich text of a style; a setting the element does
        /// not have leaves the text as it was.
        /// </summary>
        public static void ApplyFontStyles(XmlElement element, ref string rtfString)
        {
            if (element == null || rtfString == null)
            {
                return;
            }
            // A style's default text may still be its template (braces doubled, the text as {0}):
            // it becomes rich text, with no text, before the settings go in.
            if (rtfString.StartsWith("{{", StringComparison.Ordinal) && rtfString.Contains("{0}"))
            {
                rtfString = string.Format(CultureInfo.InvariantCulture, rtfString, string.Empty);
            }

            string value = element.GetAttribute(Globals.StdAStyle_xmlNameFontName);
            if (!string.IsNullOrEmpty(value))
            {
                rtfString = RTFConvertor.ApplyFontName(rtfString, value);
            }

            value = element.GetAttribute(Globals.StdAStyle_xmlNameFontSize);
            float size;
            if (!string.IsNullOrEmpty(value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size) && size > 0)
            {
                rtfString = RTFConvertor.ApplyFontSize(rtfString, size);
            }

            value = element.GetAttribute(Globals.StdAStyle_xmlNameFontColor);
            if (!string.IsNullOrEmpty(value))
            {
                rtfString = RTFConvertor.ApplyFontColor(rtfString, ConvertStringToRGB(value));
            }

            // The style is changed only when the element names at least one of the three.
            string bold = element.GetAttribute(Globals.StdAStyle_xmlNameFontBold);
            string italic = element.GetAttribute(Globals.StdAStyle_xmlNameFontItalic);
            string underline = element.GetAttribute(Globals.StdAStyle_xmlNameFontUnderline);
            if (!string.IsNullOrEmpty(bold) || !string.IsNullOrEmpty(italic) || !string.IsNullOrEmpty(underline))
            {
                FontStyle style = RTFConvertor.GetFontStyle(rtfString);
                style = Set(style, FontStyle.Bold, bold);
                style = Set(style, FontStyle.Italic, italic);
                style = Set(style, FontStyle.Underline, underline);
                rtfString = RTFConvertor.ApplyFontStyle(rtfString, style);
            }
        }

        private static FontStyle Set(FontStyle style, FontStyle flag, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return style;
            }
            return ToBool(text) ? (style | flag) : (style & ~flag);
        }

        /// <summary>
        /// The part of a style's description that tells its font: name, size and color, then bold,
        /// italic and underline when the text has them.
        /// </summary>
        public static string GetFontDescriptions(string rtfString)
        {
            if (string.IsNullOrEmpty(rtfString))
            {
                return string.Empty;
            }
            string name = RTFConvertor.GetFontName(rtfString);
            float size = RTFConvertor.GetFontSize(rtfString);
            Color color = RTFConvertor.GetFontColor(rtfString);
            FontStyle style = RTFConvertor.GetFontStyle(rtfString);

            StringBuilder description = new StringBuilder();
            description.Append(string.Format(CultureInfo.CurrentCulture, Globals.AStyleDescription_Font,
                                             name, size, color.R, color.G, color.B));
            if ((style & FontStyle.Bold) != 0)
            {
                description.Append(Globals.AStyleDescription_Bold);
            }
            if ((style & FontStyle.Italic) != 0)
            {
                description.Append(Globals.AStyleDescription_Italic);
            }
            if ((style & FontStyle.Underline) != 0)
            {
                description.Append(Globals.AStyleDescription_Underline);
            }
            return description.ToString();
        }
        #endregion
    }
}
