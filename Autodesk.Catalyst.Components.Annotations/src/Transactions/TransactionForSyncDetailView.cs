using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using I = Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Transaction to undo/redo a series of changes after a change has been made to children of a DetailView.
    /// </summary>
    public class TransactionForSyncDetailView : Transaction
    {
        // destination for the changes in the transaction
        private Objects.DetailView mDetailView;

        // Initial state
        private TraitLayer mInitialLayer;
        private Bitmap mInitialImage;

        // Final state
        private TraitLayer mFinalLayer;

        /// <summary>
        /// Constructor - Creates a transaction that will undo a change to a Detail View
        /// </summary>
        /// <param name="transactionManager">The transaction manager managing this transaction</param>
        /// <param name="detailView">The Detail View on which the change is being made.</param>
        public TransactionForSyncDetailView(TransactionManager transactionManager, Objects.DetailView detailView)
            : base(transactionManager, (Document)detailView.Document)
        {
            mDetailView = detailView;
            RecordInitialState();
        }

        /// <summary>
        /// Undo a series of changes made.
        /// </summary>
        public override void Undo()
        {
            RecoverToInitialState();
            Refresh();
        }

        /// <summary>
        /// Undo a series of changes made.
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
            this.RecoverToFinalState();
            this.Refresh();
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
            RecordFinalState();

            this.TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort the transaction.
        /// </summary>
        public override void Abort()
        {
            this.Undo();

            this.TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Record the initial state.
        /// </summary>
        private void RecordInitialState()
        {
            // A transient clone is kept so that later changes to the live snapshot do not change
            // the saved state.
            mInitialLayer = mDetailView.DetailViewSnapshot.TransientClone();
            // Only a reference is kept; the image is not copied.
            mInitialImage = mDetailView.DetailViewImage;
        }
        /// <summary>
        /// Record the final state.
        /// </summary>
        private void RecordFinalState()
        {
            // The final layer is recorded at commit and is the one redo syncs to.
            mFinalLayer = mDetailView.DetailViewSnapshot.TransientClone();
        }

        /// <summary>
        /// Recover to the initial state.
        /// </summary>
        private void RecoverToInitialState()
        {
            mDetailView.Sync(mInitialLayer, false);
            // The image is restored after Sync, so Sync cannot overwrite it. Redo does not set an
            // image.
            mDetailView.DetailViewImage = mInitialImage;
        }

        /// <summary>
        /// Recover to the final state.
        /// </summary>
        private void RecoverToFinalState()
        {
            // Redo syncs with true, while undo syncs with false.
            mDetailView.Sync(mFinalLayer, true);
        }

        /// <summary>
        /// Refresh to force graphics to update.
        /// </summary>
        protected void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDetailView);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(displayNode, UpdateFlags.kGraphics);
            displayNode.Object.GraphicsFactory.Update(request);
        }
    }
}
