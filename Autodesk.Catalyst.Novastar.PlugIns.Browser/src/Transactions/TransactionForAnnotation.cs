using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Transactions
{
    /// <summary>
    /// A transaction for a annotation model node.
    /// </summary>
    public class TransactionForAnnotation : TransactionForTreeNode
    {
        /// <summary>
        /// Construction method to initialize data members.
        /// </summary>
        /// <param name="transactionManager">
        /// The transaction manager.
        /// </param>
        /// <param name="annotationode">
        /// The annotation node.
        /// </param>
        /// <param name="doc">
        /// The document.
        /// </param>
        public TransactionForAnnotation(TransactionManager transactionManager, AnnotationNode annotationode, Document doc)
            : base(transactionManager, doc, annotationode)
        {
            mAnnotationNode = annotationode;
            // The initial name is captured here, so the transaction must be created before the
            // rename.
            mInitialName = mAnnotationNode.Annotation.DisplayName;
        }
        ///<inheritDoc/>
        public override void Undo()
        {
            // The node is passed by ref, so the stored node may be replaced before the rename is
            // applied.
            ValidateNode(ref mAnnotationNode);

            mAnnotationNode.Annotation.DisplayName = mInitialName;
            mAnnotationNode.Text = mInitialName;

            mAnnotationNode.HeadsUpDisplay.Invalidate();
        }

        ///<inheritDoc/>
        public override void UndoForDiscard()
        {
            // A discard restores the initial name the same way Undo does.
            Undo();
        }

        ///<inheritDoc/>
        public override void Redo()
        {
            ValidateNode(ref mAnnotationNode);

            mAnnotationNode.Annotation.DisplayName = mFinalName;
            mAnnotationNode.Text = mFinalName;

            mAnnotationNode.HeadsUpDisplay.Invalidate();
        }

        ///<inheritDoc/>
        public override uint Size
        {
            // The reported size is always zero.
            get { return 0; }
        }

        ///<inheritDoc/>
        public override void Commit()
        {
            // The final name is set only here, so Redo relies on Commit having run.
            mFinalName = mAnnotationNode.Annotation.DisplayName;
            TransactionManager.CommitTransaction(this);
        }

        ///<inheritDoc/>
        public override void Abort()
        {
            // The initial name is restored before the manager is told about the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        ///<inheritDoc/>
        public override void Dispose()
        {
            base.Dispose();
        }

        // Reference hold for AnnotationNode.
        private AnnotationNode mAnnotationNode;

        // The strings to record the name changes.
        private string mInitialName = string.Empty;
        private string mFinalName = string.Empty;
    }
}
