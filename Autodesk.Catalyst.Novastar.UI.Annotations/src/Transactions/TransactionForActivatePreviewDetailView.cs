/*
 * Records entering a preview detail view mode as an undoable step. Its actions go through the
 * broker singleton: undo and abort leave the mode, and redo enters it again with the stored mode
 * object. Size reports 0.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Transactions
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
    using Resx = Novastar.UI.Annotations.Properties.Resources;


    internal class TransactionForActivatePreviewDetailView : Autodesk.Catalyst.Components.Framework.Objects.Transaction
    {
        PreviewDetailViewMode mPreviewDetailViewMode;

        public TransactionForActivatePreviewDetailView(TransactionManager transactionManager, PreviewDetailViewMode previewDetailViewMode)
            : base(transactionManager, previewDetailViewMode.CanvasCellPreviewDetailViewRepresentor.ModelDocument)
        {
            mPreviewDetailViewMode = previewDetailViewMode;
            UserName = Resx.UndoActivatePreviewDetailView;
        }

        public override void Undo()
        {
            //NOTE: We do not want to delete the DetailView preview on Undo, only on re-starting the interactor!
            PreviewDetailViewBroker.Instance.EndPreviewDetailViewMode(false);
        }

        /// <summary>
        /// On discard, leaves the mode only if it is still active, so the broker is not asked to
        /// end it twice.
        /// </summary>
        public override void UndoForDiscard()
        {
            if (mPreviewDetailViewMode.InDetailViewMode)
            {
                Undo();
            }
        }

        public override void Redo()
        {
            PreviewDetailViewBroker.Instance.BeginPreviewDetailViewMode(mPreviewDetailViewMode);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Leaves the mode before reporting the abort to the manager.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
