/*
 * Makes an edit to a detail view undoable by recording its aspect-ratio lock, focal lock,
 * association flag, scale and image. The constructor records the starting values, so the
 * transaction must exist before the view is changed. Commit records the ending values and then
 * hands the transaction to the manager. Undo, Abort and UndoForDiscard restore the starting
 * values, Redo restores the ending ones, and both Undo and Redo then request a graphics update.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    public class TransactionForDetailView : Transaction
    {
        public TransactionForDetailView(TransactionManager transactionManager, DetailView detailView)
            : base(transactionManager, (Document)detailView.Document)
        {
            mDetailView = detailView;
            // Runs at construction, so only changes made after this point are reverted by Undo.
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
            // Reports zero size to the manager, whatever state was captured.
            get { return 0; }
        }

        public override void Commit()
        {
            // Ending values must be captured before the manager takes the transaction, because
            // Redo reads them and nothing else in this class sets them.
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Restores the starting state and redraws before the manager is told of the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void RecordInitialState()
        {
            mInitialLockAspeckRatio = mDetailView.LockAspectRatio;
            mInitialFocalLocked = mDetailView.FocalLocked;
            mInitialAssociated = mDetailView.Associated;

            mInitialScale = mDetailView.Scale;

            mInitialDetailViewImage = mDetailView.DetailViewImage;
        }

        private void RecordFinalState()
        {
            mFinalLockAspeckRatio = mDetailView.LockAspectRatio;
            mFinalFocalLocked = mDetailView.FocalLocked;
            mFinalAssociated = mDetailView.Associated;

            mFinalScale = mDetailView.Scale;
        }

        private void RecoverToInitialState()
        {
            mDetailView.LockAspectRatio = mInitialLockAspeckRatio;
            mDetailView.FocalLocked = mInitialFocalLocked;
            mDetailView.Associated = mInitialAssociated;

            mDetailView.SetScale(mInitialScale, false);

            mDetailView.DetailViewImage = mInitialDetailViewImage;
        }

        private void RecoverToFinalState()
        {
            mDetailView.LockAspectRatio = mFinalLockAspeckRatio;
            mDetailView.FocalLocked = mFinalFocalLocked;
            mDetailView.Associated = mFinalAssociated;

            mDetailView.SetScale(mFinalScale, true);
        }

        protected void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> root = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDetailView);
            // Wraps the detail view as a root display path and asks its graphics factory for an
            // Edit update.
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(root, Interfaces.Display.UpdateFlags.Edit);
            root.Object.GraphicsFactory.Update(request);
        }

        private DetailView mDetailView;
        private bool mInitialLockAspeckRatio;
        private bool mInitialFocalLocked;
        private bool mInitialAssociated;
        /// <summary>
        /// Scales start at 1.0; the final scale stays 1.0 if Commit is never called, so Redo would
        /// then apply 1.0.
        /// </summary>
        private float mInitialScale = 1.0f;
        private Bitmap mInitialDetailViewImage = null;

        private bool mFinalLockAspeckRatio;
        private bool mFinalFocalLocked;
        private bool mFinalAssociated;
        private float mFinalScale = 1.0f;
    }
}
