/*
 * Records no data of its own: it reports a size of zero, and its Undo and Redo are empty. It
 * exists so that listeners learn the background changed after an undo or redo. PostUndo and
 * PostRedo read the current background of the active 3D model sheet and fire a post-timing
 * background-changed event. Commit and Abort hand the transaction back to its manager.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    public class TransactionForBackgroundChange : Autodesk.Catalyst.Components.Framework.Objects.Transaction
    {
        public TransactionForBackgroundChange(TransactionManager transactionMgr, IllustrationDocument doc)
            : base(transactionMgr, doc)
        {
        }

        public override void PostUndo()
        {
            IllustrationDocument doc = Document as IllustrationDocument;
            ModelSheet3D ms3D = doc.ActiveModelSheet as ModelSheet3D;
            // Only an active sheet of type ModelSheet3D raises the event; other sheet types are
            // skipped.
            if (ms3D != null)
            {
                // ActiveValue is read after the undo, so listeners receive the restored
                // background.
                EventContext evcntxt = new EventContext(Application, ms3D.Background.ActiveValue,
                       EventContextTiming.Post, Document);
                Application.EventManager.BackgroundEvents.FireBackgroundChanged(evcntxt);
            }
        }

        public override void Undo()
        {

        }

        public override void PostRedo()
        {
            IllustrationDocument doc = Document as IllustrationDocument;
            ModelSheet3D ms3D = doc.ActiveModelSheet as ModelSheet3D;
            // Same check and event as PostUndo, so redo and undo notify alike.
            if (ms3D != null)
            {
                EventContext evcntxt = new EventContext(Application, ms3D.Background.ActiveValue,
                       EventContextTiming.Post, Document);
                Application.EventManager.BackgroundEvents.FireBackgroundChanged(evcntxt);
            }
        }
        public override void Redo()
        {
        }

        /// <summary>
        /// Zero, since nothing is stored for undo.
        /// </summary>
        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Undo is empty here, so only the manager call has effect.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            // Discarding runs the empty Undo and fires no event.
            Undo();
        }
    }
}
