using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.States;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    /// <summary>
    /// Records that an invalid object is to be ignored from now on: committing it sets the flag,
    /// undoing it gives the object back the flag it had.
    /// </summary>
    public class TransactionForIgnoreSickObject : Transaction
    {
        private ISickObject mSickObject;
        private bool mIgnoreBefore;

        public TransactionForIgnoreSickObject(TransactionManager transactionMgr, ISickObject sickObject, Document document)
            : base(transactionMgr, document)
        {
            mSickObject = sickObject;
            mIgnoreBefore = sickObject.IgnoreSick;
        }

        public override void Undo()
        {
            mSickObject.IgnoreSick = mIgnoreBefore;
        }

        public override void Redo()
        {
            mSickObject.IgnoreSick = true;
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mSickObject.IgnoreSick = true;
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
