/*
 * Records an anchor point's association state so it can be undone and redone: the constructor
 * snapshots the associated object, the Associated flag and the bounding-object setting, and Commit
 * snapshots the same three after the change. Undo and Redo write the association values back and
 * have the owning dimension recheck its sick state, while the bounding-object setting is applied
 * separately, in PostUndo and PostRedo. The transaction therefore has to be created before the
 * anchor point changes and committed after.
 */
using System.CodeDom.Compiler;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    //=================================================================================================
    //
    /// <summary>   A transaction recording the association state of an <see cref = "AnchorPoint" />. </summary>
    //
    //=================================================================================================
    public class TransactionForAnchorPoint : Transaction
    {
        private AnchorPoint mAnchorPoint;

        private PathedObject mInitialAssociatedObject;
        private bool mInitialAssociated;
        private bool mInitialBoundingObj;

        /// <summary>
        /// These stay null and false until Commit runs, so a Redo before Commit would write those
        /// defaults into the anchor point.
        /// </summary>
        private PathedObject mFinalAssociatedObject;
        private bool mFinalAssociated;
        private bool mFinalBoundingObj;

        public TransactionForAnchorPoint(TransactionManager transactionManager, Document doc, AnchorPoint anchorPoint)
            : base(transactionManager, doc)
        {
            mAnchorPoint = anchorPoint;
            mInitialAssociatedObject = mAnchorPoint.AssociatedObject;
            mInitialAssociated = mAnchorPoint.Associated;
            mInitialBoundingObj = mAnchorPoint.BoundingObject;
        }

        public override void Undo()
        {
            mAnchorPoint.AssociatedObject = mInitialAssociatedObject;
            mAnchorPoint.Associated = mInitialAssociated;
            // Runs after both values are restored, so the check sees the complete earlier
            // association rather than a mix of old and new.
            mAnchorPoint.Dimension.CheckSickState();
        }

        public override void PostUndo()
        {
            base.PostUndo();

            // Applied after the base post-undo step; Undo itself leaves the bounding-object
            // setting unchanged.
            mAnchorPoint.EnableBoundingObject(mInitialBoundingObj);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mAnchorPoint.AssociatedObject = mFinalAssociatedObject;
            mAnchorPoint.Associated = mFinalAssociated;
            mAnchorPoint.Dimension.CheckSickState();
        }

        public override void PostRedo()
        {
            base.PostRedo();

            mAnchorPoint.EnableBoundingObject(mFinalBoundingObj);
        }

        public override uint Size
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        ///  Records the final state of the anchor point and commits the transaction.
        /// </summary>
        public override void Commit()
        {
            // Captured before CommitTransaction so that Redo has the post-change values to write
            // back.
            mFinalAssociatedObject = mAnchorPoint.AssociatedObject;
            mFinalAssociated = mAnchorPoint.Associated;
            mFinalBoundingObj = mAnchorPoint.BoundingObject;

            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Does an undo of the transaction, then aborts it with the transaction manager.
        /// </summary>
        public override void Abort()
        {
            // at this point the AnchorPoint gets back its original associations.
            Undo();

            TransactionManager.AbortTransaction(this);
        }
    }
}
