/*
 * Switches the active camera into perspective-with-orthographic-faces mode and replaces the base
 * projection toggle entirely. If the document already holds camera settings, it sets
 * PerspWithOrthoFaces inside a camera scope edit, redraws and refreshes the command UI. In every
 * case it records its own identifier as the application's view projection type, which
 * CommandViewProjection.OnUpdateUI reads to pick the split button entry.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.Components.Model.Objects;
    
    using Names = Autodesk.Catalyst.Components.Interfaces.Names;
    using System.Linq;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    /// <summary>
    /// Perspective projection command for view command <seealso cref="CommandViewPerspective"/>.
    /// </summary>
    internal class CommandViewPerspectiveOrthoFaces : CommandViewProjection
    {
        public CommandViewPerspectiveOrthoFaces(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the command's unique identifier.
        /// </summary>
        /// <value>
        /// The command's unique identifier.
        /// </value>
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewPerspectiveOrthoFaces;
            }
        }

        /// <summary>
        /// Executes the command when the user invokes the command.
        /// </summary>
        protected override void OnExecute()
        {            
            // Unlike the base OnExecute, no settings are created here; without them, only the
            // projection type recorded at the end takes effect.
            if (this.ModelDocument.Settings.Contains(Names.Settings.CameraSettings.UniqueIdentifier))
            {
                var cameraSettings = this.ModelDocument.Settings[Names.Settings.CameraSettings.UniqueIdentifier] as CameraSettings;
                if (cameraSettings != null)
                {
                    var camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;
                    camera.BeginScopeEdit();
                    cameraSettings.PerspWithOrthoFaces = true;
                    camera.EndScopeEdit();

                    this.ModelDocument.Draw();
                    this.Application.CommandManager.UpdateUI();
                }
            }

            this.Application.GeneralAppSettings.mViewProjectionType = Names.Commands.CommandViewPerspectiveOrthoFaces;
        }
    }
}
