/*
 * Records the creation of a saved selection so it can be undone. Undo removes the selection from
 * its parent set and marks its storage deleted, and Redo restores the OK state and adds it back.
 * Abort rolls the creation back before reporting to the manager.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForCreateSavedSelection : Transaction
    {
        public TransactionForCreateSavedSelection(TransactionManager transactionManager, 
            SavedSelectionSet savedSelectionSet, 
            SavedSelection savedSelection)
            : base(transactionManager, savedSelectionSet.Document)
        {
            mSavedSelection = savedSelection;
            mParent = savedSelectionSet;
        }

        public override void Undo()
        {
            mParent.Remove(mSavedSelection);
            // The selection is taken out of its set before its storage is marked deleted; Redo
            // does the same two steps in reverse order.
            mSavedSelection._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.kStorageStateDeleted);
        }

        public override void Redo()
        {
            mSavedSelection._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.kStorageStateOK);
            mParent.Add(mSavedSelection);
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
            // Abort first undoes the addition and then tells the manager, so the set no longer
            // holds the selection.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            // Discarding reverses the addition but does not notify the transaction manager.
            Undo();
        }

        private SavedSelection mSavedSelection;
        private SavedSelectionSet mParent;
    }
}
