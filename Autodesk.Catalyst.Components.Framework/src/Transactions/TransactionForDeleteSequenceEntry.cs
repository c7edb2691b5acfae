/*
 * Makes the deletion of a storyboard sequence entry undoable, optionally together with a
 * transition entry that follows it. The constructors record the entry's position in the sequence,
 * so they must run while the entry is still in it. Redo removes the entries and drops them from
 * the storyboard selection set, and Undo reinserts them at the recorded position. Only the
 * three-argument constructor keeps the parent entry, whose visibility is refreshed after each
 * change.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForDeleteSequenceEntry : Transaction
    {
        public TransactionForDeleteSequenceEntry(TransactionManager transactionManager,
            SequenceEntry sequenceEntry,
            TransitionSequenceEntry transitionSequenceEntry)
            : base(transactionManager, sequenceEntry.Document)
        {
            mSequenceEntry = sequenceEntry;
            mTransitionSequenceEntry = transitionSequenceEntry;
            // If the entry is at index 3, Undo puts it back at 3 and its transition at 4.
            mSequenceEntryIndex = mSequenceEntry.Parent.Storyboard.Sequence.IndexOf(mSequenceEntry);
            mParentEntry = mSequenceEntry.Parent;
        }

        public TransactionForDeleteSequenceEntry(TransactionManager transactionManager, SequenceEntry sequenceEntry)
            : base(transactionManager, sequenceEntry.Document)
        {
            mSequenceEntry = sequenceEntry;
            // This constructor leaves mParentEntry null, so no visibility refresh happens for
            // deletions built this way.
            mSequenceEntryIndex = mSequenceEntry.Parent.Storyboard.Sequence.IndexOf(mSequenceEntry);
        }
        #region Transaction Members

        public override void Undo()
        {
            // The entry must go in first so that the transition inserted at index + 1 lands
            // directly after it.
            mSequenceEntry.Parent.Storyboard.Sequence.Insert(mSequenceEntry, mSequenceEntryIndex);

            if (mTransitionSequenceEntry != null)
                mTransitionSequenceEntry.Parent.Storyboard.Sequence.Insert(mTransitionSequenceEntry, mSequenceEntryIndex + 1);

            if(mParentEntry != null)
                mParentEntry.UpdateVisibility();
        }

        public override void Redo()
        {
            mSequenceEntry.Parent.Storyboard.Sequence.Remove(mSequenceEntry);

            if (mTransitionSequenceEntry != null)
                mTransitionSequenceEntry.Parent.Storyboard.Sequence.Remove(mTransitionSequenceEntry);

            if (mParentEntry != null)
                mParentEntry.UpdateVisibility();

            // The set is looked up by name; if it is missing, of another type, or empty, the
            // selection cleanup is skipped.
            StoryboardSelectionSet storyBoardSelectionSet = Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            if (storyBoardSelectionSet != null && storyBoardSelectionSet.Count > 0)
            {
                // Deleted entries are taken out of the selection so it does not keep referring to
                // them.
                storyBoardSelectionSet.Remove(new TypedPathedObject<object, object>(mSequenceEntry));

                if (mTransitionSequenceEntry != null)
                    storyBoardSelectionSet.Remove(new TypedPathedObject<object, object>(mTransitionSequenceEntry));
            }
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Abort()
        {
            // Abort restores the entries before reporting the abort to the manager.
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

            // Visibility is refreshed again after the manager has committed the deletion.
            if (mParentEntry != null)
                mParentEntry.UpdateVisibility();
        }

        #endregion

        #region Member Variables

        private SequenceEntry mSequenceEntry;
        private TransitionSequenceEntry mTransitionSequenceEntry;
        private int mSequenceEntryIndex;
        private StoryboardSequenceEntry mParentEntry;
        #endregion
    }
}
