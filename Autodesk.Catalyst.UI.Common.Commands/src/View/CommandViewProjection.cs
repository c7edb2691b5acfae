/*
 * Base for the projection commands. OnExecute switches the active camera's projection when the
 * running command asks for the other mode, clears the ortho-faces flag, and stores the resulting
 * projection type in the application's general settings. OnUpdateUI combines that stored type with
 * the camera projection to choose the current entry of a projection split button. The button is
 * looked up lazily from one of two control contexts and cached. Enabled limits these commands to
 * documents whose active sheet is a 3D model sheet.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Services;
    using Autodesk.Catalyst.Components.Model.Objects;

    using Names = Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Controls;

    /// <summary>
    /// Base command that switches the active camera between perspective and
    /// orthographic projection and keeps the projection split button in sync.
    /// </summary>
    public abstract class CommandViewProjection : CommandForModel
    {
        private RibbonControlSplitButton mProjectionSplitButton;
        
        protected RibbonControlSplitButton ProjectionSplitButton
        {
            get
            {
                // The first control context is tried under the CommandViewProjection id; the
                // second is tried only if no button was found, and there the button is registered
                // under the CommandViewOrthographic id. A null result is not cached, so the lookup
                // repeats on later calls.
                if (null == mProjectionSplitButton && this.Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Novastar.UI.Commands"))
                {
                    var controlContext = this.Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];
                    mProjectionSplitButton = controlContext.ControlDefinitions.RibbonControls[Names.Commands.CommandViewProjection] as RibbonControlSplitButton;
                }

                if (null == mProjectionSplitButton && this.Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Freeway.UI.Commands"))
                {
                    var controlContext = this.Application.ControlManager.ControlContexts["Autodesk.Catalyst.Freeway.UI.Commands"];
                    mProjectionSplitButton = controlContext.ControlDefinitions.RibbonControls[Names.Commands.CommandViewOrthographic] as RibbonControlSplitButton;
                }

                return mProjectionSplitButton;
            }
        }

        public CommandViewProjection(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Toggles the camera between ortho/perspective projection depending on
        /// current setting.
        /// </summary>
        protected override void OnExecute()
        {
            var camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;
            // True when the camera currently uses parallel (orthographic) projection.
            var currState = camera.Projection == CameraProjection.Parallel;
            var typeOrtho = this is CommandViewOrthographic;
            // Settings are created on first use so the lookup below finds an entry.
            if (!this.ModelDocument.Settings.Contains(Names.Settings.CameraSettings.UniqueIdentifier))
            {
                this.ModelDocument.Settings.Add(new CameraSettings(this.ModelDocument));
            }

            var cameraSettings = this.ModelDocument.Settings[Names.Settings.CameraSettings.UniqueIdentifier] as CameraSettings;

            // switch between ortho & perspective
            if (currState == !typeOrtho)
            {
                // Example: a parallel camera run with the perspective command gives currState true
                // and typeOrtho false, so the test holds and the camera becomes Perspective. The
                // orthographic command on a parallel camera skips this branch.
                camera.BeginScopeEdit();
                camera.Projection = currState ? CameraProjection.Perspective : CameraProjection.Parallel;
                cameraSettings.PerspWithOrthoFaces = false;
                camera.EndScopeEdit();
                this.ModelDocument.Draw();
            }
            else if (cameraSettings.PerspWithOrthoFaces)
            {
                // No switch was needed but the ortho-faces flag was set; clearing it and redrawing
                // leaves the camera in the requested plain mode.
                cameraSettings.PerspWithOrthoFaces = false;
                this.ModelDocument.Draw();
            }

            // The stored type follows the camera's actual projection, and OnUpdateUI uses it to
            // tell plain perspective from ortho faces.
            if (camera.Projection == CameraProjection.Parallel)
            {
                this.Application.GeneralAppSettings.mViewProjectionType = Names.Commands.CommandViewOrthographic;
            }
            else
            {
                this.Application.GeneralAppSettings.mViewProjectionType = Names.Commands.CommandViewPerspective;
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            // The button's enabled state mirrors this command's Enabled before the document checks
            // below, so the button is disabled whenever no 3D sheet is active.
            if (this.ProjectionSplitButton != null)
            {
             // handling toggling
                this.ProjectionSplitButton.Enabled = this.Enabled;
            }

            if (this.ModelDocument == null || this.ModelDocument.ActiveModelSheet == null || this.ProjectionSplitButton == null)
            {
                return;
            }

            // handling toggling
            var projectionType = this.ModelDocument.ActiveModelSheet.ActiveCamera.Projection;
            var perspective = projectionType == CameraProjection.Perspective;
            bool perspWithOrthoFaces = this.Application.GeneralAppSettings.mViewProjectionType == Names.Commands.CommandViewPerspectiveOrthoFaces;

            // Index mapping: parallel with no ortho-faces record selects item 0, perspective
            // selects item 1, and the ortho-faces record selects item 2 when the button has more
            // than two items.
            if (!perspective && !perspWithOrthoFaces)
            {
                this.ProjectionSplitButton.CurrentIndex = 0;
            }
            else if (perspective && !perspWithOrthoFaces)
            {
                this.ProjectionSplitButton.CurrentIndex = 1;
            }
            else if (perspWithOrthoFaces)
            {
                if (this.ProjectionSplitButton.Items.Count > 2)
                {
                    this.ProjectionSplitButton.CurrentIndex = 2;
                }
                else
                {
                    // With only two items, the entry handled by this command is chosen only when
                    // the camera's perspective state matches the command's own kind; otherwise the
                    // index stays as it was.
                    var clickedButtonIsPerspective = this is CommandViewPerspective;
                    if (perspective == clickedButtonIsPerspective)
                    {
                        if (this.ProjectionSplitButton != null)
                        {
                            SetSplitButtonCurrentIndex();
                        }
                    }
                }                
            }
            else
            {
                this.ProjectionSplitButton.CurrentIndex = 0;
            }
        }

        /// <summary>
        /// Picks the first item whose handler is this command, treating each item as a
        /// RibbonControlButton; when none matches, the index is unchanged.
        /// </summary>
        protected void SetSplitButtonCurrentIndex()
        {
            for (int i = 0; i < this.ProjectionSplitButton.Items.Count; i++)
            {
                if ((this.ProjectionSplitButton.Items[i] as RibbonControlButton).Handler == this)
                {
                    this.ProjectionSplitButton.CurrentIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// True only if the base allows it and the model document's active sheet is a ModelSheet3D.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (base.Enabled && this.ModelDocument != null
                    && this.ModelDocument.ActiveSheet != null && this.ModelDocument.ActiveSheet as ModelSheet3D != null)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
