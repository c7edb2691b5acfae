namespace Autodesk.Catalyst.Components.Core.Framework
{
	/// <summary>
	/// The kind of a light; stored as a 16-bit number.
	/// </summary>
	public enum LightType : short
	{
		Directional,
		Point,
		Spot,
	}
}
