/*
 * Represents a single-precision 3D point with public x, y and z fields that serialize as XML
 * attributes. It converts implicitly to and from Point3d, narrowing doubles to float on the way
 * in. It pairs with Vector3f: point minus point gives a vector, and point plus or minus a vector
 * gives a point.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
namespace Autodesk.Catalyst.Components.Core.Math
{
	[DebuggerDisplay("x = {x}, y = {y}, z = {z}")]
	public struct Point3f
	{
		[XmlAttribute("x")]
		public float x;

		[XmlAttribute("y")]
		public float y;

		[XmlAttribute("z")]
		public float z;

		public static Point3f kOrigin { get { return m_Origin; } }

		public Point3f(float px, float py, float pz)
		{
			this.x = px; this.y = py; this.z = pz;
		}

		public Point3f(Point3f src)
		{
			x = src.x; y = src.y; z = src.z;
		}

		public Point3f(Point pt)
		{
			// The integer X and Y of a System.Drawing.Point become x and y, and z is set to 0.
			x = pt.X; y = pt.Y; z = 0;
		}

		#region operators

		public static implicit operator Point3d(Point3f rhs)
		{
			return new Point3d(rhs.x, rhs.y, rhs.z);
		}

		public static implicit operator Point3f(Point3d rhs)
		{
			// Casting each double to float keeps about seven significant digits and turns values
			// beyond the float range into infinity.
			return new Point3f((float)rhs.x, (float)rhs.y, (float)rhs.z);
		}

		public float distanceTo(Point3f pnt)
		{
			float dx = this.x - pnt.x, dy = this.y - pnt.y, dz = this.z - pnt.z;
			return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
				case 0:
					return this.x;
				case 1:
					return this.y;
				case 2:
					return this.z;
				default:
					throw new IndexOutOfRangeException("Range must be in [0,2]!");
				}
			}
		}

		public static Point3f operator +(Point3f lhs, Vector3f rhs)
		{
			return new Point3f(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}

		public static Point3f operator +(Vector3f lhs, Point3f rhs)
		{
			return new Point3f(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}

		public static Point3f operator -(Point3f lhs, Vector3f rhs)
		{
			return new Point3f(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}

		public static Vector3f operator -(Point3f lhs, Point3f rhs)
		{
			return new Vector3f(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}

		public override string ToString()
		{
			return string.Format("[{0},{1},{2}]", x, y, z);
		}
		#endregion

		#region predicates
		public bool isEqualTo(Point3f pnt, Tol tol)
		{
			// The length of the difference vector must be strictly less than tol.equalPoint;
			// points 0.001 apart with equalPoint 0.001 are not equal.
			return (this - pnt).length() < (tol.equalPoint);
		}
		#endregion

		private static Point3f m_Origin = new Point3f(0, 0, 0);
	}
}
