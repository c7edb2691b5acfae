/*
 * Command that switches floor reflection on the active 3D sheet and redraws. It reflects the
 * current state by setting Pressed on each UI update.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.PlugIn;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    // @tag cat.arch.ui.novastar: Command set floor reflection for model sheets
    public class CommandRenderingStyleFloorReflection : CommandRenderingStyle
    {
        public CommandRenderingStyleFloorReflection(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandRenderingStyleFloorReflection; }
        }

        /// <summary>
        /// Retrieves the Adorner corresponding to the Command.
        /// </summary>
        /// <returns>Adorner</returns>
        protected override Adorner GetAdorner()
        {
            // This command uses no adorner.
            return null;
        }

        protected override void OnExecute()
        {
            // Assumes the active sheet is a ModelSheet3D. Any other sheet gives null, and the
            // toggle call then throws.
            ModelSheet3D modelSheet = ModelDocument.ActiveSheet as ModelSheet3D;
            modelSheet.ToggleFloorReflection();

            ModelDocument.Draw();
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet is ModelSheet3D)
            {
                // Pressed follows the sheet's setting only while a 3D sheet is active; otherwise
                // it keeps its previous value.
                Pressed = (ModelDocument.ActiveSheet as ModelSheet3D).ShowFloorReflection;
            }
        }
    }
}
