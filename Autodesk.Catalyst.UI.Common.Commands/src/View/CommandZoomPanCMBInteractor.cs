using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Framework.Objects.Interactor;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Middle mouse button pan Interactor
    /// </summary>
    class CommandZoomPanCMBInteractor : CommandForViewingInteractor
    {
        public CommandZoomPanCMBInteractor(Application application, Components.Model.Objects.ModelDocument document, 
            CommandForViewing command)
            : base(application, document, command)
        {}
        #region Overrides of ClientCommandInteractor

        //Called when the Interactor is Beginning
        /// <remarks>Change the Cursor and begin the camera operation</remarks>
        public override void OnBegin()
        {
            SetDefaultCursor(Resources.CursorPan);

            AdviseSelectPermitted();

            // Starts without checking IsOperating, while OnResume checks it first.
            BeginCameraOperation();
        }

        //Called when the Interactor is Suspended
        /// <remarks>End the camera operation</remarks>
        public override void OnSuspend()
        {
            if (IsOperating)
            {
                EndCameraOperation();
            }

            UnAdviseSelectPermitted();
        }

        //Called when the Interactor is resumed
        /// <remarks>Change the Cursor and begin the camera operation</remarks>
        public override void OnResume()
        {
            ActiveCursor = DefaultCursor;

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

            // A suspended interactor already called UnAdviseSelectPermitted in OnSuspend, so the
            // call is made here only when it was not suspended.
            if (!IsSuspended)
            {
                UnAdviseSelectPermitted();
            }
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
