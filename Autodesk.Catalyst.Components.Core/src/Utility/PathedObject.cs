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

		/// <summary>
		/// Puts an element above the current root.
		/// </summary>
		public void AddFirst(object obj)
		{
			mPath.Insert(0, obj);
		}

		/// <summary>
		/// Makes this path a copy of another.
		/// </summary>
		public void Copy(PathedObject src)
		{
			mPath.Clear();
			mPath.AddRange(src.mPath);
		}

		public IList<object> ObjectPath
		{
			get { return mPath.AsReadOnly(); }
		}

		/// <summary>
		/// Pops the elements below the deepest element that is a t; inclusive keeps that element as
		/// the path's object (as the callers read it: `path.PopToLast(typeof(X), true) ? path.Object as X`),
		/// otherwise it goes too. False, with the path left as it is, when no element is a t.
		/// </summary>
		public bool PopToLast(Type t, bool inclusive)
		{
			int i = mPath.FindLastIndex(o => t.IsInstanceOfType(o));
			return popFrom(i, inclusive);
		}

		public bool PopToLast(Type t)
		{
			return PopToLast(t, false);
		}

		/// <summary>
		/// As PopToLast, for the element nearest the root that is a t.
		/// </summary>
		public bool PopToFirst(Type t, bool inclusive)
		{
			int i = mPath.FindIndex(o => t.IsInstanceOfType(o));
			return popFrom(i, inclusive);
		}

		private bool popFrom(int index, bool inclusive)
		{
			if (index < 0)
				return false;
			int keep = inclusive ? index + 1 : index;
			mPath.RemoveRange(keep, mPath.Count - keep);
			return true;
		}

		public bool ContainsObjectType(Type t)
		{
			return mPath.Exists(o => t.IsInstanceOfType(o));
		}

		public bool Contains(object obj)
		{
			return mPath.Contains(obj);
		}

		/// <summary>
		/// True when the other path's elements start this one.
		/// </summary>
		public bool BeginsWith(PathedObject prefix)
		{
			if (prefix == null || prefix.mPath.Count > mPath.Count)
				return false;
			for (int i = 0; i < prefix.mPath.Count; i++)
				if (!object.Equals(mPath[i], prefix.mPath[i]))
					return false;
			return true;
		}

		/// <summary>
		/// True when the other path runs through this one, that is begins with it.
		/// </summary>
		public bool IsInclude(PathedObject other)
		{
			return other != null && other.BeginsWith(this);
		}

		/// <summary>
		/// Takes the prefix's elements off the start of this path; false, with the path as it is,
		/// when it does not begin with them.
		/// </summary>
		public bool RemoveBeginning(PathedObject prefix)
		{
			if (!BeginsWith(prefix))
				return false;
			mPath.RemoveRange(0, prefix.mPath.Count);
			return true;
		}

		/// <summary>
		/// A path of type TResult rooted at start: the part of this path from start down, or start
		/// followed by this whole path when start is not in it. Only elements that are TNode are
		/// kept, and the leaf must be a TLeaf, else the result is null.
		/// </summary>
		public TResult ConvertToType<TResult, TNode, TLeaf>(object start)
			where TResult : PathedObject, new()
		{
			TResult result = new TResult();
			int index = mPath.IndexOf(start);
			if (index < 0 && start != null)
				result.mPath.Add(start);
			for (int i = System.Math.Max(index, 0); i < mPath.Count; i++)
				if (mPath[i] is TNode)
					result.mPath.Add(mPath[i]);
			return result.Object is TLeaf ? result : null;
		}

		public List<object> ToList()
		{
			return new List<object>(mPath);
		}

		public object[] ToObjectArray()
		{
			return mPath.ToArray();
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

		/// <summary>
		/// Two paths are equal when they hold the same objects in the same order.
		/// </summary>
		public static bool operator ==(PathedObject first, PathedObject second)
		{
			if (object.ReferenceEquals(first, second))
				return true;
			if (object.ReferenceEquals(first, null) || object.ReferenceEquals(second, null))
				return false;
			return first.Equals(second);
		}

		public static bool operator !=(PathedObject first, PathedObject second)
		{
			return !(first == second);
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
