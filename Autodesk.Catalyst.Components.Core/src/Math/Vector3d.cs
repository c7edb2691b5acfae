using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Double-precision vector in 3D space.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}, z = {z}")]
	public struct Vector3d
	{
		[XmlAttribute("x")]
		public double x;

		[XmlAttribute("y")]
		public double y;

		[XmlAttribute("z")]
		public double z;

		public static Vector3d kZeroVec { get { return new Vector3d(0, 0, 0); } }
		public static Vector3d kAxisX { get { return new Vector3d(1, 0, 0); } }
		public static Vector3d kAxisY { get { return new Vector3d(0, 1, 0); } }
		public static Vector3d kAxisZ { get { return new Vector3d(0, 0, 1); } }
		public static Vector3d kAxisMX { get { return new Vector3d(-1, 0, 0); } }
		public static Vector3d kAxisMY { get { return new Vector3d(0, -1, 0); } }
		public static Vector3d kAxisMZ { get { return new Vector3d(0, 0, -1); } }

		public Vector3d(double px, double py, double pz)
		{
			x = px; y = py; z = pz;
		}

		/// <summary>
		/// The vector from one point to the other.
		/// </summary>
		public Vector3d(Point3d from, Point3d to)
		{
			x = to.x - from.x; y = to.y - from.y; z = to.z - from.z;
		}

		public Vector3d(Vector3d src)
		{
			x = src.x; y = src.y; z = src.z;
		}

		public void set(double px, double py, double pz)
		{
			x = px; y = py; z = pz;
		}

		public double length()
		{
			return System.Math.Sqrt(x * x + y * y + z * z);
		}

		public double dotProduct(Vector3d vec)
		{
			return x * vec.x + y * vec.y + z * vec.z;
		}

		public Vector3d crossProduct(Vector3d vec)
		{
			return new Vector3d(y * vec.z - z * vec.y, z * vec.x - x * vec.z, x * vec.y - y * vec.x);
		}

		/// <summary>
		/// The unit vector of the same direction; a zero vector stays zero.
		/// </summary>
		public Vector3d normal()
		{
			double len = length();
			return len == 0.0 ? this : this / len;
		}

		/// <summary>
		/// Makes this vector a unit vector in place and returns it; a zero vector stays zero.
		/// </summary>
		public Vector3d normalize()
		{
			this = normal();
			return this;
		}

		/// <summary>
		/// No longer than tol.equalVector.
		/// </summary>
		public bool isZero(Tol tol)
		{
			return length() <= tol.equalVector;
		}

		public bool isZero()
		{
			return isZero(Tol.defaultTol);
		}

		public bool isZeroLength(Tol tol)
		{
			return isZero(tol);
		}

		public bool isZeroLength()
		{
			return isZero(Tol.defaultTol);
		}

		/// <summary>
		/// The unit vectors of both lie within tol.equalVector of each other.
		/// </summary>
		public bool isCodirectionalTo(Vector3d vec, Tol tol)
		{
			return (normal() - vec.normal()).length() <= tol.equalVector;
		}

		public bool isCodirectionalTo(Vector3d vec)
		{
			return isCodirectionalTo(vec, Tol.defaultTol);
		}

		/// <summary>
		/// Codirectional to the vector or to its opposite.
		/// </summary>
		public bool isParallelTo(Vector3d vec, Tol tol)
		{
			return isCodirectionalTo(vec, tol) || isCodirectionalTo(-vec, tol);
		}

		public bool isParallelTo(Vector3d vec)
		{
			return isParallelTo(vec, Tol.defaultTol);
		}

		public bool isPerpendicularTo(Vector3d vec, Tol tol)
		{
			return System.Math.Abs(normal().dotProduct(vec.normal())) <= tol.equalVector;
		}

		public bool isPerpendicularTo(Vector3d vec)
		{
			return isPerpendicularTo(vec, Tol.defaultTol);
		}

		/// <summary>
		/// The angle between the two directions, in [0, pi].
		/// </summary>
		public double angleTo(Vector3d vec)
		{
			return System.Math.Atan2(crossProduct(vec).length(), dotProduct(vec));
		}

		/// <summary>
		/// The angle turning this onto vec counter-clockwise about refVec, in [0, 2 pi).
		/// </summary>
		public double angleTo(Vector3d vec, Vector3d refVec)
		{
			double a = angleTo(vec);
			if (crossProduct(vec).dotProduct(refVec) < 0.0)
				a = 2.0 * System.Math.PI - a;
			return a >= 2.0 * System.Math.PI ? 0.0 : a;
		}

		/// <summary>
		/// This vector turned by angle counter-clockwise about the axis.
		/// </summary>
		public Vector3d rotateBy(double angle, Vector3d axis)
		{
			Matrix3d m = new Matrix3d();
			m.setRotation(Point3d.kOrigin, axis, angle);
			return m * this;
		}

		public double lengthSqrd()
		{
			return x * x + y * y + z * z;
		}

		/// <summary>
		/// Each component within tol.equalPoint of the other's.
		/// </summary>
		public bool isEqualTo(Vector3d vec, Tol tol)
		{
			return System.Math.Abs(x - vec.x) <= tol.equalPoint && System.Math.Abs(y - vec.y) <= tol.equalPoint && System.Math.Abs(z - vec.z) <= tol.equalPoint;
		}

		public bool isEqualTo(Vector3d vec)
		{
			return isEqualTo(vec, Tol.defaultTol);
		}

		public bool isColinearTo(Vector3d vec)
		{
			return isParallelTo(vec);
		}

		/// <summary>
		/// A unit vector perpendicular to this one, by the arbitrary axis rule.
		/// </summary>
		public Vector3d perpVector()
		{
			Vector3d n = normal();
			Vector3d axis = (System.Math.Abs(n.x) < 1.0 / 64 && System.Math.Abs(n.y) < 1.0 / 64) ? kAxisY : kAxisZ;
			return axis.crossProduct(n).normal();
		}

		/// <summary>
		/// The angle turning v1 onto v2 clockwise about normal (v2 onto v1 counter-clockwise), in
		/// [0, 2 pi).
		/// </summary>
		public static double getAngleBetweenVectors(Vector3d v1, Vector3d v2, Vector3d normal)
		{
			return v2.angleTo(v1, normal);
		}

		/// <summary>
		/// A right-handed unit frame whose x axis runs along direction.
		/// </summary>
		public static void BuildBasis(Vector3d direction, ref Vector3d xAxis, ref Vector3d yAxis, ref Vector3d zAxis)
		{
			BuildBasis(direction, direction.perpVector(), ref xAxis, ref yAxis, ref zAxis);
		}

		/// <summary>
		/// A right-handed unit frame whose x axis runs along direction and whose y axis lies in the
		/// plane of direction and hint, on hint's side.
		/// </summary>
		public static void BuildBasis(Vector3d direction, Vector3d hint, ref Vector3d xAxis, ref Vector3d yAxis, ref Vector3d zAxis)
		{
			Vector3d x = direction.normal();
			Vector3d y = hint - x * hint.dotProduct(x);
			if (y.isZeroLength())
				y = x.perpVector();
			y = y.normal();
			xAxis = x;
			yAxis = y;
			zAxis = x.crossProduct(y);
		}

		#region operators

		public static Vector3d operator +(Vector3d lhs, Vector3d rhs)
		{
			return new Vector3d(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}

		public static Vector3d operator -(Vector3d lhs, Vector3d rhs)
		{
			return new Vector3d(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}

		public static Point3d operator +(Vector3d lhs, Point3d rhs)
		{
			return rhs + lhs;
		}

		public static Vector3d operator -(Vector3d vec)
		{
			return new Vector3d(-vec.x, -vec.y, -vec.z);
		}

		public static Vector3d operator *(Vector3d vec, double s)
		{
			return new Vector3d(vec.x * s, vec.y * s, vec.z * s);
		}

		public static Vector3d operator *(double s, Vector3d vec)
		{
			return new Vector3d(vec.x * s, vec.y * s, vec.z * s);
		}

		public static Vector3d operator /(Vector3d vec, double s)
		{
			return new Vector3d(vec.x / s, vec.y / s, vec.z / s);
		}

		/// <summary>
		/// Applies the rotation and scale of the transform; a vector has no position, so the
		/// translation is left out.
		/// </summary>
		public static Vector3d operator *(Matrix3d mat, Vector3d vec)
		{
			return mat.transform(vec);
		}

		public override string ToString()
		{
			return string.Format("[{0},{1},{2}]", x, y, z);
		}

		#endregion
	}
}
