/*
 * Keeps transactions in an ordered linked list whose last end is "closest", where pushes land, and
 * whose first end is "furthest". Peek and pop at either end, and RemoveAt, return null on an empty
 * list instead of throwing. Clear and RemoveTransactions dispose the transactions they remove,
 * while PopClosest, PopFurthest, RemoveAt and Remove hand the transaction back, or drop it,
 * without disposing it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public class Transactions
    {
        #region Instance Variables

        /// <summary>
        /// First node is the furthest (earliest pushed), Last node the closest (latest pushed).
        /// </summary>
        private LinkedList<Transaction> mTransactions;
        private Application mApplication;

       #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="txnManager"></param>
        internal Transactions(TransactionManager txnManager)
        {
            mApplication = txnManager.Application;
            mTransactions = new LinkedList<Transaction>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application"></param>
        internal Transactions(Application application)
        {
            mApplication = application;
            mTransactions = new LinkedList<Transaction>();
        }

        #endregion

        public Application Application
        {
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// No null or duplicate check: the same transaction can be pushed more than once.
        /// </summary>
        public void PushClosest(Transaction transaction)
        {
            mTransactions.AddLast(transaction);
        }

        /// <summary>
        /// The popped transaction is not disposed; the caller decides what happens to it.
        /// </summary>
        public Transaction PopClosest()
        {
            if (Count == 0)
            {
                return null;
            }

            Transaction retValue = mTransactions.Last.Value;
            mTransactions.RemoveLast();

            return retValue;
        }

        /// <summary>
        /// An index past the end, or a negative one, makes GetAt return null, and that null is
        /// returned.
        /// </summary>
        public Transaction RemoveAt(int index)
        {
            if (Count == 0)
            {
                return null;
            }

            Transaction retValue = GetAt(index);
            mTransactions.Remove(retValue);
            return retValue;
        }

        public Transaction PeekClosest()
        {
            if (Count == 0)
            {
                return null;
            }
            return mTransactions.Last.Value;
        }

        public Transaction PopFurthest()
        {
            if (Count == 0)
            {
                return null;
            }

            Transaction retValue = mTransactions.First.Value;
            mTransactions.RemoveFirst();

            return retValue;
        }

        public Transaction PeekFurthest()
        {
            if (Count == 0)
            {
                return null;
            }

            return mTransactions.First.Value;
        }

        /// <summary>
        /// Gets the indexed transaction.  Note that traversing the transactions this way to get to the end is an O(n2) determinstic operation.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public Transaction GetAt(int index)
        {
            // Counts from the furthest end: for [a, b, c], index 2 returns c after two increments.
            // Because current is a uint, a negative index never matches and null is returned.
            uint current = 0;
            foreach (Transaction transaction in mTransactions)
            {
                if (current == index)
                    return transaction;

                ++current;
            }

            return null;
        }

        public int Count
        {
            get
            {
                return mTransactions.Count;
            }
        }

        /// <summary>
        /// Adds up every transaction's Size in UInt32 arithmetic, which wraps around in the default
        /// unchecked context if the total exceeds UInt32.MaxValue.
        /// </summary>
        public UInt32 Size
        {
            get
            {
                UInt32 size = 0;

                foreach (Transaction transaction in mTransactions)
                {
                    size += transaction.Size;
                }

                return size;
            }
        }

        /// <summary>
        /// Clear queue.
        /// </summary>
        public void Clear()
        {
            // On an empty list the first PopClosest returns null and the loop ends. Otherwise
            // transactions are disposed from closest to furthest.
            do
            {
                Transaction transaction = PopClosest();
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
            while (PeekClosest() != null);
        }

        public void RemoveTransactions(Document doc)
        {
            // Matches are collected first because removing nodes from the LinkedList while the
            // foreach enumerates it would make the enumerator throw.
            List<Transaction> ListToBeDeleted = new List<Transaction>();
            foreach (Transaction transaction in mTransactions)
            {
                if (transaction.IsOfDocument(doc))
                {
                    ListToBeDeleted.Add(transaction);
                }
            }
            foreach (Transaction transaction in ListToBeDeleted)
            {
                mTransactions.Remove(transaction);
                transaction.Dispose();
            }
        }

        public bool Contains(Transaction transaction)
        {
            return mTransactions.Contains(transaction);
        }

        /// <summary>
        /// Removes only the first node equal to the transaction and does not dispose it.
        /// </summary>
        public bool Remove(Transaction transaction)
        {
            return mTransactions.Remove(transaction);
        }
    }
}
