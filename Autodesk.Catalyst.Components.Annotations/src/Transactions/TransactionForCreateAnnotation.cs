/*
 * Records the creation of an annotation so that it can be undone and redone. Undo marks the
 * annotation Deleted in storage and removes it from the selection; Redo sets it back to Okay, adds
 * it to the parent collection again and selects it. Abort undoes before notifying the manager,
 * while Commit only hands the transaction to the manager, and Size always reports 0.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    public class TransactionForCreateAnnotation : Transaction
    {
        private Annotation mAnnotation;
        private Model.Objects.Annotations mParent;

        public TransactionForCreateAnnotation(TransactionManager transactionManager, Model.Objects.Annotations anotations, Annotation annotation)
            : base(transactionManager, anotations.Document)
        {
            mAnnotation = annotation;
            mParent = anotations;
        }

        public override void Undo()
        {
            // Undo changes only the storage state and the selection; it does not remove the
            // annotation from mParent.
            mAnnotation._StorageChangeState(StorageObjectStates.Deleted);
            Document.SelectionSet.Remove(AnnotationUtility.BuildPathedObject(mAnnotation));
        }

        public override void Redo()
        {
            mAnnotation._StorageChangeState(StorageObjectStates.Okay);
            // Redo adds the annotation to mParent again in addition to restoring its state.
            mParent.Add(mAnnotation);
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(mAnnotation));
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
