using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A set that keeps its elements in the order they were first added. Adding an element already
	/// in the set changes nothing.
	/// </summary>
	public class Set<T> : ICollection<T>
	{
		public Set()
		{
		}

		public Set(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// True when the item was not in the set before.
		/// </summary>
		public virtual bool Add(T item)
		{
			if (!mLookup.Add(item))
				return false;
			mList.Add(item);
			return true;
		}

		void ICollection<T>.Add(T item)
		{
			Add(item);
		}

		public virtual bool Remove(T item)
		{
			if (!mLookup.Remove(item))
				return false;
			mList.Remove(item);
			return true;
		}

		/// <summary>
		/// Removes every item of the other collection.
		/// </summary>
		public void RemoveSet(IEnumerable<T> items)
		{
			foreach (T item in items)
				Remove(item);
		}

		public bool Contains(T item)
		{
			return mLookup.Contains(item);
		}

		public virtual void Clear()
		{
			mLookup.Clear();
			mList.Clear();
		}

		/// <summary>
		/// The element at a position in the order of adding.
		/// </summary>
		public T GetAt(int index)
		{
			return mList[index];
		}

		/// <summary>
		/// The item at the index, in the order the items were added; the default (null) for an
		/// index the set does not reach, as for the first item of an empty set.
		/// </summary>
		public T this[int index]
		{
			get { return index >= 0 && index < mList.Count ? mList[index] : default(T); }
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			mList.CopyTo(array, arrayIndex);
		}

		public T[] ToArray()
		{
			return mList.ToArray();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		private List<T> mList = new List<T>();
		private HashSet<T> mLookup = new HashSet<T>();
	}
}
