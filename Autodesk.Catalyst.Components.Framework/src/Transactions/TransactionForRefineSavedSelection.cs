/*
 * Replaces the whole content of a saved selection as one undoable step. The constructor copies the
 * selection's current items and the new items, so it must run before the selection changes.
 * Commit, Redo, Undo and Abort then all rewrite the selection through SetItems from one of those
 * two copies.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// Redefines a saved selection: committed, the saved selection holds the given items; undo gives
    /// it back the items it had, redo the new ones.
    /// </summary>
    public class TransactionForRefineSavedSelection : Transaction
    {
        private SavedSelection mSavedSelection;
        private List<PathedStorageObject> mItemsBefore;
        private List<PathedStorageObject> mItemsAfter;

        public TransactionForRefineSavedSelection(TransactionManager transactionManager, SavedSelection savedSelection, List<PathedStorageObject> items)
            : base(transactionManager, savedSelection.Document)
        {
            mSavedSelection = savedSelection;
            // These are copies, so later changes to the selection or to the caller's list don't
            // alter what undo and redo restore.
            mItemsBefore = new List<PathedStorageObject>(savedSelection);
            mItemsAfter = new List<PathedStorageObject>(items);
        }

        private void SetItems(List<PathedStorageObject> items)
        {
            // Removes items while looping over a copy, so the selection is not changed while it is
            // being enumerated. The new items are then added in list order.
            foreach (PathedStorageObject item in new List<PathedStorageObject>(mSavedSelection))
            {
                mSavedSelection.Remove(item);
            }
            foreach (PathedStorageObject item in items)
            {
                mSavedSelection.Add(item);
            }
        }

        public override void Undo()
        {
            SetItems(mItemsBefore);
        }

        public override void Redo()
        {
            SetItems(mItemsAfter);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            SetItems(mItemsAfter);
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
