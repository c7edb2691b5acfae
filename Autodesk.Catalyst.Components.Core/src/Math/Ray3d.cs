namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A half-line from its base point (parameter 0) along its direction.
	/// </summary>
	public class Ray3d : LinearEnt3d
	{
		public Ray3d(Point3d pnt, Vector3d vec)
			: base(pnt, vec)
		{
		}

		protected override double clampParam(double param)
		{
			return param < 0.0 ? 0.0 : param;
		}

		public override bool hasStartPoint(ref Point3d startPnt)
		{
			startPnt = m_point;
			return true;
		}

		/// <summary>
		/// The nearest points of the two lines that carry the rays: false when they are parallel.
		/// </summary>
		public bool intersectWithClosest(Ray3d ray, ref Point3d pntOnThis, ref Point3d pntOnOther)
		{
			Vector3d d1 = m_vector, d2 = ray.m_vector, r = m_point - ray.m_point;
			double a = d1.dotProduct(d1), b = d1.dotProduct(d2), c = d2.dotProduct(d2);
			double d = d1.dotProduct(r), e = d2.dotProduct(r);
			double denom = a * c - b * b;
			if (System.Math.Abs(denom) <= Tol.defaultTol.equalVector * a * c)
				return false;
			pntOnThis = evalPoint((b * e - c * d) / denom);
			pntOnOther = ray.evalPoint((a * e - b * d) / denom);
			return true;
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.Ray3d; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			Ray3d other = ent as Ray3d;
			return other != null && m_point.isEqualTo(other.m_point, tol) && direction.isCodirectionalTo(other.direction, tol);
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			return new Ray3d(xfrm * m_point, xfrm * m_vector);
		}

		public override object Clone()
		{
			return new Ray3d(m_point, m_vector);
		}
	}
}
