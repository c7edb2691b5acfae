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

		public void set(double px, double py)
		{
			x = px; y = py;
		}

		public double dotProduct(Vector2d vec)
		{
			return x * vec.x + y * vec.y;
		}

		/// <summary>
		/// The unit vector of the same direction; a zero vector stays zero.
		/// </summary>
		public Vector2d normal()
		{
			double len = length();
			return len == 0.0 ? this : this / len;
		}

		/// <summary>
		/// Makes this vector a unit vector in place and returns it.
		/// </summary>
		public Vector2d normalize()
		{
			this = normal();
			return this;
		}

		/// <summary>
		/// The angle from the x axis counter-clockwise to this vector, in [0, 2 pi).
		/// </summary>
		public double angle()
		{
			double a = System.Math.Atan2(y, x);
			return a < 0.0 ? a + 2.0 * System.Math.PI : a;
		}

		/// <summary>
		/// The angle turning this counter-clockwise onto vec, in [0, 2 pi).
		/// </summary>
		public double angle(Vector2d vec)
		{
			double a = System.Math.Atan2(x * vec.y - y * vec.x, dotProduct(vec));
			return a < 0.0 ? a + 2.0 * System.Math.PI : a;
		}

		/// <summary>
		/// The unit vectors of both lie within tol.equalVector of each other.
		/// </summary>
		public bool isCodirectionalTo(Vector2d vec, Tol tol)
		{
			return (normal() - vec.normal()).length() <= tol.equalVector;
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
