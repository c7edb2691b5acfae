using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Class tracking editing operations performed against a Label's state
    /// </summary>
    public class TransactionForLabel : Transaction
    {
        #region Attributes
        protected Label mLabel;
        private bool mInitialLockPosition;
        private bool mInitialLPOverridden;

        private bool mFinalLockPosition;
        private bool mFinalLPOverridden;

        /// <summary>
        /// Defaults to true until RecordInitialState runs in the constructor.
        /// </summary>
        private bool mInitialAutofit = true;
        private bool mFinalAutofit = true;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new TransactionForLabel referencing the supplied Parent Document
        /// and Label. Captures the initial state of the Label.
        /// </summary>
        public TransactionForLabel(TransactionManager transactionManager, Label label)
            : base(transactionManager, label.Document)
        {
            mLabel = label;
            // The initial state must be captured before any edit, because Undo restores exactly
            // these values.
            RecordInitialState();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Undoes this Transaction's change to the Label, restoring it to its initial state.
        /// </summary>
        public override void Undo()
        {
            // Restore, then redraw, then dirty the snapshots; the snapshots are marked against the
            // restored values.
            RecoverToInitialState();
            Refresh();
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLabel);
        }
        public override void UndoForDiscard()
        {
            // Discarding behaves exactly like a normal undo.
            Undo();
        }
        /// <summary>
        /// Applies this Transaction's change to the Label, restoring it to its final state.
        /// </summary>
        public override void Redo()
        {
            RecoverToFinalState();
            Refresh();
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLabel);
        }
        /// <summary>
        /// Gets the estimated size of the memory consumed by instances of this Transaction
        /// type.
        /// </summary>
        public override uint Size
        {
            // Reports zero, so this transaction adds nothing to the manager's memory estimate.
            get { return 0; }
        }
        /// <summary>
        /// Finalizes the Transaction based on the current state of the Label and
        /// and becomes the active Transaction in the TransactionManager.
        /// </summary>
        public override void Commit()
        {
            // The final state is read at commit time, so every edit made before Commit is captured
            // for Redo.
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
        }
        /// <summary>
        /// Reverts the Label to its initial state prior to construction and aborts the
        /// Transaction.
        /// </summary>
        public override void Abort()
        {
            // The label is reverted before the manager drops the transaction, so no edits outlive
            // the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
        #endregion

        #region Helper Methods
        private void RecordInitialState()
        {
            mInitialAutofit = mLabel.AutoFit;
            mInitialLockPosition = mLabel.LockPosition;
            mInitialLPOverridden = mLabel.IsNonTraitPropertyOverridden(Autodesk.Catalyst.Components.Model.Objects.Annotation.LockPositionProperty);
        }
        private void RecordFinalState()
        {
            mFinalAutofit = mLabel.AutoFit;
            mFinalLockPosition = mLabel.LockPosition;
            mFinalLPOverridden = mLabel.IsNonTraitPropertyOverridden(Autodesk.Catalyst.Components.Model.Objects.Annotation.LockPositionProperty);
        }
        private void RecoverToInitialState()
        {
            mLabel.AutoFit = mInitialAutofit;
            mLabel.LockPosition = mInitialLockPosition;
            // The override flag is restored along with the value, so an inherited lock position
            // goes back to being inherited.
            mLabel.SetNonTraitPropertyOverridden(Autodesk.Catalyst.Components.Model.Objects.Annotation.LockPositionProperty, mInitialLPOverridden);
        }
        private void RecoverToFinalState()
        {
            mLabel.AutoFit = mFinalAutofit;
            mLabel.LockPosition = mFinalLockPosition;
            mLabel.SetNonTraitPropertyOverridden(Autodesk.Catalyst.Components.Model.Objects.Annotation.LockPositionProperty, mFinalLPOverridden);
        }
        protected void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> po = new TypedPathedObject<IDisplayNode, IDisplayNode>(mLabel);
            DisplayNodeGraphicsFactoryUpdateRequest update =
                new DisplayNodeGraphicsFactoryUpdateRequest(po, UpdateFlags.UpdateGraphics);
            po.Object.GraphicsFactory.Update(update);
        }
        #endregion
    }
}
