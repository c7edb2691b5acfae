/*
 * A value type for planar points, with vector arithmetic, distance, tolerance comparison and
 * lifting to a 3D point at z = 0.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Double-precision point in the plane.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}")]
	public struct Point2d
	{
		[XmlAttribute("x")]
		public double x;

		[XmlAttribute("y")]
		public double y;

		/// <summary>
		/// Returns a new point on each call; since this is a struct, each copy can change without
		/// affecting others.
		/// </summary>
		public static Point2d kOrigin { get { return new Point2d(0, 0); } }

		public Point2d(System.Drawing.Point point)
			: this(point.X, point.Y)
		{
		}

		public Point2d(Point2d point)
			: this(point.x, point.y)
		{
		}

		public Point2d(double px, double py)
		{
			x = px; y = py;
		}

		/// <summary>
		/// Changes only this copy; calling set on a value read from a property or a list changes a
		/// temporary copy, not the stored point.
		/// </summary>
		public void set(double px, double py)
		{
			x = px; y = py;
		}

		public double distanceTo(Point2d pnt)
		{
			return (this - pnt).length();
		}

		#region operators

		public static Point2d operator +(Point2d lhs, Vector2d rhs)
		{
			return new Point2d(lhs.x + rhs.x, lhs.y + rhs.y);
		}

		public static Point2d operator -(Point2d lhs, Vector2d rhs)
		{
			return new Point2d(lhs.x - rhs.x, lhs.y - rhs.y);
		}

		public static Vector2d operator -(Point2d lhs, Point2d rhs)
		{
			return new Vector2d(lhs.x - rhs.x, lhs.y - rhs.y);
		}

		/// <summary>
		/// The point lifted to z = 0.
		/// </summary>
		public static implicit operator Point3d(Point2d pnt)
		{
			return new Point3d(pnt.x, pnt.y, 0);
		}

		public override string ToString()
		{
			return string.Format("[{0},{1}]", x, y);
		}

		#endregion

		public bool isEqualTo(Point2d pnt, Tol tol)
		{
			// The test is strictly less than: points exactly tol.equalPoint apart count as
			// unequal. For example, (0,0) and (3,4) are 5 apart and are equal only if equalPoint
			// is above 5.
			return (this - pnt).length() < tol.equalPoint;
		}

		public bool isEqualTo(Point2d pnt)
		{
			return isEqualTo(pnt, Tol.defaultTol);
		}
	}
}
