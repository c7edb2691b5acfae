using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using I = Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Transaction to undo/redo a series of changes after a change has been made to a Leader.
    /// </summary>
    public class TransactionForLeader : Transaction
    {
        // destination for the changes in the transaction
        private Objects.Leader mLeader;

        // Initial Members
        private Point3d mInitialStartPoint = Point3d.kOrigin;
        /// <summary>
        /// Stays null when the arrowhead was not associative at the start, so undo removes any
        /// association.
        /// </summary>
        private PathedObject mInitialAssociatedObject = null;

        /// <summary>
        /// Final Members
        /// </summary>
        private Point3d mFinalStartPoint = Point3d.kOrigin;
        /// <summary>
        /// Stays null when the arrowhead was not associative at commit, so redo removes any
        /// association.
        /// </summary>
        private PathedObject mFinalAssociatedObject = null;

        /// <summary>
        /// Constructor - Creates a transaction that will undo a change to a leader.
        /// </summary>
        /// <param name="transactionManager">The transaction manager managing this transaction</param>
        /// <param name="leader">The leader on which the change is being made.</param>
        public TransactionForLeader(TransactionManager transactionManager, Objects.Leader leader)
            : base(transactionManager, (Document)leader.Callout.Document)
        {
            mLeader = leader;

            // The state is taken in the constructor, so the transaction must be created before the
            // leader is changed.
            RecordInitialState();
        }

        /// <summary>
        /// Undo a series of changes made.
        /// </summary>
        public override void Undo()
        {
            RecoverToInitialState();
            Refresh();

            // Snapshots hold annotation state, so they must be updated after each undo or redo.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLeader.Callout);
        }

        /// <summary>
        /// Undo a series of changes made.
        /// </summary>
        public override void UndoForDiscard()
        {
            this.Undo();

            // Undo already updated the snapshots; this updates them a second time.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLeader.Callout);
        }


        /// <summary>
        /// Redo a series of changes made.
        /// </summary>
        public override void Redo()
        {
            this.RecoverToFinalState();
            this.Refresh();

            AnnotationUtility.UpdateSnapshotsForAnnotation(mLeader.Callout);
        }

        /// <summary>
        /// The memory consumption of the transaction.
        /// </summary>
        public override uint Size
        {
            // Reports no memory use.
            get { return 0; }
        }

        /// <summary>
        /// Commit the transaction.
        /// </summary>
        public override void Commit()
        {
            // The final state is recorded at commit; redo restores that state.
            RecordFinalState();

            this.TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort the transaction.
        /// </summary>
        public override void Abort()
        {
            // Aborting rolls back to the initial state before the manager drops the transaction.
            this.Undo();

            this.TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Record the initial state.
        /// </summary>
        private void RecordInitialState()
        {
            // Get initial state data 
            mInitialStartPoint = mLeader.StartPoint;
            if (mLeader.ArrowHead.IsAssociative)
            {
                mInitialAssociatedObject = mLeader.ArrowHead.AssociatedObject;
            }
        }
        /// <summary>
        /// Record the final state.
        /// </summary>
        private void RecordFinalState()
        {
            // Get final state data 
            mFinalStartPoint = mLeader.StartPoint;
            if (mLeader.ArrowHead.IsAssociative)
            {
                mFinalAssociatedObject = mLeader.ArrowHead.AssociatedObject;
            }
        }

        /// <summary>
        /// Recover to the initial state.
        /// </summary>
        private void RecoverToInitialState()
        {
            // Set to initial start point / initial associated object
            mLeader.StartPoint = mInitialStartPoint;
            // The start point is set first, then the association is restored or cleared to match
            // what was recorded.
            if (null != mInitialAssociatedObject)
            {
                mLeader.ArrowHead.SetAssociatedObject(mInitialAssociatedObject);
            }
            else
            {
                mLeader.ArrowHead.RemoveAssociatedObject(false);
            }
        }

        /// <summary>
        /// Recover to the final state.
        /// </summary>
        private void RecoverToFinalState()
        {
            // Set to final start point / final associated object
            mLeader.StartPoint = mFinalStartPoint;
            if (null != mFinalAssociatedObject)
            {
                mLeader.ArrowHead.SetAssociatedObject(mFinalAssociatedObject);
            }
            else
            {
                mLeader.ArrowHead.RemoveAssociatedObject(false);
            }
        }

        /// <summary>
        /// Refresh to force markup to update.
        /// </summary>
        private void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mLeader);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(displayNode, UpdateFlags.kGraphics);
            displayNode.Object.GraphicsFactory.Update(request);
        }
    }
}
