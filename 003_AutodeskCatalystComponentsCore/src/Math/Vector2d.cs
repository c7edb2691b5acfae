using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Double-precision vector in the plane.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}")]
	public struct Vector2d
	{
		[XmlAttribute("x")]
		public double x;

		[XmlAttribute("y")]
		public double y;

		public static Vector2d kZeroVec { get { return new Vector2d(0, 0); } }
		public static Vector2d kAxisX { get { return new Vector2d(1, 0); } }
		public static Vector2d kAxisY { get { return new Vector2d(0, 1); } }

		public Vector2d(double px, double py)
		{
			x = px; y = py;
		}

		public double length()
		{
			return System.Math.Sqrt(x * x + y * y);
		}

		#region operators

		public static Vector2d operator +(Vector2d lhs, Vector2d rhs)
		{
			return new Vector2d(lhs.x + rhs.x, lhs.y + rhs.y);
		}

		public static Vector2d operator -(Vector2d lhs, Vector2d rhs)
		{
			return new Vector2d(lhs.x - rhs.x, lhs.y - rhs.y);
		}

		public static Vector2d operator -(Vector2d vec)
		{
			return new Vector2d(-vec.x, -vec.y);
		}

		public static Vector2d operator *(Vector2d vec, double s)
		{
			return new Vector2d(vec.x * s, vec.y * s);
		}

		public static Vector2d operator *(double s, Vector2d vec)
		{
			return new Vector2d(vec.x * s, vec.y * s);
		}

		public static Vector2d operator /(Vector2d vec, double s)
		{
			return new Vector2d(vec.x / s, vec.y / s);
		}

		public override string ToString()
		{
			return string.Format("[{0},{1}]", x, y);
		}

		#endregion
	}
}
