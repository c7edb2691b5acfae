/*
 * Records a sequence's entry list before and after an edit so undo and redo can swap the whole
 * list back. The constructor and Commit each take a snapshot, and Undo and Redo assign a fresh
 * copy of the matching snapshot to the sequence. Abort restores the starting list, then asks the
 * manager to abort the open multi-transaction.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// Undo/Redo for Sequence class.
    /// </summary>
    public class TransactionForSequence : Transaction
    {
        Sequence mSequence;
        LinkedList<StorageObjectHandle<SequenceEntry>> mInitialState;
        LinkedList<StorageObjectHandle<SequenceEntry>> mFinalState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transactionManager"></param>
        /// <param name="sequence"></param>
        public TransactionForSequence(TransactionManager transactionManager, Sequence sequence)
            : base(transactionManager, sequence.Storyboard.Document)
        {
            mSequence = sequence;
            // The snapshot is taken here, so the transaction must be created before the sequence
            // changes.
            mInitialState = new LinkedList<StorageObjectHandle<SequenceEntry>>(sequence.SequenceEntries);
        }

        /// <summary>
        /// Size of Undo/Redo transaction.
        /// </summary>
        public override uint Size { get { return 0; } }

        /// <summary>
        /// Save Undo/Redo transaction for future use.
        /// </summary>
        public override void Commit()
        {
            // Redo copies this snapshot; it stays null until Commit runs.
            mFinalState = new LinkedList<StorageObjectHandle<SequenceEntry>>(mSequence.SequenceEntries);
            // The manager ends the multi-transaction only if it was implicitly started and this is
            // its most recent transaction.
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Undo transaction.
        /// </summary>
        public override void Undo()
        {
            // Assigning a new copy keeps later sequence edits out of the stored snapshot, so
            // repeated undo and redo cycles stay exact.
            LinkedList<StorageObjectHandle<SequenceEntry>> initialEntries = new LinkedList<StorageObjectHandle<SequenceEntry>>(mInitialState);
            mSequence.SequenceEntries = initialEntries;
        }


        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Redo transaction.
        /// </summary>
        public override void Redo()
        {
            LinkedList<StorageObjectHandle<SequenceEntry>> finalEntries = new LinkedList<StorageObjectHandle<SequenceEntry>>(mFinalState);
            mSequence.SequenceEntries = finalEntries;
        }

        /// <summary>
        /// Discard transaction.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
