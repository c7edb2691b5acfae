/*
 * Two undoable transactions work on a storyboard's duration override. The apply transaction
 * records the override and each sequence entry's duration when it is built. Its Commit rescales
 * the entries, drops the override and records the new durations for Redo to replay, while Undo
 * writes the first values back and sets the override again. The remove transaction only drops and
 * restores the override. In both, Commit makes the change before handing the transaction to the
 * TransactionManager, and Abort undoes before reporting the abort.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// Makes a storyboard's duration override its own: every entry of its sequence is scaled by
    /// the override over the storyboard's actual duration (an override of 10 over entries of 5 in
    /// all doubles each of them), and the override is dropped. It does so when committed; undo
    /// puts the durations and the override back.
    /// </summary>
    public class TransactionForStoryboardDurationOverrideApply : Transaction
    {
        /// <summary>
        /// The entry whose storyboard carries the override; Undo, Redo and Commit all reach the
        /// storyboard through it.
        /// </summary>
        private StoryboardSequenceEntry mStoryboardSequenceEntry;
        /// <summary>
        /// Storyboard.Duration as read at construction, written back by Undo.
        /// </summary>
        private double mOverride;
        /// <summary>
        /// Taken at construction, so Undo and Abort bring back the durations from before Commit
        /// ran.
        /// </summary>
        private Dictionary<SequenceEntry, double> mInitialDurations = new Dictionary<SequenceEntry, double>();
        /// <summary>
        /// Filled only by Commit, after scaling, for Redo to replay.
        /// </summary>
        private Dictionary<SequenceEntry, double> mFinalDurations;

        public TransactionForStoryboardDurationOverrideApply(TransactionManager transactionManager, StoryboardSequenceEntry storyboardSequenceEntry)
            : base(transactionManager, storyboardSequenceEntry.Document)
        {
            mStoryboardSequenceEntry = storyboardSequenceEntry;
            mOverride = storyboardSequenceEntry.Storyboard.Duration;
            foreach (SequenceEntry entry in storyboardSequenceEntry.Storyboard.Sequence)
            {
                mInitialDurations[entry] = GetDuration(entry);
            }
        }

        /// <summary>
        /// Gives one number per entry kind: a snapshot's or transition's duration, or a nested
        /// storyboard's override, in a form SetDuration can write back unchanged.
        /// </summary>
        internal static double GetDuration(SequenceEntry entry)
        {
            if (entry is SnapshotSequenceEntry)
                return (entry as SnapshotSequenceEntry).Snapshot.Duration;
            if (entry is TransitionSequenceEntry)
                return (entry as TransitionSequenceEntry).Transition.Duration;
            StoryboardSequenceEntry storyboard = entry as StoryboardSequenceEntry;
            // A nested storyboard without an override of its own keeps none (-1 stands for that).
            return storyboard.Storyboard.IsOverride ? storyboard.Storyboard.Duration : -1;
        }

        /// <summary>
        /// Inverse of GetDuration: a negative value on a nested storyboard resets its override, so
        /// the -1 that GetDuration returns for no override round-trips.
        /// </summary>
        internal static void SetDuration(SequenceEntry entry, double duration)
        {
            if (entry is SnapshotSequenceEntry)
                (entry as SnapshotSequenceEntry).Snapshot.Duration = duration;
            else if (entry is TransitionSequenceEntry)
                (entry as TransitionSequenceEntry).Transition.Duration = duration;
            else if (duration < 0)
                (entry as StoryboardSequenceEntry).Storyboard.ResetOverride();
            else
                (entry as StoryboardSequenceEntry).Storyboard.Duration = duration;
        }

        private static void SetDurations(Dictionary<SequenceEntry, double> durations)
        {
            foreach (KeyValuePair<SequenceEntry, double> pair in durations)
            {
                SetDuration(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Entries are restored first and the override last, leaving the storyboard as it was when
        /// this transaction was built.
        /// </summary>
        public override void Undo()
        {
            SetDurations(mInitialDurations);
            mStoryboardSequenceEntry.Storyboard.Duration = mOverride;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            SetDurations(mFinalDurations);
            mStoryboardSequenceEntry.Storyboard.ResetOverride();
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            Storyboard storyboard = mStoryboardSequenceEntry.Storyboard;
            // Without an override nothing is scaled; Commit only records the current durations.
            if (storyboard.IsOverride)
            {
                double actual = storyboard.ActualDuration;
                // Entries that take no time cannot be stretched; the override is only dropped.
                if (actual > 0)
                {
                    // Example: an override of 10 over an actual duration of 4 gives 2.5, so a 2 s
                    // snapshot becomes 5 s and a 1 s transition 2.5 s.
                    double scaler = storyboard.Duration / actual;
                    foreach (SequenceEntry entry in storyboard.Sequence)
                    {
                        StoryboardSequenceEntry nested = entry as StoryboardSequenceEntry;
                        // A nested storyboard is scaled from its Duration, not from GetDuration,
                        // so one without an override is scaled from that value instead of -1, and
                        // SetDuration writes the positive result as its Duration.
                        SetDuration(entry, (nested != null ? nested.Storyboard.Duration : GetDuration(entry)) * scaler);
                    }
                }
                storyboard.ResetOverride();
            }
            // Recorded after all changes, so Redo reproduces the committed state, nested
            // storyboards included.
            mFinalDurations = new Dictionary<SequenceEntry, double>();
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                mFinalDurations[entry] = GetDuration(entry);
            }
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// Drops a storyboard's duration override, so that it lasts as long as its entries again. It
    /// does so when committed; undo puts the override back.
    /// </summary>
    public class TransactionForStoryboardDurationOverrideRemove : Transaction
    {
        private Storyboard mStoryboard;
        private double mOverride;

        public TransactionForStoryboardDurationOverrideRemove(TransactionManager transactionManager, Storyboard storyboard)
            : base(transactionManager, storyboard.Document)
        {
            mStoryboard = storyboard;
            // This value is what Undo sets back as the override.
            mOverride = storyboard.Duration;
        }

        public override void Undo()
        {
            mStoryboard.Duration = mOverride;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mStoryboard.ResetOverride();
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Commit reuses Redo to drop the override before committing.
            Redo();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
