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

		public Point3d closestPointTo(Point3d pnt)
		{
			return closestPointTo(pnt, Tol.defaultTol);
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			return closestPointTo(pnt, tol).isEqualTo(pnt, tol);
		}

		/// <summary>
		/// The point where this meets the plane of a planar entity; false when parallel to it or
		/// when the hit lies outside the entity's range.
		/// </summary>
		public bool intersectWith(PlanarEnt plane, ref Point3d intPnt)
		{
			return intersectWith(plane, ref intPnt, Tol.defaultTol);
		}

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

		public double distanceTo(Point3d pnt)
		{
			return closestPointTo(pnt, Tol.defaultTol).distanceTo(pnt);
		}

		/// <summary>
		/// The length between two parameters.
		/// </summary>
		public double length(double fromParam, double toParam, double tol)
		{
			return System.Math.Abs(toParam - fromParam) * m_vector.length();
		}

		/// <summary>
		/// The point of parameter 0, for a ray or a segment; a line has none.
		/// </summary>
		public virtual bool hasStartPoint(ref Point3d startPnt)
		{
			return false;
		}

		/// <summary>
		/// The point of parameter 1, for a segment; a line or a ray has none.
		/// </summary>
		public virtual bool hasEndPoint(ref Point3d endPnt)
		{
			return false;
		}

		public bool isParallelTo(LinearEnt3d line, Tol tol)
		{
			return m_vector.isParallelTo(line.m_vector, tol);
		}

		/// <summary>
		/// Parallel and on one line.
		/// </summary>
		public bool isColinearTo(LinearEnt3d line, Tol tol)
		{
			return isParallelTo(line, tol) && new Line3d(m_point, m_vector).isOn(line.m_point, tol);
		}

		/// <summary>
		/// True, with the plane both lie in, when they do; colinear ones give one such plane.
		/// </summary>
		public bool isCoplanarWith(LinearEnt3d line, out Plane plane)
		{
			Tol tol = Tol.defaultTol;
			plane = null;
			Vector3d normal = m_vector.crossProduct(line.m_vector);
			if (normal.isZero(tol))
			{
				normal = m_vector.crossProduct(line.m_point - m_point);
				if (normal.isZero(tol))
					normal = m_vector.perpVector();
			}
			else if (System.Math.Abs(normal.normal().dotProduct(line.m_point - m_point)) > tol.equalPoint)
			{
				return false;
			}
			plane = new Plane(m_point, normal);
			return true;
		}

		/// <summary>
		/// The point where two coplanar, non-parallel linear entities meet, within both ranges.
		/// </summary>
		public bool intersectWith(LinearEnt3d line, ref Point3d intPnt, Tol tol)
		{
			Vector3d n = m_vector.crossProduct(line.m_vector);
			double n2 = n.lengthSqrd();
			if (n2 <= tol.equalVector * tol.equalVector * m_vector.lengthSqrd() * line.m_vector.lengthSqrd())
				return false;
			Vector3d r = line.m_point - m_point;
			if (System.Math.Abs(r.dotProduct(n)) / System.Math.Sqrt(n2) > tol.equalPoint)
				return false;
			double s = r.crossProduct(line.m_vector).dotProduct(n) / n2;
			double t = r.crossProduct(m_vector).dotProduct(n) / n2;
			if (clampParam(s) != s || line.clampParam(t) != t)
				return false;
			intPnt = evalPoint(s);
			return true;
		}

		protected Point3d m_point;
		protected Vector3d m_vector;
	}
}
