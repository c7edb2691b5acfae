/*
 * Captures, before and after a storyboard's sequence is reversed, the order of every sequence
 * reachable through nested storyboards and the parent of every entry, so undo and redo can put
 * either arrangement back. The initial state is taken in the constructor, so the transaction must
 * be created before the storyboard changes. The final state exists only once Commit has reversed
 * the sequence, and Redo relies on it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// Reverses the order of a storyboard's sequence (Sequence.Reverse) when committed. Reversing
    /// moves the trailing transitions of nested storyboards, so undo and redo put back the order
    /// of every sequence of the storyboard and the parents of its transitions as they were.
    /// </summary>
    public class TransactionForStoryboardReverse : Transaction
    {
        private Storyboard mStoryboard;
        private State mInitial;
        private State mFinal;

        private class State
        {
            /// <summary>
            /// Each sequence is mapped to a copy of its entries in order, taken with ToList, so
            /// later reordering of the sequence leaves the copy unchanged.
            /// </summary>
            private Dictionary<Sequence, List<SequenceEntry>> mOrders = new Dictionary<Sequence, List<SequenceEntry>>();
            private Dictionary<SequenceEntry, StoryboardSequenceEntry> mParents = new Dictionary<SequenceEntry, StoryboardSequenceEntry>();

            public State(Storyboard storyboard)
            {
                Add(storyboard.Sequence);
            }

            /// <summary>
            /// Walks depth first: an entry that is a nested storyboard adds that storyboard's
            /// sequence too, so every level is recorded.
            /// </summary>
            private void Add(Sequence sequence)
            {
                mOrders[sequence] = sequence.ToList();
                foreach (SequenceEntry entry in sequence)
                {
                    mParents[entry] = entry.Parent;
                    StoryboardSequenceEntry nested = entry as StoryboardSequenceEntry;
                    if (nested != null)
                    {
                        Add(nested.Storyboard.Sequence);
                    }
                }
            }

            public void Restore()
            {
                foreach (KeyValuePair<Sequence, List<SequenceEntry>> pair in mOrders)
                {
                    pair.Key.Reorder(pair.Value);
                }
                // Parents are reassigned only after every sequence is reordered, so the recorded
                // parent is the last one set for each entry.
                foreach (KeyValuePair<SequenceEntry, StoryboardSequenceEntry> pair in mParents)
                {
                    pair.Key.Parent = pair.Value;
                }
            }
        }

        public TransactionForStoryboardReverse(TransactionManager transactionManager, Storyboard storyboard)
            : base(transactionManager, storyboard.Document)
        {
            mStoryboard = storyboard;
            mInitial = new State(storyboard);
        }

        public override void Undo()
        {
            mInitial.Restore();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mFinal.Restore();
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Reversing comes before the final state is captured, so the final state holds the
            // reversed order that Redo restores.
            mStoryboard.Sequence.Reverse();
            mFinal = new State(mStoryboard);
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // The initial order is put back before the manager is told of the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
