/*
 * Undoable transaction for a dimension's line thickness. The constructor stores the current
 * thickness and the requested one; Undo and Abort restore the old value, and Redo applies the new
 * one. Each change recomputes arrowhead size, requests a Graphics update, redraws the document and
 * refreshes snapshots. Commit does not apply the new value; it only registers the transaction with
 * the manager and updates snapshots.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    #region Using Directives
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;

    #endregion

    public class TransactionForLineWeight : Transaction
    {
        private AnnotativeDimension mDimension;
        /// <summary>
        /// Both weights start at 1.0 and are overwritten in the constructor.
        /// </summary>
        private float mOldLineWeight = 1.0f;
        private float mNewLineWeight = 1.0f;

        public TransactionForLineWeight(TransactionManager transactionManager, Document document,
            AnnotativeDimension dimension, float newLineWeight)
            : base(transactionManager, document)
        {
            this.mDimension = dimension;
            // The old weight is read at construction, so the thickness must not have been changed
            // yet.
            this.mOldLineWeight = dimension.DimensionProperties.LineThickness;
            this.mNewLineWeight = newLineWeight;
        }

        public override void Undo()
        {
            mDimension.DimensionProperties.LineThickness = mOldLineWeight;
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Redo()
        {
            mDimension.DimensionProperties.LineThickness = mNewLineWeight;
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Does nothing when no dimension is held. Arrowhead size is recomputed before the graphics
        /// update and the document redraw.
        /// </summary>
        private void Refresh()
        {
            if (mDimension != null)
            {
                mDimension.UpdateArrowHeadSize();
                mDimension.Update(Components.Interfaces.Display.UpdateFlags.Graphics);
                Document.Draw();
            }
        }
    }
}
