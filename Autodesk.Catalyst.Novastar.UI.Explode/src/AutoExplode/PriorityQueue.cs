/*
 * Holds values grouped by priority key in a SortedDictionary of FIFO queues. The key that sorts
 * first under the comparer is served first, and values that share a key leave in the order they
 * were added. InverseOrder reverses natural ordering, so a queue built with it serves the largest
 * key first. Peek and dequeue act on the first key, taking either one value or the whole group.
 * Emptied groups are dropped, so the first key always holds values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    internal class InverseOrder<T> : IComparer<T>
    where T : IComparable
    {
        /// <summary>
        /// Compares y to x to flip the order: for ints 3 and 5 this returns a positive value, so 5
        /// sorts ahead of 3.
        /// </summary>
        public int Compare(T x, T y)
        { return y.CompareTo(x); }
    }
    class PriorityQueue<TKey,TValue>
    {
        SortedDictionary<TKey, Queue<TValue>> list;
        public PriorityQueue()
        {
            list = new SortedDictionary<TKey, Queue<TValue>>();
        }
        public PriorityQueue(IComparer<TKey> comparer)
        {
            list = new SortedDictionary<TKey, Queue<TValue>>(comparer);
        }

        /// <summary>
        /// A new key gets its own queue, and a repeated key appends to the existing group.
        /// </summary>
        public void Enqueue(TKey priority, TValue value)
        {
            Queue<TValue> q;
            if (!list.TryGetValue(priority, out q))
            {
                q = new Queue<TValue>();
                list.Add(priority, q);
            }
            q.Enqueue(value);
        }

        /// <summary>
        /// First() throws InvalidOperationException on an empty queue, so check IsEmpty first;
        /// removing the emptied group keeps IsEmpty and the first key correct.
        /// </summary>
        public void DequeueOneElem()
        {
            var e = list.First();
            e.Value.Dequeue();
            if (e.Value.Count == 0)
                list.Remove(e.Key);
        }

        public TValue PeekOneElem()
        {
            var e = list.First();
            return e.Value.Peek();
        }

        /// <summary>
        /// Drops the whole first group, whatever its size.
        /// </summary>
        public void DequeueOneGroup()
        {
            var e = list.First();
            var val = e.Value;
            
            list.Remove(e.Key);
        }

        /// <summary>
        /// Returns the live inner queue, so changes to it show up in this priority queue.
        /// </summary>
        public Queue<TValue> PeekOneGroup()
        {
            var e = list.First();
            return e.Value;
        }
        
        public bool IsEmpty
        {
            get { return !list.Any(); }
        }

        public void Clear()
        {
            list.Clear();
        }
        /// <summary>
        /// Drains the queue into a list in serving order and leaves it empty. With the default
        /// comparer, Enqueue(2,"a"), Enqueue(1,"b") and Enqueue(1,"c") give b, c, a.
        /// </summary>
        public List<TValue> ConvertToMultiSortedList()
        {
            if (list == null)
                return null;

            List<TValue> path = new List<TValue>();
            while (!this.IsEmpty)
            { 
                path.Add(this.PeekOneElem());
                this.DequeueOneElem();
            }
            return path;
        }

    }


}
