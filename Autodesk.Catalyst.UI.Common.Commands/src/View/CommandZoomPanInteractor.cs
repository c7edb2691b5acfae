using System.Drawing;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Framework.Objects.Interactor;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Zoom/Pan Interactor
    /// </summary>
    class CommandZoomPanInteractor : CommandForViewingInteractor
    {

        /// <summary>
        /// The press location is kept so that a release at the same point can be told apart from a
        /// drag.
        /// </summary>
        Point mMouseDownLocation = Point.Empty;
        bool mExitOnMouseUp = false;

        public CommandZoomPanInteractor(Application application, ModelDocument document, CommandForViewing command)
            : base(application, document, command)
        {}

        /// <summary>
        /// Advise control events
        /// </summary>
        private void Advise()
        {
            MouseEvents MouseEvents = Application.EventManager.MouseEvents;
            MouseEvents.OnMouseEventDown += MouseEvents_OnMouseEventDown;
            MouseEvents.OnMouseEventUp += MouseEvents_OnMouseEventUp;
            MouseEvents.OnMouseEventMove += MouseEvents_OnMouseEventMove;
        }

        /// <summary>
        /// UnAdvise control events
        /// </summary>
        private void UnAdvise()
        {
            MouseEvents MouseEvents = Application.EventManager.MouseEvents;
            MouseEvents.OnMouseEventDown -= MouseEvents_OnMouseEventDown;
            MouseEvents.OnMouseEventUp -= MouseEvents_OnMouseEventUp;
            MouseEvents.OnMouseEventMove -= MouseEvents_OnMouseEventMove;
        }


        /// <summary>
        /// MouseEvent callback.  Called when the mouse moves.
        /// </summary>
        /// <param name="context"></param>
        void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Moves are ignored until a left press has begun a camera operation. Requires Command
            // to be a CommandZoomPan, because the "as" cast yields null for any other command.
            if (IsOperating)
            {
                // The returned point becomes the new start, so each move pans only by the distance
                // since the previous move.
                LastCursorPosition = (Command as CommandZoomPan).OnMouseMove(
                    context, LastCursorPosition);
            }
        }

        /// <summary>
        /// Called when the Mouse button gets released
        /// </summary>
        void MouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            if (IsOperating)
            {
                // The camera operation ends on every release while operating, even when the
                // interactor stays active.
                EndCameraOperation();

                if (!IsSuspended)
                {
                    //if the mouse dragged, exit, no need other judgements.
                    if (mExitOnMouseUp ||
                         Equals(context.MouseEventArgs.Location,
                                   mMouseDownLocation) && !CheckHotkeyEnabled())
                    {
                        End();
                    }
                }

                // Drag select could start during middle mouse button dragging. Make sure we clear up
                // such state when we stop.
                if (Application.EventManager.SelectionEvents.IsDragEnabled)
                {
                    Application.EventManager.SelectionEvents.DisableDrag();
                    Application.EventManager.SelectionEvents.DisableSelectArea();
                }
            }
        }

        /// <summary>
        /// Called when the left Mouse button gets depressed
        /// </summary>
        void MouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // Only a left press starts a pan, and a second press while already operating is
            // ignored.
            if (!IsOperating && context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mExitOnMouseUp = false;

                Begin(context.MouseEventArgs.Location);
            }
        }

        /// <summary>
        /// A manual means for Beginning the Mouse Pan Operation.
        /// </summary>
        internal void Begin(Point mouseLocation)
        {
            // Both fields are set before BeginCameraOperation, so the first move and the release
            // test see this press point.
            LastCursorPosition = mouseLocation;
            mMouseDownLocation = mouseLocation;

            BeginCameraOperation();
        }

        #region Overrides of ClientCommandInteractor

        /// <summary>
        /// Invoked when the ESC Key is Pressed.
        /// </summary>
        public override void OnEscapePressed()
        {
            base.OnEscapePressed();

            //Update ribbon UI
            Application.CommandManager.UpdateUI();
        }

        /// <summary>
        /// Called when the Interactor is Beginning
        /// </summary>
        /// <remarks>Change the Cursor and Advise</remarks>
        public override void OnBegin()
        {
            // This cursor is stored as the default and restored on resume.
            SetDefaultCursor(Resources.CursorPan);

            Advise();

            AdviseSelectPermitted();
        }

        //Called when the Interactor is Suspended
        /// <remarks>End the camera operation and UnAdvise</remarks>
        public override void OnSuspend()
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            // Handlers are removed here, so OnResume must add them back.
            UnAdvise();

            UnAdviseSelectPermitted();
        }



        //Called when the Interactor is resumed
        /// <remarks>Change the Cursor and Advise</remarks>
        public override void OnResume()
        {
            // Restores the cursor set in OnBegin, since another interactor may have changed it
            // while this one was suspended.
            ActiveCursor = DefaultCursor;

            Advise();

            AdviseSelectPermitted();
        }


        //Called when the Interactor is Ending
        /// <remarks>Disadvise</remarks>
        public override void OnEnd(ReasonsForEnding reason)
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            // A suspended interactor already removed its mouse handlers in OnSuspend.
            if (!IsSuspended)
            {
                UnAdvise();
            }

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

        #endregion

    }
}
