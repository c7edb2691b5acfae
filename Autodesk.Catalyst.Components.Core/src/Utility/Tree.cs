using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A node holding a value and its child nodes.
	/// </summary>
	public class Tree<T>
	{
		private T mValue;
		private List<Tree<T>> mChildren = new List<Tree<T>>();

		public Tree(T value)
		{
			mValue = value;
		}

		public T Value
		{
			get { return mValue; }
		}

		public List<Tree<T>> Children
		{
			get { return mChildren; }
		}
	}
}
