using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Single-precision vector; converts implicitly to and from Vector3d, and the Vector3d to
	/// Vector3f direction drops precision.
	/// </summary>
	[DebuggerDisplay("x = {x}, y = {y}, z = {z}")]
	public struct Vector3f
	{
		[XmlAttribute("x")]
		public float x;

		[XmlAttribute("y")]
		public float y;

		[XmlAttribute("z")]
		public float z;

		public static Vector3f kZeroVec { get { return new Vector3f(0, 0, 0); } }

		public Vector3f(float px, float py, float pz)
		{
			x = px; y = py; z = pz;
		}

		/// <summary>
		/// The vector from one point to the other.
		/// </summary>
		public Vector3f(Point3f from, Point3f to)
		{
			x = to.x - from.x; y = to.y - from.y; z = to.z - from.z;
		}

		public float length()
		{
			return (float)System.Math.Sqrt(x * x + y * y + z * z);
		}

		public Vector3f crossProduct(Vector3f vec)
		{
			return new Vector3f(y * vec.z - z * vec.y, z * vec.x - x * vec.z, x * vec.y - y * vec.x);
		}

		/// <summary>
		/// Makes this vector a unit vector in place and returns it; a zero vector stays zero.
		/// </summary>
		public Vector3f normalize()
		{
			float len = length();
			if (len != 0.0f)
			{
				x /= len; y /= len; z /= len;
			}
			return this;
		}

		public static Vector3f operator +(Vector3f lhs, Vector3f rhs)
		{
			return new Vector3f(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}

		public static Vector3f operator /(Vector3f vec, float s)
		{
			return new Vector3f(vec.x / s, vec.y / s, vec.z / s);
		}

		public static implicit operator Vector3d(Vector3f rhs)
		{
			return new Vector3d(rhs.x, rhs.y, rhs.z);
		}

		public static implicit operator Vector3f(Vector3d rhs)
		{
			return new Vector3f((float)rhs.x, (float)rhs.y, (float)rhs.z);
		}

		public override string ToString()
		{
			return string.Format("[{0},{1},{2}]", x, y, z);
		}
	}
}
