/*
 * Implements delete. Enabled asks delete-permitted listeners whether deletion is allowed, and
 * OnExecute broadcasts a delete event that those listeners act on. Execution needs a model
 * document and wraps the event in one multi-transaction named by the command's UserName, so
 * everything the handlers delete undoes as a single step.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    internal class CommandDelete : Command
    {
        public CommandDelete(Application application)
            : base(application) { }

        public override bool Enabled
        {
            get
            {
                ApplicationEventDeleteQueryContext aev = new ApplicationEventDeleteQueryContext(Application, Application.ActiveDocument);
                // Starts as refused, so the command stays disabled unless some handler sets
                // IsPermitted to true on this context.
                aev.IsPermitted = false;
                Application.ApplicationEvents.FireDeletePermitted(aev);

                // suspend delete while a creation is in progress so that Esc/Ctrl+Z (Cancel) invokes object creation's transaction Undo, not delete's
                if (Application.ActiveDocument != null)
                {
                    if (Application.ActiveDocument.Interactors != null)
                    {
                        if (Application.ActiveDocument.Interactors.ActiveInteractor != null)
                        {
                            CommandForModelInteractor modelInteractor = Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                            if (modelInteractor != null)
                            {
                                // The AND means an ongoing creation can only revoke permission. A
                                // handler answer of true with IsCreating true gives false, and
                                // with no active model interactor the handlers' answer stands.
                                aev.IsPermitted = aev.IsPermitted && (!modelInteractor.IsCreating);
                            }
                        }
                    }
                }

                return aev.IsPermitted;
            }
        }

        public override string UniqueIdentifier { get { return Names.Commands.CommandDelete; } }
        public override bool IsSelectionUsed() { return true; }
        public override bool IsInterrupting() {
            return false;
        }

        protected override void OnExecute()
        {
            ModelDocument md = Application.ActiveDocument as ModelDocument;
            if (md == null)
            {
                return;
            }

            // Drawing stays suspended across the whole transaction and is resumed with true only
            // after it ends, so the view updates once for all deletions.
            md.DrawSuspend();
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, UserName);
            ApplicationEventDeleteContext e = new ApplicationEventDeleteContext(Application, Application.ActiveDocument);
            Application.ApplicationEvents.FireDelete(e);
            Application.TransactionManager.EndMultiTransaction();
            md.DrawResume(true);
        }
    }
}
