/*
 * Shows or hides the main window's status bar. Executing the command reads the Visible flag of the
 * status-bar support reached through the application's MDI parent and writes back its inverse. The
 * command is non-exclusive.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandViewStatusBar

    internal class CommandViewStatusBar : Command
    {
        public CommandViewStatusBar(Application application) : base(application)
        {
        }

        #region Command Methods

        public override bool IsExclusive()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandViewStatusBar; }
        }

        #endregion

        protected override void OnExecute()
        {
            // Every link from the application down to the status-bar support is checked, and if
            // any is null the command leaves everything unchanged.
            if (this.Application != null &&
            this.Application.MDIParent != null &&
            this.Application.MDIParent.ControlSupport != null &&
            this.Application.MDIParent.ControlSupport.SupportForStatusBar != null)
            {
                bool bIsvisible = this.Application.MDIParent.ControlSupport.SupportForStatusBar.Visible;
                this.Application.MDIParent.ControlSupport.SupportForStatusBar.Visible = (!bIsvisible);
            }
        }
    }

    #endregion
}
