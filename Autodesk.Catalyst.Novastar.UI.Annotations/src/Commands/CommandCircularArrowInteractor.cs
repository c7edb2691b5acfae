/*
 * Builds circular arrow annotations in a model document from user input. A click on empty space
 * fixes the center and shows a position marker. Mouse movement then previews a half turn, a second
 * click fixes the start, and further movement drags the sweep until CanFinishCreate allows the
 * base command to finish; EndArrow then adds the arrow to the selection set. Picking a line or
 * mesh face builds and finishes an arrow in one step, and CreateArrowByComponent derives one from
 * a component's rotation between consecutive snapshots. The phase flags, center, start and
 * previous mouse position are shared by the selection handlers, the click handler and UpdateArrow,
 * and BeginArrow and EndArrow reset the flags.
 */
using System;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.Utility;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using CircularArrow = Autodesk.Catalyst.Components.Annotations.Objects.CircularArrow;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Keeps the creation phase in its own fields between event calls, so the order center, start,
    /// drag matters to every handler below.
    /// </summary>
    public class CommandCircularArrowInteractor : CommandArrowInteractor
    {
        public CommandCircularArrowInteractor(Autodesk.Catalyst.Components.Framework.Objects.Application application,
            ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// Local Z is the axis the self-rotation arrow is drawn around before it is turned onto the
        /// real rotation axis.
        /// </summary>
        private static readonly Vector3d DEFAULT_CIRCULARARARROW_DIRECTION = Vector3d.kAxisZ;

        /// <summary>
        /// Sweep of the self-rotation arrow: 3π/2, a three-quarter turn (270 degrees).
        /// </summary>
        private static readonly double SELF_ROTATE_ANGLE = 3.0*Math.PI/2.0;
        /// <summary>
        /// Scales a picked arc's or cylinder's radius so the arrow radius exceeds it, e.g. radius 4
        /// gives 6.
        /// </summary>
        private const double CIRCARC_RADIUS_FACTOR1 = 1.5;
        /// <summary>
        /// Scales the bounds radius for a self-rotation arrow, e.g. 20 gives 24.
        /// </summary>
        private const double CIRCARC_RADIUS_FACTOR2 = 1.2;
        /// <summary>
        /// Pixel count converted to a world length for the default radius at a point.
        /// </summary>
        private const int DEFAUL_PIXEL_RADIUS = 50;
        /// <summary>
        /// Pixel count whose world length caps the arrow width.
        /// </summary>
        private const int MAX_PIXEL_WIDTH = 50;

        private bool mCenterSelected = false;
        /// <summary>
        /// Set once the start point is fixed; with mCenterSelected it picks the branch of
        /// UpdateArrow and decides whether CanFinishCreate holds.
        /// </summary>
        private bool mStartSelected = false;
        /// <summary>
        /// Carried between UpdateArrow calls to record whether the sweep has passed a half turn; it
        /// decides when the normal is flipped.
        /// </summary>
        private bool mLargerThanPI = false;

        private Point3d mCenterPoint = Point3d.kOrigin;
        private Point3d mStartPoint = Point3d.kOrigin;
        /// <summary>
        /// Last mouse position UpdateArrow accepted; directions to it are compared with the current
        /// one to detect movement and side changes.
        /// </summary>
        private Point3d mPreviousPos = Point3d.kOrigin;

        /// <summary>
        /// Marker shown at the center point; created once and reused across arrows.
        /// </summary>
        private PositionModifier CenterIndicator { get; set; }


        /// <summary>
        /// Removes the center marker before the base ending runs, so an interactor ended
        /// mid-creation leaves no marker among the document's modifiers.
        /// </summary>
        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            RemoveCenterIndicator();
            base.OnEnd(reason);
        }

        /// <summary>
        /// Subscribes the click handler, which fixes the start point, and the unselect veto;
        /// UnAdvise removes the same two handlers.
        /// </summary>
        protected override void Advise()
        {
            base.Advise();

            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventClick += mouseEvents_OnMouseEventClick;

            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventUnSelectPermitted += selectionEvents_OnSelectionEventUnSelectPermitted;
        }

        /// <summary>
        /// Mirrors Advise and also clears the marker, which RemoveCenterIndicator tolerates when it
        /// is already gone.
        /// </summary>
        protected override void UnAdvise()
        {
            base.UnAdvise();

            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventClick -= mouseEvents_OnMouseEventClick;

            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventUnSelectPermitted -= selectionEvents_OnSelectionEventUnSelectPermitted;

            RemoveCenterIndicator();
        }

        /// <summary>
        /// A click on empty space fixes the center; the three guards skip it when selection is not
        /// expected, when an arrow is already under way, or when a center already exists.
        /// </summary>
        protected override void OnSelectEmpty(SelectionEventContext context)
        {
            if (!NeedSelection)
            {
                return;
            }

            if (Creating || CreatingArrow != null)
            {
                return;
            }

            if (mCenterSelected)
            {
                return;
            }

            // Window coordinates of the click are turned into a world point through the 3D sheet's
            // view.
            Point2d mousePoint = new Point2d(context.MouseEventContext.MouseEventArgs.X,
                context.MouseEventContext.MouseEventArgs.Y);
            Point3d point3d = ModelSheet3D.Scene.View.WindowToWorld(mousePoint);

            mCenterSelected = true;
            mCenterPoint = point3d;
            Application.StatusBarText = Resources.StatusBarCircularArrowStartPoint;
            AddCenterIndicator();

            // Clearing NeedSelection stops later empty clicks and picks from being handled here,
            // and Creating enables the click handler that fixes the start.
            NeedSelection = false;
            Creating = true;
        }


        /// <summary>
        /// A pick on geometry creates a finished arrow at once, without the center and start
        /// clicks.
        /// </summary>
        protected override void OnSelect(SelectionEventContext context)
        {
            if (!NeedSelection)
            {
                return;
            }

            if ((context.Selection == null) || (context.Selection.PathedObject == null))
            {
                return;
            }

            ModelSelection selection = context.Selection as ModelSelection;
            if (selection == null)
            {
                return;
            }

            PickItem pickItem = selection.PickItem;
            if (pickItem == null)
            {
                return;
            }

            // Both flags are set so CanFinishCreate holds, and the arrow is added to the
            // annotations before EndArrow, which then selects it.
            CreatingArrow = CreateArrowByGeometry(pickItem);
            if (CreatingArrow != null)
            {
                Creating = true;
                mStartSelected = true;
                mCenterSelected = true;

                ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);

                EndArrow();
            }
        }

        /// <summary>
        /// Resets the three phase flags for a new arrow; the center and start points keep their old
        /// values until the next clicks overwrite them.
        /// </summary>
        protected override void BeginArrow()
        {
            base.BeginArrow();

            mCenterSelected = false;
            mStartSelected = false;
            mLargerThanPI = false;

            Application.StatusBarText = Resources.StatusBarCircularArrowCenterPoint;
        }

        /// <summary>
        /// Reshapes the preview arrow for a mouse location. Before a center exists the angle stays
        /// 0, so ComputeCircularArrowInfo returns null and nothing happens. After the center, the
        /// tail follows the mouse and a half turn is shown; after the start, the tail stays at the
        /// start point and only the sweep and orientation follow the mouse.
        /// </summary>
        protected override void UpdateArrow(Point3d location)
        {
            Point3d centerPoint = mCenterPoint;
            Point3d tailPoint = mStartPoint;

            double angle = 0;
            Vector3d normal = Vector3d.kZeroVec;

            if (mCenterSelected && !mStartSelected)
            {
                // The tail tracks the mouse; moves closer than 0.02 to the center or under 0.01
                // from the last accepted position are ignored.
                tailPoint = location;

                // Using mouse move to define tail point
                if ((centerPoint.distanceTo(tailPoint) < 0.02) ||
                    (tailPoint.distanceTo(mPreviousPos) < 0.01))
                {
                    return;
                }

                Vector3d a = tailPoint - centerPoint;
                a.normalize();
                Vector3d b = mPreviousPos - centerPoint;
                b.normalize();
                // The half turn's plane is spanned by the current and previous mouse directions;
                // parallel directions leave no usable normal and the update is skipped.
                normal = a.crossProduct(b);
                normal.normalize();
                if (normal.length() < Tol.defaultTol.equalVector)
                {
                    return;
                }
                angle = Math.PI;

                // Only accepted positions are stored, so the 0.01 movement threshold is measured
                // from the last drawn preview.
                mPreviousPos = location;
            }
            else if (mCenterSelected && mStartSelected)
            {
                // v0 points to the fixed start, v1 to the mouse and v2 to the previous accepted
                // position, all of unit length.
                Vector3d v0 = mStartPoint - mCenterPoint;
                v0.normalize();
                Vector3d v1 = location - mCenterPoint;
                v1.normalize();
                Vector3d v2 = mPreviousPos - mCenterPoint;
                v2.normalize();

                // check if there is a need to update the arrow
                if (v1.isParallelTo(v2, Tol.defaultTol))
                {
                    return;
                }

                // calculate angle between v1, v2 on the normal
                normal = v0.crossProduct(v1);
                // normal is left unnormalized, so its length is the sine of the angle from v0 to
                // v1, while normalM is a unit vector on the previous position's side.
                Vector3d normalM = v0.crossProduct(v2);
                normalM.normalize();
                if (normal.length() < Tol.defaultTol.equalVector)
                {
                    // For unit vectors |v0 - v1|² is 2 - 2cos θ, so below 1 means θ under 60
                    // degrees: the mouse lies along the start direction and nothing changes;
                    // otherwise it lies opposite the start and a half turn is drawn.
                    double diffAngle = (v0 - v1).lengthSqrd();
                    if (diffAngle < 1.0)
                    {
                        // Parallel to -v2, no change.
                        return;
                    }
                    // The normal from the previous position keeps the half turn on the side it was
                    // dragged on, flipped when the sweep is already past a half turn.
                    normal = normalM;
                    if (normal.length() < Tol.defaultTol.equalVector)
                    {
                        return;
                    }
                    if (mLargerThanPI)
                    {
                        normal = -normal;
                    }
                    angle = Math.PI;
                }
                else
                {
                    // With coplanar vectors normal is s·n when the mouse stays on the previous
                    // side of v0 and -s·n when it crossed, with 0 < s ≤ 1 and n = normalM; the
                    // squared length is (1-s)² < 1 or (1+s)² > 1, e.g. s = 0.5 gives 0.25 or 2.25.
                    Vector3d temp = normal - normalM;
                    if (temp.lengthSqrd() < 1.0)
                    {
                        // Parallel to norm, angle changed to > PI
                        mPreviousPos = location;
                        // No crossing: whether the sweep is above a half turn stays as it was, and
                        // the normal is flipped to match it.
                        if (mLargerThanPI)
                        {
                            normal = -normal;
                        }
                    }
                    else if ((v0 - v1).lengthSqrd() < 1.0)
                    {
                        // Parallel to v0, angle changed to < PI 
                        mPreviousPos = location;
                        // A crossing within 60 degrees of the start direction (|v0 - v1|² < 1)
                        // means the sweep shrank back through zero, so it is below a half turn
                        // again.
                        mLargerThanPI = false;
                    }
                    else
                    {
                        // Any other crossing passes through the direction opposite the start, so
                        // the sweep moves past a half turn or back below it.
                        mPreviousPos = location;
                        mLargerThanPI = !mLargerThanPI;
                        if (mLargerThanPI)
                        {
                            normal = -normal;
                        }
                    }

                    // Measured about the possibly flipped normal, the angle from v0 to v1 is the
                    // sweep.
                    angle = v0.angleTo(v1, normal);
                }
            }
            // The arrow's local Z becomes -normal; an angle below 0.01 yields null and skips the
            // update.
            Matrix3d transform = Matrix3d.Identity;
            CircularArrowInfo sInfo = ComputeCircularArrowInfo(centerPoint, tailPoint, angle, -normal, out transform);
            if (sInfo == null)
            {
                return;
            }

            // The first valid update creates and registers the arrow; later ones only change its
            // transform and end angle, so radius and width stay as created.
            if (CreatingArrow == null)
            {
                CreatingArrow = CreateArrow(sInfo, transform);
                if (CreatingArrow != null)
                {
                    ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);
                }
            }
            else
            {
                PushWriteToObjectMode();

                // The edits run inside write-to-object mode; the sweep is capped at 7π/4 (315
                // degrees), so e.g. 5.8 rad is stored as about 5.50.
                CreatingArrow.Transform = transform;
                CircularArrow arrow = CreatingArrow as CircularArrow;
                // The max rotating angle is 2PI - PI/4 
                if (sInfo.EndAngle > (2*Math.PI - Math.PI/4.0))
                {
                    sInfo.EndAngle = 2*Math.PI - Math.PI/4.0;
                }
                arrow.EndAngle = (float) sInfo.EndAngle;

                PopWriteToObjectMode();

                Document.Draw();
            }
        }

        /// <summary>
        /// The arrow is taken before base.EndArrow so the selection step works on the arrow just
        /// built, whatever the base call leaves in CreatingArrow; the Contains check keeps it from
        /// being added to the selection set twice.
        /// </summary>
        protected override void EndArrow()
        {
            Arrow arrow = CreatingArrow;

            base.EndArrow();
            RemoveCenterIndicator();

            mCenterSelected = false;
            mStartSelected = false;

            if (arrow != null)
            {
                PathedObject pathedObject = AnnotationUtility.BuildPathedObject(arrow);
                if (!Document.SelectionSet.Contains(pathedObject))
                {
                    Document.SelectionSet.Add(pathedObject);
                }
            }
        }

        /// <summary>
        /// Creation can finish only after both center and start exist, on top of the base
        /// condition.
        /// </summary>
        protected override bool CanFinishCreate
        {
            get
            {
                return (base.CanFinishCreate && mCenterSelected && mStartSelected);
            }
        }

        /// <summary>
        /// Builds an arrow describing how a component rotates from the active snapshot to the next
        /// one; returns null on the last snapshot, when both transforms match, or when no rotation
        /// can be derived.
        /// </summary>
        protected override Arrow CreateArrowByComponent(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObject)
        {
            IllustrationSheet sheet = Document.ActiveSheet as IllustrationSheet;
            var currentEntry = sheet.ActiveSnapshotSequenceEntry;
            var nextEntry = currentEntry.NextSnapshotEntry;
            if (nextEntry == null)
            {
                return null;
            }

            Matrix3d firstMatrix = GetComponentInstanceWorldTransform(pathedObject, currentEntry.Snapshot);
            Matrix3d secondMatrix = GetComponentInstanceWorldTransform(pathedObject, nextEntry.Snapshot);

            // Check if the transform of component instance is translation or rotation only.
            if (firstMatrix.isEqual(secondMatrix))
            {
                return null;
            }

            // Calculate rotation axis
            Ray3d rotateAxis = null;
            double rotateAngle = 0;
            if (!GeometryUtility.CalulateRotate(ref firstMatrix, ref secondMatrix, out rotateAxis, out rotateAngle))
            {
                return null;
            }
            // The bounds center is projected into the plane perpendicular to the axis, and its
            // distance from the axis point decides the kind of arrow.
            Autodesk.Catalyst.Components.Display.Common.Bounds targetBounds =
                PositionUtility.GetBounds(pathedObject);
            Plane rotateSurface = new Plane(rotateAxis.pointOnLine, rotateAxis.direction);
            Point3d closestCenter = rotateSurface.closestPointTo(targetBounds.Center, Tol.defaultTol);
            double dist = closestCenter.distanceTo(rotateAxis.pointOnLine);

            // Within a tenth of the bounds radius counts as spinning in place, e.g. bounds radius
            // 20 allows up to 2.
            if (dist < (targetBounds.Radius/10.0))
            {
                // Target center is on the rotation axis, create self rotation circular arrow.
                double radius = targetBounds.Radius*CIRCARC_RADIUS_FACTOR2;
                double width = CalculateArrowWidth(closestCenter, radius);
                CircularArrowInfo sInfo = new CircularArrowInfo(radius, radius, 0, SELF_ROTATE_ANGLE, width);
                if (sInfo == null)
                {
                    return null;
                }
                // The symbol is turned from local Z onto the axis direction and placed at the axis
                // point.
                Matrix3d transform;
                // Use self rotate symbol as circular arrow
                transform = GeometryUtility.GetRotateTransform(DEFAULT_CIRCULARARARROW_DIRECTION,
                    rotateAxis.direction);
                transform.setTranslation(rotateAxis.pointOnLine);
                return CreateArrow(sInfo, transform);
            }
            else
            {
                Matrix3d transform = Matrix3d.Identity;

                // Create circular arrow based on component motion.
                double arrowAngle = rotateAngle/2.0;
                // Half the rotation, capped at π/6: a π/2 turn gives π/6, a π/4 turn gives π/8.
                arrowAngle = Math.Min(arrowAngle, Math.PI/6.0);
                Point3d arrowTail = CalculateMotionTailPosition(rotateAxis,
                    PositionUtility.GetBounds(pathedObject));

                // The arrow centers on the axis point with its plane perpendicular to the axis,
                // and the tail sets the radius.
                CircularArrowInfo sInfo = ComputeCircularArrowInfo(rotateAxis.pointOnLine, arrowTail,
                    arrowAngle, rotateAxis.direction, out transform);
                if (sInfo == null)
                {
                    return null;
                }

                return CreateArrow(sInfo, transform);
            }
        }

        /// <summary>
        /// Shows the center prompt whatever phase the creation is in.
        /// </summary>
        protected override void UpdateStatusBar()
        {
            Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.
                StatusBarCircularArrowCenterPoint;
        }

        /// <summary>
        /// The first click after the center is fixed sets the start; clicks before the center or
        /// after the start do nothing here, and a click on the center point itself is ignored.
        /// </summary>
        private void mouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            if (!Creating)
            {
                return;
            }

            if (!mStartSelected)
            {
                Point2d mousePoint = new Point2d(context.MouseEventArgs.X, context.MouseEventArgs.Y);
                Point3d point3d = ModelSheet3D.Scene.View.WindowToWorld(mousePoint);
                if (mCenterPoint.isEqualTo(point3d, Tol.defaultTol))
                {
                    return;
                }

                mStartSelected = true;
                mStartPoint = point3d;
                Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.
                    StatusBarCircularArrowEndPoint;

                // Only the view's third axis is read from this matrix, so the first arrow lies in
                // a plane facing the viewer; the variable is then reused for the arrow transform.
                Matrix3d transform = ModelSheet3D.Scene.View.ViewToWorld;
                Vector3d normal = transform.getAxis(2);
                // The first sweep after the start click is π/6 (30 degrees).
                double angle = Math.PI/6.0;
                CircularArrowInfo info = ComputeCircularArrowInfo(mCenterPoint, mStartPoint, angle, normal,
                    out transform);
                // The half turn shown while the start was chosen gives way to the new arrow.
                if (CreatingArrow != null)
                {
                    ModelSheet3D.Model.ComponentDefinition.Annotations.Remove(CreatingArrow);
                }
                CreatingArrow = CreateArrow(info, transform);
                if (CreatingArrow != null)
                {
                    ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);
                }
            }
        }

        /// <summary>
        /// While this interactor is subscribed, any attempt to unselect a circular arrow is
        /// refused; other objects are left to the default answer.
        /// </summary>
        private void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            if (context == null)
            {
                return;
            }

            if ((context.Selection != null) &&
                (context.Selection.PathedObject != null) &&
                (context.Selection.PathedObject.Object is CircularArrow))
            {
                context.IsPermitted = false;
            }
        }

        /// <summary>
        /// Every arrow is built on the 3D sheet model's component definition; adding it to the
        /// annotations is left to the callers.
        /// </summary>
        private Arrow CreateArrow(CircularArrowInfo sInfo, Matrix3d arrowTransform)
        {
            CircularArrow arrow = new CircularArrow(ModelSheet3D.Model.ComponentDefinition, arrowTransform, sInfo);

            return arrow;
        }


        /// <summary>
        /// Returns null for |angle| &lt; 0.01, leaving transform as identity. The tail is projected
        /// into the plane through the center with the given normal, and its distance gives both
        /// radii. The frame puts local X from the tail toward the center, Z along the normal and Y
        /// = Z × X; e.g. center at the origin, tail (2,0,0) and normal (0,0,1) give radius 2, X
        /// (-1,0,0), Y (0,-1,0) and width 0.6 unless the pixel cap is smaller.
        /// </summary>
        private CircularArrowInfo ComputeCircularArrowInfo(Point3d center, Point3d tailPoint, double angle,
            Vector3d normal,
            out Matrix3d transform)
        {
            transform = Matrix3d.Identity;

            if (Math.Abs(angle) < 0.01)
            {
                return null;
            }

            Point3d arrowTail = tailPoint;
            Plane plane = new Plane(center, normal);
            arrowTail = plane.closestPointTo(tailPoint, Tol.defaultTol);

            double radius = center.distanceTo(arrowTail);
            double width = CalculateArrowWidth(arrowTail, radius);
            CircularArrowInfo sInfo = new CircularArrowInfo(radius, radius, 0, angle, width);

            Vector3d v0 = center - arrowTail;
            v0.normalize();
            Vector3d v1 = normal;
            v1.normalize();
            Vector3d v2 = v1.crossProduct(v0);
            v2.normalize();
            transform.setCoordinateSystem(center, v0, v2, v1);

            return sInfo;
        }

        /// <summary>
        /// Picks the tail point for a motion arrow: turned back past the component's angular spread
        /// around the axis, and farther from the axis than its center.
        /// </summary>
        private Point3d CalculateMotionTailPosition(Ray3d rotateAxis, Bounds targetBounds)
        {
            // Calculate the projection of target bounds on plane perpendicular to rotate axis
            Plane rotateSurface = new Plane(rotateAxis.pointOnLine, rotateAxis.direction);
            Point3d closestCenter = rotateSurface.closestPointTo(targetBounds.Center, Tol.defaultTol);

            // A copy of the bounds is oriented with X from the axis toward the center, Z along the
            // axis and Y = X × Z, so its corners can be read in that frame.
            Bounds projectionBounds = new Bounds(targetBounds);
            Vector3d X = closestCenter - rotateAxis.pointOnLine;
            X.normalize();
            Vector3d Z = rotateAxis.direction;
            X.normalize();
            Vector3d Y = X.crossProduct(Z);
            X.normalize();
            projectionBounds.SetDirections(X, Y, Z);

            Point3d cornerMin = Point3d.kOrigin;
            Point3d cornerMax = Point3d.kOrigin;
            projectionBounds.GetAxisAlignedBounds(out cornerMin, out cornerMax);

            // Corners are flattened onto the plane perpendicular to the axis before their angles
            // from the center direction are compared.
            cornerMin = rotateSurface.closestPointTo(cornerMin, Tol.defaultTol);
            cornerMax = rotateSurface.closestPointTo(cornerMax, Tol.defaultTol);

            // Find which corner is the farest
            Vector3d vectorCenter = closestCenter - rotateAxis.pointOnLine;
            Vector3d vectorCornerMin = cornerMin - rotateAxis.pointOnLine;
            Vector3d vectorCornerMax = cornerMax - rotateAxis.pointOnLine;

            double centerMinAngle = vectorCornerMin.angleTo(vectorCenter);
            if (centerMinAngle > Math.PI)
            {
                centerMinAngle -= Math.PI;
            }

            double centerMaxAngle = vectorCornerMax.angleTo(vectorCenter);
            if (centerMaxAngle > Math.PI)
            {
                centerMaxAngle -= Math.PI;
            }

            // The wider of the two corner angles is how far the component spreads around the axis
            // from its center.
            double deltaAngle = Math.Max(centerMinAngle, centerMaxAngle);

            double tailBackAngle = 5.0*Math.PI/180; // back 5
            Vector3d arrowDirection = closestCenter - rotateAxis.pointOnLine;
            // The center direction is rotated back by that spread plus 5 degrees, so the tail lies
            // just past the spread on that side.
            arrowDirection = arrowDirection.rotateBy(-(deltaAngle + tailBackAngle), rotateAxis.direction);
            arrowDirection.normalize();

            double distance = 0.0f;

            // Closer components get a larger offset: axis distance 6 with bounds radius 4 is
            // within 8, giving 6 + 5 = 11; distance 10 gives 10 + 3 = 13.
            double radius = closestCenter.distanceTo(rotateAxis.pointOnLine);
            if (radius <= targetBounds.Radius*2)
            {
                distance = radius + targetBounds.Radius*1.25;
            }
            else
            {
                distance = radius + targetBounds.Radius*0.75;
            }

            return rotateAxis.pointOnLine + arrowDirection*distance;
        }

        /// <summary>
        /// Only mesh faces and lines can produce an arrow; any other picked object, or a failed
        /// attempt, yields null and clears a non-empty selection set.
        /// </summary>
        private Arrow CreateArrowByGeometry(PickItem pickItem)
        {
            PathedObject pathedObject = pickItem.PathedObjectFull;

            Arrow arrow = null;

            if (pathedObject.Object is Mesh)
            {
                arrow = CreateArrowByFace(pickItem);
            }
            else if (pathedObject.Object is Line)
            {
                arrow = CreateArrowByLine(pickItem);
            }

            // Try to create an arrow by face or line, never creating it by body.
            if ((arrow == null) && (Document.SelectionSet.Count > 0))
            {
                Document.SelectionSet.Clear();
            }

            return arrow;
        }

        /// <summary>
        /// Aligns a half-turn arrow to the picked line; the curve type sets the radius, and
        /// anything but a segment or circular arc is rejected.
        /// </summary>
        private Arrow CreateArrowByLine(PickItem pickItem)
        {
            PathedObject pathedObject = pickItem.PathedObjectFull;

            Line edge = pathedObject.Object as Line;
            if (edge == null)
            {
                return null;
            }

            Matrix3d? transform = Autodesk.Catalyst.Novastar.UI.Annotations.Utility.CircularArrowUtility.AlignToLine(
                pickItem.PointWorld, pathedObject);
            if (transform == null)
            {
                return null;
            }

            double radius = GetArrowRadiusFromEdge(edge);
            if (radius <= 0)
            {
                return null;
            }
            double angle = Math.PI;
            double width = CalculateArrowWidth(pickItem.Point, radius);
            CircularArrowInfo sInfo = new CircularArrowInfo(radius, radius, 0, angle, width);

            return CreateArrow(sInfo, (Matrix3d) transform);
        }

        /// <summary>
        /// Aligns a half-turn arrow to the picked face at the pick point and normal; the radius is
        /// the default pixel-based one unless the object is also a Face on a cylinder, which gives
        /// 1.5 times the cylinder radius.
        /// </summary>
        private Arrow CreateArrowByFace(PickItem pickItem)
        {
            PathedObject pathedObject = pickItem.PathedObjectFull;

            Mesh face = pathedObject.Object as Mesh;
            if (face == null)
            {
                return null;
            }

            Matrix3d? transform = Autodesk.Catalyst.Novastar.UI.Annotations.Utility.CircularArrowUtility.AlignToFace(
                pickItem.PathedObjectFull
                , pickItem.PointWorld, pickItem.NormalWorld);
            if (transform == null)
            {
                return null;
            }

            double radius = GetWorldDefaultArrowRadius(pickItem.Point);
            Face meshFace = pathedObject.Object as Face;
            if ((meshFace != null) &&
                (meshFace.Surface != null) &&
                (meshFace.Surface.SurfaceType == SurfaceType.Cylinder))
            {
                Cylinder cylinder = meshFace.Surface as Cylinder;
                if (cylinder != null)
                {
                    radius = (cylinder.radius)*CIRCARC_RADIUS_FACTOR1;
                }
            }

            // Create arrow info
            double width = CalculateArrowWidth(pickItem.Point, radius);
            CircularArrowInfo sInfo = new CircularArrowInfo(radius, radius, 0, Math.PI, width);

            return CreateArrow(sInfo, (Matrix3d) transform);
        }

        /// <summary>
        /// A straight segment gets the default pixel-based radius at its start point; a circular
        /// arc gets 1.5 times its radius, e.g. 2 gives 3; other curves return 0, which callers
        /// treat as invalid.
        /// </summary>
        private double GetArrowRadiusFromEdge(Line edge)
        {
            if (edge.Curve is LineSeg3d)
            {
                LineSeg3d line = edge.Curve as LineSeg3d;

                return GetWorldDefaultArrowRadius(line.start);
            }

            if (edge.Curve is CircArc3d)
            {
                CircArc3d arc = edge.Curve as CircArc3d;
                return (arc.radius)*CIRCARC_RADIUS_FACTOR1;
            }

            return 0; // Invalid curve for arrow axis
        }

        /// <summary>
        /// The marker is created once and moved to the current center each time, then added to the
        /// document's modifiers and drawn.
        /// </summary>
        private void AddCenterIndicator()
        {
            if (CenterIndicator == null)
            {
                CenterIndicator = new PositionModifier(ModelDocument, Point3d.kOrigin);
            }
            CenterIndicator.CurrentPosition = mCenterPoint;

            Document.Modifiers.Add(CenterIndicator);
            Document.Draw();
        }

        /// <summary>
        /// Does nothing when no marker exists or it is not among the modifiers, so OnEnd, UnAdvise
        /// and EndArrow can each call it.
        /// </summary>
        private void RemoveCenterIndicator()
        {
            if (CenterIndicator != null && Document.Modifiers.Contains(CenterIndicator))
            {
                Document.Modifiers.Remove(CenterIndicator);
                Document.Draw();
            }
        }

        /// <summary>
        /// Get 50 pixel's equal world size of specified world point. use this method to decide arrow radius while
        /// create new arrow.
        /// </summary>
        private double GetWorldDefaultArrowRadius(Point3d worldPoint)
        {
            // The world point's distance to the ray origin for this pixel count is passed with the
            // pixel count to GetDeviceSizeForWorldSize, whose result is the radius.
            Ray3d ray = ModelDocument.DefaultModelWindow.GetRayFromWorld(worldPoint, DEFAUL_PIXEL_RADIUS);
            double dist = worldPoint.distanceTo(ray.pointOnLine);
            return ModelDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(DEFAUL_PIXEL_RADIUS, dist);
        }

        /// <summary>
        /// The arrow width is 30% of the radius, limited to the world size of 50 pixels at the specified point.
        /// </summary>
        private double CalculateArrowWidth(Point3d worldPoint, double radius)
        {
            Ray3d ray = ModelDocument.DefaultModelWindow.GetRayFromWorld(worldPoint, MAX_PIXEL_WIDTH);
            double dist = worldPoint.distanceTo(ray.pointOnLine);

            double maxWidth = ModelDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(MAX_PIXEL_WIDTH, dist);
            double width = radius*0.3;
            // The 30% width is replaced only when it exceeds the cap by more than the tolerance,
            // e.g. radius 10 gives 3, cut to 2 if the cap is 2.
            if ((width - maxWidth) > Tol.defaultTol.equalRoot)
            {
                width = maxWidth;
            }

            return width;
        }
    }
}
