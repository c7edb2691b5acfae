namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A straight curve through pointOnLine along a direction vector: the point of parameter t is
	/// pointOnLine + t * the vector the entity was made with (for two points, 0 at the first
	/// and 1 at the second). direction gives the unit vector.
	/// </summary>
	public abstract class LinearEnt3d : Curve3d
	{
		protected LinearEnt3d(Point3d pnt, Vector3d vec)
		{
			m_point = pnt;
			m_vector = vec;
		}

		public Point3d pointOnLine
		{
			get { return m_point; }
		}

		public Vector3d direction
		{
			get { return m_vector.normal(); }
		}

		public override Point3d evalPoint(double param)
		{
			return m_point + m_vector * param;
		}

		/// <summary>
		/// The parameter of the point's foot on the unbounded line.
		/// </summary>
		public override double paramOf(Point3d pnt, Tol tol)
		{
			double len2 = m_vector.dotProduct(m_vector);
			return len2 == 0.0 ? 0.0 : (pnt - m_point).dotProduct(m_vector) / len2;
		}

		/// <summary>
		/// Parameters outside the entity's own range (such as below 0 on a ray) are clamped to it.
		/// </summary>
		protected virtual double clampParam(double param)
		{
			return param;
		}

		public override Point3d closestPointTo(Point3d pnt, Tol tol)
		{
			return evalPoint(clampParam(paramOf(pnt, tol)));
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			return closestPointTo(pnt, tol).isEqualTo(pnt, tol);
		}

		/// <summary>
		/// The point where this meets the plane of a planar entity; false when parallel to it or
		/// when the hit lies outside the entity's range.
		/// </summary>
		public bool intersectWith(PlanarEnt plane, ref Point3d intPnt, Tol tol)
		{
			Vector3d n = plane.normal;
			double denom = n.dotProduct(m_vector);
			if (System.Math.Abs(denom) < tol.equalVector * m_vector.length())
				return false;
			double t = n.dotProduct(plane.pointOnPlane - m_point) / denom;
			if (clampParam(t) != t)
				return false;
			intPnt = evalPoint(t);
			return true;
		}

		protected Point3d m_point;
		protected Vector3d m_vector;
	}
}
