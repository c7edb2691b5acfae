using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Objects
{
    /// <summary>
    /// Provides vector publish support.
    /// </summary>
    public class VectorPublishOptions : PublishOptions
    {
        #region Members

        /// <summary>
        /// The file name has no default value and stays null until it is set.
        /// </summary>
        private string mFileName;
        /// <summary>
        /// New options default to the OGS rendering path and to vector output, not raster.
        /// </summary>
        bool mUseOGSWayToPubish = true;
        bool mSaveWithVectorMode = true;
        /// <summary>
        /// Both edge widths default to 1. The setters accept any int, including zero and negative
        /// values, without checking them.
        /// </summary>
        private int mInternalEdgeWidth = 1;
        private int mSilhouetteEdgeWidth = 1;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the output file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return (mFileName);
            }
            set
            {
                mFileName = value;
            }
        }

        /// <summary>
        /// Instructs plot engine to use OGS to publish on 64bit system
        /// </summary>
        public bool UseOGSWayToPubish
        {
            get
            {
                return (mUseOGSWayToPubish);
            }
            set
            {
                mUseOGSWayToPubish = value;
            }
        }

        /// <summary>
        /// Instruct plot engine to save output SVG file with vector mode/raster mode
        /// </summary>
        public bool SaveWithVectorMode
        {
            get
            {
                return (mSaveWithVectorMode);
            }
            set
            {
                mSaveWithVectorMode = value;
            }
        }

        /// <summary>
        /// Defines width of SVG's internal edge
        /// </summary>
        public int InternalEdgeWidth
        {
            get
            {
                return (mInternalEdgeWidth);
            }
            set
            {
                mInternalEdgeWidth = value;
            }
        }

        /// <summary>
        /// Defines width of SVG's silhouette edge
        /// </summary>
        public int SilhouetteEdgeWidth
        {
            get
            {
                return (mSilhouetteEdgeWidth);
            }
            set
            {
                mSilhouetteEdgeWidth = value;
            }
        }
        
        #endregion
    }
}
