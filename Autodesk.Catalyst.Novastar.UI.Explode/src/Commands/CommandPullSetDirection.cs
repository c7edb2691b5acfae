/*
 * Switches an already running pull interactor into set-direction mode through its ExplodeType
 * setter. That setter suspends the current mode and resumes a SetDirectionMode, creating one on
 * first use. Nothing happens when no pull interactor is active.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{       
    public class CommandPullSetDirection : CommandPullSub
    {
        public CommandPullSetDirection(Application application)
            : base(application)
        {
            
        }


        public override string UniqueIdentifier
        {
            get { return Globals.CommandPullSetDirection; }
        }

        protected override void OnExecute()
        {
            if (this.PullInteractor != null)
            {
                this.PullInteractor.ExplodeType = ExplodeType.SetDirection;
            }
        }
    }
}
