using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Move: shows the move triad on the selected components, with its options HUD and, when
    /// asked, the fields to type precise positions in. Repeatable and exclusive like the triad
    /// command it extends.
    /// </summary>
    public class CommandMove : CommandTriad
    {
        public CommandMove(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandMove; }
        }

        /// <summary>
        /// A new move interactor on every execution; Begin makes it the active interactor.
        /// </summary>
        protected override void OnExecute()
        {
            CommandMoveInteractor interactor = new CommandMoveInteractor(Application, ModelDocument, this);
            interactor.Begin();
        }
    }
}
