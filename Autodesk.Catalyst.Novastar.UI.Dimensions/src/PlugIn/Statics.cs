/*
 * Loads the plug-in's icons and bitmaps from the assembly resources once, when the type
 * initializes, and keeps them in static fields for shared use.
 */
using System.Drawing;

using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn
{
    /// <summary>
    ///     Conatins common static references
    /// </summary>
    internal abstract class Statics
    {
        /// <summary>
        /// Icons for the commands that create dimensions.
        /// </summary>
        internal static Icon CreateLinearDimension = Resources.CreateLinear;
        internal static Icon CreateAngularDimension = Resources.Angular;
        internal static Icon CreateRadiusDimension = Resources.Radius;

        internal static Icon EditText = Resources.EditText;
        internal static Icon ResetText = Resources.ResetText;
        internal static Icon Precision = Resources.Precision;
        internal static Icon Unit = Resources.Unit;
        internal static Icon EditPlane = Resources.EditPlane;

        /// <summary>
        /// Some resources are Icons turned into Bitmaps with ToBitmap when the type initializes,
        /// and the rest are already Bitmaps.
        /// </summary>
        internal static Bitmap Terminator = Resources.Terminator.ToBitmap();
        internal static Bitmap EditTextDefault = Resources.EditDefault;
        internal static Bitmap EditTextHighlight = Resources.EditHighlight;
        internal static Bitmap PrecisionDefault = Resources.PrecisionDefault;
        internal static Bitmap PrecisionHighlight = Resources.PrecisionHighlight;
        /// <summary>
        /// Each default and highlight pair is used for the same glyph's normal and highlighted
        /// states.
        /// </summary>
        internal static Bitmap Point2EdgeDefault = Resources.PointToEdgeDefault.ToBitmap();
        internal static Bitmap Point2EdgeHighlight = Resources.PointToEdge.ToBitmap();
        internal static Bitmap Point2PointDefault = Resources.PointToPointDefault.ToBitmap();
        internal static Bitmap Point2PointHighlight = Resources.PointToPoint.ToBitmap();
    }
}
