/*
 * Point3d is a mutable value type of three doubles, written to XML as the attributes x, y and z.
 * Subtracting two points gives a Vector3d and adding a vector to a point gives a point, so
 * positions and displacements stay distinct types. A Matrix3d acts on a point through its
 * transform, which divides by w when w is neither 0 nor 1.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Double-precision point in 3D space.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}, z = {z}")]
	public struct Point3d
	{
		[XmlAttribute("x")]
		public double x;

		[XmlAttribute("y")]
		public double y;

		[XmlAttribute("z")]
		public double z;

		/// <summary>
		/// A new point is built on each read, so changing the returned copy never changes the
		/// origin.
		/// </summary>
		public static Point3d kOrigin { get { return new Point3d(0, 0, 0); } }

		public Point3d(double px, double py, double pz)
		{
			x = px; y = py; z = pz;
		}

		public Point3d(Point3d src)
		{
			x = src.x; y = src.y; z = src.z;
		}

		/// <summary>
		/// The point of the plane lifted to z = 0.
		/// </summary>
		public Point3d(Point2d src)
		{
			x = src.x; y = src.y; z = 0;
		}

		public void set(double px, double py, double pz)
		{
			x = px; y = py; z = pz;
		}

		public double distanceTo(Point3d pnt)
		{
			return (this - pnt).length();
		}

		public double this[int index]
		{
			get
			{
				// Index 0, 1 and 2 map to x, y and z; any other index throws, in the getter and
				// the setter alike.
				switch (index)
				{
				case 0: return x;
				case 1: return y;
				case 2: return z;
				default: throw new IndexOutOfRangeException("Range must be in [0,2]!");
				}
			}
			set
			{
				switch (index)
				{
				case 0: x = value; break;
				case 1: y = value; break;
				case 2: z = value; break;
				default: throw new IndexOutOfRangeException("Range must be in [0,2]!");
				}
			}
		}

		#region operators

		public static Point3d operator +(Point3d lhs, Vector3d rhs)
		{
			return new Point3d(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}

		public static Point3d operator -(Point3d lhs, Vector3d rhs)
		{
			return new Point3d(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}

		public static Vector3d operator -(Point3d lhs, Point3d rhs)
		{
			return new Vector3d(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}

		/// <summary>
		/// Applies the whole transform, translation included.
		/// </summary>
		public static Point3d operator *(Matrix3d mat, Point3d pnt)
		{
			return mat.transform(pnt);
		}

		/// <summary>
		/// The point with each coordinate given to that many digits after the point.
		/// </summary>
		public string ToString(int precision)
		{
			// A negative precision becomes 0, giving "F0"; precision 2 formats 1.0 as "1.00", with
			// the current culture's decimal separator.
			string format = "F" + System.Math.Max(precision, 0);
			return string.Format("[{0},{1},{2}]", x.ToString(format), y.ToString(format), z.ToString(format));
		}

		public override string ToString()
		{
			return string.Format("[{0},{1},{2}]", x, y, z);
		}

		#endregion

		#region predicates

		public bool isEqualTo(Point3d pnt, Tol tol)
		{
			// The test is strict: points exactly tol.equalPoint apart count as different.
			return (this - pnt).length() < tol.equalPoint;
		}

		public bool isEqualTo(Point3d pnt)
		{
			// The shared default tolerance has equalPoint 1e-10.
			return isEqualTo(pnt, Tol.defaultTol);
		}

		#endregion
	}
}
