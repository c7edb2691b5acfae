// Stand-in for the renderer: a text drawn in the scene or over it. It keeps the message, font,
// colour, position, alignment and envelope it is given; nothing is drawn.

using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public class Text : Geometry
    {
        /// <summary>
        /// Horizontal alignment; several names stand for one value.
        /// </summary>
        public enum TextAlignment
        {
            Left = 0,
            Near = Left,
            Center = 1,
            CenterJustified = Center,
            Middle = Center,
            AlignCenter = Center,
            Right = 2
        }

        /// <summary>
        /// Vertical alignment; several names stand for one value.
        /// </summary>
        public enum VerticalTextAlignment
        {
            Top = 0,
            Near = Top,
            Center = 1,
            Middle = Center,
            Bottom = 2,
            AlignBottom = Bottom,
            Baseline = 3,
            Below = 4
        }

        public enum TextFormat
        {
            NotSpecified = 0,
            Rtf = 1
        }

        public Text(IStorageProvider provider)
            : this(provider, string.Empty)
        {
        }

        public Text(IStorageProvider provider, string message)
            : base(provider)
        {
            Message = message;
            Typeface = "Arial";
            FontSize = 10;
            Color = Color.Black;
        }

        public Text(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public string Message { get; set; }

        public string Typeface { get; set; }

        public int FontSize { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public bool Overline { get; set; }

        public bool Strikethrough { get; set; }

        public Color Color { get; set; }

        public Point3d Position { get; set; }

        public TextAlignment Alignment { get; set; }

        public VerticalTextAlignment VerticalAlignment { get; set; }

        public TextAlignment TextContentAlignment { get; set; }

        public VerticalTextAlignment TextContentVerticalAlignment { get; set; }

        public TextFormat Format { get; set; }

        /// <summary>
        /// The box the text is laid out in; empty for a single line.
        /// </summary>
        public Size Envelope { get; set; }

        public float TextHeight { get; set; }

        public SizeUnitEnum SizeUnit { get; set; }

        /// <summary>
        /// The position alone: a text has no extent in the scene until it is laid out.
        /// </summary>
        public override Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(_StorageProvider);
                bounds.Add(Position);
                return bounds;
            }
        }
    }
}
