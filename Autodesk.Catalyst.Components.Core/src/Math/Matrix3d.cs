using System;
using System.Text;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// 4x4 transform acting on column vectors: a point p maps to M * p, with the translation in the
	/// last column. A new Matrix3d() is all zeros; new Matrix3d(true) and Identity are the identity.
	/// </summary>
	public struct Matrix3d
	{
		private double m00, m01, m02, m03;
		private double m10, m11, m12, m13;
		private double m20, m21, m22, m23;
		private double m30, m31, m32, m33;

		public static Matrix3d Identity { get { return new Matrix3d(true); } }

		/// <summary>
		/// True gives the identity, false the zero matrix.
		/// </summary>
		public Matrix3d(bool identity)
			: this()
		{
			if (identity)
				makeIdentity();
		}

		/// <summary>
		/// The move by the vector.
		/// </summary>
		public Matrix3d(Vector3d translation)
			: this(true)
		{
			setTranslation(translation);
		}

		/// <summary>
		/// The move taking the origin to the point.
		/// </summary>
		public Matrix3d(Point3d translation)
			: this(true)
		{
			setTranslation(translation);
		}

		public Matrix3d(Matrix3d src)
			: this()
		{
			this = src;
		}

		/// <summary>
		/// Element at a row and a column, both in [0,3].
		/// </summary>
		public double this[int row, int col]
		{
			get
			{
				switch (row * 4 + col)
				{
				case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
				case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
				case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
				case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
				default: throw new IndexOutOfRangeException("Range must be in [0,3]!");
				}
			}
			set
			{
				if (row < 0 || row > 3 || col < 0 || col > 3)
					throw new IndexOutOfRangeException("Range must be in [0,3]!");
				switch (row * 4 + col)
				{
				case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
				case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
				case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
				case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
				}
			}
		}

		public void makeIdentity()
		{
			this = new Matrix3d();
			m00 = m11 = m22 = m33 = 1.0;
		}

		public bool isIdentity()
		{
			return isEqual(Identity);
		}

		/// <summary>
		/// Element-wise comparison within the default tolerance.
		/// </summary>
		public bool isEqual(Matrix3d other)
		{
			double eps = Tol.defaultTol.equalPoint;
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					if (System.Math.Abs(this[r, c] - other[r, c]) > eps)
						return false;
			return true;
		}

		/// <summary>
		/// The 16 elements row after row.
		/// </summary>
		public double[] getRowMajor()
		{
			return new double[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		public void setRowMajor(double[] m)
		{
			for (int i = 0; i < 16; i++)
				this[i / 4, i % 4] = m[i];
		}

		public Point3d transform(Point3d p)
		{
			double w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			Point3d r = new Point3d(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
			if (w != 1.0 && w != 0.0)
				r.set(r.x / w, r.y / w, r.z / w);
			return r;
		}

		public Vector3d transform(Vector3d v)
		{
			return new Vector3d(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		/// <summary>
		/// Replaces the translation, keeping the rest of the matrix.
		/// </summary>
		public void setTranslation(Vector3d vec)
		{
			m03 = vec.x; m13 = vec.y; m23 = vec.z;
		}

		public void setTranslation(Point3d pnt)
		{
			setTranslation(pnt - Point3d.kOrigin);
		}

		/// <summary>
		/// Where the transform takes the origin.
		/// </summary>
		public Point3d getTranslation()
		{
			return new Point3d(m03, m13, m23);
		}

		/// <summary>
		/// Makes this the turn by angle counter-clockwise about the axis through the point.
		/// </summary>
		public void setRotation(Point3d center, Vector3d axis, double angle)
		{
			Vector3d u = axis.normal();
			double c = System.Math.Cos(angle), s = System.Math.Sin(angle), t = 1.0 - c;
			makeIdentity();
			m00 = t * u.x * u.x + c; m01 = t * u.x * u.y - s * u.z; m02 = t * u.x * u.z + s * u.y;
			m10 = t * u.x * u.y + s * u.z; m11 = t * u.y * u.y + c; m12 = t * u.y * u.z - s * u.x;
			m20 = t * u.x * u.z - s * u.y; m21 = t * u.y * u.z + s * u.x; m22 = t * u.z * u.z + c;
			// The point on the axis stays where it is.
			setTranslation(center - transform(center));
		}

		/// <summary>
		/// Makes this the map from the frame of origin and the three axes to the world: the axes
		/// become the first three columns.
		/// </summary>
		public void setCoordinateSystem(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis)
		{
			makeIdentity();
			setAxis(0, xAxis);
			setAxis(1, yAxis);
			setAxis(2, zAxis);
			setTranslation(origin);
		}

		/// <summary>
		/// The frame of the plane: its point, U, V and normal.
		/// </summary>
		public void setCoordinateSystem(Plane plane)
		{
			setCoordinateSystem(plane.pointOnPlane, plane.directionU, plane.directionV, plane.normal);
		}

		/// <summary>
		/// Column i (0, 1 or 2) of the rotation and scale part.
		/// </summary>
		public Vector3d getAxis(int i)
		{
			return new Vector3d(this[0, i], this[1, i], this[2, i]);
		}

		public void setAxis(int i, Vector3d axis)
		{
			if (i < 0 || i > 2)
				throw new IndexOutOfRangeException("Range must be in [0,2]!");
			this[0, i] = axis.x;
			this[1, i] = axis.y;
			this[2, i] = axis.z;
		}

		/// <summary>
		/// Scales before the present transform: this becomes this * S.
		/// </summary>
		public void scale(double sx, double sy, double sz)
		{
			setAxis(0, getAxis(0) * sx);
			setAxis(1, getAxis(1) * sy);
			setAxis(2, getAxis(2) * sz);
		}

		public void scale(double s)
		{
			scale(s, s, s);
		}

		/// <summary>
		/// The inverse, leaving this as it is.
		/// </summary>
		public Matrix3d GetInverse()
		{
			Matrix3d m = this;
			return m.invert();
		}

		internal static Matrix3d scaling(double factor, Point3d center)
		{
			Matrix3d m = Identity;
			m.m00 = m.m11 = m.m22 = factor;
			m.setTranslation((center - Point3d.kOrigin) * (1.0 - factor));
			return m;
		}

		/// <summary>
		/// The reflection in the plane.
		/// </summary>
		internal static Matrix3d mirroring(Plane plane)
		{
			Vector3d n = plane.normal;
			Matrix3d m = Identity;
			m.m00 = 1 - 2 * n.x * n.x; m.m01 = -2 * n.x * n.y; m.m02 = -2 * n.x * n.z;
			m.m10 = -2 * n.y * n.x; m.m11 = 1 - 2 * n.y * n.y; m.m12 = -2 * n.y * n.z;
			m.m20 = -2 * n.z * n.x; m.m21 = -2 * n.z * n.y; m.m22 = 1 - 2 * n.z * n.z;
			Point3d p = plane.pointOnPlane;
			m.setTranslation(p - m.transform(p));
			return m;
		}

		public static Matrix3d operator *(Matrix3d a, Matrix3d b)
		{
			Matrix3d r = new Matrix3d();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					double s = 0;
					for (int k = 0; k < 4; k++)
						s += a[i, k] * b[k, j];
					r[i, j] = s;
				}
			return r;
		}

		/// <summary>
		/// Inverts in place by Gauss-Jordan elimination with partial pivoting; a singular matrix
		/// throws and is left unchanged.
		/// </summary>
		public Matrix3d invert()
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
					a[r, c] = this[r, c];
				a[r, r + 4] = 1.0;
			}
			for (int c = 0; c < 4; c++)
			{
				int pivot = c;
				for (int r = c + 1; r < 4; r++)
					if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[pivot, c]))
						pivot = r;
				if (System.Math.Abs(a[pivot, c]) < 1.0e-300)
					throw new InvalidOperationException("The matrix is singular.");
				if (pivot != c)
					for (int k = 0; k < 8; k++)
					{
						double t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
					}
				double d = a[c, c];
				for (int k = 0; k < 8; k++)
					a[c, k] /= d;
				for (int r = 0; r < 4; r++)
				{
					if (r == c || a[r, c] == 0.0)
						continue;
					double f = a[r, c];
					for (int k = 0; k < 8; k++)
						a[r, k] -= f * a[c, k];
				}
			}
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					this[r, c] = a[r, c + 4];
			return this;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int r = 0; r < 4; r++)
				sb.AppendFormat("[{0},{1},{2},{3}]", this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
			return sb.ToString();
		}
	}
}
