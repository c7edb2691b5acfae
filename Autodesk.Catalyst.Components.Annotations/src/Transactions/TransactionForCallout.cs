using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Transaction for undo/redo changes on <see cref="Callout" />s.
    /// </summary>
    public class TransactionForCallout : Transaction
    {
        /// <summary>
        /// The <see cref="Callout" /> to manage.
        /// </summary>
        protected Callout mCallout;

        #region Callout History

        /// <summary>
        /// The <see cref="Callout" />'s lock position before being modified.
        /// </summary>
        private Boolean mInitialLockPosition;

        /// <summary>
        /// The <see cref="Callout" />'s lock position after being modified.
        /// </summary>
        private Boolean mFinalLockPosition;

        /// <summary>
        /// The <see cref="Callout" />'s AutoFit flag before being modified.
        /// </summary>
        private Boolean mInitialAutofit = true;

        /// <summary>
        /// The <see cref="Callout" />'s AutoFit flag after being modified.
        /// </summary>
        private Boolean mFinalAutofit = true;

        #endregion

        /// <summary>
        /// Constructs a new <see cref="TransactionForCallout"/>.
        /// </summary>
        /// <param name="transactionManager">The transaction manager for the document.</param>
        /// <param name="callout">The <see cref="Callout" /> to manage.</param>
        public TransactionForCallout( TransactionManager transactionManager, Callout callout )
            : base( transactionManager, (Document)callout.Document )
        {
            // The callout is stored before the snapshot is taken because RecordInitialState reads
            // its AutoFit and LockPosition, so this order must stay.
            mCallout = callout;
            // Only AutoFit and LockPosition are captured, so Undo and Redo restore these two flags
            // and nothing else on the callout.
            RecordInitialState();
        }

        /// <summary>
        /// Undo the callout to the state when opening this transaction.
        /// </summary>
        public override void Undo()
        {
            // Flags are restored before Refresh so that the display update reads the restored
            // values rather than the modified ones.
            RecoverToInitialState();
            Refresh();
            // Only Undo refreshes the annotation snapshots, and Redo does not, so snapshots can
            // lag behind after a redo.
            AnnotationUtility.UpdateSnapshotsForAnnotation( mCallout );
        }
        /// <summary>
        /// Undo the callout to the state when opening this transaction.
        /// </summary>
        public override void UndoForDiscard()
        {
            // Undo already updates the snapshots, so this path updates them a second time.
            Undo();
            AnnotationUtility.UpdateSnapshotsForAnnotation( mCallout );
        }


        /// <summary>
        /// Redo the callout to the state when committing this transaction.
        /// </summary>
        public override void Redo()
        {
            // If Redo runs on a transaction that was never committed, the final fields keep their
            // defaults: AutoFit true and LockPosition false.
            RecoverToFinalState();
            Refresh();
        }

        /// <summary>
        /// Retrieves the size in bytes of the data in this transaction.
        /// </summary>
        /// <value>
        /// The size in bytes of the data in this transaction.
        /// </value>
        public override UInt32 Size
        {
            // Always reports zero bytes, because only two Boolean flags are held.
            get { return 0; }
        }

        #region Operations

        /// <summary>
        /// Try to commit this transaction.
        /// </summary>
        public override void Commit()
        {
            // The final state has to be captured before the manager takes the transaction, so that
            // a later Redo has values to apply.
            RecordFinalState();
            TransactionManager.CommitTransaction( this );
        }

        /// <summary>
        /// Try to abort this transaction.
        /// </summary>
        public override void Abort()
        {
            // The callout is rolled back first, then the manager is told, so the abort leaves the
            // callout in its opening state.
            Undo();
            TransactionManager.AbortTransaction( this );
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Record initial state variables.
        /// </summary>
        private void RecordInitialState()
        {
            mInitialAutofit = mCallout.AutoFit;
            mInitialLockPosition = mCallout.LockPosition;
        }

        /// <summary>
        /// Record final state variables.
        /// </summary>
        private void RecordFinalState()
        {
            mFinalAutofit = mCallout.AutoFit;
            mFinalLockPosition = mCallout.LockPosition;
        }

        /// <summary>
        /// Recover the <see cref="Callout" /> back to initial state variables.
        /// </summary>
        private void RecoverToInitialState()
        {
            mCallout.AutoFit = mInitialAutofit;
            mCallout.LockPosition = mInitialLockPosition;
        }

        /// <summary>
        /// Recover the <see cref="Callout" /> back to final state variables.
        /// </summary>
        private void RecoverToFinalState()
        {
            mCallout.AutoFit = mFinalAutofit;
            mCallout.LockPosition = mFinalLockPosition;
        }

        /// <summary>
        /// Updates the <see cref="Callout" />'s <see cref="DisplayNode" />'s GDT.
        /// </summary>
        protected void Refresh()
        {
            // The callout is wrapped as a typed pathed display node so that its graphics factory
            // can be reached and given an update request.
            TypedPathedObject<IDisplayNode, IDisplayNode> callout =
                    new TypedPathedObject<IDisplayNode,IDisplayNode>( mCallout ) ;

            // StateUpdate asks the graphics factory to rebuild graphics for the changed state
            // flags.
            DisplayNodeGraphicsFactoryUpdateRequest request =
                new DisplayNodeGraphicsFactoryUpdateRequest( callout, UpdateFlags.StateUpdate ) ;

            callout.Object.GraphicsFactory.Update(request);

        }
        #endregion
    }

}
