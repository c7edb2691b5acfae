using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Framework.Objects.Interactor;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// ZoomArrowKeyPan Interactor
    /// </summary>
    class CommandZoomArrowKeyPanInteractor : CommandForViewingInteractor
    {
        public CommandZoomArrowKeyPanInteractor(Application application, Components.Model.Objects.ModelDocument document, 
            CommandForViewing command)
            : base(application, document, command)
        {}

        /// <summary>
        /// Advise control events
        /// </summary>
        private void Advise()
        {
            KeyboardEvents keyboardEvents = Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyPress += keyboardEvent_OnKeyboardEventKeyPress;
            keyboardEvents.OnKeyboardEventKeyUp += keyboardEvent_OnKeyboardEventKeyUp;
        }

        /// <summary>
        /// UnAdvise control events
        /// </summary>
        private void UnAdvise()
        {
            KeyboardEvents keyboardEvents = Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyPress -= keyboardEvent_OnKeyboardEventKeyPress;
            keyboardEvents.OnKeyboardEventKeyUp -= keyboardEvent_OnKeyboardEventKeyUp;
        }

        /// <summary>
        /// KeyboardEvent callback.  Called when one arrow key is depressed.
        /// </summary>
        /// <param name="context"></param>
        void keyboardEvent_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
            // Each key press event pans one step while the interactor is operating. A command that
            // is not a CommandZoomArrowKeyPan makes the press do nothing.
            if (IsOperating)
            {
                //Change view
                var commandZoomPanKey = Command as CommandZoomArrowKeyPan;
                if (commandZoomPanKey != null)
                {
                    commandZoomPanKey.OnArrowKeyDown();
                }
            }
        }

        /// <summary>
        /// KeyboardEvent callback.  Called when the key is released.
        /// </summary>
        /// <param name="context"></param>
        void keyboardEvent_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            if (IsOperating)
            {
                // Any key release ends the interactor, so the pan lasts only while the key is
                // held.
                End();
            }
        }

        #region Overrides of ClientCommandInteractor

        //Called when the Interactor is Beginning
        /// <remarks>Advise and begin the camera operation</remarks>
        public override void OnBegin()
        {
            Advise();

            AdviseSelectPermitted();

            // The camera operation starts here, not on a key press, so the first press already has
            // an operation to pan in.
            if (!IsOperating)
            {
                BeginCameraOperation();
            }
        }

        //Called when the Interactor is Suspended
        /// <remarks>End the camera operation and UnAdvise</remarks>
        public override void OnSuspend()
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            UnAdvise();

            UnAdviseSelectPermitted();
        }

        //Called when the Interactor is resumed
        /// <remarks>Advise and begin the camera operation</remarks>
        public override void OnResume()
        {
            Advise();

            AdviseSelectPermitted();

            if (!IsOperating)
            {
                BeginCameraOperation();
            }
        }

        //Called when the Interactor is Ending
        /// <remarks>Disadvise</remarks>
        public override void OnEnd(ReasonsForEnding reason)
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            // When suspended, the keyboard handlers were already removed in OnSuspend.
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
