/*
 * Rotates an axial linear dimension about the line between its anchor points while a command runs,
 * and records the result in one dimension-plane update transaction. OnBegin starts that
 * transaction before any rotation, so every turn made by a pointer move or a Tab press goes into
 * it. OnEnd aborts the transaction on Cancel or Escape and commits it for any other reason. The
 * alternate planes are built once at begin, and only when both anchors are associated with an
 * object. Mouse handlers are attached in OnBegin and OnResume and detached in OnSuspend and OnEnd,
 * so a suspended command never turns the dimension.
 */
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Utility;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    /// <summary>
    /// Turns an axial linear dimension about the line it measures into another plane: the plane
    /// follows the pointer around that line, or Tab gives the next plane of the edges or faces its
    /// anchors lie on. A click keeps the plane as one undoable step; Escape or Cancel puts the
    /// dimension back.
    /// </summary>
    internal class CommandEditDimensionPlaneInteractor : CommandForModelInteractor
    {
        private readonly LinearDimension mDimension;
        /// <summary>
        /// Stays empty unless both anchors are associated. In that case Tab does nothing and the
        /// status bar shows the free-only prompt.
        /// </summary>
        private List<BoundedPlane> mPlanes = new List<BoundedPlane>();
        /// <summary>
        /// Starts at -1 so that the first Tab selects plane 0. With three planes, Tab presses give
        /// 0, 1, 2, 0 and so on.
        /// </summary>
        private int mPlaneIndex = -1;
        private TransactionForDimensionUpdate mTransaction;

        public CommandEditDimensionPlaneInteractor(Application application, ModelDocument document, CommandForModel command, LinearDimension dimension)
            : base(application, document, command)
        {
            mDimension = dimension;
        }

        /// <summary>
        /// Not transient, so the command stays active until a click, Cancel, Done or Escape ends
        /// it.
        /// </summary>
        public override bool IsTransient()
        {
            return false;
        }

        /// <summary>
        /// The selection is kept when the command ends.
        /// </summary>
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.CancelAndDone; }
        }

        public override void OnBegin()
        {
            AnchorPoint start = mDimension.StartPoint;
            AnchorPoint end = mDimension.EndPoint;
            // Alternate planes need the objects both anchors lie on; a dimension with a free
            // anchor can only follow the pointer.
            if (start.Associated && end.Associated)
            {
                mPlanes = AnnotativeDimensionUtility.BuildAlternateBoundedPlanes(start.AssociatedObject, end.AssociatedObject).ToList();
            }
            // Started before Advise so that the first mouse move already changes the dimension
            // inside this transaction.
            mTransaction = new TransactionForDimensionUpdate(Application.TransactionManager, mDimension, DimensionUpdateFlag.DimensionPlane);
            mTransaction.UserName = Command.UserName;
            Application.TransactionManager.StartTransaction(ModelDocument, mTransaction);
            Advise();
            UpdateStatusBarInfo();
        }

        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
            UpdateStatusBarInfo();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            UnAdvise();
            // mTransaction is set to null below, so a second OnEnd neither commits nor aborts
            // again.
            if (mTransaction != null)
            {
                // Only Cancelled and Escape put the dimension back; Completed, and any other
                // reason, keep the turned plane.
                if (reason == ReasonsForEnding.Cancelled || reason == ReasonsForEnding.Escape)
                {
                    mTransaction.Abort();
                }
                else
                {
                    mTransaction.Commit();
                }
                mTransaction = null;
            }
            // Clears the prompt set by UpdateStatusBarInfo, then redraws to show the committed or
            // restored dimension.
            Application.StatusBarText = string.Empty;
            ModelDocument.Draw();
        }

        /// <summary>
        /// Tab puts the dimension into the next plane of its anchors' edges or faces.
        /// </summary>
        protected override void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // The base handler runs first, so its own keys still work; only Tab with at least one
            // plane is handled here.
            base.keyboardEvents_OnKeyboardEventKeyDown(context);
            if (context.KeyEventArgs.KeyCode != System.Windows.Forms.Keys.Tab || mPlanes.Count == 0)
            {
                return;
            }
            mPlaneIndex = (mPlaneIndex + 1) % mPlanes.Count;
            TurnInto(mPlanes[mPlaneIndex].normal);
            context.Handled = true;
        }

        /// <summary>
        /// Turns the dimension about the line from its start to its end point until its plane has
        /// the normal; the anchor points, on that line, stay.
        /// </summary>
        private void TurnInto(Vector3d normal)
        {
            Vector3d axis = mDimension.EndPoint.Position - mDimension.StartPoint.Position;
            // A zero-length axis cannot be turned about, and a normal parallel to the axis gives
            // no plane that contains the measured line; both leave the dimension as it is.
            if (axis.length() < Tol.defaultTol.equalVector || normal.isParallelTo(axis, Tol.defaultTol))
            {
                return;
            }
            axis.normalize();
            Vector3d current = mDimension.DimensionPlane.Location.normal;
            // The turn is measured about the axis from the current plane normal to the wanted one.
            // A turn below tolerance is skipped, so an unchanged pointer position costs no
            // transform or redraw.
            double angle = current.angleTo(normal, axis);
            if (System.Math.Abs(angle) < Tol.defaultTol.equalVector)
            {
                return;
            }
            Matrix3d rotation = new Matrix3d(true);
            // Rotating about the start point on the axis keeps both anchor points in place,
            // because both lie on the axis.
            rotation.setRotation(mDimension.StartPoint.Position, axis, angle);
            mDimension.TransformBy(rotation);
            ModelDocument.Draw();
        }

        private void UpdateStatusBarInfo()
        {
            // The prompt shows whether Tab is available, which is true only when alternate planes
            // were built.
            Application.StatusBarText = mPlanes.Count > 0 ? Properties.Resources.StatusBarEditDimensionPlaneAll : Properties.Resources.StatusBarEditDimensionPlaneOnlyFree;
        }

        private void Advise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            // Keyboard input reaches the overridden base handler, so only the mouse needs
            // subscribing here.
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventClick += mouseEvents_OnMouseEventClick;
        }

        private void UnAdvise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventClick -= mouseEvents_OnMouseEventClick;
        }

        /// <summary>
        /// The plane through the measured line and the point under the pointer.
        /// </summary>
        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Events from other documents are ignored, and so are events that carry no pointer
            // position.
            if (context.Document != Document || context.MouseEventArgs == null)
            {
                return;
            }
            // The pointer is turned into a world point and, together with the view direction,
            // gives the plane through the measured line. TurnInto then rotates the dimension into
            // that plane.
            Point3d location = ModelSheet3D.Scene.View.WindowToWorld(new Point2d(context.MouseEventArgs.X, context.MouseEventArgs.Y));
            BoundedPlane plane = AnnotativeDimensionUtility.GetAdjustDimensionPlane(mDimension, location, ModelSheet3D.Scene.View.Direction);
            TurnInto(plane.normal);
        }

        private void mouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            if (context.Document != Document)
            {
                return;
            }
            // Completed makes OnEnd commit the transaction.
            End(ReasonsForEnding.Completed);
        }
    }
}
