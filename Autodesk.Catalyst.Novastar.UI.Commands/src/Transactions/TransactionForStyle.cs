/*
 * Keeps what is needed to undo and redo the rename of a style handle. The constructor keeps the
 * display name before the rename and Commit reads the name after it, so the rename must happen
 * between the two. Undo and Redo set the old or new name through the document's style manager, not
 * on the handle directly.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    /// <summary>
    /// Records a rename of a style: made before the name changes, it keeps the old name; committed
    /// after, the new one.
    /// </summary>
    public class TransactionForStyle : Transaction
    {
        private IStyleHandle mStyleHandle;
        private string mNameBefore;
        private string mNameAfter;

        public TransactionForStyle(TransactionManager transactionMgr, IllustrationDocument doc, IStyleHandle styleHandle)
            : base(transactionMgr, doc)
        {
            mStyleHandle = styleHandle;
            mNameBefore = styleHandle.DisplayName;
        }

        public override void Undo()
        {
            (Document as IllustrationDocument).StyleManager.SetStyleHandleName(mStyleHandle, mNameBefore);
        }

        public override void Redo()
        {
            (Document as IllustrationDocument).StyleManager.SetStyleHandleName(mStyleHandle, mNameAfter);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // The new name is whatever the handle shows when Commit runs.
            mNameAfter = mStyleHandle.DisplayName;
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Abort puts the old name back before the manager is told.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
