/*
 * Sets the running pull's explode type to the separating strategy; it does nothing when no pull
 * interactor is active.
 */
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Switches the running pull to separating the dragged components from one another.
    /// </summary>
    public class CommandPullAutoSeparate : CommandPullSub
    {
        public CommandPullAutoSeparate(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandPullAutoSeparate; }
        }

        protected override void OnExecute()
        {
            // The pull is only switched here; no movement or redraw happens in this command.
            if (PullInteractor != null)
                PullInteractor.ExplodeType = Strategies.ExplodeType.PullAutoSeparate;
        }
    }
}
