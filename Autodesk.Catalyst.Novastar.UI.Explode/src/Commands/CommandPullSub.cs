/*
 * Base for commands that act on a running CommandPullInteractor rather than starting their own.
 * They are enabled whenever any document is active and do not interrupt, and PullInteractor gives
 * null when the active interactor is of another type.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{      
    public abstract class CommandPullSub : CommandForModel
    {
        public CommandPullSub(Application application) : base(application)
        {

        }

        public override bool Enabled
        {
            get
            {
                return (null != this.Application.ActiveDocument);
            }
        }
      
        public override bool IsExclusive()
        {
            return true;
        }

        public override bool IsInterrupting()
        {
            return false;
        }





        protected CommandPullInteractor PullInteractor
        {
            get
            {
                CommandPullInteractor Interactor;
                // The as cast yields null for any other interactor type, so subclasses must check
                // for null before use.
                Interactor = this.ModelDocument.Interactors.ActiveInteractor as CommandPullInteractor;
                return Interactor;
             }
        }      
    }
}
