/*
 * Defines an exclusive command that uses the selection and takes its display name from resources.
 * Running it ends detail-view mode through the shared DetailViewModeBroker instance.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    internal class CommandExitDetailView : Catalyst.Components.Framework.Objects.Command
    {
        public CommandExitDetailView(Application application) : base(application)
        {
            base.UserName = Properties.Resources.CommandExitDetailViewUserName;
        }

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandExitDetailView; }

        }

        protected override void OnExecute()
        {
            // The broker is reached through its static Instance, so the command itself keeps no
            // state.
            DetailViewModeBroker.Instance.EndDetailViewMode();
        }
    }
}
