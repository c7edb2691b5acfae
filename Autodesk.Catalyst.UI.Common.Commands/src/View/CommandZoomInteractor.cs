/*
 * Drag-to-zoom interaction. Pressing the left button begins a camera operation and records the
 * press point, each move while operating zooms by an amount taken from the vertical distance
 * moved, and releasing ends the operation. A release at the press point while not suspended ends
 * the interactor unless CheckHotkeyEnabled returns true. Mouse handlers are attached on begin and
 * resume and detached on suspend and end, and an open camera operation is closed on each of those
 * exits.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    public class CommandZoomInteractor : CommandForViewingInteractor
    {
        /// <summary>
        /// Where the left button went down; it is compared with the release point to tell a plain
        /// click from a drag.
        /// </summary>
        private Point mMouseDownLocation = Point.Empty;

        public CommandZoomInteractor(Components.Framework.Objects.Application application, ModelDocument document, CommandForViewing command)
            : base(application, document, command)
        {
        }

        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            ModelDocument document = ModelDocument;
            if (IsOperating && document != null)
            {
                // Only vertical movement counts; horizontal motion has no effect on the zoom.
                int deltaY = context.MouseEventArgs.Location.Y - LastCursorPosition.Y;
                ModelWindow window = document.DefaultModelWindow;
                if (window.Size.Height != 0)
                {
                    Camera camera = document.ActiveModelSheet.ActiveCamera;
                    if (window.Size.Height != 0)
                    {
                        // The zoom amount is the square root of the pixels moved over the view
                        // height, with the sign of deltaY. In a 400-pixel-high view, moving down 4
                        // pixels gives sqrt(0.01) = 0.1, and moving up 100 pixels gives
                        // -sqrt(0.25) = -0.5.
                        double factor = Math.Sqrt((double)Math.Abs(deltaY) / camera.AssociatedView.Dimensions.Height);
                        if (deltaY < 0)
                        {
                            factor *= -1.0;
                        }
                        camera.Zoom(factor);
                        document.Draw();
                        // LastCursorPosition advances only after a zoom is applied, so each move
                        // is measured from the last applied position.
                        LastCursorPosition = context.MouseEventArgs.Location;
                    }
                }
            }
        }

        private void mouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            if (IsOperating)
            {
                EndCameraOperation();
                if (!IsSuspended && Point.Equals(context.MouseEventArgs.Location, mMouseDownLocation))
                {
                    if (!CheckHotkeyEnabled())
                        End();
                }

                // If drag selection was enabled, both drag and area selection are switched off
                // again on release.
                if (Application.EventManager.SelectionEvents.IsDragEnabled)
                {
                    Application.EventManager.SelectionEvents.DisableDrag();
                    Application.EventManager.SelectionEvents.DisableSelectArea();
                }
            }
        }

        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                LastCursorPosition = context.MouseEventArgs.Location;
                mMouseDownLocation = LastCursorPosition;
                BeginCameraOperation();
            }
        }

        public override void OnEscapePressed()
        {
            base.OnEscapePressed();
            Application.CommandManager.UpdateUI();
        }

        public override void OnBegin()
        {
            SetDefaultCursor(Resources.CursorZoom);
            Advise();
            AdviseSelectPermitted();
        }

        public override void OnEnd(Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            // When suspended, OnSuspend has already detached the handlers, so they are not
            // detached a second time here.
            if (!IsSuspended)
            {
                UnAdvise();
            }

            UnAdviseSelectPermitted();
        }

        public override void OnResume()
        {
            // Resume restores the default cursor and then re-attaches the handlers, as OnBegin
            // does.
            ActiveCursor = DefaultCursor;
            Advise();
            AdviseSelectPermitted();
        }

        public override void OnSuspend()
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }
            UnAdvise();
            UnAdviseSelectPermitted();

        }

        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override bool IsTransient()
        {
            return true;
        }

        /// <summary>
        /// Advise and UnAdvise must stay paired: each Advise adds another subscription, so an extra
        /// Advise without an UnAdvise would make every mouse event run its handler twice.
        /// </summary>
        private void Advise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            mouseEvents.OnMouseEventDown += new MouseEventContextHandler(mouseEvents_OnMouseEventDown);
            mouseEvents.OnMouseEventUp += new MouseEventContextHandler(mouseEvents_OnMouseEventUp);
        }

        private void UnAdvise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            mouseEvents.OnMouseEventDown -= new MouseEventContextHandler(mouseEvents_OnMouseEventDown);
            mouseEvents.OnMouseEventUp -= new MouseEventContextHandler(mouseEvents_OnMouseEventUp);
        }
    }
}
