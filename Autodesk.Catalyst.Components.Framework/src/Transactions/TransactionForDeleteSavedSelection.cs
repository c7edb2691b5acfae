/*
 * Records the removal of one saved selection from its parent set so it can be reversed: Undo marks
 * the selection Coming and adds it back, while Redo removes it and marks it Going. Abort undoes
 * and then reports to the manager, Commit only reports, and Size is always 0.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    // A transaction created when a SavedSelection has been deleted.
    public class TransactionForDeleteSavedSelection : Transaction
    {

        SavedSelection mSavedSelection;
        SavedSelectionSet mParent;

        public TransactionForDeleteSavedSelection(TransactionManager transactionManager, SavedSelectionSet savedSelectionSet, SavedSelection savedSelection) : base(transactionManager, savedSelectionSet.Document) { mSavedSelection = savedSelection; mParent = savedSelectionSet; }

        public override void Undo()
        {
            // Undo and Redo apply state and membership in mirror order: here the state changes
            // before Add, and in Redo the removal comes before the state change.
            this.mSavedSelection._StorageChangeState(StorageObjectStates.Coming);
            this.mParent.Add(this.mSavedSelection);
        }

        public override void Redo()
        {
            this.mParent.Remove(this.mSavedSelection);
            this.mSavedSelection._StorageChangeState(StorageObjectStates.Going);
        }

        public override uint Size
        {
            get
            {
                return 0;
            }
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
