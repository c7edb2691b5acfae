/*
 * Keeps the plugin's icon bitmaps in static fields, each loaded from the project's resources when
 * the class's static fields are first initialized, so code reading a field gets that already
 * loaded Bitmap instead of loading it again.
 */
using Bitmap = System.Drawing.Bitmap;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    /// <summary>
    /// Static class for images and reference data for this plugin
    /// </summary>
    internal abstract class Statics
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected Statics()
        {
        }

        internal static Bitmap IconVisibilityEnabled = Properties.Resources.IconVisibilityEnabled;

        internal static Bitmap IconVisibilityDisabled = Properties.Resources.IconVisibilityDisabled;

        internal static Bitmap IconTrail = Properties.Resources.IconTrail;

        internal static Bitmap IconMove = Properties.Resources.IconMove;

        internal static Bitmap IconArrow = Properties.Resources.IconArrow;

        internal static Bitmap IconCallout = Properties.Resources.IconCallout;

        internal static Bitmap IconAttachedImage = Properties.Resources.IconAttachedImage;

        internal static Bitmap IconImage = Properties.Resources.IconImage;

        internal static Bitmap IconText = Properties.Resources.IconText;

        /// <summary>
        /// Unlike the fields above, this one reads the resource named Table rather than one named
        /// after the field.
        /// </summary>
        internal static Bitmap IconTable = Properties.Resources.Table;
    }
}
