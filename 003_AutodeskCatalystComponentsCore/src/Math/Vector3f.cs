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

		public float length()
		{
			return (float)System.Math.Sqrt(x * x + y * y + z * z);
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
