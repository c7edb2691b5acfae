using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Adding a leader to a callout
    /// </summary>
    public class TransactionForAddLeader : Transaction
    {
        // destination for the changes in the transaction
        private Objects.Leaders mParent;
        private Objects.Leader mLeader;

        /// <summary>
        /// Constructor - Creates a transaction that will undo a change to a leader.
        /// </summary>
        public TransactionForAddLeader(TransactionManager transactionManager, Document doc, Objects.Leaders parent, Objects.Leader leader)
            : base(transactionManager, doc)
        {
            mParent = parent;
            mLeader = leader;
        }

        /// <summary>
        /// Undo a series of changes made.
        /// </summary>
        public override void Undo()
        {
            // Removes the leader and also clears it from the selection, so no selection points to
            // a removed leader.
            mParent.RemoveLeader(mLeader);
            Document.SelectionSet.Remove(new PathedObject(mLeader));
        }

        /// <summary>
        /// Discard a series of changes made.
        /// </summary>
        public override void UndoForDiscard()
        {
            this.Undo();
        }

        /// <summary>
        /// Redo a series of changes made.
        /// </summary>
        public override void Redo()
        {
            mParent.AddLeader(mLeader, false);
            // Marks the re-added leader as new again, so storage treats it as a new object.
            mLeader._StorageChangeState(StorageObjectStates.kNew);
            Document.SelectionSet.Add(new PathedObject(mLeader));
        }

        /// <summary>
        /// The memory consumption of the transaction.
        /// </summary>
        public override uint Size
        {
            get { return 0; }
        }

        /// <summary>
        /// Commit the transaction.
        /// </summary>
        public override void Commit()
        {
            // Nothing is recorded at commit; the leader and its parent are enough to undo or redo.
            this.TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort the transaction.
        /// </summary>
        public override void Abort()
        {
            // Aborting removes the added leader.
            this.Undo();
            this.TransactionManager.AbortTransaction(this);
        }
    }
}
