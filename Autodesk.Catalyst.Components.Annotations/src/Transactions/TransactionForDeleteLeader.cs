using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// The Transaction for deleting a leader from its Leaders collection.
    /// We need to record it at each time this delete operation occurs, so that when we 
    /// perform 'Undo', The delete action can be rolled back.
    /// </summary>
    public class TransactionForDeleteLeader : Transaction
    {
        private Leaders mParent;
        private Leader mLeader;

        /// <summary>
        /// Kept so that undo puts the leader back as the primary leader if it was one.
        /// </summary>
        private bool mIsPrimaryLeader;

        public TransactionForDeleteLeader(
            TransactionManager transactionManager,
            Document doc,
            Leaders parent,
            Leader leader,bool isPrimaryLeader = false)
            : base(transactionManager, doc)
        {
            mParent = parent;
            mLeader = leader;
            mIsPrimaryLeader = isPrimaryLeader;
        }

        public override void Undo()
        {
            // Clears the deleted storage state before the leader is added back to its parent.
            mLeader._StorageChangeState(StorageObjectStates.None);
            mParent.AddLeader(mLeader, mIsPrimaryLeader);
            // Snapshots are refreshed after re-adding, using the leader's parent once it is
            // attached again.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLeader.Parent);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        // Redo delete mLeader from mParent.
        public override void Redo()
        {
            // Snapshots are refreshed before removal, while the leader still has its parent.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mLeader.Parent);
            mParent.RemoveLeader(mLeader);
        }


        public override uint Size
        {
            // A size of zero is reported for this transaction.
            get { return 0; }
        }

        #region Methods

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Aborting rolls the delete back before the manager is told that the transaction was
            // aborted.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
        #endregion
    }
}
