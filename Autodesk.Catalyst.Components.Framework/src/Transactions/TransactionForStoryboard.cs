/*
 * Undoable records of storyboard and sequence changes. The property transactions capture values
 * when they are constructed and again at Commit, so they must be made before the edits and
 * committed after them; Undo restores the first capture and Redo the second. The sequence entry
 * transaction reads entry positions at construction, after the entries were added. The inherited
 * layer transaction only pushes on Redo, leaving the first push to the caller. All of them report
 * a Size of zero, and each Abort runs Undo before telling the manager.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// Changes to a storyboard's name, description, visibility and duration. Make it before the
    /// changes and commit it after them.
    /// </summary>
    public class TransactionForStoryboard : Transaction
    {
        private Storyboard mStoryboard;
        private State mInitial;
        private State mFinal;

        /// <summary>
        /// Snapshot of a storyboard's editable values, taken once in the constructor and once at
        /// Commit.
        /// </summary>
        private class State
        {
            public string Name;
            public string Description;
            public bool Visible;
            public bool Hidden;
            public bool IsOverride;
            public double Duration;

            public State(Storyboard storyboard)
            {
                Name = storyboard.Name;
                Description = storyboard.Description;
                Visible = storyboard.Visible;
                Hidden = storyboard.Hidden;
                IsOverride = storyboard.IsOverride;
                Duration = storyboard.Duration;
            }

            public void Restore(Storyboard storyboard)
            {
                storyboard.Name = Name;
                storyboard.Description = Description;
                storyboard.Hidden = Hidden;
                storyboard.Visible = Visible;
                // The duration is set only when the storyboard had an override; otherwise the
                // override is reset, so a duration that was not overridden is not pinned to the
                // captured value.
                if (IsOverride)
                {
                    storyboard.Duration = Duration;
                }
                else
                {
                    storyboard.ResetOverride();
                }
            }
        }

        public TransactionForStoryboard(TransactionManager transactionManager, Storyboard storyboard)
            : base(transactionManager, storyboard.Document)
        {
            mStoryboard = storyboard;
            // Captured now, before the caller's edits.
            mInitial = new State(storyboard);
        }

        public override void Undo()
        {
            mInitial.Restore(mStoryboard);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // mFinal exists only after Commit, so a Redo before that changes nothing.
            if (mFinal != null)
            {
                mFinal.Restore(mStoryboard);
            }
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Captures the values after the caller's edits; Redo restores these.
            mFinal = new State(mStoryboard);
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Restores the initial values, then hands the transaction to the manager to abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// Changes to a storyboard entry of a sequence: whether it shows, and its title. Make it
    /// before the changes and commit it after them.
    /// </summary>
    public class TransactionForStoryboardSequenceEntry : Transaction
    {
        private StoryboardSequenceEntry mEntry;
        private bool mInitialVisible;
        private string mInitialTitle;
        private bool mFinalVisible;
        private string mFinalTitle;

        public TransactionForStoryboardSequenceEntry(TransactionManager transactionManager, StoryboardSequenceEntry storyboardSequenceEntry)
            : base(transactionManager, storyboardSequenceEntry.Document)
        {
            mEntry = storyboardSequenceEntry;
            // Captured before the caller's edits; the final pair is read at Commit.
            mInitialVisible = storyboardSequenceEntry.Visible;
            mInitialTitle = storyboardSequenceEntry.Title;
        }

        public override void Undo()
        {
            mEntry.Title = mInitialTitle;
            mEntry.Visible = mInitialVisible;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mEntry.Title = mFinalTitle;
            mEntry.Visible = mFinalVisible;
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Final values are read here, so edits made after Commit are not part of this
            // transaction.
            mFinalVisible = mEntry.Visible;
            mFinalTitle = mEntry.Title;
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// Changes to a snapshot entry of a sequence: whether it shows, and its title. Make it before
    /// the changes and commit it after them.
    /// </summary>
    public class TransactionForSnapshotSequenceEntry : Transaction
    {
        private SnapshotSequenceEntry mEntry;
        private bool mInitialVisible;
        private string mInitialTitle;
        private bool mFinalVisible;
        private string mFinalTitle;

        public TransactionForSnapshotSequenceEntry(TransactionManager transactionManager, SnapshotSequenceEntry snapshotSequenceEntry)
            : base(transactionManager, snapshotSequenceEntry.Document)
        {
            mEntry = snapshotSequenceEntry;
            // Captured before the caller's edits, as for the storyboard entry.
            mInitialVisible = snapshotSequenceEntry.Visible;
            mInitialTitle = snapshotSequenceEntry.Title;
        }

        public override void Undo()
        {
            mEntry.Title = mInitialTitle;
            mEntry.Visible = mInitialVisible;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mEntry.Title = mFinalTitle;
            mEntry.Visible = mFinalVisible;
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Final values are read here, so Redo restores the state as it was at Commit.
            mFinalVisible = mEntry.Visible;
            mFinalTitle = mEntry.Title;
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// A snapshot entry and the transition after it, added to a sequence together: undo takes
    /// them out, redo puts them back where they were. Make it after adding them.
    /// </summary>
    public class TransactionForCreateSequenceEntry : Transaction
    {
        private SnapshotSequenceEntry mSnapshotSequenceEntry;
        private TransitionSequenceEntry mTransitionSequenceEntry;
        private Sequence mSequence;
        private int mSnapshotIndex;
        private int mTransitionIndex;

        public TransactionForCreateSequenceEntry(TransactionManager transactionManager, SnapshotSequenceEntry snapshotSequenceEntry, TransitionSequenceEntry transitionSequenceEntry)
            : base(transactionManager, snapshotSequenceEntry.Document)
        {
            mSnapshotSequenceEntry = snapshotSequenceEntry;
            mTransitionSequenceEntry = transitionSequenceEntry;
            // The sequence and positions are read now, so both entries must already be in the
            // sequence. -1 marks that there is no transition.
            mSequence = snapshotSequenceEntry.Sequence;
            mSnapshotIndex = mSequence.IndexOf(snapshotSequenceEntry);
            mTransitionIndex = transitionSequenceEntry != null ? mSequence.IndexOf(transitionSequenceEntry) : -1;
        }

        public override void Undo()
        {
            // Both entries come out, leaving the sequence as it was before the add. The saved
            // indexes are kept for Redo.
            if (mTransitionSequenceEntry != null)
            {
                mSequence.Remove(mTransitionSequenceEntry);
            }
            mSequence.Remove(mSnapshotSequenceEntry);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // The one nearer the start goes back first, so the other's position is right again.
            if (mTransitionSequenceEntry != null && mTransitionIndex >= 0 && mTransitionIndex < mSnapshotIndex)
            {
                // Example: with the transition at 2 and the snapshot at 3, both are gone after
                // undo. The transition goes back to 2 first, then the snapshot to 3.
                mSequence.Insert(mTransitionSequenceEntry, mTransitionIndex);
                mSequence.Insert(mSnapshotSequenceEntry, mSnapshotIndex);
            }
            else
            {
                // Example: with the snapshot at 3 and the transition at 4, the snapshot goes back
                // to 3 first, so index 4 again lies right after it. A transition with index -1 is
                // not inserted.
                mSequence.Insert(mSnapshotSequenceEntry, mSnapshotIndex);
                if (mTransitionSequenceEntry != null && mTransitionIndex >= 0)
                {
                    mSequence.Insert(mTransitionSequenceEntry, mTransitionIndex);
                }
            }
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
    }

    /// <summary>
    /// A layer added to those a snapshot inherits: redo adds it on top, undo takes it out. The
    /// caller adds it itself after committing.
    /// </summary>
    public class TransactionForInheritedTraitLayers : Transaction
    {
        private Snapshot mSnapshot;
        private TraitLayer mInheritedLayer;

        public TransactionForInheritedTraitLayers(TransactionManager transactionManager, Snapshot snapshot, TraitLayer inheritedLayer)
            : base(transactionManager, snapshot.Document)
        {
            mSnapshot = snapshot;
            mInheritedLayer = inheritedLayer;
        }

        public override void Undo()
        {
            // Pops every layer and pushes back all but the removed one in their old order.
            // Example: with A, B, C from bottom to top and B removed, the pops give C, B, A.
            // Inserting each kept layer at the front gives [A, C], which is pushed A then C, so
            // the stack reads A, C. Every occurrence of the layer is removed.
            TraitLayerStack stack = mSnapshot.InheritedTraitLayers;
            List<TraitLayer> kept = new List<TraitLayer>();
            while (stack.Count > 0)
            {
                TraitLayer layer = stack.Pop();
                if (layer != mInheritedLayer)
                {
                    kept.Insert(0, layer);
                }
            }
            foreach (TraitLayer layer in kept)
            {
                stack.Push(layer);
            }
            // Set after the stack has changed, as Redo also does.
            mSnapshot.Dirty = true;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // The layer always goes on top of the stack.
            mSnapshot.InheritedTraitLayers.Push(mInheritedLayer);
            mSnapshot.Dirty = true;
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
    }
}
