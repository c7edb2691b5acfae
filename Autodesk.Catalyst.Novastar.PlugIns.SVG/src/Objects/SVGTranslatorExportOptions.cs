using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    /// <summary>
    /// Export options for the SVG translator. A fresh instance chooses the renderer path and vector
    /// mode, with a width of 1 for both edge groups.
    /// </summary>
    public class SVGTranslatorExportOptions : TranslatorExportOptions
    {
        //
        // PROPERTIES
        //

        /// <summary>
        ///  Gets and sets the way to get the geometry information: it uses the OGS render or InventorAHL object
        /// </summary>
        public bool UseOGSWayToPubish
        {
            get { return mUseOGSWayToPubish; }
            set { mUseOGSWayToPubish = value; }
        }
        bool mUseOGSWayToPubish = true;

        /// <summary>
        ///  Gets and sets the option whether save in vector mode
        /// </summary>
        public bool SaveWithVectorMode
        {
            get { return mSaveWithVectorMode; }
            set { mSaveWithVectorMode = value; }
        }
        bool mSaveWithVectorMode = true;

        /// <summary>
        /// Gets and sets the width of the internal edge
        /// </summary>
        public int InternalEdgeWidth
        {
            get { return mInternalEdgeWidth; }
            set { mInternalEdgeWidth = value; }
        }
        /// <summary>
        /// Edge widths are divided by the export scale when applied, so a width of 2 at scale 0.5
        /// gives a stroke width of 4.
        /// </summary>
        private int mInternalEdgeWidth = 1;

        /// <summary>
        /// Gets and sets the width of the Silhouette edge
        /// </summary>
        public int SilhouetteEdgeWidth
        {
            get { return mSilhouetteEdgeWidth; }
            set { mSilhouetteEdgeWidth = value; }
        }
        private int mSilhouetteEdgeWidth = 1;

    }
}
