using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace InventorOnlyModule
{
    /// <summary>
    /// The SVG translator's support from the native module: the geometry library's start and stop,
    /// and the model's hidden-line edges from the host program's drawing view of the active sheet.
    /// Neither the geometry library nor the host's drawing views are had here (the host program is a
    /// stand-in that makes no drawing views): there is nothing to start, and no edges come back.
    /// </summary>
    public static class SVGSupportUtil
    {
        public static void StartupASM()
        {
        }

        public static void ShutdownASM()
        {
        }

        /// <summary>
        /// The edges as window polylines, each true for an internal edge and false for a
        /// silhouette; null when the host gives none.
        /// </summary>
        public static Dictionary<List<Point2d>, bool> CreateGeometryInformationFromInventor(Application application, ref bool needToUpdateDocument, ref bool useAHL)
        {
            return null;
        }
    }
}
