/*
 * Holds the geometry of a dimension line: its dimension, one or two curves and one arrowhead per
 * curve. It also keeps a handle to the node that DimensionLineGraphicsFactory builds for it. The
 * arrowheads are made from the dimension's properties when the line is constructed, follow the
 * line into and out of the deleted state, and are saved with it. The point accessors read the ends
 * of LineSeg3d or CircArc3d curves and give the origin for anything else. Save and Load use the
 * same keys in the same order, and the end curve is written only when there is one.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// The line of a dimension that carries the arrowheads, in one or two curves. Each curve
    /// starts where its arrowhead points: a linear dimension has two halves from the witness lines
    /// to the middle, an angular one two arcs, a radius one a single curve from the arc.
    /// </summary>
    public class DimensionLine : StorageObjectIdentified, IDisplayNode
    {
        private AnnotativeDimension mDimension;
        private Curve3d mStartCurve;
        private Curve3d mEndCurve;
        private ArrowHead mStartLineArrowHead;
        private ArrowHead mEndLineArrowHead;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        /// <summary>
        /// Used when storage creates the object for Load; every field stays null until Load runs.
        /// </summary>
        public DimensionLine(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A one-curve line gets only a start arrowhead; EndCurve and EndLineArrowHead stay null.
        /// </summary>
        public DimensionLine(AnnotativeDimension dimension, Curve3d startCurve)
            : base(dimension._StorageProvider)
        {
            mDimension = dimension;
            mStartCurve = startCurve;
            // The arrowhead is made with the arrowhead style and line thickness that the
            // dimension's properties hold at this moment.
            mStartLineArrowHead = new ArrowHead(this, dimension.DimensionProperties.ArrowHeadStyle, dimension.DimensionProperties.LineThickness);
        }

        /// <summary>
        /// Chains to the one-curve constructor, so the start arrowhead exists before the end one is
        /// made.
        /// </summary>
        public DimensionLine(AnnotativeDimension dimension, Curve3d startCurve, Curve3d endCurve)
            : this(dimension, startCurve)
        {
            mEndCurve = endCurve;
            mEndLineArrowHead = new ArrowHead(this, dimension.DimensionProperties.ArrowHeadStyle, dimension.DimensionProperties.LineThickness);
        }

        public AnnotativeDimension Dimension
        {
            get { return mDimension; }
        }

        public Curve3d StartCurve
        {
            get { return mStartCurve; }
            // The arrowheads are left unchanged. The graphics factories read the curves only when
            // they build, so a new curve shows in the node once it is rebuilt.
            set { mStartCurve = value; }
        }

        public Curve3d EndCurve
        {
            get { return mEndCurve; }
            set { mEndCurve = value; }
        }

        public ArrowHead StartLineArrowHead
        {
            get { return mStartLineArrowHead; }
        }

        public ArrowHead EndLineArrowHead
        {
            get { return mEndLineArrowHead; }
        }

        public Point3d StartPntOfStartCurve
        {
            get { return StartPointOf(mStartCurve); }
        }

        public Point3d EndPntOfStartCurve
        {
            get { return EndPointOf(mStartCurve); }
        }

        /// <summary>
        /// With no end curve this is the origin, because StartPointOf treats null like any unknown
        /// curve.
        /// </summary>
        public Point3d StartPntOfEndCurve
        {
            get { return StartPointOf(mEndCurve); }
        }

        public Point3d EndPntOfEndCurve
        {
            get { return EndPointOf(mEndCurve); }
        }

        public Point3d PointOnStartCurve(double param)
        {
            // The parameter is in the start curve's own range, and the start curve must not be
            // null.
            return mStartCurve.evalPoint(param);
        }

        /// <summary>
        /// Takes the curves of another dimension line (a recorded state of this one).
        /// </summary>
        public void UpdateData(DimensionLine source)
        {
            // Only the curves are taken; the dimension, the arrowheads and the graphics cache stay
            // this line's own.
            mStartCurve = source.StartCurve;
            mEndCurve = source.EndCurve;
        }

        private static Point3d StartPointOf(Curve3d curve)
        {
            // The is tests fail for null, so a missing curve also falls through to the origin.
            if (curve is LineSeg3d)
                return ((LineSeg3d)curve).start;
            if (curve is CircArc3d)
                return ((CircArc3d)curve).startPoint;
            return Point3d.kOrigin;
        }

        private static Point3d EndPointOf(Curve3d curve)
        {
            if (curve is LineSeg3d)
                return ((LineSeg3d)curve).end;
            if (curve is CircArc3d)
                return ((CircArc3d)curve).endPoint;
            return Point3d.kOrigin;
        }

        #region IDisplayNode
        public IStorageObject GraphicsCache
        {
            // The node is kept through a storage handle. A null handle reads as no cache, and
            // setting null drops the handle.
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return DimensionLineGraphicsFactory.Instance; }
        }
        #endregion

        #region Storage
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            // Deletion passes on to the arrowheads after the line's own state has changed; a
            // missing end arrowhead is skipped.
            if (mStartLineArrowHead != null)
                mStartLineArrowHead._StorageChangeState(StorageObjectStates.Deleted);
            if (mEndLineArrowHead != null)
                mEndLineArrowHead._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            // Restoring visits the arrowheads in the reverse order of deletion, the end one first,
            // again after the line itself.
            if (mEndLineArrowHead != null)
                mEndLineArrowHead._StorageChangeState(StorageObjectStates.Normal);
            if (mStartLineArrowHead != null)
                mStartLineArrowHead._StorageChangeState(StorageObjectStates.Normal);
        }

        public override void Save(IStorageContext context)
        {
            // The base part is written inside its own PushBase/PopBase section, and Load reads it
            // back the same way.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Dimension", mDimension);
            // The flag comes before the curves so that Load knows whether an EndCurve entry
            // follows.
            context.CurrentStream.SaveBoolean("HasEndCurve", mEndCurve != null);
            context.CurrentStream.SaveEntity3d("StartCurve", mStartCurve);
            if (mEndCurve != null)
                context.CurrentStream.SaveEntity3d("EndCurve", mEndCurve);
            context.CurrentStream.SaveStorageObject("StartLineArrowHead", mStartLineArrowHead);
            // This key is always written, whatever the arrowhead holds, because Load reads it
            // unconditionally.
            context.CurrentStream.SaveStorageObject("EndLineArrowHead", mEndLineArrowHead);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            bool hasEndCurve;
            Entity3d curve;
            context.CurrentStream.LoadStorageObject("Dimension", out mDimension);
            context.CurrentStream.LoadBoolean("HasEndCurve", out hasEndCurve);
            context.CurrentStream.LoadEntity3d("StartCurve", out curve);
            // An entity that is not a Curve3d leaves the start curve null.
            mStartCurve = curve as Curve3d;
            // When the flag is not set, the EndCurve key is not read and mEndCurve keeps what it
            // held, which is null for a freshly activated object.
            if (hasEndCurve)
            {
                context.CurrentStream.LoadEntity3d("EndCurve", out curve);
                mEndCurve = curve as Curve3d;
            }
            context.CurrentStream.LoadStorageObject("StartLineArrowHead", out mStartLineArrowHead);
            context.CurrentStream.LoadStorageObject("EndLineArrowHead", out mEndLineArrowHead);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
        }
        #endregion
    }
}
