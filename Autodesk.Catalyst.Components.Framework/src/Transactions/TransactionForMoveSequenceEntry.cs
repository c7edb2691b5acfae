/*
 * Records moving a sequence entry from one storyboard entry's sequence and index to another, so
 * the move can be undone and redone. Undo and Redo each remove one entry from its storyboard
 * sequence, set the other entry's Parent and insert it at the stored index. Abort reverts by
 * calling Undo before telling the manager.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForMoveSequenceEntry : Transaction
    {
        private SequenceEntry mSequenceEntryOriginal;
        private SequenceEntry mSequenceEntryNew;

        private StoryboardSequenceEntry mOriginalParent;
        private StoryboardSequenceEntry mNewParent;

        private int mOriginalIndex;
        private int mNewIndex;

        /// <summary>
        /// The transaction's document is taken from the original entry, so sequenceEntryOriginal
        /// must not be null.
        /// </summary>
        public TransactionForMoveSequenceEntry(TransactionManager transactionManager, SequenceEntry sequenceEntryOriginal, SequenceEntry sequenceEntryNew, StoryboardSequenceEntry originalParent, StoryboardSequenceEntry newParent, int originalIndex, int newIndex)
            : base(transactionManager, sequenceEntryOriginal.Document)
        {
            mSequenceEntryOriginal = sequenceEntryOriginal;
            mSequenceEntryNew = sequenceEntryNew;
            mOriginalParent = originalParent;
            mNewParent = newParent;
            mOriginalIndex = originalIndex;
            mNewIndex = newIndex;
        }

        public override void Undo()
        {
            // Undo removes the new entry and reinserts the original at its old parent and index;
            // Redo does the reverse. The two entries may be different objects; a moved entry is
            // not deleted, so neither is marked so.
            mNewParent.Storyboard.Sequence.Remove(mSequenceEntryNew, false);
            // Parent is set before Insert, so the entry already refers to the storyboard entry
            // whose sequence receives it.
            mSequenceEntryOriginal.Parent = mOriginalParent;
            mOriginalParent.Storyboard.Sequence.Insert(mSequenceEntryOriginal, mOriginalIndex);
        }


        public override void Redo()
        {
            mOriginalParent.Storyboard.Sequence.Remove(mSequenceEntryOriginal, false);
            mSequenceEntryNew.Parent = mNewParent;
            mNewParent.Storyboard.Sequence.Insert(mSequenceEntryNew, mNewIndex);
        }

        /// <summary>
        /// RedoAmount
        /// </summary>
        public override uint Size
        {
            get { return 0; }
        }

        /// <summary>
        /// Abort this transaction
        /// </summary>
        public override void Abort()
        {
            // Reverts the move itself before the manager is told, leaving the entry under its
            // original parent at its original index.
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
            TransactionManager.CommitTransaction(this);
        }
    }
}
