/*
 * Base for label layout. Init stores the inputs: anchor world positions and label sizes, which are
 * parallel lists. Run, supplied by a subclass, fills the three target lists that the properties
 * expose.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;


namespace Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators
{
    public abstract class LayoutAlgorithm
    {
        protected ModelDocument mDocument;

        /// <summary>
        /// Stored by reference in Init, so later changes the caller makes to these lists are seen
        /// by Run.
        /// </summary>
        protected List<Point3d> mAnchorPositions;
        protected List<System.Drawing.Size> mSizeInfos;

        protected List<Point2d> mAnchorScreenPositions;

        protected List<Point2d> mTargetScreenPositions;
        protected List<Point3d> mTargetPositions;

        /// <summary>
        /// For each output entry, the index into mAnchorPositions of the anchor that entry labels.
        /// </summary>
        protected List<int> mTargetAnchorIndexes;
        
        public abstract bool Run();

        public LayoutAlgorithm(ModelDocument document)
        {
            mDocument = document;
        }

        /// <summary>
        /// Clears every output, so the properties return null until Run succeeds again.
        /// </summary>
        public void Init(List<Point3d> anchorPositions, List<System.Drawing.Size> sizeInfo)
        {
            mAnchorPositions = anchorPositions;
            mSizeInfos = sizeInfo;

            mAnchorScreenPositions = null;

            mTargetAnchorIndexes = null;
            mTargetPositions = null;
            mTargetScreenPositions = null;
        }

        public List<Point3d> TargetPositions
        {
            get
            {
                return mTargetPositions;
            }
        }

        public List<int> TargetAnchorIndexes
        {
            get
            {
                return mTargetAnchorIndexes; 
            }
        }

        public List<Point2d> TargetScreenPositions
        {
            get
            {
                return mTargetScreenPositions; 
            }
        }
    }
}
