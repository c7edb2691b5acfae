using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    /// <summary>
    /// Records an update of a style from the overrides of one of its users: made before the style
    /// changes, it keeps a copy of the style as it was; committed after, a copy as it became.
    /// </summary>
    public class TransactionForUpdateStyle : Transaction
    {
        private IStyleHandle mStyleHandle;
        private Style mStyleBefore;
        private Style mStyleAfter;

        public TransactionForUpdateStyle(TransactionManager transactionMgr, IllustrationDocument doc, IStyleHandle styleHandle)
            : base(transactionMgr, doc)
        {
            mStyleHandle = styleHandle;
            mStyleBefore = styleHandle.Style.Clone(doc.GetActiveStyleAsset());
        }

        public override void Undo()
        {
            mStyleHandle.UpdateStyle(mStyleBefore);
        }

        public override void Redo()
        {
            mStyleHandle.UpdateStyle(mStyleAfter);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mStyleAfter = mStyleHandle.Style.Clone((Document as IllustrationDocument).GetActiveStyleAsset());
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
    }
}
