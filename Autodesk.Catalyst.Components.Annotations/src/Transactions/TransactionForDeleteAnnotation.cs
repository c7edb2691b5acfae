using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Services;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// This transaction represents an annotation deletion
    /// </summary>
    public class TransactionForDeleteAnnotation : Transaction
    {
        /// <summary>
        /// The deleted annotation is kept here so that Undo can add this same object back to its
        /// parent.
        /// </summary>
        private Annotation mAnnotation;
        /// <summary>
        /// This is the collection that Undo adds the annotation back into. It is also the source of
        /// the Document passed to the base constructor.
        /// </summary>
        private Model.Objects.Annotations mParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionForDeleteAnnotation"/> class.
        /// </summary>
        /// <param name="transactionManager">The transaction manager.</param>
        /// <param name="anotations">The parent.</param>
        /// <param name="annotation">The annotation.</param>
        public TransactionForDeleteAnnotation(TransactionManager transactionManager, Model.Objects.Annotations anotations, Annotation annotation )
            : base(transactionManager, (Document)anotations.Document)
        {
            mAnnotation = annotation;
            mParent = anotations;
        }

        /// <summary>
        /// Undoes this transaction.
        /// </summary>
        public override void Undo()
        {
            // The storage state is changed before the annotation is added back to the parent, so
            // the parent receives it already in the Unloaded state. Redo sets Deleted instead, so
            // these two methods must keep opposite states.
            mAnnotation._StorageChangeState(StorageObjectStates.Unloaded);
            // Undo does not check whether the annotation is already in the parent. Calling Undo
            // twice without a Redo in between adds it a second time.
            mParent.Add(mAnnotation);
            // Only callouts need this step. After the callout is added back, its sick highlight is
            // applied again if IsSick is true.
            Callout aCallout = mAnnotation as Callout;
            if (aCallout != null && aCallout.IsSick == true)
            {
                // This runs after the callout is back in the parent, so the highlight is applied
                // to the restored object.
                aCallout.HighlightSickObject();
            }

            // Regenerate if necessary
            if (mAnnotation is Interface.IGraphicsRegenerator)
            {
                (mAnnotation as Interface.IGraphicsRegenerator).Regenerate();
            }

            // Update slide snapshots
            AnnotationUtility.UpdateSnapshotsForAnnotation(mAnnotation);
        }

        /// <summary>
        /// Redoes this transaction.
        /// </summary>
        public override void Redo()
        {
            // Redo only changes the storage state and does not remove the annotation from mParent
            // itself. Whatever removal follows depends on how the Deleted state is handled.
            mAnnotation._StorageChangeState(StorageObjectStates.Deleted);

            // Update slide snapshots
            AnnotationUtility.UpdateSnapshotsForAnnotation(mAnnotation);
        }

        /// <summary>
        /// Gets the actual transaction size as represented in storage when committed (in bytes).
        /// </summary>
        public override uint Size
        {
            // Zero is reported because this transaction holds only references to the annotation
            // and its parent.
            get { return 0; }
        }

        /// <summary>
        /// Commits this transaction.
        /// </summary>
        public override void Commit()
        {
            // The commit is handed to the manager, and no state of the annotation changes here.
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Aborts this transaction.
        /// </summary>
        /// <remarks>
        /// This method should NOT call Commit()
        /// </remarks>
        public override void Abort()
        {
            // The deletion is reversed first, and only then is the manager told about the abort.
            // Commit is never reached on this path.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Assuming that this were the last checkpointed Transaction, Undo it in preparation for discarding.
        /// </summary>
        public override void UndoForDiscard ()
        {
            // Discarding reverses the deletion in the same way as Undo, including the snapshot
            // update.
            Undo ();
        }
    }
}
