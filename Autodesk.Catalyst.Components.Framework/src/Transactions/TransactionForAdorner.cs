using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// This transaction handles the un-do and re-do of a change to the adorners of a document.
    /// </summary>
    public class TransactionForAdorner : Autodesk.Catalyst.Components.Framework.Objects.Transaction
    {
        /// <summary>
        /// RedoAmount
        /// </summary>
        public override uint Size
        {
            // Always reports size 0.
            get { return 0; }
        }

        /// <summary>
        /// Transaction ends and waits to be destroyed
        /// </summary>
        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort this transaction
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Original ctor for an adorner transaction.  Stores an initial and final state.
        /// </summary>
        public TransactionForAdorner(TransactionManager transactionManager, LinkedList<Adorner> oldAdorners, LinkedList<Adorner> newAdorners, Document document)
            : base(transactionManager, document)
        {
            mInitialAdorners = oldAdorners;
            mFinalAdorners = newAdorners;
        }

        /// <summary>
        /// @brief Undoes the adorner changes performed by this transaction.
        /// </summary>
        public override void Undo()
        {
            // The final adorners are removed before the initial ones are restored. If an adorner
            // is in both lists, this order leaves it present. Null lists and null entries are
            // skipped.
            if (mFinalAdorners != null)
            {
                foreach (Adorner adorner in mFinalAdorners)
                {
                    if (adorner != null)
                    {
                        Document.Adorners.Remove(adorner);
                    }
                }
            }

            if (mInitialAdorners != null)
            {
                foreach (Adorner adorner in mInitialAdorners)
                {
                    if (adorner != null)
                    {
                        Document.Adorners.Add(adorner);
                    }
                }
            }
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// @brief Redoes the adorner changes performed by this transaction.
        /// </summary>
        public override void Redo()
        {
            // This mirrors Undo. The initial adorners are removed first and the final ones added
            // last, so an adorner shared by both lists stays present.
            if (mInitialAdorners != null)
            {
                foreach (Adorner adorner in mInitialAdorners)
                {
                    if (adorner != null)
                    {
                        Document.Adorners.Remove(adorner);
                    }
                }
            }

            if (mFinalAdorners != null)
            {
                foreach (Adorner adorner in mFinalAdorners)
                {
                    if (adorner != null)
                    {
                        Document.Adorners.Add(adorner);
                    }
                }
            }
        }

        /// <summary>
        /// @brief Tidying up.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        LinkedList<Adorner> mInitialAdorners;
        LinkedList<Adorner> mFinalAdorners;
    }
}
