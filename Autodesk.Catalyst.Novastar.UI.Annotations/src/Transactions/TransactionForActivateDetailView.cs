/*
 * Records entering a detail view mode as an undoable step on the detail view's document. Undo and
 * abort leave the mode, redo enters it again, and commit or abort hand the transaction back to its
 * manager.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Transactions
{
    internal class TransactionForActivateDetailView : Transaction
    {

        DetailViewMode mDetailViewMode;

        public TransactionForActivateDetailView(TransactionManager transactionManager, DetailView detailView, DetailViewMode detailViewMode)
            : base(transactionManager, detailView.Document)
        {
            this.mDetailViewMode = detailViewMode;
            UserName = Resources.UndoActivateDetailView;
        }

        public override void Undo()
        {
            this.mDetailViewMode.ExitDetailViewMode(false);
        }

        public override void UndoForDiscard()
        {
            this.Undo();
        }

        public override void Redo()
        {
            this.mDetailViewMode.EnterDetailViewMode();
        }

        /// <summary>
        /// Reports a size of zero, since the transaction keeps only a reference to the mode.
        /// </summary>
        public override uint Size { get { return 0; } }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // The mode is exited before the manager is told to abort, so the view has left detail
            // view mode by the time the transaction is dropped.
            this.Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
