namespace Autodesk.Catalyst.Components.Core.ObjectModel
{
	/// <summary>
	/// An object that others can be made from.
	/// </summary>
	public interface IPrototype
	{
	}
}
