namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A set of paths; two paths with the same elements count as one.
	/// </summary>
	public class PathedObjectSet : Set<PathedObject>
	{
	}

	/// <summary>
	/// A set of paths whose leaves are T.
	/// </summary>
	public class TypedPathedObjectSet<T> : PathedObjectSet
	{
	}
}
