/*
 * Re-syncs every DetailView in the model selection inside one outer document transaction, showing
 * a busy cursor while it runs. Each detail view gets its own TransactionForSyncDetailView,
 * committed after the view syncs against the active sheet's active trait layer. Selected objects
 * that are not detail views are skipped.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.UI.Common.Commands;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;


namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandSyncDetailView : CommandForModel
    {
        public CommandSyncDetailView(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            this.UserName = Properties.Resources.SyncDetailViewCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandSyncDetailView;
            }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // With no model document or an empty selection the command returns before any
            // transaction or cursor is started, so nothing needs closing.
            if (this.ModelDocument == null || this.ModelDocument.SelectionSet == null || this.ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument document;
            document = this.Application.ActiveDocument as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
            // This outer transaction wraps all the per-view transactions below and is ended in the
            // finally block.
            document.BeginTransaction(this, true);

            AnimatedBusyCursor cursor = new AnimatedBusyCursor(ModelDocument);
            cursor.Start();

            // Drawing stays suspended for the whole loop, so the syncs redraw once in DrawResume.
            // If a sync throws, drawing is still resumed, the transaction closed and the cursor
            // stopped.
            this.ModelDocument.DrawSuspend();
            try
            {
                foreach (TypedPathedObject<object, object> tpo in this.ModelDocument.SelectionSet)
                {
                    DetailView detailView = tpo.Object as DetailView;
                    if (detailView != null)
                    {
                        // The per-view transaction is started before Sync so the changes Sync
                        // makes fall inside it, and it is committed right after.
                        TransactionForSyncDetailView _tsd = new TransactionForSyncDetailView(document.Application.TransactionManager, detailView);
                        document.Application.TransactionManager.StartTransaction(document, _tsd);
                        detailView.Sync(ModelDocument.ActiveSheet.TraitSystem.ActiveTraitLayer, true);
                        _tsd.Commit();
                    }
                }
            }
            finally
            {
                this.ModelDocument.DrawResume(true);
                document.EndTransaction();
                cursor.Stop();
            }
        }
    }
}
