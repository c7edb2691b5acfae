// Stand-in for the renderer: how lines are drawn (colour, weight, dash pattern, joins and caps). It
// keeps what it is given.

using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class LineAppearance : StorageObject
    {
        public enum LineStyle
        {
            Solid = 0,
            LinesXOR2Pass = 1
        }

        /// <summary>
        /// The space the weight is measured in.
        /// </summary>
        public enum WeightSpace
        {
            Screen = 0,
            ScreenSpace = Screen,
            Model = 1,
            World = Model,
            DocumentSpace = 2
        }

        public enum WeightedLineJoinStyle
        {
            Miter = 0,
            Round = 1,
            RoundJoin = Round,
            Bevel = 2
        }

        public enum WeightedLineCapStyle
        {
            Flat = 0,
            Round = 1,
            Square = 2
        }

        /// <summary>
        /// Dash patterns, by the names of the drawing line types.
        /// </summary>
        public enum DashLineStyle
        {
            Solid = 0,
            // Another name of the solid line, which is named Solid: the line type menus list both.
            Continuous = Solid,
            BORDER1 = 2, BORDER2, BORDERX2,
            CENTER, CENTER2, CENTERX2,
            DASHDOT, DASHDOT2, DASHDOTX2,
            DASHED, DASHED2, DASHEDX2,
            DIVIDE, DIVIDE2, DIVIDEX2,
            DOT, DOT2, DOTX2,
            HIDDEN, HIDDEN2, HIDDENX2,
            PHANTOM, PHANTOM2, PHANTOMX2,
            ACAD_ISO02W100, ACAD_ISO03W100, ACAD_ISO04W100, ACAD_ISO05W100, ACAD_ISO06W100,
            ACAD_ISO07W100, ACAD_ISO08W100, ACAD_ISO09W100, ACAD_ISO10W100, ACAD_ISO11W100,
            ACAD_ISO12W100, ACAD_ISO13W100, ACAD_ISO14W100, ACAD_ISO15W100,
            BATTING, FENCELINE1, FENCELINE2, GAS_LINE, HOT_WATER_SUPPLY, TRACKS, ZIGZAG
        }

        public LineAppearance(IStorageProvider provider)
            : this(provider, Color.Black)
        {
        }

        public LineAppearance(IStorageProvider provider, Color color)
            : base(provider)
        {
            Color = color;
            Weight = 1.0f;
        }

        public LineAppearance(IRegisteredTypeActivationContext context)
            : base(context)
        {
            Color = Color.Black;
            Weight = 1.0f;
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveColor("Color", Color);
            stream.SaveFloat("Weight", Weight);
            stream.SaveInt32("Space", (int)Space);
            stream.SaveInt32("Style", (int)Style);
            stream.SaveInt32("DashStyle", (int)DashStyle);
            stream.SaveInt32("JoinStyle", (int)JoinStyle);
            stream.SaveInt32("CapStyle", (int)CapStyle);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            Color color;
            float weight;
            int space, style, dashStyle, joinStyle, capStyle;
            stream.LoadColor("Color", out color);
            stream.LoadFloat("Weight", out weight);
            stream.LoadInt32("Space", out space);
            stream.LoadInt32("Style", out style);
            stream.LoadInt32("DashStyle", out dashStyle);
            stream.LoadInt32("JoinStyle", out joinStyle);
            stream.LoadInt32("CapStyle", out capStyle);
            Color = color;
            Weight = weight;
            Space = (WeightSpace)space;
            Style = (LineStyle)style;
            DashStyle = (DashLineStyle)dashStyle;
            JoinStyle = (WeightedLineJoinStyle)joinStyle;
            CapStyle = (WeightedLineCapStyle)capStyle;
        }

        public Color Color { get; set; }

        public float Weight { get; set; }

        public WeightSpace Space { get; set; }

        public LineStyle Style { get; set; }

        public DashLineStyle DashStyle { get; set; }

        public WeightedLineJoinStyle JoinStyle { get; set; }

        public WeightedLineCapStyle CapStyle { get; set; }
    }
}
