/*
 * Lets the active document's running model interactor be finished from a command. The command is
 * enabled only while that document's active interactor is a CommandForModelInteractor that is
 * interacting and has the IS_DONE_ENABLE bit set in its button state. Executing it rechecks that
 * and calls the interactor's OnDone.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Context
{
    #region CommandDone

    internal class CommandDone : Command
    {
        #region Construction
        public CommandDone(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Methods

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandDone; }
        }

        public override bool Enabled
        {
            get
            {
                Document doc = this.Application.ActiveDocument;

                if (doc == null)
                    return false;

                if (doc.Interactors.ActiveInteractor != null &&
                    doc.Interactors.ActiveInteractor is CommandForModelInteractor)
                {
                    CommandForModelInteractor interactor = doc.Interactors.ActiveInteractor as CommandForModelInteractor;

                    // Both conditions must hold: an interactor that is not interacting, or whose
                    // state lacks the done bit, leaves the command disabled.
                    return interactor.IsInteracting && (interactor.UIInteractButtonState & Interactor.UIInteractButtonStates.IS_DONE_ENABLE) != 0;
                }

                return false;
            }
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        #endregion

        protected override void OnExecute()
        {
            Document doc = this.Application.ActiveDocument;
            // Re-testing Enabled keeps execution from calling OnDone on an interactor that is not
            // interacting or has not enabled done.
            if (doc == null || !this.Enabled)
                return;

            if (doc.Interactors.ActiveInteractor != null &&
                doc.Interactors.ActiveInteractor is CommandForModelInteractor)
            {
                CommandForModelInteractor interactor = doc.Interactors.ActiveInteractor as CommandForModelInteractor;

                interactor.OnDone();
            }
        }
    }
    #endregion
}
