/*
 * Records the removal of one item from a saved selection so it can be undone and redone. Commit
 * does not touch the selection and only registers the transaction. Undo and Abort add the item
 * back, and Redo removes it again.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// Records that an item was taken out of a saved selection: undo puts it back, redo takes it
    /// out again.
    /// </summary>
    public class TransactionForRemoveSavedSelecionItem : Transaction
    {
        private SavedSelection mSavedSelection;
        private PathedStorageObject mItem;

        public TransactionForRemoveSavedSelecionItem(TransactionManager transactionManager, SavedSelection savedSelection, PathedStorageObject item)
            : base(transactionManager, savedSelection.Document)
        {
            mSavedSelection = savedSelection;
            mItem = item;
        }

        public override void Undo()
        {
            // Goes through the selection's own Add, so the item's position after undo is wherever
            // Add places it.
            mSavedSelection.Add(mItem);
        }

        public override void Redo()
        {
            mSavedSelection.Remove(mItem);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
