using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A path of objects from a root (First) down to a leaf (Object), such as a node of a scene
	/// reached through its parents. Two paths are equal when they hold the same objects in the same
	/// order.
	/// </summary>
	public class PathedObject : IEnumerable
	{
		public PathedObject()
		{
		}

		/// <summary>
		/// A path of one element; a null object gives the empty path.
		/// </summary>
		public PathedObject(object obj)
		{
			if (obj != null)
				mPath.Add(obj);
		}

		/// <summary>
		/// A copy of another path; a later change to either leaves the other as it is.
		/// </summary>
		public PathedObject(PathedObject src)
		{
			if (src != null)
				mPath.AddRange(src.mPath);
		}

		public PathedObject(object[] path)
		{
			if (path != null)
				mPath.AddRange(path);
		}

		/// <summary>
		/// The number of elements.
		/// </summary>
		public int Length
		{
			get { return mPath.Count; }
		}

		/// <summary>
		/// The leaf: the last element, or null for an empty path.
		/// </summary>
		public object Object
		{
			get { return mPath.Count > 0 ? mPath[mPath.Count - 1] : null; }
		}

		/// <summary>
		/// The root: the first element, or null for an empty path.
		/// </summary>
		public object First
		{
			get { return mPath.Count > 0 ? mPath[0] : null; }
		}

		public object this[int index]
		{
			get { return mPath[index]; }
		}

		/// <summary>
		/// Appends an element below the current leaf.
		/// </summary>
		public void Push(object obj)
		{
			mPath.Add(obj);
		}

		/// <summary>
		/// Removes the leaf and returns it; null for an empty path.
		/// </summary>
		public object Pop()
		{
			if (mPath.Count == 0)
				return null;
			object last = mPath[mPath.Count - 1];
			mPath.RemoveAt(mPath.Count - 1);
			return last;
		}

		public object[] ToArray()
		{
			return mPath.ToArray();
		}

		public IEnumerator GetEnumerator()
		{
			return mPath.GetEnumerator();
		}

		public override bool Equals(object obj)
		{
			PathedObject other = obj as PathedObject;
			if (other == null || other.mPath.Count != mPath.Count)
				return false;
			for (int i = 0; i < mPath.Count; i++)
				if (!object.Equals(mPath[i], other.mPath[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			foreach (object o in mPath)
				hash = hash * 31 + (o == null ? 0 : o.GetHashCode());
			return hash;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (object o in mPath)
				sb.Append('/').Append(o);
			return sb.ToString();
		}

		protected List<object> mPath = new List<object>();
	}
}
