/*
 * Models an angular dimension between two anchor points. Its dimension line is two circular arcs
 * that start on the rays through the anchors and meet at the text position, with one witness line
 * per anchor. The anchors' position-changed events either move the whole annotation rigidly, when
 * both anchors sit under the same component definition, or re-evaluate the sick state.
 * AdjustDimensionLine changes the arc radius around the intersection of the two associated lines
 * and extends the witness lines when an arc end falls outside its segment. The measured angle is a
 * stored value (InitialValue) that is saved and loaded; version-0 data has no value and gets it
 * from a migrator.
 */
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Properties;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using System;
using System.Linq;
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    public class AngularDimension : AnnotativeDimension
    {
        #region Private memebers
        /// <summary>
        /// Length in screen pixels of the witness-line tail past the arc. AdjustDimensionLine
        /// converts it to world units when a witness line has no length of its own yet.
        /// </summary>
        private const double DEFAULT_WITNESS_TAIL_PIXEL_LENGTH = 8.0;
        /// <summary>
        /// Screen-pixel gap between the end of an associated segment and the start of a witness
        /// line. It is converted to world units the same way as the tail length.
        /// </summary>
        private const double GAP_FOR_WITNESSLINE = 4.0;
        private AnchorPoint mStartPoint;
        private AnchorPoint mEndPoint;
        protected DimensionLine mDimensionLine;
        protected WitnessLines mWitnessLines;
        /// <summary>
        /// The angle reported by Value. Nothing in this class computes it from geometry: it comes
        /// from SetInitialValue, from the copy constructor, or from storage (format version 1 and
        /// later).
        /// </summary>
        private double mInitialValue;
        /// <summary>
        /// Holds the inverted transform captured on the first qualifying anchor move. The next
        /// qualifying move combines it with the new frame and clears it, so the two events must
        /// come as a pair.
        /// </summary>
        private Matrix3d? mOrignalTransform = null;
        #endregion

        #region Public methods

        /// <summary>
        /// Activation constructor used when the object is created from storage. All fields stay
        /// null until Load fills them, which is why later methods check for null.
        /// </summary>
        public AngularDimension(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Builds a new dimension whose arc radius is the distance from centerPoint to
        /// textPosition. Both anchors are bound to this dimension before the event subscription at
        /// the end.
        /// </summary>
        public AngularDimension(ComponentDefinition componentDefinition, AnchorPoint startPoint, AnchorPoint endPoint, BoundedPlane boundedPlane, Point3d textPosition, Point3d centerPoint)
            : base(componentDefinition, boundedPlane, textPosition, false)
        {
            mWitnessLines = new WitnessLines(this);
            mStartPoint = startPoint;
            mStartPoint.Dimension = this;
            mEndPoint = endPoint;
            mEndPoint.Dimension = this;
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Dimensions, Autodesk.Catalyst.Novastar.Components.Dimensions.Properties.Resources.AngularDimensionDefaultName);
            // Each witness line starts with zero length, with start and end both at its anchor.
            // AdjustDimensionLine treats such a line as invalid and collapses it onto the arc end
            // instead of extending it.
            WitnessLine witnessLine1 = new WitnessLine(this, startPoint.Position, startPoint.Position);
            WitnessLine witnessLine2 = new WitnessLine(this, endPoint.Position, endPoint.Position);
            mWitnessLines = new WitnessLines(this);
            mWitnessLines.Add(witnessLine1);
            mWitnessLines.Add(witnessLine2);
            mDimensionLine = BuildDimensionLine(centerPoint, textPosition, startPoint.Position, endPoint.Position);
            AdviseAnchorPointEvents();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Copy constructor used by NewInstance. It makes new anchor and witness-line objects from
        /// the source's coordinates and copies the RTF text and InitialValue. It then subscribes to
        /// the new anchors' events.
        /// </summary>
        private AngularDimension(AngularDimension source, bool isTransient)
            : base(source, isTransient)
        {
            mStartPoint = new AnchorPoint(source.StartPoint, false);
            mStartPoint.Dimension = this;
            mEndPoint = new AnchorPoint(source.EndPoint, false);
            mEndPoint.Dimension = this;
            DimensionProperties.TextRTFString = source.DimensionProperties.TextRTFString;
            // Witness lines are read by position: index 0 belongs to the start anchor and index 1
            // to the end anchor. This order is assumed throughout the class.
            WitnessLine witnessLine1 = source.WitnessLines.ElementAt(0);
            WitnessLine witnessLine2 = new WitnessLine(this, witnessLine1.StartPoint, witnessLine1.EndPoint);
            WitnessLine witnessLine3 = source.WitnessLines.ElementAt(1);
            WitnessLine witnessLine4 = new WitnessLine(this, witnessLine3.StartPoint, witnessLine3.EndPoint);
            mWitnessLines = new WitnessLines(this);
            mWitnessLines.Add(witnessLine2);
            mWitnessLines.Add(witnessLine4);
            mDimensionLine = new DimensionLine(this, source.DimensionLine.StartCurve, source.DimensionLine.EndCurve);
            mInitialValue = source.mInitialValue;
            AdviseAnchorPointEvents();
        }

        #endregion

        #region Public properties

        public AnchorPoint StartPoint { get { return mStartPoint; } }
        public AnchorPoint EndPoint { get { return mEndPoint; } }
        public override DimensionLine DimensionLine { get { return mDimensionLine; } }
        public WitnessLines WitnessLines { get { return mWitnessLines; } }
        public double InitialValue { get { return mInitialValue; } }

        #endregion

        #region Public methods

        public override AnnotativeDimension NewInstance(bool isTransient = true)
        {
            return new AngularDimension(this, isTransient);
        }

        /// <summary>
        /// Returns the stored angle, not one measured from the current arcs. A geometry change does
        /// not alter the displayed number unless SetInitialValue is called.
        /// </summary>
        public override double Value { get { return mInitialValue; } }

        public override UnitType UnitType { get { return UnitType.Angle; } }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return AngularDimensionGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Skipped when the dimension line is still null, for example on an activation-constructed
        /// instance before Load.
        /// </summary>
        public override void UpdateArrowHeadStyle()
        {
            if (mDimensionLine != null)
            {
                mDimensionLine.StartLineArrowHead.SetArrowHead(DimensionProperties.ArrowHeadStyle);
                mDimensionLine.EndLineArrowHead.SetArrowHead(DimensionProperties.ArrowHeadStyle);
            }
        }

        public override void UpdateArrowHeadSize()
        {
            if (mDimensionLine != null)
            {
                mDimensionLine.StartLineArrowHead.UpdateSizeUsingLineWeight(DimensionProperties.LineThickness);
                mDimensionLine.EndLineArrowHead.UpdateSizeUsingLineWeight(DimensionProperties.LineThickness);
            }
        }

        #endregion

        #region Storage state change

        /// <summary>
        /// After the base changes state, the owned start point, end point, dimension line and
        /// witness lines are marked Deleted along with the dimension.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            mStartPoint._StorageChangeState(StorageObjectStates.Deleted);
            mEndPoint._StorageChangeState(StorageObjectStates.Deleted);
            mDimensionLine._StorageChangeState(StorageObjectStates.Deleted);
            mWitnessLines._StorageChangeState(StorageObjectStates.Deleted);
        }

        /// <summary>
        /// Undoes deletion by moving the owned parts back to the Null state, in the reverse of the
        /// deletion order.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            mWitnessLines._StorageChangeState(StorageObjectStates.Null);
            mDimensionLine._StorageChangeState(StorageObjectStates.Null);
            mEndPoint._StorageChangeState(StorageObjectStates.Null);
            mStartPoint._StorageChangeState(StorageObjectStates.Null);
        }

        #endregion

        #region Update

        /// <summary>
        /// After the base updates the text gap, this sends a redraw request for the dimension line
        /// through its own graphics factory so the arcs reflect the new gap. It always reports
        /// true.
        /// </summary>
        public override bool UpdateTextGap()
        {
            base.UpdateTextGap();

            if (DimensionLine != null)
            {
                var dimensionLineDrawable = new TypedPathedObject<IDisplayNode, IDisplayNode>(DimensionLine);
                var dimensionLineSyncRequest = new DisplayNodeGraphicsFactoryUpdateRequest(dimensionLineDrawable, UpdateFlags.Redraw);
                dimensionLineDrawable.Object.GraphicsFactory.Update(dimensionLineSyncRequest);
            }

            return true;
        }

        #endregion

        #region Content

        /// <summary>
        /// A user-overridden text returns the plain text of the stored RTF, or an empty string when
        /// no RTF is stored. Otherwise Value is formatted as an angle with the given precision and
        /// unit codes.
        /// </summary>
        public override string GenerateContent(byte precisionValue, byte unitValue)
        {
            if (TextUserOverrided)
            {
                if (string.IsNullOrEmpty(DimensionProperties.TextRTFString))
                {
                    return string.Empty;
                }

                return RTFConvertor.GetText(DimensionProperties.TextRTFString);
            }

            var generatedContent = Document.Units.GetStringFromValue(Value, UnitType.Angle, precisionValue, unitValue);
            return generatedContent;
        }

        #endregion

        /// <summary>
        /// The dimension is sick unless both anchors are associated with non-null objects whose
        /// world-space lines intersect. For example, two parallel associated lines make
        /// IsAssociatedObjectsCoplanar return false, so IsSick becomes true.
        /// </summary>
        public override void CheckSickState()
        {
            bool hasAssociation = StartPoint.Associated && EndPoint.Associated
                               && StartPoint.AssociatedObject != null
                               && EndPoint.AssociatedObject != null;
            bool isCoplanar = true;
            if (hasAssociation)
            {
                isCoplanar = IsAssociatedObjectsCoplanar();
            }

            if (!hasAssociation || !isCoplanar)
            {
                IsSick = true;
            }
            else
            {
                IsSick = false;
            }
        }

        /// <summary>
        /// Sets the value that Value and GenerateContent report. No redraw or text update is
        /// triggered here.
        /// </summary>
        public void SetInitialValue(double value)
        {
            mInitialValue = value;
        }

        #region Load and Save

        /// <summary>
        /// The base state is written inside an "AnnotativeDimension" base scope, followed by the
        /// owned parts and InitialValue. Load reads them in the same order.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotativeDimension");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveStorageObject("StartPoint", mStartPoint);
            context.CurrentStream.SaveStorageObject("EndPoint", mEndPoint);
            context.CurrentStream.SaveStorageObject("DimensionLine", mDimensionLine);
            context.CurrentStream.SaveStorageObject("WitnessLines", mWitnessLines);
            context.CurrentStream.SaveDouble("InitialValue", mInitialValue);
        }

        public override void Load(IStorageContext context)
        {
            // Version 0 data has no InitialValue. It loads the same parts and then registers
            // CalculateInitAngularDimensionMigrator to supply the angle afterwards. Version 1
            // reads the value directly.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                case 0:
                    context.CurrentStream.PushBase("AnnotativeDimension");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadStorageObject("StartPoint", out mStartPoint);
                    context.CurrentStream.LoadStorageObject("EndPoint", out mEndPoint);
                    context.CurrentStream.LoadStorageObject("DimensionLine", out mDimensionLine);
                    context.CurrentStream.LoadStorageObject("WitnessLines", out mWitnessLines);

                    context.RequiresMigration(CalculateInitAngularDimensionMigrator.Instance);
                    break;
                case 1:
                    context.CurrentStream.PushBase("AnnotativeDimension");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadStorageObject("StartPoint", out mStartPoint);
                    context.CurrentStream.LoadStorageObject("EndPoint", out mEndPoint);
                    context.CurrentStream.LoadStorageObject("DimensionLine", out mDimensionLine);
                    context.CurrentStream.LoadStorageObject("WitnessLines", out mWitnessLines);

                    context.CurrentStream.LoadDouble("InitialValue", out mInitialValue);
                    break;
            }

            // The loaded anchor points are the objects read from storage, so the event
            // subscriptions have to be made here.
            AdviseAnchorPointEvents();
        }

        #endregion

        #region Event handleres

        /// <summary>
        /// Reacts to an anchor moving. When both anchors are attached under the same component
        /// definition and the sender is enabled, the first event stores the inverse of the old
        /// frame and returns without a sick-state check. The second event turns the pair into one
        /// rigid transform and applies it with TransferTo.
        /// </summary>
        private void AnchorPoint_OnPositionChanged(AnchorPointPositionChangeContext context)
        {
            AnchorPoint point = context.Sender as AnchorPoint;
            if (point == null)
            {
                return;
            }

            if (IsAttachOnTheSameTarget && point.Enabled)
            {
                if (!mOrignalTransform.HasValue)
                {
                    Matrix3d resultMatrix = Matrix3d.Identity;
                    // For the first event, only the moving anchor's old position is known from the
                    // context. The frame uses that old position with the other anchor's current
                    // position and the old base point.
                    if (point == StartPoint)
                    {
                        resultMatrix = DimensionUtility.CalculateTransform(context.OriginalValue, EndPoint.Position, context.BasePointOriginalValue);
                    }
                    else
                    {
                        resultMatrix = DimensionUtility.CalculateTransform(StartPoint.Position, context.OriginalValue, context.BasePointOriginalValue);
                    }

                    resultMatrix.invert();
                    mOrignalTransform = resultMatrix;
                    return;
                }
                else
                {
                    // The new frame uses both current anchor positions and the new base point.
                    // Multiplying by the stored inverse gives a transform that maps the old frame
                    // onto the new one.
                    Matrix3d changedMatrix = DimensionUtility.CalculateTransform(StartPoint.Position, EndPoint.Position, context.BasePointNewValue);
                    Matrix3d resultMatrix = changedMatrix * mOrignalTransform.Value;
                    mOrignalTransform = null;
                    TransferTo(resultMatrix);
                }
            }

            CheckSickState();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Subscribes the shared handler to whichever anchors are non-null. Both anchors report to
        /// the same method, which tells them apart by sender.
        /// </summary>
        private void AdviseAnchorPointEvents()
        {
            if (StartPoint != null)
            {
                StartPoint.OnPositionChanged += AnchorPoint_OnPositionChanged;
            }

            if (EndPoint != null)
            {
                EndPoint.OnPositionChanged += AnchorPoint_OnPositionChanged;
            }
        }

        /// <summary>
        /// True only when both anchors are associated with non-null objects and their paths, cut
        /// back to the last ComponentDefinition, compare equal. In that case the annotation moves
        /// rigidly with its target instead of being re-fitted.
        /// </summary>
        private bool IsAttachOnTheSameTarget
        {
            get
            {
                if (StartPoint == null || !StartPoint.Associated || StartPoint.AssociatedObject == null)
                {
                    return false;
                }

                if (EndPoint == null || !EndPoint.Associated || EndPoint.AssociatedObject == null)
                {
                    return false;
                }

                PathedObject startAssociatedObject = StartPoint.AssociatedObject;
                startAssociatedObject.PopToLast(typeof(ComponentDefinition), true);
                PathedObject endAssociatedObject = EndPoint.AssociatedObject;
                endAssociatedObject.PopToLast(typeof(ComponentDefinition), true);

                return startAssociatedObject == endAssociatedObject;
            }
        }

        /// <summary>
        /// Applies one matrix to every geometric part: the witness-line endpoints, both arcs and
        /// the text position. Drawing is suspended around the changes so there is only one redraw
        /// at the end.
        /// </summary>
        private void TransferTo(Matrix3d transform)
        {
            Document.DrawSuspend();

            foreach (var witnessLine in WitnessLines)
            {
                witnessLine.StartPoint = transform * witnessLine.StartPoint;
                witnessLine.EndPoint = transform * witnessLine.EndPoint;
            }

            DimensionLine.StartCurve = DimensionLine.StartCurve.transformBy(transform) as Curve3d;
            DimensionLine.EndCurve = DimensionLine.EndCurve.transformBy(transform) as Curve3d;
            DimensionProperties.TextPosition = transform * DimensionProperties.TextPosition;

            // The dimension plane is moved only when both anchors are enabled. Its normal and its
            // point are transformed separately and then combined into a new bounded plane.
            if (StartPoint.Enabled && EndPoint.Enabled)
            {
                Vector3d normal;
                Point3d point;

                normal = transform * DimensionPlane.Location.normal;
                point = transform * DimensionPlane.Location.pointOnPlane;
                DimensionPlane.Location = new BoundedPlane(point, normal);
            }

            UpdateText();
            Update();
            Document.DrawResume(drawBackToFront: false);
        }

        /// <summary>
        /// Changes the arc radius to the distance from the arc center to position, keeping each
        /// arc's start and end angles. The witness lines and text position follow. It returns false
        /// when there is nothing to change: no arcs, a radius within tolerance of the current one,
        /// or a position at the center.
        /// </summary>
        public bool AdjustDimensionLine(Point3d position, bool immediateUpdate = true)
        {
            if (mDimensionLine == null ||
                mDimensionLine.StartCurve == null ||
                mDimensionLine.EndCurve == null)
            {
                return false;
            }

            // Both curves are used as circular arcs. Their centers, normals, reference vectors and
            // angles are kept so the arcs can be rebuilt at the new radius.
            var arc1 = mDimensionLine.StartCurve as CircArc3d;
            var arc2 = mDimensionLine.EndCurve as CircArc3d;
            var center1 = arc1.center;
            var normal1 = arc1.normal;
            var refVec1 = arc1.refVec;
            var originStartAngle1 = arc1.startAng;
            var originEndAngle1 = arc1.endAng;
            var originStartPoint1 = arc1.startPoint;

            var center2 = arc2.center;
            var normal2 = arc2.normal;
            var refVec2 = arc2.refVec;
            var originStartAngle2 = arc2.startAng;
            var originEndAngle2 = arc2.endAng;
            var originStartPoint2 = arc2.startPoint;
            // A witness line counts as valid only when its endpoints differ. Zero-length lines get
            // default pixel-based lengths below instead of keeping their current lengths.
            var witnessLine1IsValid = !WitnessLines.ElementAt(0).StartPoint.isEqualTo
                                (WitnessLines.ElementAt(0).EndPoint, Tol.defaultTol);
            var witnessLine2IsValid = !WitnessLines.ElementAt(1).StartPoint.isEqualTo
                                (WitnessLines.ElementAt(1).EndPoint, Tol.defaultTol);
            var witnessLine1Length = 0.0;
            var witnessLine2Length = 0.0;
            var witnessLine3Length = 0.0;
            var witnessLine4Length = 0.0;
            if (witnessLine1IsValid)
            {
                // The tail length of each valid witness line is the distance from the current arc
                // start to the witness end. It is kept when the arc is moved.
                witnessLine1Length = originStartPoint1.distanceTo(WitnessLines.ElementAt(0).EndPoint);
            }
            if (witnessLine2IsValid)
            {
                witnessLine2Length = originStartPoint2.distanceTo(WitnessLines.ElementAt(1).EndPoint);
            }

            // Only the first arc's radius is compared with the new distance. The two arcs share a
            // center and radius as built by BuildDimensionLine.
            var radius = arc1.radius;
            var center = Point3d.kOrigin;
            var projectedLength = 0.0;
            var isIntersection = false;
            Line3d returnXLine = null;
            Line3d returnYLine = null;
            var move1 = false;
            var move2 = false;

            // When both anchors are associated with lines whose curves are segments, the center
            // becomes the world-space intersection of the two infinite lines. If they do not
            // intersect, the arc's own center is used below.
            if (StartPoint.AssociatedObject != null && EndPoint.AssociatedObject != null)
            {
                var line1 = StartPoint.AssociatedObject.Object as Line;
                var line2 = EndPoint.AssociatedObject.Object as Line;
                if (line1 != null && line2 != null)
                {
                    var seg1 = line1.Curve as LineSeg3d;
                    var seg2 = line2.Curve as LineSeg3d;
                    if (seg1 != null && seg2 != null)
                    {
                        var trans1 = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(StartPoint.AssociatedObject);
                        var trans2 = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(EndPoint.AssociatedObject);
                        seg1 = seg1.transformBy(trans1) as LineSeg3d;
                        seg2 = seg2.transformBy(trans2) as LineSeg3d;
                        var axis1 = new Line3d(seg1.start, seg1.end);
                        var axis2 = new Line3d(seg2.start, seg2.end);
                        var intersectPoint = Point3d.kOrigin;
                        isIntersection = axis1.intersectWith(axis2, ref intersectPoint, Tol.defaultTol);
                        if (isIntersection)
                        {
                            center = intersectPoint;
                            projectedLength = center.distanceTo(position);
                            if (Math.Abs(projectedLength - radius) < Tol.defaultTol.equalPoint ||
                                projectedLength < Tol.defaultTol.equalPoint)
                            {
                                //The point is not changed, nothing to update.
                                return false;
                            }

                            // The arc start points fix the two ray directions from the center.
                            // Scaling them by the new radius gives where the arcs will start. For
                            // example, with the center at the origin, a ray along +x and a new
                            // radius of 15, the new start point is (15,0,0).
                            var secondAxis = new Vector3d(center, arc1.startPoint);
                            secondAxis.normalize();
                            var thirdAxis = new Vector3d(center, arc2.startPoint);
                            thirdAxis.normalize();
                            var newStartPoint1 = center + secondAxis * projectedLength;
                            var newStartPoint2 = center + thirdAxis * projectedLength;
                            var returnOriginX = Point3d.kOrigin;
                            var returnOriginY = Point3d.kOrigin;
                            // Segment parameters outside 0..1 mean the new arc start lies beyond
                            // that end of the segment. A witness line is then needed from that
                            // segment end, and returnOriginX records which end.
                            var param = seg1.paramOf(newStartPoint1);
                            if (param < 0.0)
                            {
                                move1 = true;
                                returnOriginX = seg1.start;
                            }
                            else if (param > 1.0)
                            {
                                move1 = true;
                                returnOriginX = seg1.end;
                            }
                            else
                            {
                                move1 = false;
                            }
                            param = seg2.paramOf(newStartPoint2);
                            if (param < 0.0)
                            {
                                move2 = true;
                                returnOriginY = seg2.start;
                            }
                            else if (param > 1.0)
                            {
                                move2 = true;
                                returnOriginY = seg2.end;
                            }
                            else
                            {
                                move2 = false;
                            }
                            if (witnessLine1IsValid)
                            {
                                // For a valid witness line, the gap between its start and the
                                // nearest point on the segment is measured so the same gap can be
                                // kept after the move.
                                var projectXPoint = WitnessLines.ElementAt(0).StartPoint;
                                var witnessLine1OriginalStartPoint = seg1.closestPointTo(projectXPoint);
                                witnessLine3Length = projectXPoint.distanceTo(witnessLine1OriginalStartPoint);
                            }
                            if (witnessLine2IsValid)
                            {
                                var projectYPoint = WitnessLines.ElementAt(1).StartPoint;
                                var witnessLine2OriginalStartPoint = seg2.closestPointTo(projectYPoint);
                                witnessLine4Length = projectYPoint.distanceTo(witnessLine2OriginalStartPoint);
                            }
                            returnXLine = new Line3d(returnOriginX, secondAxis);
                            returnYLine = new Line3d(returnOriginY, thirdAxis);
                        }
                    }
                }
            }
            if (!isIntersection)
            {
                center = arc1.center;
                projectedLength = center.distanceTo(position);
                if (Math.Abs(projectedLength - radius) < Tol.defaultTol.equalPoint ||
                    projectedLength < Tol.defaultTol.equalPoint)
                {
                    //The point is not changed, nothing to update.
                    return false;
                }
            }

            // The arcs are rebuilt with the original angles, so only the radius and possibly the
            // center change. For example, with a center at the origin, a radius of 10 and position
            // at (0,15,0), both arcs get radius 15.
            Document.DrawSuspend();
            DimensionLine.StartCurve = new CircArc3d(center, normal1, refVec1, projectedLength, originStartAngle1,
                                                originEndAngle1);
            DimensionLine.EndCurve = new CircArc3d(center, normal2, refVec2, projectedLength, originStartAngle2,
                                                originEndAngle2);
            var startPointOfStart = DimensionLine.StartPntOfStartCurve;
            var startPointOfEnd = DimensionLine.StartPntOfEndCurve;
            if (isIntersection)
            {
                // When the arc start is past the segment, the witness line runs outward along the
                // ray. It starts a gap beyond the segment end and ends a tail past the arc.
                // Default pixel-derived gap and tail are used when the line had no length before.
                if (move1)
                {
                    var param = returnXLine.pointOnLine;
                    var lineDir = (startPointOfStart - center).normal();
                    if (!witnessLine1IsValid)
                    {
                        witnessLine3Length = PixelLengthToWorld(Document.DefaultModelWindow, param, GAP_FOR_WITNESSLINE);
                        witnessLine1Length = PixelLengthToWorld(Document.DefaultModelWindow, startPointOfStart,
                                                                DEFAULT_WITNESS_TAIL_PIXEL_LENGTH);
                    }

                    WitnessLines.ElementAt(0).StartPoint = param + witnessLine3Length * lineDir;
                    WitnessLines.ElementAt(0).EndPoint = startPointOfStart + witnessLine1Length * lineDir;
                }
                else
                {
                    // When the arc start lies over the segment itself, no witness line is needed,
                    // so it is collapsed onto the arc start.
                    WitnessLines.ElementAt(0).StartPoint = WitnessLines.ElementAt(0).EndPoint = startPointOfStart;
                }

                if (move2)
                {
                    var param = returnYLine.pointOnLine;
                    var lineDir = (startPointOfEnd - center).normal();
                    if (!witnessLine2IsValid)
                    {
                        witnessLine4Length = PixelLengthToWorld(Document.DefaultModelWindow, param, GAP_FOR_WITNESSLINE);
                        witnessLine2Length = PixelLengthToWorld(Document.DefaultModelWindow, startPointOfEnd,
                                                                DEFAULT_WITNESS_TAIL_PIXEL_LENGTH);
                    }

                    WitnessLines.ElementAt(1).StartPoint = param + witnessLine4Length * lineDir;
                    WitnessLines.ElementAt(1).EndPoint = startPointOfEnd + witnessLine2Length * lineDir;
                }
                else
                {
                    WitnessLines.ElementAt(1).StartPoint = WitnessLines.ElementAt(1).EndPoint = startPointOfEnd;
                }
            }
            else
            {
                // Without an intersection center, a valid witness line keeps its start and only
                // its end moves to the new arc start plus the preserved tail. An invalid one stays
                // collapsed.
                if (witnessLine1IsValid)
                {
                    var lineDir = (startPointOfStart - center).normal();
                    WitnessLines.ElementAt(0).EndPoint = startPointOfStart + witnessLine1Length * lineDir;
                }
                else
                {
                    WitnessLines.ElementAt(0).StartPoint = WitnessLines.ElementAt(0).EndPoint = startPointOfStart;
                }
                if (witnessLine2IsValid)
                {
                    var lineDir = (startPointOfEnd - center).normal();
                    WitnessLines.ElementAt(1).EndPoint = startPointOfEnd + witnessLine2Length * lineDir;
                }
                else
                {
                    WitnessLines.ElementAt(1).StartPoint = WitnessLines.ElementAt(1).EndPoint = startPointOfEnd;
                }
            }

            // The text is projected onto the plane through both arc starts and the center, then
            // pushed out along that direction to the new radius. This keeps the text on the arcs.
            var dimensionPlane = new Plane(startPointOfStart, center, startPointOfEnd);
            var closestPoint = dimensionPlane.closestPointTo(DimensionProperties.TextPosition, Tol.defaultTol);
            var vec = new Vector3d(center, closestPoint);
            vec.normalize();
            DimensionProperties.TextPosition = center + vec * projectedLength;
            Document.DrawResume(drawBackToFront: false);
            // With immediateUpdate false, the caller is responsible for calling Update and drawing
            // afterwards.
            if (immediateUpdate)
            {
                Update();
                Document.Draw();
            }

            return true;
        }

        /// <summary>
        /// Despite the name, the test is whether the two associated lines, moved into world space,
        /// intersect within default tolerance. Non-line objects and non-segment curves give false.
        /// </summary>
        private bool IsAssociatedObjectsCoplanar()
        {
            if (StartPoint.AssociatedObject == null || EndPoint.AssociatedObject == null)
            {
                return false;
            }

            var firstLine = StartPoint.AssociatedObject.Object as Line;
            var secondLine = EndPoint.AssociatedObject.Object as Line;
            if (firstLine == null || secondLine == null)
            {
                return false;
            }

            LineSeg3d startSeg = firstLine.Curve as LineSeg3d;
            LineSeg3d endSeg = secondLine.Curve as LineSeg3d;

            if (startSeg != null && endSeg != null)
            {
                var transform1 = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(StartPoint.AssociatedObject);
                var transform2 = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(EndPoint.AssociatedObject);
                var axis1 = new Line3d(transform1 * startSeg.start, transform1 * startSeg.end);
                var axis2 = new Line3d(transform2 * endSeg.start, transform2 * endSeg.end);

                var intersectPoint = Point3d.kOrigin;
                return axis1.intersectWith(axis2, ref intersectPoint, Tol.defaultTol);
            }
            return false;
        }

        /// <summary>
        /// Converts a length in screen pixels at worldPoint into a world length. The distance from
        /// the point to the ray's point from GetRayFromWorld is passed as the depth to
        /// GetDeviceSizeForWorldSize.
        /// </summary>
        private double PixelLengthToWorld(ModelWindow window, Point3d worldPoint, double pixelLength)
        {
            Ray3d ray1 = window.GetRayFromWorld(worldPoint, pixelLength);
            double dist = worldPoint.distanceTo(ray1.pointOnLine);
            double d_scaled = window.GetDeviceSizeForWorldSize(pixelLength, dist);
            return d_scaled;
        }

        /// <summary>
        /// The radius is the distance from the center to the text position. Each anchor direction
        /// is scaled to that radius, and each arc runs from there through a midpoint to the text
        /// position, so the two arcs meet at the text. For example, with the center at the origin,
        /// text at (0,10,0) and an anchor toward +x, the first arc goes from (10,0,0) through about
        /// (7.07,7.07,0) to (0,10,0).
        /// </summary>
        private DimensionLine BuildDimensionLine(Point3d centerPoint, Point3d textPosition, Point3d firstAnchorPoint, Point3d secondAnchorPoint)
        {
            double distance = textPosition.distanceTo(centerPoint);

            Vector3d vecFirst = firstAnchorPoint - centerPoint;
            Vector3d vecFirstNormal = vecFirst.normal();
            Point3d vecFirstFinal = centerPoint + vecFirstNormal * distance;

            Vector3d vecSecond = secondAnchorPoint - centerPoint;
            Vector3d vecSecondNormal = vecSecond.normal();
            Point3d vecSecondFinal = centerPoint + vecSecondNormal * distance;

            Point3d middleFirstPt = GetMiddlePointOfCircArc(vecFirstFinal, textPosition, centerPoint);
            Point3d middleLastPt = GetMiddlePointOfCircArc(vecSecondFinal, textPosition, centerPoint);

            CircArc3d firstPartCircArc = new CircArc3d(vecFirstFinal, middleFirstPt, textPosition);
            CircArc3d lastPartCircArc = new CircArc3d(vecSecondFinal, middleLastPt, textPosition);

            return new DimensionLine(this, firstPartCircArc, lastPartCircArc);
        }

        /// <summary>
        /// Takes the chord midpoint between startPt and endPt and pushes it out from the center to
        /// the radius of startPt. This gives a point on the circle between the two points for the
        /// three-point arc constructor. For example, (10,0,0) and (0,10,0) around the origin give
        /// about (7.07,7.07,0).
        /// </summary>
        private Point3d GetMiddlePointOfCircArc(Point3d startPt, Point3d endPt, Point3d centerPt)
        {
            Point3d midPoint = new Point3d((startPt.x + endPt.x) / 2, (startPt.y + endPt.y) / 2, (startPt.z + endPt.z) / 2);

            Vector3d midPointVec = (midPoint - centerPt).normal();
            double length = startPt.distanceTo(centerPt);
            Point3d midPt = centerPt + midPointVec * length;
            return midPt;
        }
        #endregion
    }
}
