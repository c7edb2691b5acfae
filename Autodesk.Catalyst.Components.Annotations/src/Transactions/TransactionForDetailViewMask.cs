/*
 * Records how a detail-view mask's visible window is moved or resized, so the edit can be undone
 * and redone. The constructor snapshots the window's position and circumscribed bounding box, and
 * Commit snapshots them again before handing the transaction to the manager, so the final state is
 * whatever the window holds at commit time. Undo, Redo and Abort write one snapshot back to the
 * window and then call Refresh. Until Commit runs, the final snapshot holds Point2d.kOrigin and a
 * default Size.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    public class TransactionForDetailViewMask : Transaction
    {
        private DetailViewMask mDetailViewMask;
        private Point2d mInitialPosition = Point2d.kOrigin;
        private Point2d mFinalPosition = Point2d.kOrigin;
        private Size mInitialCircumscribedBoundingBox;
        private Size mFinalCircumscribedBoundingBox;

        public TransactionForDetailViewMask(TransactionManager transactionManager, DetailViewMask detailViewMask)
            : base(transactionManager, ApplicationInstance.ActiveDocument)
        {
            mDetailViewMask = detailViewMask;
            // The initial state is read here, so the transaction must be created before the window
            // is changed.
            RecordInitialState();
        }

        public override void Undo()
        {
            RecoverToInitialState();
            Refresh();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            RecoverToFinalState();
            Refresh();
        }

        public override uint Size
        {
            get
            {
                return 0;
            }
        }

        public override void Commit()
        {
            // The final state is recorded before committing, so the manager receives a transaction
            // whose Redo data is complete.
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Abort restores the initial snapshot and refreshes the display before notifying the
            // manager.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void RecordInitialState()
        {
            mInitialPosition = mDetailViewMask.DetailViewVisibleWindow.Position;
            mInitialCircumscribedBoundingBox = mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox;
        }

        private void RecordFinalState()
        {
            mFinalPosition = mDetailViewMask.DetailViewVisibleWindow.Position;
            mFinalCircumscribedBoundingBox = mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox;
        }

        private void RecoverToInitialState()
        {
            mDetailViewMask.DetailViewVisibleWindow.Position = mInitialPosition;
            mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox = mInitialCircumscribedBoundingBox;
        }

        private void RecoverToFinalState()
        {
            mDetailViewMask.DetailViewVisibleWindow.Position = mFinalPosition;
            mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox = mFinalCircumscribedBoundingBox;
        }

        protected void Refresh()
        {
            // Refresh runs after every restore. It updates the window first, then wraps the mask
            // as a display-node path to send a Style-flagged update request to the mask's own
            // graphics factory.
            mDetailViewMask.DetailViewVisibleWindow.Update();
            TypedPathedObject<IDisplayNode, IDisplayNode> detailViewMaskNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDetailViewMask);
            DisplayNodeGraphicsFactoryUpdateRequest updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(detailViewMaskNode, UpdateFlags.Style);
            detailViewMaskNode.Object.GraphicsFactory.Update(updateRequest);
        }
    }
}
