using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Update.Transactions
{
    /// <summary>
    /// Undoable change of the source file a component is updated from: redo points it at the
    /// update path's current path, undo back at its original one; each also checks the file's
    /// state again.
    /// </summary>
    public class TransactionForSetUpdatePath : Transaction
    {
        private UpdatePath mUpdatePath;

        public TransactionForSetUpdatePath(TransactionManager transactionManager, Document document, UpdatePath updatePath)
            : base(transactionManager, document)
        {
            mUpdatePath = updatePath;
        }

        public override void Redo()
        {
            mUpdatePath.RedoUpdate();
        }

        public override void Undo()
        {
            mUpdatePath.UndoUpdate();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override uint Size => 0U;

        public override void Commit()
        {
            Redo();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
