using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    /// <summary>
    /// The Transaction class intercepts the deletion of Dimension and give it the ability to Undo,Redo,Commit,Abort.
    /// </summary>
    public class TransactionForDeleteDimension : Transaction
    {
        #region Fields

        /// <summary>
        /// Dimension to be deleted.
        /// </summary>
        AnnotativeDimension mDimension;

        /// <summary>
        /// The parent Annotative Dimensions node.
        /// </summary>
        Autodesk.Catalyst.Components.Model.Objects.Dimensions mParent;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionForDeleteDimension"/> class.
        /// </summary>
        /// <param name="transactionManager">
        /// The transaction manager.
        /// </param>
        /// <param name="dimensions">
        /// The parent dimensions node.
        /// </param>
        /// <param name="dimension">
        /// The dimension.
        /// </param>        
        public TransactionForDeleteDimension(TransactionManager transactionManager, Autodesk.Catalyst.Components.Model.Objects.Dimensions dimensions, AnnotativeDimension dimension) : base(transactionManager, dimensions.ComponentDefinition.Document)
        {
            mDimension = dimension;
            mParent = dimensions;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Undo the dimension deletion.
        /// </summary>
        public override void Undo()
        {
            // The dimension is put back into the persistent state before being re-added, so the
            // parent holds a live object again.
            mDimension._StorageChangeState(StorageObjectStates.PERSISTENT_STATE);

            mParent.Add(mDimension);

            // A dimension that had lost its references before deletion is highlighted again on
            // restore, matching how it looked before it was deleted.
            if (mDimension.IsSick)
            {
                mDimension.HighlightSickDimension();
            }

            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Redo()
        {
            // Snapshots are refreshed while the dimension is still live, before it moves to the
            // deleted state.
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);

            // The object is not removed from mParent here; moving it to POST_STATE is what marks
            // it as deleted.
            mDimension._StorageChangeState(StorageObjectStates.POST_STATE);
        }
        #endregion

        // Size doesnt maater for this Transaction and so always initializing it to Zero.
        public override uint Size
        {
            get
            {
                return 0;
            }
        }

        // Commit's the transaction effect.
        public override void Commit()
        {
            base.TransactionManager.CommitTransaction(this);
        }

        // Abort's the transaction effect.
        public override void Abort()
        {
            // Aborting restores the dimension first, then tells the manager the transaction is
            // discarded.
            Undo();

            base.TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
