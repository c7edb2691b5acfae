/*
 * Records a snapshot activation on an illustration sheet so that it can be undone and redone. The
 * constructor keeps the entry that was active before; Commit reads the newly active entry and
 * passes the transaction to the manager. Undo and Redo then reactivate the matching stored entry
 * on the active document's sheet.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Transactions
{
    /// <summary>
    /// Defines a TransactionForSnapshotActivation class to save snapshot activation operation. 
    /// </summary>
    public class TransactionForSnapshotActivation : Transaction
    {
        SnapshotSequenceEntry mPreviousSnapshotSequenceEntry = null;
        SnapshotSequenceEntry mActivatingSnapshotSequenceEntry = null;

        public TransactionForSnapshotActivation(TransactionManager transactionManager, SnapshotSequenceEntry previousSnapshotSequenceEntry)
            : base(transactionManager, previousSnapshotSequenceEntry.Document)
        {
            mPreviousSnapshotSequenceEntry = previousSnapshotSequenceEntry;
        }

        public override void Undo()
        {
            (Document.ActiveSheet as IllustrationSheet).ActivateSnapshotSequenceEntry(mPreviousSnapshotSequenceEntry, false);
        }

        public override void Redo()
        {
            (Document.ActiveSheet as IllustrationSheet).ActivateSnapshotSequenceEntry(mActivatingSnapshotSequenceEntry, false);
        }
        
        public override uint Size
        {
            get { return 0; }
        }

        public override void Abort()
        {
            // Abort puts the previous entry back before it asks the manager to drop this
            // transaction.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Dispose()
        {
        }

        public override void Commit()
        {
            // Commit must run after the new entry has been activated, because this reads whatever
            // is active at that moment; until then the field is null and Redo would pass null.
            mActivatingSnapshotSequenceEntry = (Application.ActiveDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;

            TransactionManager.CommitTransaction(this);
        }
    }
}
