using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Environments;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// This command moves the camera so that all objects in the scene are contained in the render area (i.e. fit them to the current
    /// render area/device). This command used to be called 'Home', but we changed the name to Zoom Fit since it is more clearly how this
    /// command works (it is based on functionality in WOS).
    /// </summary>
    internal class CommandZoomFit : CommandForViewing
    {
        #region Command

        /// <summary>
        /// Initialize a new instance of the <see cref="CommandZoomFit"/> class.
        /// </summary>
        /// <param name="application">The <see cref="Application"/> associated with the command.</param>
        public CommandZoomFit(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            // The handlers are attached for the lifetime of the command, so a middle-button
            // double-click anywhere the mouse events are raised triggers a fit.
            var mouseEvents = Application.EventManager.MouseEvents;

            mouseEvents.OnMouseEventDoubleClick += mouseEvents_OnMouseEventDoubleClick;
            mouseEvents.OnMouseEventClick += mouseEvents_OnMouseEventClick;
        }

        /// <summary>
        /// <see cref="CommandForViewing.UniqueIdentifier"/>
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandZoomFit;
            }
        }

        /// <summary>
        /// This command is only enabled when there is an active document. These commands have UI and so we want to reflect
        /// the availability of these commands via the UI (gray out the button if the command is not enabled).
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return Application.ActiveDocument != null;
            }
        }

        /// <summary>
        /// <see cref="CommandBase.OnExecute"/>
        /// </summary>
        protected override void OnExecute()
        {
            ModelDocument document = this.ModelDocument;
            Camera activeCamera = document.ActiveModelSheet.ActiveCamera;

            document.DrawSuspend();

            // With no environment the floor is treated as fitted, so the world origin is hidden
            // during the fit.
            bool floorIsFit = true;
            if (document.DefaultModelWindow.Renderer.Environment != null)
            {
                floorIsFit = (document.DefaultModelWindow.Renderer.Environment as Environment).FitType == EnvironmentFitType.Fit;
            }

            // Hide world origin
            bool hiddenWorldOrigin = false;
            if (floorIsFit)
            {
                // Returns whether the origin was actually hidden, so it is only shown again if
                // this call hid it.
                hiddenWorldOrigin = document.HideShowWorldOrigin(false);
            }

            // The fit runs between the transition calls so the camera move is treated as one
            // camera transition.
            BeginCameraTransition();
            activeCamera.Fit();            
            EndCameraTransition();

            // It will take the camera transition to bring
            // world origin back on.
            if (hiddenWorldOrigin)
            {
                if (floorIsFit)
                {
                    // The origin is shown again only when this command hid it; a document that had
                    // it hidden already keeps it hidden.
                    document.HideShowWorldOrigin(true);
                }
            }
            // Drawing was suspended above, so nothing is redrawn until here, after the camera and
            // origin state are final.
            document.DrawResume(true);
        }
        /// <summary>
        /// Could this command be selected while another command is active?
        /// </summary>
        /// <returns>true if the user can select the command even while another command is active. This return type causes the command 
        /// to immediately execute (and return control back to the command that is currently active). This command does not modify the 
        /// current state of the active document and therefore can safely execute when another command is active.
        /// </returns>
        public override bool IsExclusive()
        {
            // Not exclusive, so the fit runs at once without ending the command that is currently
            // active.
            return false;
        }
        /// <summary>
        /// Does the command interrupt current commands when pressed
        /// </summary>
        public override bool IsInterrupting()
        {
            return false;
        }
        #endregion

        private void mouseEvents_OnMouseEventClick(MouseEventContext context)
        {
        }

        /// <summary>
        /// Only the middle button fits the view; other double-clicks are ignored.
        /// </summary>
        private void mouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Middle)
            {
                this.Execute();
            }
        }
    }
}
