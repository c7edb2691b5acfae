namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// 3x3 transform of the plane acting on column vectors: a point p maps to M * p, with the
	/// translation in the last column. A new Matrix2d() is all zeros; Identity is the identity.
	/// </summary>
	public struct Matrix2d
	{
		private double m00, m01, m02;
		private double m10, m11, m12;
		private double m20, m21, m22;

		public static Matrix2d Identity
		{
			get
			{
				Matrix2d m = new Matrix2d();
				m.m00 = m.m11 = m.m22 = 1.0;
				return m;
			}
		}

		/// <summary>
		/// Replaces the translation, keeping the rest of the matrix.
		/// </summary>
		public void setTranslation(Vector2d vec)
		{
			m02 = vec.x;
			m12 = vec.y;
		}

		public void setTranslation(Point2d pnt)
		{
			setTranslation(pnt - Point2d.kOrigin);
		}

		/// <summary>
		/// Makes this the turn by angle counter-clockwise about the point.
		/// </summary>
		public void setRotation(Point2d center, double angle)
		{
			double c = System.Math.Cos(angle), s = System.Math.Sin(angle);
			this = Identity;
			m00 = c; m01 = -s;
			m10 = s; m11 = c;
			setTranslation(center - transform(center));
		}

		public Point2d transform(Point2d p)
		{
			return new Point2d(m00 * p.x + m01 * p.y + m02, m10 * p.x + m11 * p.y + m12);
		}

		public Vector2d transform(Vector2d v)
		{
			return new Vector2d(m00 * v.x + m01 * v.y, m10 * v.x + m11 * v.y);
		}

		public static Point2d operator *(Matrix2d m, Point2d p)
		{
			return m.transform(p);
		}

		public static Vector2d operator *(Matrix2d m, Vector2d v)
		{
			return m.transform(v);
		}
	}
}
