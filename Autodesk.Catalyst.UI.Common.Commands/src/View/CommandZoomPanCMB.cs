using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    // CommandZoomPanCMB implements camera movement by tracking 3D center point
    // During the time the command is activated, as soon as the mouse is hovered over
    // the 3D viewport area, if the mouse middle button is down, it will be able to zoom/pan/orbit, according to
    // the user pressed space key 
    internal class CommandZoomPanCMB : CommandZoomPan
    {
        #region Member Fields/Variables/Constants
        /// <summary>
        /// Set only on a middle-button press that starts an interaction, so a left-button release
        /// alone never ends one that this command did not begin.
        /// </summary>
        private bool mIsCMBDown = false;
        // process camera movement
        private CommandZoomPanCMBInteractor mCommandZoomPanCMBInteractor;

        /// <summary>
        /// Screen position of the previous mouse event; each move passes it in and stores the
        /// returned point, so movement is measured between consecutive events.
        /// </summary>
        private Point LastCursorPosition = Point.Empty;
        #endregion 


        #region Constructor/Destructor
        /// <summary>
        /// Passes false to the base and subscribes to the application-wide mouse events, so
        /// handlers fire for every click even while the command is not executing; each handler then
        /// checks state itself.
        /// </summary>
        public CommandZoomPanCMB(Application application)
            : base(application, false)
        {
            //subscribe to application mouse move events, in order to retrieve mouse position when camera is going to move
            MouseEvents events = Application.EventManager.MouseEvents;
            events.OnMouseEventDown += new MouseEventContextHandler(mouseEvents_OnMouseEventDown);
            events.OnMouseEventUp += new MouseEventContextHandler(mouseEvents_OnMouseEventUp);
            events.OnMouseEventMove += new MouseEventContextHandler(mouseEvents_OnMouseEventMove);
        }

        #endregion

        #region IObject Members

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandZoomPanCMB; }
        }

        #endregion // IObject Members

        #region Command Members

        protected override void OnExecute()
        {
        }

        #endregion // Command Members

        #region private user interactions

        /// <summary>
        /// Forwards moves only while an interactor is running; otherwise the cursor is tracked
        /// nowhere and LastCursorPosition stays at the last press point.
        /// </summary>
        void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            if (mCommandZoomPanCMBInteractor != null && mCommandZoomPanCMBInteractor.IsInteracting)
            {
                LastCursorPosition = OnMouseMove(context, LastCursorPosition);
            }
        }

        /// <summary>
        /// Starts an interaction only for an unmodified middle press on an enabled command with no
        /// interaction already running. Shift-presses are left to free orbit.
        /// </summary>
        void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // if shift is pressed, it is considered as a free orbit event
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                return;

            // only the middle button starts the interaction
            if (context.MouseEventArgs.Button != MouseButtons.Middle)
            {
                return;
            }

            // if current command is not the active command for camera movement, don't bother
            if (!Enabled)
                return;

            // an interaction is already running
            if (mCommandZoomPanCMBInteractor != null && mCommandZoomPanCMBInteractor.IsInteracting)
                return;

            // begin interaction
            mIsCMBDown = true;
            // Seeds the delta origin so the first move after the press measures from the press
            // point, not from a stale position.
            LastCursorPosition = context.MouseEventArgs.Location;

            // A fresh interactor is created per press and dropped on release, so no camera state
            // carries over between drags.
            mCommandZoomPanCMBInteractor = new CommandZoomPanCMBInteractor(Application, ModelDocument, this);
            mCommandZoomPanCMBInteractor.Begin();

            // turn off pressed for the command that generated this to be false to provide contextual rendering during interactions
            Pressed = false;

            // clear what's under the mouse
            if (ModelDocument != null && ModelDocument.HighlightSet != null)
            {
                // Clears highlights and redraws so hover highlighting does not linger during
                // camera movement.
                ModelDocument.HighlightSet.Clear();
                ModelDocument.Draw();
            }
        }

        /// <summary>
        /// Ends on middle or left release, but only when this command started the interaction;
        /// releasing the interactor lets the next press create a new one.
        /// </summary>
        void mouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            // finish the interaction when the middle or left button is released
            if ((context.MouseEventArgs.Button == MouseButtons.Middle) || (context.MouseEventArgs.Button == MouseButtons.Left))
            {
                // end interaction
                if (mCommandZoomPanCMBInteractor != null && mIsCMBDown)
                {
                    // Cleared before End so the flag is already false if End raises events that
                    // reach these handlers again.
                    mIsCMBDown = false;
                    mCommandZoomPanCMBInteractor.End();
                    mCommandZoomPanCMBInteractor = null;
                }
            }
        }


        #endregion
    }
}
