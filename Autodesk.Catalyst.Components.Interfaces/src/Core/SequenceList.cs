using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// An ordered list of values, one per step of a sequence (such as the placements of a trail).
	/// </summary>
	public class SequenceList<T> : List<T>
	{
		public SequenceList()
		{
		}

		/// <summary>
		/// A copy of the other list.
		/// </summary>
		public SequenceList(IEnumerable<T> other)
			: base(other)
		{
		}
	}
}
