/*
 * Models a linear dimension between two anchor points, drawn as two witness lines and a dimension
 * line split into two half segments that meet in the middle, and keeps that geometry in step as
 * the anchors move. The measured value is either the straight distance between the anchors or the
 * perpendicular distance from one anchor to the line edge the other anchor is attached to, chosen
 * by the distance type. Anchor movement arrives through one position-changed handler. When both
 * anchors sit on the same target it applies a single rigid transform; otherwise it rotates and
 * rescales the layout about the anchor that stayed put. Switching the distance type rebuilds the
 * layout through UpdateByDistanceType. The anchors, both line objects and the distance type are
 * saved together and reloaded by storage version, after which the anchor events are subscribed
 * again.
 */
using System.Linq;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    public class LinearDimension : AnnotativeDimension
    {
        /// <summary>
        /// Both anchors get a back reference to this dimension, and the position-changed handler is
        /// attached to each once they are set.
        /// </summary>
        private AnchorPoint mStartPoint;
        private AnchorPoint mEndPoint;

        // Graphical Geometry
        private DimensionLine mDimensionLine;
        private WitnessLines mWitnessLines;

        /// <summary>
        /// Selects which distance Value reports and how anchor moves are handled; the constructor
        /// taking a component definition leaves it at the enum default, while Load sets it from
        /// storage or to TwoPoints for version 0 data.
        /// </summary>
        private DistanceType mDistanceType;

        // Record the orginal transform object for update based on transform
        private Matrix3d? mOrignalTransform = null;

        /// <summary>
        /// Fields stay unassigned here; Load assigns them from storage and subscribes to the anchor
        /// events.
        /// </summary>
        public LinearDimension(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LinearDimension(ComponentDefinition componentDefinition, AnchorPoint startPoint, AnchorPoint endPoint, BoundedPlane boundedPlane, Point3d textPosition)
            : base(componentDefinition, boundedPlane, textPosition)
        {
            mWitnessLines = new WitnessLines(this);

            mStartPoint = startPoint;
            mStartPoint.Dimension = this;

            mEndPoint = endPoint;
            mEndPoint.Dimension = this;

            // The default display name is generated against the dimensions already present in the
            // component definition.
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Dimensions, Autodesk.Catalyst.Novastar.Components.Dimensions.Properties.Resources.LinearDimensionDefaultName);

            // Create Location WitnessLine
            Vector3d vector = startPoint.Position - endPoint.Position;
            // The cross product lies in the dimension plane at right angles to the measured
            // segment, so the witness lines stand perpendicular to it; e.g. start (10,0,0), end
            // (0,0,0) and normal (0,0,1) give vector (10,0,0) and offset (0,10,0), as long as the
            // segment.
            Vector3d planeNormal = boundedPlane.normal.crossProduct(vector);
            // Each witness line runs from its anchor to the offset point, so the initial lines
            // touch the anchors with no gap.
            WitnessLine wl1 = new WitnessLine(this, startPoint.Position, startPoint.Position + planeNormal);
            WitnessLine wl2 = new WitnessLine(this, endPoint.Position, endPoint.Position + planeNormal);
            mWitnessLines.Add(wl1);
            mWitnessLines.Add(wl2);

            // Create Location Dimension Line
            Point3d wlLinePoint1 = startPoint.Position + planeNormal;
            Point3d wlLinePoint2 = endPoint.Position + planeNormal;
            // Midpoint of the two offset points, e.g. (10,10,0) and (0,10,0) give (5,10,0); both
            // dimension-line halves end here.
            Point3d mediaPoint = new Point3d((wlLinePoint1.x + wlLinePoint2.x) / 2, (wlLinePoint1.y + wlLinePoint2.y) / 2, (wlLinePoint1.z + wlLinePoint2.z) / 2);

            // Each half starts at a witness-line end and ends at the midpoint, which is the layout
            // later code reads through StartPntOfStartCurve and StartPntOfEndCurve.
            mDimensionLine = new DimensionLine(this, new LineSeg3d(wlLinePoint1, mediaPoint), new LineSeg3d(wlLinePoint2, mediaPoint));

            AdviseAnchorPointEvents();
        }

        /// <summary>
        /// Copies the source dimension: new anchor objects are built from the source anchors and
        /// pointed back at the copy, and the witness lines are rebuilt from the source's first two
        /// lines.
        /// </summary>
        public LinearDimension(LinearDimension source, bool isTransient)
            : base(source, isTransient)
        {
            mStartPoint = new AnchorPoint(source.StartPoint, false);
            mStartPoint.Dimension = this;
            mEndPoint = new AnchorPoint(source.EndPoint, false);
            mEndPoint.Dimension = this;

            // Copy text
            this.DimensionProperties.TextRTFString = source.DimensionProperties.TextRTFString;

            // Create Location WitnessLine
            WitnessLine srcwl1 = source.WitnessLines.ElementAt(0);
            WitnessLine wl1 = new WitnessLine(this, srcwl1.StartPoint, srcwl1.EndPoint);
            WitnessLine srcwl2 = source.WitnessLines.ElementAt(1);
            WitnessLine wl2 = new WitnessLine(this, srcwl2.StartPoint, srcwl2.EndPoint);
            mWitnessLines = new WitnessLines(this);
            mWitnessLines.Add(wl1);
            mWitnessLines.Add(wl2);

            // Create ang assign to mDimensionLine
            mDimensionLine = new DimensionLine(this, source.DimensionLine.StartCurve, source.DimensionLine.EndCurve);

            // Copy distance type
            mDistanceType = source.Type;

            // Subscribes to the copy's own anchors, not to those of the source.
            AdviseAnchorPointEvents();
        }

        public AnchorPoint StartPoint
        {
            get
            {
                return mStartPoint;
            }
        }

        public AnchorPoint EndPoint
        {
            get
            {
                return mEndPoint;
            }
        }

        public override DimensionLine DimensionLine
        {
            get
            {
                return mDimensionLine;
            }
        }

        public WitnessLines WitnessLines
        {
            get
            {
                return mWitnessLines;
            }
        }

        /// <summary>
        /// Setting the type only stores it; the geometry is not laid out again, which is what
        /// UpdateByDistanceType does.
        /// </summary>
        public DistanceType Type
        {
            get { return mDistanceType; }
            set { mDistanceType = value; }
        }

        /// <summary>
        /// Applies one matrix to all drawn geometry, that is both witness lines, both
        /// dimension-line halves and the text position, with drawing suspended until the text and
        /// dimension have been updated.
        /// </summary>
        public void TransformBy(Matrix3d transform)
        {
            Document.DrawSuspend();
            foreach (WitnessLine line in this.WitnessLines)
            {
                line.StartPoint = transform * line.StartPoint;
                line.EndPoint = transform * line.EndPoint;
            }

            this.DimensionLine.StartCurve = this.DimensionLine.StartCurve.transformBy(transform) as Curve3d;
            this.DimensionLine.EndCurve = this.DimensionLine.EndCurve.transformBy(transform) as Curve3d;

            this.DimensionProperties.TextPosition = transform * this.DimensionProperties.TextPosition;

            // The plane is rebuilt only when both anchors are enabled, re-anchored at the start
            // point with the transformed normal.
            if (StartPoint.Enabled && EndPoint.Enabled)
            {
                var normal = transform * this.DimensionPlane.Location.normal;
                this.DimensionPlane.Location = new BoundedPlane(StartPoint.Position, normal);
            }

            // Text is refreshed after the geometry has moved, then the dimension itself is
            // updated.
            UpdateText();
            Update();
            Document.DrawResume(false);
        }

        /// <summary>
        /// Returns 0 when either anchor is missing or the edge point cannot be found; e.g.
        /// TwoPoints with anchors at (0,0,0) and (3,4,0) gives 5.
        /// </summary>
        public override double Value
        {
            get
            {
                // Calculate the value of the dimension.
                double value = 0;

                if (StartPoint == null || EndPoint == null)
                {
                    return value;
                }

                switch(mDistanceType)
                {
                    case DistanceType.TwoPoints:
                        value = StartPoint.Position.distanceTo(EndPoint.Position);
                        break;

                    // Perpendicular distance from the end anchor to the line of the edge the start
                    // anchor is attached to: edge (0,0,0)-(10,0,0) with the end at (4,3,0) gives
                    // foot (4,0,0) and value 3.
                    case DistanceType.EndPointToStartEdge:
                        {
                            Point3d closestPoint;
                            Vector3d dir;
                            if (GetClosestPoint(mDistanceType, out closestPoint, out dir))
                            {
                                value = closestPoint.distanceTo(EndPoint.Position);
                            }
                            break;
                        }

                    // Mirror case: the foot lies on the end anchor's edge and the distance is
                    // taken to the start anchor.
                    case DistanceType.StartPointToEndEdge:
                        {
                            Point3d closestPoint;
                            Vector3d dir;
                            if (GetClosestPoint(mDistanceType, out closestPoint, out dir))
                            {
                                value = closestPoint.distanceTo(StartPoint.Position);
                            }
                            break;
                        }

                    default:
                        break;
                }

                return value;
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return LinearDimensionGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Both arrowheads take the current style; nothing happens while the dimension line is
        /// unset, as after the activation constructor.
        /// </summary>
        public override void UpdateArrowHeadStyle()
        {
            if (mDimensionLine != null)
            {
                mDimensionLine.StartLineArrowHead.SetArrowHead(DimensionProperties.ArrowHeadStyle);
                mDimensionLine.EndLineArrowHead.SetArrowHead(DimensionProperties.ArrowHeadStyle);
            }
        }

        /// <summary>
        /// Arrowhead size follows the line thickness set in the dimension properties.
        /// </summary>
        public override void UpdateArrowHeadSize()
        {
            if (mDimensionLine != null)
            {
                mDimensionLine.StartLineArrowHead.UpdateSizeUsingLineWeight(DimensionProperties.LineThickness);
                mDimensionLine.EndLineArrowHead.UpdateSizeUsingLineWeight(DimensionProperties.LineThickness);
            }
        }

        public override AnnotativeDimension NewInstance(bool isTransient = true)
        {
            return new LinearDimension(this, isTransient);
        }

        /// <summary>
        /// After the base adjusts the gap, the dimension line's own graphics factory is asked to
        /// rebuild with modified extents so its graphics pick up the change; the base call's result
        /// is not used and true is returned.
        /// </summary>
        public override bool UpdateTextGap()
        {
            base.UpdateTextGap();

            if (this.DimensionLine != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> displayNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.DimensionLine);
                DisplayNodeGraphicsFactoryUpdateRequest DimensionLineUpdateRequest =
                                        new DisplayNodeGraphicsFactoryUpdateRequest(displayNodePath, UpdateFlags.UpdateModifyExtents);
                displayNodePath.Object.GraphicsFactory.Update(DimensionLineUpdateRequest);
            }

            return true;
        }

        /// <summary>
        /// Deletion cascades to the owned anchors and line objects after the base has changed
        /// state.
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
        /// Restores the children to normal in the reverse of the deletion order.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();

            mWitnessLines._StorageChangeState(StorageObjectStates.Normal);
            mDimensionLine._StorageChangeState(StorageObjectStates.Normal);
            mEndPoint._StorageChangeState(StorageObjectStates.Normal);
            mStartPoint._StorageChangeState(StorageObjectStates.Normal);
        }

        /// <summary>
        /// User-overridden text is returned as plain text converted from the stored RTF, or empty
        /// when none is stored; otherwise the computed Value is formatted as a length with the
        /// requested precision and unit.
        /// </summary>
        public override string GenerateContent(byte precisionValue, byte unitValue)
        {
            // Generate Content
            if (TextUserOverrided)
            {
                if (string.IsNullOrEmpty(DimensionProperties.TextRTFString))
                {
                    return string.Empty;
                }
                else
                {
                    return RTFConvertor.GetText(DimensionProperties.TextRTFString);
                }
            }
            else
            {
                string content = Document.Units.GetStringFromValue(Value, UnitType.Length, precisionValue, unitValue);
                return content;
            }
        }

        /// <summary>
        /// The flag is recomputed on each call: sick while either anchor is marked associated but
        /// has lost its associated object, and cleared once both resolve.
        /// </summary>
        public override void CheckSickState()
        {
            if ((StartPoint.Associated && StartPoint.AssociatedObject == null) ||
                (EndPoint.Associated && EndPoint.AssociatedObject == null))
            {
                IsSick = true;
            }
            else
            {
                IsSick = false;
            }
        }

        /// <summary>
        /// Single handler for both anchors; context.Sender identifies which one moved.
        /// </summary>
        private void AnchorPoint_OnPositionChanged(AnchorPointPositionChangeContext context)
        {
            AnchorPoint anchorPoint = context.Sender;
            if (anchorPoint == null)
                return;

            // Update Dimension if two anchorpoint attached on same object
            if (IsAttachOnTheSameTarget && anchorPoint.Enabled)
            {
                // Cache transform object if only one anchorpoint update
                if (mOrignalTransform == null)
                {
                    Matrix3d mtx = Matrix3d.Identity;
                    // Uses the moved anchor's original position with the other anchor's current
                    // one, plus the base point before the move.
                    if (anchorPoint ==  this.StartPoint)
                    {
                        mtx = DimensionUtility.CalculateTransform(context.OriginalValue, this.EndPoint.Position, context.BasePointOriginalValue);
                    }
                    else
                    {
                        mtx = DimensionUtility.CalculateTransform(this.StartPoint.Position, context.OriginalValue, context.BasePointOriginalValue);
                    }

                    mtx.invert();
                    mOrignalTransform = mtx;
                    return;
                }

                // Second of the pair: the frame from the current positions and new base point,
                // composed with the stored inverse, maps old placement onto new; the cache is
                // cleared before TransformBy so the next notification starts a new pair.
                Matrix3d mtx2 = DimensionUtility.CalculateTransform(this.StartPoint.Position, this.EndPoint.Position, context.BasePointNewValue);

                Matrix3d mtx3 = mtx2 * mOrignalTransform.Value;
                mOrignalTransform = null;

                TransformBy(mtx3);
                return;
                            
            }

            // Otherwise a TwoPoints dimension rotates and rescales about the anchor that stayed
            // put.
            switch(mDistanceType)
            {
                case DistanceType.TwoPoints:
                    TransferTo(anchorPoint, context.OriginalValue, context.NewValue);
                    break;
                // Edge-based types are rebuilt from scratch. The type is set to TwoPoints first
                // because UpdateByDistanceType returns at once when asked for the type already in
                // force. It is then restored, which also keeps the old type if the rebuild fails.
                default:
                    {
                        DistanceType distanceType = Type;
                        Type = DistanceType.TwoPoints;
                        UpdateByDistanceType(distanceType);
                        Type = distanceType;
                        break;
                    }
            }
            
        }

        /// <summary>
        /// Base state goes into its own scope named AnnotativeDimension; Load reads the same keys
        /// in the same scope.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotativeDimension");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject<AnchorPoint>("StartPoint", mStartPoint);
            context.CurrentStream.SaveStorageObject<AnchorPoint>("EndPoint", mEndPoint);
            context.CurrentStream.SaveStorageObject<DimensionLine>("DimensionLine", mDimensionLine);
            context.CurrentStream.SaveStorageObject<WitnessLines>("WitnessLines", mWitnessLines);
            // Stored as an unsigned integer and cast back to the enum on load.
            context.CurrentStream.SaveUInt32("DistanceType", (uint)mDistanceType);
        }
        /// <summary>
        /// Reads by storage version: version 0 data has no distance type and is read as TwoPoints,
        /// version 1 adds it; any other version leaves the fields as they were.
        /// </summary>
        public override void Load(IStorageContext context)
        {

            ulong versionNumber = context.CurrentObject.StorageObjectVersion;
            if (0 == versionNumber)
            {
                context.CurrentStream.PushBase("AnnotativeDimension");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadStorageObject<AnchorPoint>("StartPoint", out mStartPoint);
                context.CurrentStream.LoadStorageObject<AnchorPoint>("EndPoint", out mEndPoint);
                context.CurrentStream.LoadStorageObject<DimensionLine>("DimensionLine", out mDimensionLine);
                context.CurrentStream.LoadStorageObject<WitnessLines>("WitnessLines", out mWitnessLines);

                mDistanceType = DistanceType.TwoPoints;
            }

            if (1 == versionNumber)
            {
                context.CurrentStream.PushBase("AnnotativeDimension");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadStorageObject<AnchorPoint>("StartPoint", out mStartPoint);
                context.CurrentStream.LoadStorageObject<AnchorPoint>("EndPoint", out mEndPoint);
                context.CurrentStream.LoadStorageObject<DimensionLine>("DimensionLine", out mDimensionLine);
                context.CurrentStream.LoadStorageObject<WitnessLines>("WitnessLines", out mWitnessLines);

                uint type = 0;
                context.CurrentStream.LoadUInt32("DistanceType", out type);

                mDistanceType = (DistanceType)type;
            }

            // Anchor events are subscribed after loading; anchors that stayed null are skipped.
            AdviseAnchorPointEvents();
        }


        /// <summary>
        /// Each call adds one more subscription of the same handler to each anchor that is present.
        /// </summary>
        private void AdviseAnchorPointEvents()
        {
            // AnchorPoint handle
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
        /// Updates the layout for a TwoPoints dimension after one anchor moved from originalValue
        /// to newValue while the other stayed fixed. The fixed side is rotated about the fixed
        /// anchor and the moved side's witness line is rebuilt along the rotated witness direction.
        /// The dimension line and text then follow.
        /// </summary>
        private void TransferTo(AnchorPoint movedAnchorPoint, Point3d originalValue, Point3d newValue)
        {
            //Get opponent position point
            Point3d fixedPt = Point3d.kOrigin;
            Point3d movedPtOriginalValue = originalValue;
            Point3d movedPtNewValue = newValue;
            if (movedAnchorPoint == StartPoint)
            {
                fixedPt = EndPoint.Position;
            }
            else if (movedAnchorPoint == EndPoint)
            {
                fixedPt = StartPoint.Position;
            }

            // Nothing is changed when the moved anchor lands on the fixed one, as no direction can
            // be formed.
            if (fixedPt.isEqualTo(newValue, Tol.defaultTol))
            {
                return;
            }

            // Pure rotation about the fixed anchor taking the old direction to the new; any change
            // in length is handled by rebuilding the moved side below.
            Matrix3d mtx = CalculateRotateTransform(fixedPt, movedPtOriginalValue, movedPtNewValue);

            WitnessLine wl1 = this.WitnessLines.ElementAt(0);
            WitnessLine wl2 = this.WitnessLines.ElementAt(1);

            // Compute the text center direction
            Line3d DimensionLineRef = new Line3d(this.DimensionLine.StartPntOfStartCurve, this.DimensionLine.StartPntOfEndCurve);
            Point3d textCenterClosestPt = DimensionLineRef.closestPointTo(this.DimensionProperties.TextPosition, Tol.defaultTol);
            double textCenterOnLinePara = DimensionLineRef.paramOf(textCenterClosestPt, Tol.defaultTol);
            Vector3d textOffsetVec = new Vector3d(textCenterClosestPt, this.DimensionProperties.TextPosition);
            // If the direction is valid
            Vector3d textCenterDir = Vector3d.kZeroVec;
            if (textCenterOnLinePara < 0)
            {
                textCenterDir = textCenterClosestPt - this.DimensionLine.StartPntOfStartCurve;
            }
            else if (textCenterOnLinePara > 1)
            {
                textCenterDir = textCenterClosestPt - this.DimensionLine.StartPntOfEndCurve;
            }
            
            Point3d interMediaPoint = Point3d.kOrigin;
            Point3d newIntermediaPoint = Point3d.kOrigin;
            Document.DrawSuspend();
            // Start anchor moved: newIntermediaPoint ends up as the start-side inner end and
            // interMediaPoint as the end-side one, matching the end-anchor branch below.
            if (movedAnchorPoint == StartPoint)
            {
                // Calculate and update wl1
                double originEqualPointDistance = originalValue.distanceTo(wl1.StartPoint);
                Point3d mediatePoint = wl1.EndPoint;
                double mediateEqualPointDistance = mediatePoint.distanceTo(this.DimensionLine.StartPntOfStartCurve);
                interMediaPoint = mtx * this.DimensionLine.StartPntOfEndCurve;

                // The fixed side's witness line is rotated as a whole; its direction then guides
                // the moved side.
                wl2.StartPoint = mtx * wl2.StartPoint;
                wl2.EndPoint = mtx * wl2.EndPoint;
                Vector3d wl2Vec = new Vector3d(wl2.EndPoint - wl2.StartPoint);
                // Projecting the rotated end-side inner end onto the line through the new anchor
                // along that direction puts the start-side inner end level with it, so the two
                // witness lines stay parallel.
                Line3d newIntendTCL = new Line3d(newValue, wl2Vec);
                newIntermediaPoint = newIntendTCL.closestPointTo(interMediaPoint, Tol.defaultTol);
                wl2Vec.normalize();

                Vector3d originalvec = originalValue - wl1.StartPoint;
                Vector3d mediatevec = originalValue - wl1.EndPoint;
                // When the witness line starts at a gap on the same side of the anchor as its end,
                // that gap is kept along the new direction; otherwise the line starts at the new
                // anchor position.
                if (originalvec.isCodirectionalTo(mediatevec, Tol.defaultTol))
                {
                    // Use origin point
                    wl1.StartPoint = newValue + originEqualPointDistance * wl2Vec;
                }
                else
                {
                    wl1.StartPoint = newValue;
                }

                // The end overshoots the new inner end by the same length as before.
                wl1.EndPoint = newIntermediaPoint + mediateEqualPointDistance * wl2Vec;
            }

            // End anchor moved: same steps with the roles of the two witness lines swapped.
            if (movedAnchorPoint == EndPoint)
            {
                // Calculate and update wl1
                double originEqualPointDistance = originalValue.distanceTo(wl2.StartPoint);
                Point3d mediatePoint = wl2.EndPoint;
                double mediateEqualPointDistance = mediatePoint.distanceTo(this.DimensionLine.StartPntOfEndCurve);
                newIntermediaPoint = mtx * this.DimensionLine.StartPntOfStartCurve;
                wl1.StartPoint = mtx * wl1.StartPoint;
                wl1.EndPoint = mtx * wl1.EndPoint;
                Vector3d wl1Vec = new Vector3d(wl1.EndPoint - wl1.StartPoint);
                Line3d newIntendTCL = new Line3d(newValue, wl1Vec);
                interMediaPoint = newIntendTCL.closestPointTo(newIntermediaPoint, Tol.defaultTol);
                wl1Vec.normalize();

                Vector3d originalvec = originalValue - wl2.StartPoint;
                Vector3d mediatevec = originalValue - wl2.EndPoint;
                if (originalvec.isCodirectionalTo(mediatevec, Tol.defaultTol))
                {
                    // Use origin point
                    wl2.StartPoint = newValue + originEqualPointDistance * wl1Vec;
                }
                else
                {
                    wl2.StartPoint = newValue;
                }

                wl2.EndPoint = interMediaPoint + mediateEqualPointDistance * wl1Vec;
            }

            // Calculate and update dimension line
            double ratio = 1.0f;
            Point3d mediaPoint = this.DimensionLine.StartPntOfStartCurve;
            double originalLength = mediaPoint.distanceTo(this.DimensionLine.StartPntOfEndCurve);
            if (originalLength > Tol.defaultTol.equalPoint)
            {
                ratio = newIntermediaPoint.distanceTo(interMediaPoint) / originalLength;
            }
            Point3d originStartPoint = this.DimensionLine.StartPntOfStartCurve;
            double startFarEnd =  originStartPoint.distanceTo(this.DimensionLine.EndPntOfStartCurve);
            double endFarEnd = this.DimensionLine.StartPntOfEndCurve.distanceTo(this.DimensionLine.EndPntOfEndCurve);

            Vector3d dir = interMediaPoint -  newIntermediaPoint;
            dir.normalize();
            this.DimensionLine.StartCurve = new LineSeg3d(newIntermediaPoint, newIntermediaPoint + dir * startFarEnd * ratio);
            this.DimensionLine.EndCurve = new LineSeg3d(interMediaPoint, interMediaPoint - dir * endFarEnd * ratio);

            // Update the textcenter
            textOffsetVec = mtx * textOffsetVec;
            Line3d tmpLine = new Line3d(newIntermediaPoint, interMediaPoint);
            Point3d originalDistance = tmpLine.evalPoint(textCenterOnLinePara);

            if (textCenterOnLinePara < 0)
            {
                textCenterDir = mtx * textCenterDir;
                this.DimensionProperties.TextPosition = newIntermediaPoint + textOffsetVec + textCenterDir;

            }
            else if (textCenterOnLinePara > 1)
            {
                textCenterDir = mtx * textCenterDir;
                this.DimensionProperties.TextPosition = interMediaPoint + textOffsetVec + textCenterDir;
            }
            else
            {
                this.DimensionProperties.TextPosition = originalDistance + textOffsetVec;
            }

            // Update the plane
            if (StartPoint.Enabled && EndPoint.Enabled)
            {
                Vector3d normal = mtx * this.DimensionPlane.Location.normal;
                this.DimensionPlane.Location = new BoundedPlane(StartPoint.Position, normal);
            }

            UpdateText();
            Update();
            Document.DrawResume(false);
        }

        /// <summary>
        /// Builds two right-handed frames at the fixed point sharing the axis old cross new: frame
        /// P has the old direction as x, frame Q the new direction, and Q times inverse P is the
        /// rotation about that axis through the fixed point; e.g. fixed point at the origin, old
        /// (1,0,0) and new (0,1,0) give axis (0,0,1) and a quarter turn about z.
        /// </summary>
        private Matrix3d CalculateRotateTransform(Point3d fixedPt, Point3d movedPtOriginalValue, Point3d movedPtNewValue)
        {
            // Construct a new coordinate
            //|	  u2  v2  w2 |			     | u1  v1	w1 |
            //|	P	u2  v2  w2 | = Q			| P	 u1  v1	w1 |
            //|	P	u2  v2  w2 |			    | P	 u1  v1	w1 |

            //Original Coordinate
            //    P						    Q
            //    |						    |			
            //    |						    |	
            //----0--------		            --0--------
            //    |						    |
            //    |						    |
            //    |						    |
            //Cancel the original transform

            //|	 1   0  0 |			    | u1  u2	w1 |
            //|	Q   1  0 | = P			| v1  v2	w1 |
            //|	Q   0  1 |			    | v1  v2	w1 |

            // Calcuate the new transform
            Vector3d vec1P = movedPtOriginalValue - fixedPt;
            vec1P.normalize();
            Vector3d vec2P = movedPtNewValue - fixedPt;
            vec2P.normalize();
            Vector3d resNormal = vec1P.crossProduct(vec2P);
            resNormal.normalize();

            // Parallel directions, same or opposite, leave no rotation plane and yield the
            // identity.
            if (resNormal.isEqualTo(Vector3d.kZeroVec, Tol.defaultTol))
            {
                return Matrix3d.Identity;
            }

            Vector3d resV1 = resNormal.crossProduct(vec1P);
            resV1.normalize();

            Vector3d resV2 = resNormal.crossProduct(vec2P);
            resV2.normalize();

            // The origin coordinate
            Matrix3d mtxP = default(Matrix3d);
            mtxP.setCoordinateSystem(fixedPt, vec1P, resV1, resNormal);
            // Inverting P maps world points into the old frame before Q places them back in the
            // new one.
            mtxP.invert();

            // The transformed coordinate
            Matrix3d mtxQ = default(Matrix3d);
            mtxQ.setCoordinateSystem(fixedPt, vec2P, resV2, resNormal);

            //The final transform
            return mtxQ * mtxP;
        }

        /// <summary>
        /// True only when both anchors are associated and their associated paths, after PopToLast
        /// on ComponentDefinition, compare equal with ==; any missing anchor or association gives
        /// false.
        /// </summary>
        public bool IsAttachOnTheSameTarget
        {
            get
            {
                if (StartPoint == null || 
                    StartPoint.Associated == false || StartPoint.AssociatedObject == null ||
                    EndPoint == null || 
                    EndPoint.Associated == false || EndPoint.AssociatedObject == null)
                    return false;

                // Test on two pathed object
                PathedObject po0 = StartPoint.AssociatedObject as PathedObject;
                po0.PopToLast(typeof(ComponentDefinition));
                PathedObject po1 = EndPoint.AssociatedObject as PathedObject;
                po1.PopToLast(typeof(ComponentDefinition));

                return po0 == po1;
            }
        }

        /// <summary>
        /// Stricter than IsAttachOnTheSameTarget: compares the associated objects as they are,
        /// without PopToLast.
        /// </summary>
        public bool AttachOnSameEntity
        {
            get
            {
                if (StartPoint == null ||
                    StartPoint.Associated == false || StartPoint.AssociatedObject == null ||
                    EndPoint == null ||
                    EndPoint.Associated == false || EndPoint.AssociatedObject == null)
                    return false;

                return StartPoint.AssociatedObject == EndPoint.AssociatedObject;
            }
        }

        /// <summary>
        /// Moves the dimension line by the offset from the closest point on the line through its
        /// inner ends to position, carrying the witness-line ends and text along. Returns true
        /// without change when position is already on that line, and false when a move is refused.
        /// </summary>
        public bool AdjustDimensionLine(Point3d position, bool immediateUpdate = true)
        {
            if (mDimensionLine == null)
                return false;

            Line3d clossestLine = new Line3d(mDimensionLine.StartPntOfStartCurve, mDimensionLine.StartPntOfEndCurve);
            Point3d clossestPoint = clossestLine.closestPointTo(position, Tol.defaultTol);

            Vector3d distanceVec = position - clossestPoint;
            if (distanceVec.length() < Tol.defaultTol.equalVector)
            {
                return true;
            }

            // Move the Dimension Line
            Point3d startAnchorPoint = StartPoint.Position;
            Point3d endAnchorPoint = EndPoint.Position;
            Point3d newOffPoint1 = mDimensionLine.StartPntOfStartCurve + distanceVec;
            Point3d newOffPoint2 = mDimensionLine.StartPntOfEndCurve + distanceVec;

            WitnessLine wl1 = this.WitnessLines.ElementAt(0);
            WitnessLine wl2 = this.WitnessLines.ElementAt(1);
            Point3d mediatePoint1 = wl1.StartPoint;
            Point3d mediatePoint2 = wl2.StartPoint;
            double ratio1 = 0.0f, ratio2 = 0.0f;
            bool isStartPointChanged = (startAnchorPoint.isEqualTo(mediatePoint1, Tol.defaultTol) == false);
            // A witness line that starts at a gap from its anchor refuses a move that puts the
            // inner end within (-1,1) on the line from anchor to gap start; e.g. with anchor
            // (0,0,0) and gap start (0,2,0), an inner end at (0,1,0) has parameter 0.5 and is
            // refused, while one at (0,3,0) has parameter 1.5 and is allowed.
            if ( isStartPointChanged )
            {
                // The mediate point can't be moving to our the witnessline
                Line3d offsetLine1 = new Line3d(startAnchorPoint, mediatePoint1);
                ratio1 = offsetLine1.paramOf(newOffPoint1, Tol.defaultTol);
                if (ratio1 < 1.0f && ratio1 > -1.0f)
                {
                    return false;
                }
            }

            bool IsEndPointChanged = (endAnchorPoint.isEqualTo(mediatePoint2, Tol.defaultTol) == false);
            // Same check for the end-side witness line.
            if (IsEndPointChanged)
            {
                // The mediate point can't be moving to our the witnessline
                Line3d offsetLine1 = new Line3d(endAnchorPoint, mediatePoint2);
                ratio2 = offsetLine1.paramOf(newOffPoint2, Tol.defaultTol);
                if (ratio2 < 1.0f && ratio2 > -1.0f)
                {
                    return false;
                }
            }

            Document.DrawSuspend();

            // Update the witnesslines
            Point3d originlEndPoint1 = wl1.EndPoint;
            double originalStartLength1 = originlEndPoint1.distanceTo(this.DimensionLine.StartPntOfStartCurve);
            Point3d originlEndPoint2 = wl2.EndPoint;
            double originalStartLength2 = originlEndPoint2.distanceTo(this.DimensionLine.StartPntOfEndCurve);

            // Update the dimension line
            this.DimensionLine.StartCurve = this.DimensionLine.StartCurve.translateBy(distanceVec) as Curve3d;
            this.DimensionLine.EndCurve = this.DimensionLine.EndCurve.translateBy(distanceVec) as Curve3d;
            newOffPoint1 = this.DimensionLine.StartPntOfStartCurve;
            newOffPoint2 = this.DimensionLine.StartPntOfEndCurve;

            double originalStartDistance1 = mediatePoint1.distanceTo(startAnchorPoint);
            // The new witness direction runs from the anchor to the moved inner end, so dragging
            // past the anchor turns the witness line around.
            Vector3d wl1Vec = new Vector3d(startAnchorPoint, newOffPoint1);
            wl1Vec.normalize();
            // Without a gap only the end moves and the start stays at the anchor; with a gap the
            // start is re-placed at the same gap along the new direction.
            if (!isStartPointChanged)
            {
                // Use origin point
                wl1.EndPoint = newOffPoint1 + originalStartLength1 * wl1Vec;
            }
            else
            {
            wl1.StartPoint = startAnchorPoint + originalStartDistance1 * wl1Vec;
                wl1.EndPoint = newOffPoint1 + originalStartLength1 * wl1Vec;
            }


            double originalStartDistance2 = mediatePoint2.distanceTo(endAnchorPoint);
            Vector3d wl2Vec = new Vector3d(endAnchorPoint, newOffPoint2);
            wl2Vec.normalize();

            if (!IsEndPointChanged)
            {
                // Use origin point
                wl2.EndPoint = newOffPoint2 + originalStartLength2 * wl2Vec;
            }
            else
            {
            wl2.StartPoint = endAnchorPoint + originalStartDistance2 * wl2Vec;
                wl2.EndPoint = newOffPoint2 + originalStartLength2 * wl2Vec;
            }
            
            // Update the textcenter
            this.DimensionProperties.TextPosition = this.DimensionProperties.TextPosition + distanceVec;

            Document.DrawResume(false);

            // With immediateUpdate false the dimension is neither updated nor redrawn here.
            if (immediateUpdate)
            {
                Update();
                Document.Draw();
            }
            return true;
        }

        /// <summary>
        /// Chooses the type for the anchor passed in. If that anchor's edge already defines the
        /// measurement, the dimension goes back to TwoPoints; otherwise it measures from the other
        /// anchor to this anchor's edge. E.g. TwoPoints with the start anchor switches to
        /// EndPointToStartEdge, and EndPointToStartEdge with the start anchor switches to
        /// TwoPoints.
        /// </summary>
        public void UpdateToPoint2Line(AnchorPoint anchorPoint)
        {
            if ((anchorPoint == StartPoint && mDistanceType == DistanceType.EndPointToStartEdge) ||
                (anchorPoint == EndPoint && mDistanceType == DistanceType.StartPointToEndEdge))
            {
                UpdateByDistanceType(DistanceType.TwoPoints);
            }
            else if (anchorPoint == this.StartPoint)
            {
                // If moved point is startpoint, we should update from endpoint
                UpdateByDistanceType(DistanceType.EndPointToStartEdge);
            }
            else if (anchorPoint == this.EndPoint)
            {
                // If moved point is endpoint, we should update from startpoint
                UpdateByDistanceType(DistanceType.StartPointToEndEdge);
            }
        }

        /// <summary>
        /// The anchor argument is not used; the dimension goes back to measuring between the two
        /// points.
        /// </summary>
        public void UpdateToPoint2Point(AnchorPoint anchorPoint)
        {
            UpdateByDistanceType(DistanceType.TwoPoints);
        }

        /// <summary>
        /// Finds the foot of the perpendicular from the opposite anchor onto the edge held by
        /// eType's edge anchor, with dir the world-space edge vector from its start to its end, not
        /// normalized. Returns false for TwoPoints, for an anchor without associated object, and
        /// for an object that is not a Line whose curve is a LineSeg3d.
        /// </summary>
        private bool GetClosestPoint(DistanceType eType, out Point3d closestPoint, out Vector3d dir)
        {
            closestPoint = Point3d.kOrigin;
            dir = Vector3d.kZeroVec;
            if (eType == DistanceType.TwoPoints)
                return false;

            AnchorPoint apWithEdg = null;
            Point3d PointOnOpponent = Point3d.kOrigin;
            switch (eType)
            {
                case DistanceType.EndPointToStartEdge:
                    apWithEdg = this.StartPoint;
                    PointOnOpponent = EndPoint.Position;
                    break;

                case DistanceType.StartPointToEndEdge:
                    apWithEdg = this.EndPoint;
                    PointOnOpponent = StartPoint.Position;
                    break;

                default:
                    break;
            }

            if (apWithEdg == null)
                return false;

            // Check the opposite Entity
            PathedObject baseObj = apWithEdg.AssociatedObject;
            if (baseObj == null)
                return false;
            Line objLine = baseObj.Object as Line;
            if (objLine == null)
                return false;

            LineSeg3d objLineSeg = objLine.Curve as LineSeg3d;
            if (objLineSeg == null)
                return false;

            // Transform the edge to world space
            Matrix3d transformObj = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(baseObj);
            Point3d lineSegPoint1 = transformObj * (objLineSeg.start);
            Point3d lineSegPoint2 = transformObj * (objLineSeg.end);

            // Evaluate the closest point on the line
            dir = new Vector3d(lineSegPoint1, lineSegPoint2);
            // The foot is found on the unbounded line, so it can lie beyond the segment's ends.
            Line3d selectedLine = new Line3d(lineSegPoint1, dir.normal());
            closestPoint = selectedLine.closestPointTo(PointOnOpponent);

            return true;

        }

        /// <summary>
        /// Lays the geometry out again for a new distance type and returns whether the switch was
        /// made. Switching to an edge type needs the matching anchor to have an associated object,
        /// and asking for the current type returns true with no change.
        /// </summary>
        public bool UpdateByDistanceType(DistanceType eType)
        {
            if ((eType == DistanceType.EndPointToStartEdge && StartPoint.AssociatedObject == null) ||
                (eType == DistanceType.StartPointToEndEdge && EndPoint.AssociatedObject == null))
            {
                return false;
            }

            if (eType == mDistanceType)
            {
                return true;
            }

            //Get the original distance
            if (eType == DistanceType.TwoPoints)
            {
                AnchorPoint apWithEdg = null;
                switch (mDistanceType)
                {
                    case DistanceType.TwoPoints:
                        apWithEdg = null;
                        break;
                    case DistanceType.EndPointToStartEdge:
                        apWithEdg = StartPoint;
                        break;
                    case DistanceType.StartPointToEndEdge:
                        apWithEdg = EndPoint;
                        break;
                    default:
                        break;
                }

                if (apWithEdg == null)
                    return false;

                Point3d closestPoint;
                Vector3d dir;
                if (!GetClosestPoint(mDistanceType, out closestPoint, out dir))
                    return false;

                // The type is set before TransferTo runs.
                mDistanceType = eType;

                // When the edge anchor already sits at the foot, both layouts coincide and nothing
                // moves.
                if (closestPoint.isEqualTo(apWithEdg.Position, Tol.defaultTol) == true)
                    return true;

                // Regenerate the Linear
                TransferTo(apWithEdg, closestPoint, apWithEdg.Position);
                return true;
            }
            else
            {
                // Get the mediate point and the offsetPoint
                Point3d offsetPoint1 = this.DimensionLine.StartPntOfStartCurve;
                Point3d offsetPoint2 = this.DimensionLine.StartPntOfEndCurve;
                Line3d tmpLine = new Line3d(offsetPoint1, offsetPoint2);
                Point3d textCenterClosestPt = tmpLine.closestPointTo(this.DimensionProperties.TextPosition, Tol.defaultTol);
                double textCenterOnLinePara = tmpLine.paramOf(textCenterClosestPt, Tol.defaultTol);
                double orginalLength = 0.0f;
                if (textCenterOnLinePara < 0)
                {
                    orginalLength = textCenterClosestPt.distanceTo(offsetPoint1);
                }
                else if (textCenterOnLinePara > 1)
                {
                    orginalLength = textCenterClosestPt.distanceTo(offsetPoint2);
                }

                double spacingLength = offsetPoint2.distanceTo(EndPoint.Position);
                double spacingLength1 = offsetPoint1.distanceTo(StartPoint.Position);
                if (spacingLength > spacingLength1)
                {
                    spacingLength = spacingLength1;
                }

                Vector3d appendDir = Vector3d.kZeroVec;
                Point3d mediatePoint1 = Point3d.kOrigin;
                Point3d mediatePoint2 = Point3d.kOrigin;

                Vector3d closestPointDir;
                // mediatePoint1 is the foot on the edge; the rebuilt witness lines run along the
                // edge direction and the dimension line spans from the foot side to the opposite
                // anchor side.
                if (!GetClosestPoint(eType, out mediatePoint1, out closestPointDir))
                    return false;

                closestPointDir.normalize();

                if (eType == DistanceType.EndPointToStartEdge)
                {
                    mediatePoint2 = EndPoint.Position;

                    // If the mediate point1 & 2 are same, the calculate direction is invalid
                    if (mediatePoint1.isEqualTo(mediatePoint2, Tol.defaultTol))
                    {
                        return false;
                    }

                    //Make sure the vector point to the start anchor point
                    Point3d startAnchorPoint = StartPoint.Position;
                    Line3d tmpLine2 = new Line3d(startAnchorPoint, closestPointDir);
                    if (tmpLine2.paramOf(mediatePoint2, Tol.defaultTol) < 0)
                    {
                        closestPointDir = closestPointDir * (-1);
                    }

                    // The cross product of the measured direction and the edge direction is the
                    // normal of the plane holding both, used for the dimension plane below.
                    Vector3d mediateVec = new Vector3d(mediatePoint1, mediatePoint2);
                    appendDir = mediateVec.crossProduct(closestPointDir);
                    mediateVec.normalize();
                    appendDir.normalize();

                    // Update the mediate points
                    WitnessLine srcwl1 = this.WitnessLines.ElementAt(0);
                    WitnessLine srcwl2 = this.WitnessLines.ElementAt(1);

                    // Gap and overshoot of the existing witness lines are measured before the
                    // points move, then reapplied along the edge direction; the start-side witness
                    // line is made to start at the start anchor.
                    double startPointToEqualPointLength1 = mediatePoint2.distanceTo(srcwl2.StartPoint);
                    double intermediaPointToEdQPointLength2 = offsetPoint2.distanceTo(srcwl2.EndPoint);
                    double intermediaPointToEdQPointLength1 = offsetPoint1.distanceTo(srcwl1.EndPoint);

                    offsetPoint2 = mediatePoint2 + closestPointDir * spacingLength;
                    offsetPoint1 = mediatePoint1 + closestPointDir * spacingLength;
                    srcwl2.StartPoint = mediatePoint2 + closestPointDir * startPointToEqualPointLength1;
                    srcwl2.EndPoint = offsetPoint2 + closestPointDir * intermediaPointToEdQPointLength2;
                    srcwl1.StartPoint = startAnchorPoint;
                    srcwl1.EndPoint = offsetPoint1 + closestPointDir * intermediaPointToEdQPointLength1;
                }
                else if (eType == DistanceType.StartPointToEndEdge)
                {
                    mediatePoint2 = StartPoint.Position;

                    // If the mediate point1 & 2 are same, the calculate direction is invalid
                    if (mediatePoint1.isEqualTo(mediatePoint2, Tol.defaultTol))
                    {
                        return false;
                    }

                    Point3d endAnchorPoint = EndPoint.Position;
                    Line3d tmpLine2 = new Line3d(endAnchorPoint, closestPointDir);
                    if (tmpLine2.paramOf(mediatePoint2, Tol.defaultTol) < 0)
                    {
                        closestPointDir = closestPointDir * (-1);
                    }

                    Vector3d mediateVec = new Vector3d(mediatePoint1, mediatePoint2);
                    appendDir = mediateVec.crossProduct(closestPointDir);
                    mediateVec.normalize();
                    appendDir.normalize();

                    // Update the mediate points
                    WitnessLine srcwl1 = this.WitnessLines.ElementAt(0);
                    WitnessLine srcwl2 = this.WitnessLines.ElementAt(1);

                    double startPointToEqualPointLength1 = mediatePoint2.distanceTo(srcwl1.StartPoint);
                    double intermediaPointToEdQPointLength2 = offsetPoint1.distanceTo(srcwl1.EndPoint);
                    double intermediaPointToEQPointLength1 = offsetPoint2.distanceTo(srcwl2.EndPoint);

                    offsetPoint1 = mediatePoint2 + closestPointDir * spacingLength;
                    offsetPoint2 = mediatePoint1 + closestPointDir * spacingLength;
                    srcwl1.StartPoint = mediatePoint2 + closestPointDir * startPointToEqualPointLength1;
                    srcwl1.EndPoint = offsetPoint1 + closestPointDir * intermediaPointToEdQPointLength2;

                    srcwl2.StartPoint = endAnchorPoint;
                    srcwl2.EndPoint = offsetPoint2 + closestPointDir * intermediaPointToEQPointLength1;
                }

                // Halves are rescaled as in TransferTo, by the new span over the old.
                double ratio = 1.0f;
                Point3d mediaPoint = this.DimensionLine.StartPntOfStartCurve;
                double originalLength = mediaPoint.distanceTo(this.DimensionLine.StartPntOfEndCurve);
                if (originalLength > Tol.defaultTol.equalPoint)
                {
                    ratio = offsetPoint1.distanceTo(offsetPoint2) / originalLength;
                }
                Point3d originStartPoint = this.DimensionLine.StartPntOfStartCurve;
                double startFarEnd = originStartPoint.distanceTo(this.DimensionLine.EndPntOfStartCurve);
                double endFarEnd = this.DimensionLine.StartPntOfEndCurve.distanceTo(this.DimensionLine.EndPntOfEndCurve);

                Vector3d dir = offsetPoint2 - offsetPoint1;
                dir.normalize();
                this.DimensionLine.StartCurve = new LineSeg3d(offsetPoint1, offsetPoint1 + dir * startFarEnd * ratio);
                this.DimensionLine.EndCurve = new LineSeg3d(offsetPoint2, offsetPoint2 - dir * endFarEnd * ratio);

                // The text lands on the rebuilt line: at the same parameter inside the span, or at
                // the recorded overshoot beyond the nearer end.
                Line3d curTmpLine = new Line3d(offsetPoint1, offsetPoint2);
                Point3d originalDistance = curTmpLine.evalPoint(textCenterOnLinePara);
                if (textCenterOnLinePara < 0)
                {
                    this.DimensionProperties.TextPosition = offsetPoint1 - curTmpLine.direction * orginalLength;

                }
                else if (textCenterOnLinePara > 1)
                {
                    this.DimensionProperties.TextPosition = offsetPoint2 + curTmpLine.direction * orginalLength;
                }
                else
                {
                    this.DimensionProperties.TextPosition = originalDistance;
                }

                // The plane is rebuilt at the start point with the normal of the edge and measured
                // direction.
                if (this.StartPoint.Enabled && this.EndPoint.Enabled)
                {
                    this.DimensionPlane.Location = new BoundedPlane(StartPoint.Position, appendDir);
                }
            }

            // The type is stored only after a successful layout, so a refused switch leaves the
            // old type in place.
            mDistanceType = eType;
            UpdateText();
            Update();
            return true;
        }
    }
}
