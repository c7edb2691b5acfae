/*
 * Registers a repeatable, exclusive model command identified by Globals.CommandCreateDetailView.
 * When it runs, it hands all interactive work to a detail-view interactor that is created with the
 * Detail leader type.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    internal class CommandCreateDetailView : CommandForModel
    {
        public CommandCreateDetailView(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateDetailView; }
        }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        protected override void OnExecute()
        {
            // The interactor receives this command as its owner. OnExecute only constructs the
            // interactor and starts it with Begin.
            var action = new CommandCreateDetailViewInteractor(Application, ModelDocument, this, LeaderType.Detail);
            action.Begin();
        }
    }
}
