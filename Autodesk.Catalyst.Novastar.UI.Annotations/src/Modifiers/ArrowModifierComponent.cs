/*
 * Handles one grip of an arrow annotation; each instance is tied to one Identify value. It reports
 * the grip's position in the arrow's local frame, chooses a mouse cursor that matches how the
 * arrow is oriented on screen, and turns mouse drags into size and position deltas on the owning
 * ArrowModifier. A drag runs OnDragBegin, then OnDragMove any number of times, then OnDragEnd.
 * OnDragBegin caches the arrow's transform and the local start point, each move projects the mouse
 * into that same cached frame and passes the result to OnUpdate, and OnDragEnd clears the cached
 * state. During a drag the component is the modifier's ActiveComponent and fires the modifier's
 * drag events at each stage.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;
using System.Windows.Forms;
using View = Autodesk.Catalyst.Components.Display.Common.View;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    /// <summary>
    /// Arrow annotation Modifier component.
    /// </summary>
    internal class ArrowModifierComponent : ModelModifierComponent
    {
        #region Declarations

        /// <summary>
        /// On-screen orientation of the arrow's local x axis, split into eight 45-degree sectors;
        /// the Cursor getter picks one and then uses it to choose among the cursor tables.
        /// </summary>
        internal enum ArrowDirection
        {
            Left = 0, Up, Right, Down, LeftUp, RightUp, RightDown, LeftDown
        }

        /// <summary>
        /// Grip kinds: the first eight are the bounding-box grips in clockwise order starting at
        /// TopLeft, and the rest are grips inside the arrow shape.
        /// </summary>
        internal enum Identify
        {
            TopLeft = 0,
            Top,
            TopRight,
            Right,
            BottomRight,
            Bottom,
            BottomLeft,
            Left,
            HeadInner,
            TailInner,
            MidPointInner,
            Tip,
            HeadExtentInner,
        }

        /// <summary>
        /// Half of a 45-degree sector, so sector boundaries fall at odd multiples of this value and
        /// each sector is centred on a multiple of π/4.
        /// </summary>
        private const double kEighthPi = Math.PI / 8.0;

        #endregion
        #region Variables

        /// <summary>
        /// Replaced by the constructor argument, so this initial value only matters before
        /// construction finishes.
        /// </summary>
        private ArrowModifierComponent.Identify mId = ArrowModifierComponent.Identify.Top;

        #endregion
        #region Data Members

        /// <summary>
        /// Drag start point in the arrow's local frame, found by intersecting the mouse ray with
        /// the local XY plane; only meaningful between OnDragBegin and OnDragEnd.
        /// </summary>
        private Point3d mDragBeginPos = Point2d.kOrigin;
        /// <summary>
        /// Arrow size captured at drag start and reset to an empty size when the drag ends.
        /// </summary>
        private SizeF mDragBeginSize = Size.Empty;
        /// <summary>
        /// Written by the Cursor getter every time it runs and read by that same getter straight
        /// afterwards to pick a cursor table.
        /// </summary>
        private ArrowModifierComponent.ArrowDirection mDir;
        /// <summary>
        /// Arrow transform frozen at drag start. OnDragMove inverts this cached value rather than
        /// the live one, so the start point and each move point are measured in the same frame. It
        /// is Identity when no drag is in progress.
        /// </summary>
        private Matrix3d mTransform = Matrix3d.Identity;

        #endregion
        #region Constructors

        /// <summary>
        /// Create an instance of this component.
        /// </summary>
        public ArrowModifierComponent(
            ArrowModifier modifier, ArrowModifierComponent.Identify id)
            : base(modifier)
        {
            EventsHandledDirectly = false;
            mId = id;
        }

        #endregion
        #region Arrow Specific API

        /// <summary>
        /// Returns null if the base Modifier is not an ArrowModifier, so every member below assumes
        /// the constructor was given one.
        /// </summary>
        public ArrowModifier ArrowModifier
        {
            get { return Modifier as ArrowModifier; }
        }

        /// <summary>
        /// Grip position relative to the arrow's centre in local units, using half the width and
        /// height. For example, a size of 40 x 20 puts TopRight at (20, 10) and Bottom at (0, -10).
        /// A negative width or height moves the grip to the opposite side.
        /// </summary>
        public virtual Point2d LocalPosition
        {
            get
            {
                Point2d pt = new Point2d();
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Bottom:
                        pt.x = 0.0;
                        pt.y = -ArrowModifier.Size.Height / 2.0f;
                        break;
                    case ArrowModifierComponent.Identify.BottomLeft:
                        pt.x = -ArrowModifier.Size.Width / 2.0f;
                        pt.y = -ArrowModifier.Size.Height / 2.0f;
                        break;
                    case ArrowModifierComponent.Identify.BottomRight:
                        pt.x = ArrowModifier.Size.Width / 2.0f;
                        pt.y = -ArrowModifier.Size.Height / 2.0f;
                        break;
                    case ArrowModifierComponent.Identify.Left:
                        pt.x = -ArrowModifier.Size.Width / 2.0f;
                        pt.y = 0.0;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                        pt.x = ArrowModifier.Size.Width / 2.0f;
                        pt.y = 0.0;
                        break;
                    case ArrowModifierComponent.Identify.Top:
                        pt.x = 0.0;
                        pt.y = ArrowModifier.Size.Height / 2.0f;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                        pt.x = -ArrowModifier.Size.Width / 2.0f;
                        pt.y = ArrowModifier.Size.Height / 2.0f;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                        pt.x = ArrowModifier.Size.Width / 2.0f;
                        pt.y = ArrowModifier.Size.Height / 2.0f;
                        break;
                    // This grip follows a point supplied by the modifier instead of a box corner
                    // or edge.
                    case ArrowModifierComponent.Identify.HeadInner:
                        pt = ArrowModifier.HeadInner;
                        break;
                }
                // TailInner, MidPointInner, Tip and HeadExtentInner have no case, so they return
                // the point exactly as new Point2d() built it.
                return pt;
            }
        }

        public ArrowModifierComponent.Identify Id
        {
            get { return mId; }
        }

        // Update the cursor based on the current orientation
        public override System.Windows.Forms.Cursor Cursor
        {
            get
            {
                // A disabled modifier shows the base cursor, so none of the orientation work below
                // runs.
                if (ArrowModifier.Enabled == false) return base.Cursor;


                // Compute the angle from horizontal 
                // and convert this angle to one of the 8 enum values.
                if (Id == ArrowModifierComponent.Identify.HeadInner)
                {
                    return Cursors.Cross;
                }

                // The two ends of the arrow's local x axis, at plus and minus half the width, are
                // taken through the arrow transform into world space and then into window
                // coordinates. This measures how the arrow actually appears on screen, whatever
                // its rotation or the view.
                Point2d pt1 = new Point2d(-ArrowModifier.Size.Width / 2.0f, 0.0);
                Point2d pt2 = new Point2d(ArrowModifier.Size.Width / 2.0f, 0.0);
                Matrix3d xform = ArrowModifier.Transform;
                Point3d worldPt1 = new Point3d(pt1.x, pt1.y, 0.0);
                Point3d worldPt2 = new Point3d(pt2.x, pt2.y, 0.0);
                worldPt1 = xform * worldPt1;
                worldPt2 = xform * worldPt2;
                // Assumes the active sheet is a ModelSheet; the same cast is repeated in the drag
                // handlers.
                View view = (ArrowModifier.Document.ActiveSheet as ModelSheet).Scene.View;
                Point2d ptScreen1 = view.WorldToWindow(worldPt1);
                Point2d ptScreen2 = view.WorldToWindow(worldPt2);
                // Runs from the +x end toward the -x end on screen and is normalised, so only its
                // direction feeds the angle.
                Vector2d vec = ptScreen1 - ptScreen2;
                vec.normalize();
                Vector2d vecHorz = new Vector2d(1.0, 0.0);

                double angle = vec.angle(vecHorz);
                // Angles are grouped into sectors bounded by odd multiples of π/8, with each upper
                // bound widened by the default angle tolerance. Anything up to π/8 or above 15π/8
                // counts as Right, then the sectors go RightUp, Up, LeftUp, Left, LeftDown, Down
                // and RightDown. For example, an angle of π/2 lies between 3π/8 and 5π/8 and gives
                // Up, which later selects ArrowVCursor or ArrowVFlipCursor. If no branch matches,
                // mDir keeps the value from the previous call.
                if (angle - kEighthPi * 1.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle ||
                    angle > kEighthPi * 15.0)
                    mDir = ArrowModifierComponent.ArrowDirection.Right;
                else if (angle > kEighthPi * 1.0 && angle - kEighthPi * 3.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.RightUp;
                else if (angle > kEighthPi * 3.0 && angle - kEighthPi * 5.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.Up;
                else if (angle > kEighthPi * 5.0 && angle - kEighthPi * 7.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.LeftUp;
                else if (angle > kEighthPi * 7.0 && angle - kEighthPi * 9.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.Left;
                else if (angle > kEighthPi * 9.0 && angle - kEighthPi * 11.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.LeftDown;
                else if (angle > kEighthPi * 11.0 && angle - kEighthPi * 13.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.Down;
                else if (angle > kEighthPi * 13.0 && angle - kEighthPi * 15.0 <= Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalAngle)
                    mDir = ArrowModifierComponent.ArrowDirection.RightDown;


                // Check if with respect to the screen coordinates, the
                // +x and +y live in right handed or left handed coordinate system
                Vector3d vec3d = Vector3d.kAxisZ;
                // The Z axis is mapped through the arrow transform and through the view's
                // ViewToWorld matrix. Each result's angle to Z is measured about the Y axis, and
                // the two are compared by which side of π they fall on, so that result1 is true
                // when both frames share the same handedness.
                Vector3d v1 = ArrowModifier.Transform * vec3d;
                Vector3d v2 = view.ViewToWorld * vec3d;
                double a1 = v1.angleTo(vec3d, Vector3d.kAxisY);
                double a2 = v2.angleTo(vec3d, Vector3d.kAxisY);
                bool b1 = a1 <= Math.PI;
                bool b2 = a2 <= Math.PI;
                // A negative width or height mirrors the grips, which reverses the diagonal they
                // lie on.
                bool result1 = b1 == b2;

                // Check if the arrow size is in 0-45 plane or in the 45-90 plane
                bool result2 = (ArrowModifier.Size.Width > 0.0f) == (ArrowModifier.Size.Height > 0.0f);

                // flip the cursor if these 2 values aren't the same
                bool flipCursor = result2 ^ result1;
                // Without a flip, each direction selects a table that rotates the standard resize
                // cursors to match the screen sector. Opposite directions share a table because a
                // resize cursor is double-headed.
                if (!flipCursor)
                {
                    switch (mDir)
                    {
                        case ArrowModifierComponent.ArrowDirection.Left:
                        case ArrowModifierComponent.ArrowDirection.Right:
                            return ArrowHCursor;
                        case ArrowModifierComponent.ArrowDirection.Up:
                        case ArrowModifierComponent.ArrowDirection.Down:
                            return ArrowVCursor;
                        case ArrowModifierComponent.ArrowDirection.LeftUp:
                        case ArrowModifierComponent.ArrowDirection.RightDown:
                            return ArrowLeftUpCursor;
                        case ArrowModifierComponent.ArrowDirection.RightUp:
                        case ArrowModifierComponent.ArrowDirection.LeftDown:
                            return ArrowRightUpCursor;
                        default:
                            return Cursors.SizeAll;
                    }
                }
                else
                {
                    // Each flip table matches its plain counterpart except that the cursors for
                    // the two diagonal grip pairs are swapped, which mirrors them.
                    switch (mDir)
                    {
                        case ArrowModifierComponent.ArrowDirection.Left:
                        case ArrowModifierComponent.ArrowDirection.Right:
                            return ArrowHFlipCursor;
                        case ArrowModifierComponent.ArrowDirection.Up:
                        case ArrowModifierComponent.ArrowDirection.Down:
                            return ArrowVFlipCursor;
                        case ArrowModifierComponent.ArrowDirection.LeftUp:
                        case ArrowModifierComponent.ArrowDirection.RightDown:
                            return ArrowLeftUpFlipCursor;
                        case ArrowModifierComponent.ArrowDirection.RightUp:
                        case ArrowModifierComponent.ArrowDirection.LeftDown:
                            return ArrowRightUpFlipCursor;
                        default:
                            return Cursors.SizeAll;
                    }
                }
            }
        }

        /// <summary>
        /// Cursors for an arrow lying horizontally on screen, so each grip gets the resize cursor
        /// that matches its own position. Ids without a case here, apart from HeadInner which is
        /// handled earlier, get Cursors.Default.
        /// </summary>
        private Cursor ArrowHCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeWE;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Same as ArrowHCursor, except that TopRight/BottomLeft and TopLeft/BottomRight exchange
        /// their diagonal cursors for a mirrored arrow.
        /// </summary>
        private Cursor ArrowHFlipCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeWE;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Mirrored form of ArrowVCursor: edge grips are the same, and the diagonal cursors are
        /// exchanged between the two corner pairs.
        /// </summary>
        private Cursor ArrowVFlipCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNS;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Cursors for an arrow turned a quarter turn on screen, so Top/Bottom grips resize
        /// horizontally and Left/Right grips resize vertically.
        /// </summary>
        private Cursor ArrowVCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNS;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Cursors for an arrow lying on the up-left diagonal, so each grip's cursor is turned 45
        /// degrees from the horizontal table; for example, Left/Right grips use SizeNWSE.
        /// </summary>
        private Cursor ArrowLeftUpCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNWSE;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Mirrored form of ArrowLeftUpCursor: the SizeWE and SizeNS cursors are exchanged between
        /// the two corner pairs.
        /// </summary>
        private Cursor ArrowLeftUpFlipCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNESW;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNWSE;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Cursors for an arrow lying on the up-right diagonal, turned 45 degrees the other way
        /// from ArrowLeftUpCursor; for example, Left/Right grips use SizeNESW.
        /// </summary>
        private Cursor ArrowRightUpCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNESW;
                        break;
                }
                return cursor;
            }
        }

        /// <summary>
        /// Mirrored form of ArrowRightUpCursor, with the corner pairs' SizeNS and SizeWE cursors
        /// exchanged.
        /// </summary>
        private Cursor ArrowRightUpFlipCursor
        {
            get
            {
                Cursor cursor = Cursors.Default;
                switch (mId)
                {
                    case ArrowModifierComponent.Identify.Top:
                    case ArrowModifierComponent.Identify.Bottom:
                        cursor = Cursors.SizeNWSE;
                        break;
                    case ArrowModifierComponent.Identify.TopRight:
                    case ArrowModifierComponent.Identify.BottomLeft:
                        cursor = Cursors.SizeWE;
                        break;
                    case ArrowModifierComponent.Identify.TopLeft:
                    case ArrowModifierComponent.Identify.BottomRight:
                        cursor = Cursors.SizeNS;
                        break;
                    case ArrowModifierComponent.Identify.Right:
                    case ArrowModifierComponent.Identify.Left:
                        cursor = Cursors.SizeNESW;
                        break;
                }
                return cursor;
            }
        }

        #endregion
        #region DragHandler

        /// <summary>
        /// Records the starting state that OnDragMove and OnUpdate measure against, so it must run
        /// before any move.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);

            View view = (ArrowModifier.Document.ActiveSheet as ModelSheet).Scene.View;
            // Snapshots the size and transform so that every later move is measured against the
            // arrow as it was when the press happened.
            mDragBeginSize = ArrowModifier.Size;
            mTransform = ArrowModifier.Transform;
            Matrix3d temp = new Matrix3d(mTransform);
            Matrix3d temp2 = new Matrix3d(temp);
            temp2.invert();

            // project the screen coords onto the screen normal plane
            // to get the initial drag point in annotation local coords
            ModelWindow window = (context.Document.DefaultWindow as ModelWindow);
            // The ray is taken through the inverted arrow transform into the arrow's local frame.
            // Its hit on the local XY plane is then the press point in the same units as Size and
            // LocalPosition.
            Ray3d ray2 = window.GetRayFromDevice(
                new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0);
            Ray3d ray1 = (Ray3d)ray2.transformBy(temp2);

            Point3d placeholder = Point3d.kOrigin;
            Plane plane = Plane.kXYPlane;

            // If the ray misses the plane, mDragBeginPos keeps its earlier value, which is the
            // reset value left by the constructor or by the last OnDragEnd.
            if (ray1.intersectWith(plane, ref placeholder, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol)) // view independant
                mDragBeginPos = placeholder;

            // Marks this grip as the one being dragged on the shared modifier before listeners are
            // told the drag has begun.
            ArrowModifier.ActiveComponent = this;
            // send modifier event
            ArrowModifier.ModifierEvents.FireDragBegin(
                new ModifierEventDragContext(context.Application, this, context, ArrowModifier));
        }

        /// <summary>
        /// Each mouse move is converted into local coordinates and handed to OnUpdate, which sets
        /// the modifier's deltas; the graphics are then refreshed and the document redrawn.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);

            View view = (ArrowModifier.Document.ActiveSheet as ModelSheet).Scene.View;

            // project the screen coords onto the screen normal plane
            // to get the current drag point in annotation local coords
            ModelWindow window = (context.Document.DefaultWindow as ModelWindow);
            Ray3d ray2 = window.GetRayFromDevice(
                new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0);
            // Inverts the transform cached at drag start, not the modifier's current one, so the
            // move point stays in the same frame as mDragBeginPos even while the arrow is being
            // resized or moved.
            Matrix3d temp = new Matrix3d(mTransform);
            temp.invert();
            Ray3d ray1 = (Ray3d)ray2.transformBy(temp);

            Plane plane = Plane.kXYPlane;
            Point3d placeHolder = Point3d.kOrigin;
            // A move whose ray is null or misses the plane is skipped entirely, with no update,
            // event or redraw.
            if (ray1 != null && ray1.intersectWith(plane, ref placeHolder))
            {

                OnUpdate(placeHolder);
                // We need to call Update since we don't want to create an undo transaction during dragging.
                TypedPathedObject<IDisplayNode, IDisplayNode> target =
                  new TypedPathedObject<IDisplayNode, IDisplayNode>(ArrowModifier);
                DisplayNodeGraphicsFactoryUpdateRequest ur =
                    new DisplayNodeGraphicsFactoryUpdateRequest(target, UpdateFlags.UpdateGeometry);
                // Asks the modifier's graphics factory to rebuild its geometry so the new deltas
                // are visible at once.
                target.Object.GraphicsFactory.Update(ur);

                // send modifier event
                ArrowModifier.ModifierEvents.FireDragMove(
                    new ModifierEventDragContext(context.Application, this, context, ArrowModifier));

                ArrowModifier.Document.Draw();
            }
        }


        /// <summary>
        /// Fires the end event, leaves the drag context uncleared, and then resets every cached
        /// drag field and the ActiveComponent so the next drag starts fresh.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);

            // send modifier event
            ArrowModifier.ModifierEvents.FireDragEnd(
                    new ModifierEventDragContext(context.Application, this, context, ArrowModifier));

            // Undo/Redo Support
            context.ClearAfterDrag = false;

            // Resets the state so that stale values are not used if a later drag begins and its
            // ray misses the plane.
            mDragBeginPos = Point2d.kOrigin;
            mDragBeginSize = new SizeF();
            ArrowModifier.ActiveComponent = null;
            mTransform = Matrix3d.Identity;
        }


        // Update the component based on... the rules.
        private void OnUpdate(Point3d dragEndPos)
        {
            // The mouse delta goes towards the drag direction .. no restriction at this point on indirection
            Point2d dragBegin = new Point2d(mDragBeginPos.x, mDragBeginPos.y);
            Point2d dragEnd = new Point2d(dragEndPos.x, dragEndPos.y);
            // Total offset since the drag began, not the step since the last move, so each call
            // replaces the modifier's deltas rather than adding to them.
            Vector2d mouseDelta =  dragEnd- dragBegin;

            Vector2d posDelta = mouseDelta;
            Vector2d sizeDelta = mouseDelta;

            // Each grip masks or negates the offset. sizeDelta becomes how much the width and
            // height grow, and posDelta is how far the centre shifts. TopRight and every grip
            // without a case here keep the full offset for both.
            switch (mId)
            {
                // The Top grip only changes height. For example, dragging from (0, 0) to (3, 4)
                // gives sizeDelta (0, 4) and, after halving, posDelta (0, 2); the centre moves up
                // 2 while the half-height grows 2, so the bottom edge stays where it was.
                case ArrowModifierComponent.Identify.Top:
                    sizeDelta.x = 0;
                    posDelta.x = 0;
                    break;
                case ArrowModifierComponent.Identify.TopLeft:
                    sizeDelta.x = -sizeDelta.x;
                    break;
                // Dragging left should widen the box, so x is negated. For example, a move of (-3,
                // 0) gives sizeDelta (3, 0) and posDelta (-1.5, 0), which leaves the right edge
                // fixed.
                case ArrowModifierComponent.Identify.Left:
                    sizeDelta.x = -sizeDelta.x;
                    sizeDelta.y = 0;
                    posDelta.y = 0;
                    break;
                case ArrowModifierComponent.Identify.Right:
                    sizeDelta.y = 0;
                    posDelta.y = 0;
                    break;
                // Only the height changes, and moving down must grow it, so y is negated while the
                // centre still follows half the raw downward move.
                case ArrowModifierComponent.Identify.Bottom:
                    sizeDelta.x = 0;
                    sizeDelta.y = -sizeDelta.y;
                    posDelta.x = 0;
                    break;
                case ArrowModifierComponent.Identify.BottomLeft:
                    sizeDelta.x = -sizeDelta.x;
                    sizeDelta.y = -sizeDelta.y;
                    break;
                case ArrowModifierComponent.Identify.BottomRight:
                    sizeDelta.y = -sizeDelta.y;
                    break;
            }

            // The centre moves by half the offset because only one side of the box follows the
            // mouse while the opposite side stays put.
            posDelta = posDelta / 2.0;

            // Both deltas are handed to the modifier, which is what the graphics update in
            // OnDragMove redraws.
            ArrowModifier.SizeDelta = sizeDelta;
            ArrowModifier.PositionDelta = posDelta;
        }
        #endregion
        #region IModelComponent

        /// <summary>
        /// Every grip component returns the same shared factory instance to build its graphics.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return Graphics.ArrowModifierComponentGraphicsFactory.Instance; }
        }


        #endregion
    }
}
