using System;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// One undoable change of a document. A transaction is made before the change (it keeps
    /// the state to go back to), handed to the TransactionManager with StartTransaction, and
    /// committed after the change (it keeps the state to go forward to) or aborted.
    /// </summary>
    public abstract class Transaction : IDisposable
    {
        #region Members

        private TransactionManager mTransactionManager;
        private Document mDocument;
        private string mUserName;
        private bool mPreview;

        #endregion

        #region Constructors

        protected Transaction(TransactionManager transactionManager, Document document)
        {
            mTransactionManager = transactionManager;
            mDocument = document;
        }

        protected Transaction(Application application)
            : this(application.TransactionManager, application.ActiveDocument)
        {
        }

        #endregion

        #region Properties

        public TransactionManager TransactionManager
        {
            get { return mTransactionManager; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public Application Application
        {
            get { return mTransactionManager.Application; }
        }

        /// <summary>
        /// The name the undo and redo lists show. Without one the manager takes the name of the
        /// command step the transaction belongs to.
        /// </summary>
        public string UserName
        {
            get { return mUserName ?? ToString(); }
            set { mUserName = value; }
        }

        /// <summary>
        /// A preview transaction is undone when the preview ends, without being kept.
        /// </summary>
        public bool Preview
        {
            get { return mPreview; }
            set { mPreview = value; }
        }

        /// <summary>
        /// The memory the transaction holds, in bytes.
        /// </summary>
        public abstract uint Size { get; }

        public bool IsOfDocument(Document document)
        {
            return mDocument == document;
        }

        #endregion

        #region Operations

        public abstract void Undo();

        public abstract void Redo();

        /// <summary>
        /// Undoes the change for good, when the transaction is thrown away (an aborted command).
        /// </summary>
        public abstract void UndoForDiscard();

        public abstract void Commit();

        public abstract void Abort();

        public virtual void PreUndo()
        {
        }

        public virtual void PostUndo()
        {
        }

        public virtual void PreRedo()
        {
        }

        public virtual void PostRedo()
        {
        }

        public virtual void Dispose()
        {
        }

        #endregion
    }
}
