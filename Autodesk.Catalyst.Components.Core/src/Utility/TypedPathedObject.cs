using System;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A path kept apart from plain paths, the base of the typed ones, so that paths of any
	/// element types can be held together (such as the keys of a selection's adorners).
	/// </summary>
	public class TypedPathedObject : PathedObject
	{
		public TypedPathedObject()
		{
		}

		public TypedPathedObject(object obj)
			: base(obj)
		{
		}

		public TypedPathedObject(PathedObject src)
			: base(src)
		{
		}

		public TypedPathedObject(object[] path)
			: base(path)
		{
		}
	}

	/// <summary>
	/// A path whose elements are TNode and whose leaf is TLeaf.
	/// </summary>
	public class TypedPathedObject<TNode, TLeaf> : TypedPathedObject
		where TNode : class
		where TLeaf : class
	{
		public TypedPathedObject()
		{
		}

		public TypedPathedObject(TLeaf obj)
			: base(obj)
		{
		}

		public TypedPathedObject(PathedObject src)
			: base(src)
		{
		}

		public new TLeaf Object
		{
			get { return base.Object as TLeaf; }
		}

		public new TNode First
		{
			get { return base.First as TNode; }
		}

		public void Push(TNode obj)
		{
			base.Push(obj);
		}

		public new TNode Pop()
		{
			return base.Pop() as TNode;
		}

		public new TNode[] ToArray()
		{
			TNode[] result = new TNode[mPath.Count];
			for (int i = 0; i < mPath.Count; i++)
				result[i] = mPath[i] as TNode;
			return result;
		}
	}
}
