using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Single-precision vector in the plane, such as a texture coordinate.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}")]
	public struct Vector2f
	{
		[XmlAttribute("x")]
		public float x;

		[XmlAttribute("y")]
		public float y;

		public Vector2f(float px, float py)
		{
			x = px; y = py;
		}

		public override string ToString()
		{
			return string.Format("[{0},{1}]", x, y);
		}
	}
}
