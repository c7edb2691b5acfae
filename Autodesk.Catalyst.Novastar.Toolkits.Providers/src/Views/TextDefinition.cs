/*
 * Plain carrier for the text, placement, font and style values that the ViewTextData constructor
 * copies; it does no validation. Its constructor sets left and baseline alignment, while every
 * other member keeps its type default, such as null strings and zero sizes.
 */
using Autodesk.Catalyst.Components.Core.Math;
using TextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment;
using VerticalTextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    public class TextDefinition
    {
        public TextDefinition()
        {
            TextAlignment = TextAlignment.Left;
            VerticalTextAlignment = VerticalTextAlignment.Baseline;
        }

        public string TextString { get; set; }
        public Point3d Position { get; set; }
        public string FontName { get; set; }
        /// <summary>
        /// Kept apart from FontSize; ViewTextData raises a FontSize below 2 to 2 when it builds its
        /// text node.
        /// </summary>
        public float TextHeight { get; set; }
        public int FontSize { get; set; }
        public int CharSet { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderline { get; set; }
        public Vector3d Direction { get; set; }
        public bool Overline { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public VerticalTextAlignment VerticalTextAlignment { get; set; }
    }
}
