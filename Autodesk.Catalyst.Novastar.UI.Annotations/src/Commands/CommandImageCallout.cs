/*
 * Starts an interactive image callout session: each run creates a CommandImageCalloutInteractor
 * tied to the application, the model document and this command, and begins it. The command is
 * exclusive and repeatable.
 */
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.UI.Common.Commands;
using Autodesk.Catalyst.UI.Common.Commands.Base;


namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandImageCallout : CommandForModel
    {
        public CommandImageCallout(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandImageCallout;
            }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            CommandImageCalloutInteractor participant = new CommandImageCalloutInteractor(this.Application, this.ModelDocument, this);
            // ExecuteContext may carry a Texture to start from; any other object leaves
            // InitialTexture null.
            participant.InitialTexture = this.ExecuteContext as Autodesk.Catalyst.Components.Display.Common.Texture;
            // Clearing it after the read makes the texture apply to this run only, so a repeat of
            // the command starts without it.
            this.ExecuteContext = null;
            participant.Begin();
        }
    }
}
