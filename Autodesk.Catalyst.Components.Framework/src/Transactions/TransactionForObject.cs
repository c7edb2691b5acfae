/*
 * Undo record that serializes a storage object's whole state. The state before the change is
 * captured at construction and the state after it at Commit. Undo, Redo and Abort each deserialize
 * one of these back into the same object and redraw the document. The transaction must therefore
 * be created before the object is modified and committed after.
 */
using System;
using System.IO;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForObject : Transaction, IDisposable
    {
        #region Members

        private IStorageObject mTransactedObject;
        private MemoryStream mUndoStream;
        private MemoryStream mRedoStream;

        #endregion

        #region Constructor

        public TransactionForObject(TransactionManager txnManager, Document document, IStorageObject transactedObject)
            : base(txnManager, document)
        {
            mTransactedObject = transactedObject;
            // The state is captured now, so a change made before this constructor runs cannot be
            // undone.
            SaveState(ref mUndoStream);
        }

        #endregion

        #region Properties

        public IStorageObject TransactedObject
        {
            get { return mTransactedObject; }
        }

        #endregion

        #region Memory Stream Operations

        private void SaveState(ref MemoryStream stream)
        {
            Utilities.Serialization serialize = new Utilities.Serialization();

            // LoadState passes the same flags; keep the two in step so saved streams read back.
            stream = serialize.Serialize(TransactedObject, Interfaces.Storage.StorageContextFlags.CONTEXT_LOCKUP |
                                                           Interfaces.Storage.StorageContextFlags.CONTEXT_REDUCED_HEADER);

            serialize = null;
        }

        private void LoadState(MemoryStream stream)
        {
            Utilities.Serialization serialize = new Utilities.Serialization();

            // Deserializes into the existing object, so references to it stay valid, and then
            // redraws the document to show the restored state.
            serialize.Deserialize(stream, TransactedObject, Interfaces.Storage.StorageContextFlags.CONTEXT_LOCKUP |
                                                            Interfaces.Storage.StorageContextFlags.CONTEXT_REDUCED_HEADER);

            serialize = null;

            Document.Draw();
        }

        #endregion

        #region Override Methods

        public override void Undo()
        {
            LoadState(mUndoStream);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // mRedoStream exists only after Commit, so Redo depends on the transaction having been
            // committed.
            LoadState(mRedoStream);
        }

        public override uint Size
        {
            get 
            {
                uint nSize = 0;

                if (mUndoStream != null)
                {
                    // Each stream's length is cast to uint and summed; a stream not yet captured
                    // adds nothing.
                    nSize += (uint)mUndoStream.Length;
                }

                if (mRedoStream != null)
                {
                    nSize += (uint)mRedoStream.Length;
                }

                return (nSize);                    
            }
        }

        public override void Commit()
        {
            // The after-state is saved before the manager is told, so it is in place once the
            // commit is recorded.
            SaveState(ref mRedoStream);

            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Restores the before-state into the object before the manager drops the transaction.
            LoadState(mUndoStream);

            TransactionManager.AbortTransaction(this);
        }

        public override void Dispose()
        {
            base.Dispose();

            if (mUndoStream != null)
            {
                mUndoStream.Close();
                mUndoStream.Dispose();
            }

            if (mRedoStream != null)
            {
                mRedoStream.Close();
                mRedoStream.Dispose();
            }
        }

        #endregion
    }
}
