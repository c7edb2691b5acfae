/*
 * Makes an arrow's edits undoable by recording every trait's active value when the transaction is
 * built and again on Commit. Undo and Redo write back the first or second record and then refresh
 * the annotation's snapshots. Abort restores the first record before reporting to the manager.
 * Commit must run before Redo, since only Commit fills the final record.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Undoes the editing of an arrow: the values of its traits (place, size and outline) when the
    /// transaction starts and when it is committed.
    /// </summary>
    public class TransactionForArrow : Transaction
    {
        private readonly Arrow mArrow;
        /// <summary>
        /// Filled in the constructor, so it holds the values from before any edit in this
        /// transaction.
        /// </summary>
        private readonly Dictionary<ITrait, object> mInitialValues;
        /// <summary>
        /// Stays null until Commit.
        /// </summary>
        private Dictionary<ITrait, object> mFinalValues;

        public TransactionForArrow(TransactionManager transactionManager, Arrow arrow)
            : base(transactionManager, arrow.Document)
        {
            mArrow = arrow;
            mInitialValues = RecordValues();
        }

        private Dictionary<ITrait, object> RecordValues()
        {
            var values = new Dictionary<ITrait, object>();
            // Iterates a new list copied from Traits at this moment. Traits added later are absent
            // from the record and keep their current value on undo.
            foreach (ITrait trait in new List<ITrait>(mArrow.Traits))
                values[trait] = trait.ActiveValue;
            return values;
        }

        private void Restore(Dictionary<ITrait, object> values)
        {
            foreach (var pair in values)
            {
                // Only traits whose value differs are written, so unchanged traits are not set
                // again.
                if (!Equals(pair.Key.ActiveValue, pair.Value))
                    pair.Key.ActiveValue = pair.Value;
            }
            // Runs after every restore, whether or not any value changed.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mArrow);
        }

        public override void Undo()
        {
            Restore(mInitialValues);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            Restore(mFinalValues);
        }

        public override uint Size
        {
            // Reports a size of 0 whatever the arrow holds.
            get { return 0; }
        }

        public override void Commit()
        {
            mFinalValues = RecordValues();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            // The values are restored first, then the manager is told of the abort.
            TransactionManager.AbortTransaction(this);
        }
    }
}
