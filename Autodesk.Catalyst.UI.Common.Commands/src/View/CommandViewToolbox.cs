/*
 * Toggles the visibility of the toolbox panels in the main MDI window. It does nothing if the
 * application, the window, its control support or the panel support is missing. The command
 * reports itself non-exclusive.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandViewToolbox : Command
    {
        public CommandViewToolbox(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandViewToolbox; } }
        protected override void OnExecute()
        {
            if ( Application != null && Application.MDIParent != null && Application.MDIParent.ControlSupport != null && Application.MDIParent.ControlSupport.SupportForToolboxPanels != null )
            {
                // Reads the current state and writes its negation, so each run flips it from
                // visible to hidden or back.
                bool bVisible = Application.MDIParent.ControlSupport.SupportForToolboxPanels.Visible;
                Application.MDIParent.ControlSupport.SupportForToolboxPanels.Visible = ! bVisible;
            }
        }
        public override bool IsExclusive() { // Ignore if deactivated due to suspension so as to allow execution while suspended
            return false;
        }
    }
}
