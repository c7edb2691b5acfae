/*
 * Records that a style handle was added to an illustration document's style manager, so the
 * addition can be undone and redone. Undo removes the handle and Redo adds it again. Abort undoes
 * before telling the manager, and UndoForDiscard only undoes.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    public class TransactionForAddStyle : Transaction
    {
        public TransactionForAddStyle(TransactionManager transactionMgr, IllustrationDocument doc, IStyleHandle styleHandle)
            : base(transactionMgr, doc)
        {
            mCurrentStyle = styleHandle;
        }

        protected IStyleHandle CurrentStyleHandle
        {
            get { return mCurrentStyle; }
        }

        public override void Undo()
        {
            // The constructor accepts only an IllustrationDocument, so this cast recovers the type
            // that the base class stores.
            var doc = Document as IllustrationDocument;
            doc.StyleManager.RemoveStyleHandle(mCurrentStyle);
        }

        public override void Redo()
        {
            var doc = Document as IllustrationDocument;
            doc.StyleManager.AddStyleHandle(mCurrentStyle);
        }

        public override uint Size
        {
            // The size is reported as 0 regardless of the style.
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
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

        private IStyleHandle mCurrentStyle;
    }
}
