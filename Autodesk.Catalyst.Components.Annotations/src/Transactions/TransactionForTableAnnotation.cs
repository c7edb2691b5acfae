/*
 * Records a table annotation's window position so that a move can be undone and redone. The
 * constructor captures the starting position. Commit captures the ending position before handing
 * the transaction to the manager. Undo and Redo write those two positions back, and Abort restores
 * the start before notifying the manager.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Transcation for altering TableAnnotation window position.
    /// </summary>
    public class TransactionForTableAnnotation : Transaction
    {
        /// <summary>
        /// Reference to the table annotation being changed.
        /// </summary>
        protected TableAnnotation mTableAnnotation;

        private Point2d mInitialPosition = Point2d.kOrigin;
        /// <summary>
        /// This keeps the origin until Commit reads the annotation's actual position, so Commit
        /// must follow the move.
        /// </summary>
        private Point2d mFinalPosition = Point2d.kOrigin;

        public TransactionForTableAnnotation(
            TransactionManager transactionManager,
            TableAnnotation tableAnnotation) : base(transactionManager, (Document)tableAnnotation.Document)
        {
            mTableAnnotation = tableAnnotation;

            RecordInitialState();
        }

        /// <summary>
        /// Return Transaciton.Size.
        /// </summary>
        public override uint Size
        {
            get
            {
                // Reports zero however many positions are stored.
                return 0;
            }
        }

        public override void Undo()
        {
            RecoverToInitialState();
        }

        public override void UndoForDiscard()
        {
            // Discarding reverts exactly as Undo does, to the position captured at construction.
            Undo();
        }

        public override void Redo()
        {
            RecoverToFinalState();
        }

        /// <summary>
        /// Commit this transaction.
        /// </summary>
        public override void Commit()
        {
            RecordFinalState();

            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort this transaction.
        /// </summary>
        public override void Abort()
        {
            // The position is restored before the manager learns of the abort, so the annotation
            // is already back at its start by then.
            Undo();

            TransactionManager.AbortTransaction(this);
        }

        private void RecordInitialState()
        {
            mInitialPosition = mTableAnnotation.WindowPosition;
        }

        private void RecordFinalState()
        {
            mFinalPosition = mTableAnnotation.WindowPosition;
        }

        private void RecoverToInitialState()
        {
            mTableAnnotation.WindowPosition = mInitialPosition;
        }

        private void RecoverToFinalState()
        {
            mTableAnnotation.WindowPosition = mFinalPosition;
        }
    }
}
