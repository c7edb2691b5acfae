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
            // Given no alignment, a text is centred on its position, as the annotations' text
            // blocks and the dimensions' texts are placed and edited.
            Alignment = TextAlignment.Center;
            VerticalAlignment = VerticalTextAlignment.Center;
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
        /// The size of the message laid out on one line, or in the envelope when there is one, with
        /// the system's font metrics.
        /// </summary>
        public Size ComputeSize()
        {
            if (string.IsNullOrEmpty(Message))
            {
                return Size.Empty;
            }
            FontStyle style = (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular)
                | (Underline ? FontStyle.Underline : FontStyle.Regular);
            using (Font font = new Font(string.IsNullOrEmpty(Typeface) ? "Arial" : Typeface, System.Math.Max(FontSize, 1), style, GraphicsUnit.Pixel))
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                SizeF size = Envelope.IsEmpty ? graphics.MeasureString(Message, font) : graphics.MeasureString(Message, font, Envelope.Width);
                return new Size((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height));
            }
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveString("Message", Message);
            stream.SaveString("Typeface", Typeface);
            stream.SaveInt32("FontSize", FontSize);
            stream.SaveBoolean("Bold", Bold);
            stream.SaveBoolean("Italic", Italic);
            stream.SaveBoolean("Underline", Underline);
            stream.SaveBoolean("Overline", Overline);
            stream.SaveBoolean("Strikethrough", Strikethrough);
            stream.SaveColor("Color", Color);
            stream.SavePoint3d("Position", Position);
            stream.SaveInt32("Alignment", (int)Alignment);
            stream.SaveInt32("VerticalAlignment", (int)VerticalAlignment);
            stream.SaveInt32("TextContentAlignment", (int)TextContentAlignment);
            stream.SaveInt32("TextContentVerticalAlignment", (int)TextContentVerticalAlignment);
            stream.SaveInt32("Format", (int)Format);
            stream.SaveSize("Envelope", Envelope);
            stream.SaveFloat("TextHeight", TextHeight);
            stream.SaveByte("SizeUnit", (byte)SizeUnit);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            string message, typeface;
            int fontSize, alignment, verticalAlignment, contentAlignment, contentVerticalAlignment, format;
            bool bold, italic, underline, overline, strikethrough;
            Color color;
            Point3d position;
            Size envelope;
            float textHeight;
            byte sizeUnit;
            stream.LoadString("Message", out message);
            stream.LoadString("Typeface", out typeface);
            stream.LoadInt32("FontSize", out fontSize);
            stream.LoadBoolean("Bold", out bold);
            stream.LoadBoolean("Italic", out italic);
            stream.LoadBoolean("Underline", out underline);
            stream.LoadBoolean("Overline", out overline);
            stream.LoadBoolean("Strikethrough", out strikethrough);
            stream.LoadColor("Color", out color);
            stream.LoadPoint3d("Position", out position);
            stream.LoadInt32("Alignment", out alignment);
            stream.LoadInt32("VerticalAlignment", out verticalAlignment);
            stream.LoadInt32("TextContentAlignment", out contentAlignment);
            stream.LoadInt32("TextContentVerticalAlignment", out contentVerticalAlignment);
            stream.LoadInt32("Format", out format);
            stream.LoadSize("Envelope", out envelope);
            stream.LoadFloat("TextHeight", out textHeight);
            stream.LoadByte("SizeUnit", out sizeUnit);
            Message = message;
            Typeface = typeface;
            FontSize = fontSize;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            Overline = overline;
            Strikethrough = strikethrough;
            Color = color;
            Position = position;
            Alignment = (TextAlignment)alignment;
            VerticalAlignment = (VerticalTextAlignment)verticalAlignment;
            TextContentAlignment = (TextAlignment)contentAlignment;
            TextContentVerticalAlignment = (VerticalTextAlignment)contentVerticalAlignment;
            Format = (TextFormat)format;
            Envelope = envelope;
            TextHeight = textHeight;
            SizeUnit = (SizeUnitEnum)sizeUnit;
        }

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
