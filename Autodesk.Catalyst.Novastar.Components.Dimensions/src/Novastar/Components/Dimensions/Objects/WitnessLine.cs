/*
 * Stores the witness lines of a dimension and the ordered collection that holds them. Each
 * WitnessLine finds its anchor point, and where it meets the dimension line, from its position in
 * the dimension's WitnessLines. The first line belongs to the start anchor and any other line to
 * the end anchor. The end anchor's line meets the start of the dimension line's end curve.
 * WitnessLines owns the list, passes deletion and restoration on to each line, and copies points
 * from another set by index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// A witness line of a dimension: from near the measured point (StartPoint) to a little past
    /// the dimension line (EndPoint).
    /// </summary>
    public class WitnessLine : StorageObjectIdentified, IDisplayNode
    {
        private AnnotativeDimension mDimension;
        /// <summary>
        /// Both points start at the origin until a constructor or Load sets them.
        /// </summary>
        private Point3d mStartPoint = Point3d.kOrigin;
        private Point3d mEndPoint = Point3d.kOrigin;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public WitnessLine(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public WitnessLine(AnnotativeDimension dimension, Point3d startPoint, Point3d endPoint)
            : base(dimension._StorageProvider)
        {
            mDimension = dimension;
            mStartPoint = startPoint;
            mEndPoint = endPoint;
        }

        public AnnotativeDimension Dimension
        {
            get { return mDimension; }
        }

        public Point3d StartPoint
        {
            get { return mStartPoint; }
            set { mStartPoint = value; }
        }

        public Point3d EndPoint
        {
            get { return mEndPoint; }
            set { mEndPoint = value; }
        }

        /// <summary>
        /// The anchor point this witness line stands on: the first witness line belongs to the
        /// start point, the second to the end point.
        /// </summary>
        public AnchorPoint RelatedAnchorPoint()
        {
            LinearDimension linear = mDimension as LinearDimension;
            if (linear != null)
                return linear.WitnessLines.ElementAt(0) == this ? linear.StartPoint : linear.EndPoint;
            AngularDimension angular = mDimension as AngularDimension;
            if (angular != null)
                return angular.WitnessLines.ElementAt(0) == this ? angular.StartPoint : angular.EndPoint;
            // Any other kind of dimension gives null.
            return null;
        }

        /// <summary>
        /// Where this witness line meets the dimension line: the start of the curve of the dimension
        /// line on its side.
        /// </summary>
        public Point3d IntersectWithDimensionLine()
        {
            DimensionLine line = mDimension.DimensionLine;
            AnchorPoint anchor = RelatedAnchorPoint();
            // For example, the second witness line of a linear dimension has the end anchor and
            // gets StartPntOfEndCurve. The first line, or a line with no anchor, gets
            // StartPntOfStartCurve.
            if (anchor != null && anchor == EndAnchorPoint())
                return line.StartPntOfEndCurve;
            return line.StartPntOfStartCurve;
        }

        private AnchorPoint EndAnchorPoint()
        {
            LinearDimension linear = mDimension as LinearDimension;
            if (linear != null)
                return linear.EndPoint;
            AngularDimension angular = mDimension as AngularDimension;
            return angular != null ? angular.EndPoint : null;
        }

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            // Held through a storage handle; setting null clears it, and it then reads back as
            // null.
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // The same factory draws RadiusWitnessLine and tells the two apart by type.
            get { return WitnessLineGraphicsFactory.Instance; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Dimension", mDimension);
            // The points are saved by value under fixed keys, which Load reads in the same order.
            context.CurrentStream.SavePoint3d("StartPoint", mStartPoint);
            context.CurrentStream.SavePoint3d("EndPoint", mEndPoint);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadStorageObject("Dimension", out mDimension);
            context.CurrentStream.LoadPoint3d("StartPoint", out mStartPoint);
            context.CurrentStream.LoadPoint3d("EndPoint", out mEndPoint);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
        }
    }

    /// <summary>
    /// The witness lines of a dimension, in order: the one of the start point first.
    /// </summary>
    public class WitnessLines : StorageObjectIdentified, IEnumerable<WitnessLine>
    {
        private AnnotativeDimension mDimension;
        /// <summary>
        /// Index order is meaningful: WitnessLine.RelatedAnchorPoint treats index 0 as the start
        /// point's line.
        /// </summary>
        private List<WitnessLine> mWitnessLines = new List<WitnessLine>();

        public WitnessLines(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public WitnessLines(AnnotativeDimension dimension)
            : base(dimension._StorageProvider)
        {
            mDimension = dimension;
        }

        public void Add(WitnessLine witnessLine)
        {
            // Appends, so the first line added becomes the start anchor's line.
            mWitnessLines.Add(witnessLine);
        }

        /// <summary>
        /// Takes the points of the witness lines of another set (a recorded state of this one).
        /// </summary>
        public void UpdateData(WitnessLines source)
        {
            // Lines are paired by index up to the shorter list. With 2 lines here and 3 in the
            // source, the third source line is ignored; the line objects themselves are kept.
            for (int i = 0; i < mWitnessLines.Count && i < source.mWitnessLines.Count; i++)
            {
                mWitnessLines[i].StartPoint = source.mWitnessLines[i].StartPoint;
                mWitnessLines[i].EndPoint = source.mWitnessLines[i].EndPoint;
            }
        }

        public IEnumerator<WitnessLine> GetEnumerator()
        {
            // The list's own enumerator is handed out, so adding a line during enumeration makes
            // it throw.
            return mWitnessLines.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mWitnessLines.GetEnumerator();
        }

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            // Each line follows the collection into the deleted state, after the collection's own
            // base change.
            foreach (WitnessLine line in mWitnessLines)
                line._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            // Restored lines return to Normal in list order.
            foreach (WitnessLine line in mWitnessLines)
                line._StorageChangeState(StorageObjectStates.Normal);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Dimension", mDimension);
            // The lines are saved as a list after the dimension, and Load reads the keys in the
            // same order.
            context.CurrentStream.SaveList("WitnessLines", mWitnessLines);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadStorageObject("Dimension", out mDimension);
            // Load replaces the list made by the field initialiser with the one it reads.
            context.CurrentStream.LoadList("WitnessLines", out mWitnessLines);
        }
    }
}
