/*
 * Keeps one copy of each image so that repeated reads return the same object, instead of asking
 * ResourceManager again through a Resources getter each time. Static initializers fill the fields
 * in declaration order, no later than the first read of any of them. They use whatever
 * Resources.Culture holds at that moment, and later culture changes do not reach these fields.
 */
using System.Drawing;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    /// <summary>
    /// The images the commands, ribbons and heads-up displays of this plug-in draw, read once from
    /// Properties.Resources and shared; a caller must not dispose them or draw into them.
    /// </summary>
    internal abstract class Statics
    {
        /// <summary>
        /// Each field casts its resource to the type of the matching Resources getter.
        /// ResourceManager.GetObject returns null for a name it cannot find, so such a field stays
        /// null without an exception.
        /// </summary>
        internal static Bitmap RadioChecked = Resources.RadioChecked;
        internal static Bitmap RadioUnChecked = Resources.RadioUnChecked;
        internal static Bitmap DropDownButtonDefault = Resources.DropDownButtonDefault;
        internal static Bitmap DropDownButtonHighlighted = Resources.DropDownButtonHighlighted;
        internal static Bitmap MoveOptionsIcon = Resources.MoveOptionsIcon;
        internal static Bitmap FlipSnapResultNormal = Resources.FlipSnapResultNormal;
        internal static Bitmap FlipSnapResultHighlight = Resources.FlipSnapResultHighlight;
        internal static Bitmap FlipSnapResultExitNormal = Resources.FlipSnapResultExitNormal;
        internal static Bitmap FlipSnapResultExitHighlight = Resources.FlipSnapResultExitHighlight;
        /// <summary>
        /// From here on the fields are Icon, not Bitmap, so a caller wanting a Bitmap has to
        /// convert one, for example with Icon.ToBitmap.
        /// </summary>
        internal static Icon EditPartsListData = Resources.EditPartsListData;
        internal static Icon MeasureFromHere = Resources.MeasureFromHere;
        internal static Icon MeasureFromFace = Resources.MeasureFromFace;
        internal static Icon MeasureFromHome = Resources.MeasureFromHome;
        internal static Icon Measure_Precision = Resources.Measure_Precision;
        internal static Icon Measure_Unit = Resources.Measure_Unit;
        internal static Icon INV_Notebook_Bold_Cmd_16x16 = Resources.INV_Notebook_Bold_Cmd_16x16;
        internal static Icon INV_Notebook_Italic_Cmd_16x16 = Resources.INV_Notebook_Italic_Cmd_16x16;
        internal static Icon INV_Notebook_Underline_Cmd_16x16 = Resources.INV_Notebook_Underline_Cmd_16x16;
        internal static Icon TextColor_Cmd_16x16 = Resources.TextColor_Cmd_16x16;
        internal static Icon Fill = Resources.Fill;
        internal static Icon Border = Resources.Border;
        internal static Icon Color = Resources.Color;
        internal static Icon Width = Resources.Width;
        /// <summary>
        /// Only the images are cached. The matching strings such as LineWeight_HalfPT are still
        /// read through Resources on every access.
        /// </summary>
        internal static Icon Half_point = Resources.Half_point;
        internal static Icon One_point = Resources.One_point;
        internal static Icon Two_point = Resources.Two_point;
        internal static Icon Four_point = Resources.Four_point;
        internal static Icon Six_point = Resources.Six_point;
    }
}
