/*
 * Each execution flips the static ToolTip.IsDisableTooltip flag, which switches tooltips on or off
 * for the whole application.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandToggleTooltips : Command
    {
        public CommandToggleTooltips(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.commandToggleTooltips; }
        }

        protected override void OnExecute()
        {
            ToolTip.IsDisableTooltip = !ToolTip.IsDisableTooltip;
        }

        public override void OnUpdateUI()
        {
            // Pressed is the inverse of the disable flag, so a pressed button means tooltips are
            // shown.
            Pressed = !ToolTip.IsDisableTooltip;
            base.OnUpdateUI();
        }
    }
}
