/*
 * Toggles the ground shadow on the active 3D sheet and mirrors that setting on the command's
 * button. OnExecute flips the sheet's ground shadow and redraws the document. OnUpdateUI sets
 * Pressed from ShowGroundShadow. GetAdorner returns null, so no adorner is supplied for this
 * style.
 */
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.View;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
    {
    /// <summary>
    /// Renders Floor Shadow 
    /// </summary>
    public class CommandRenderingStyleFloorShadow : CommandRenderingStyle
        {
        /// <summary>
        /// Constructor for CommandRenderingStyleFloorShadow
        /// </summary>
        /// <param name="application">Application Instance</param>
        public CommandRenderingStyleFloorShadow(Application application) 
            :base(application)
            {
            }

        public override string UniqueIdentifier
            {
            get { return Globals.CommandRenderingStyleFloorShadow; }
            }

        /// <summary>
        /// For Toggling the Adorner.
        /// </summary>
        /// <returns>Adorner</returns>
        protected override Adorner GetAdorner()
            {
            return null;
            }

        protected override void OnExecute()
            {
            ModelSheet3D sheet3D = ModelDocument.ActiveSheet as ModelSheet3D; 
            sheet3D.ToggleGroundShadow();
            // The document is redrawn after the toggle so the shadow appears or disappears at
            // once.
            ModelDocument.Draw();
            }

        public override void OnUpdateUI()
            {
            base.OnUpdateUI();
            // Each check must pass: a missing document, a missing active sheet, or a non-3D sheet
            // leaves Pressed as it was.
            if (ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet as ModelSheet3D != null)
                {
                ModelSheet3D sheet3D = ModelDocument.ActiveSheet as ModelSheet3D;
                // Pressed tracks whether the sheet currently shows its ground shadow.
                Pressed = sheet3D.ShowGroundShadow;
                }
            }
        }
    }
