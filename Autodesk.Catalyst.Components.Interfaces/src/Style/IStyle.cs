namespace Autodesk.Catalyst.Components.Interfaces.Style
{
	/// <summary>
	/// A style an object takes its look from (a dimension's style).
	/// </summary>
	public interface IStyle
	{
	}
}
