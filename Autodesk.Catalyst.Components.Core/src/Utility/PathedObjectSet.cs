namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A set of paths; two paths with the same elements count as one.
	/// </summary>
	public class PathedObjectSet : Set<PathedObject>
	{
		/// <summary>
		/// Paths are kept as typed paths of objects, so that the set can be read as either.
		/// </summary>
		public override bool Add(PathedObject item)
		{
			return base.Add(item as TypedPathedObject<object, object> ?? new TypedPathedObject<object, object>(item));
		}
	}

	/// <summary>
	/// A set of paths whose leaves are T.
	/// </summary>
	public class TypedPathedObjectSet<T> : PathedObjectSet
	{
	}
}
