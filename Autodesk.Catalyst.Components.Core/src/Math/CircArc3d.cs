namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A circular arc. The point of angle a is center + radius * (cos a * refVec + sin a * (normal x
	/// refVec)), so the arc runs counter-clockwise about its normal from startAng to endAng.
	/// </summary>
	public class CircArc3d : Curve3d
	{
		public CircArc3d(Point3d cent, Vector3d nrm, Vector3d refVector, double rad, double startAngle, double endAngle)
		{
			set(cent, nrm, refVector, rad, startAngle, endAngle);
		}

		/// <summary>
		/// The arc from startPoint through pnt to endPoint. Collinear points give no circle and
		/// throw.
		/// </summary>
		public CircArc3d(Point3d startPoint, Point3d pnt, Point3d endPoint)
		{
			Vector3d a = pnt - startPoint;
			Vector3d b = endPoint - startPoint;
			Vector3d n = a.crossProduct(b);
			double n2 = n.dotProduct(n);
			if (n2 == 0.0)
				throw new System.ArgumentException("The three points are collinear.");
			// Circumcenter of the triangle, from startPoint.
			Vector3d toCenter = (b.crossProduct(n) * a.dotProduct(a) + n.crossProduct(a) * b.dotProduct(b)) / (2.0 * n2);
			Point3d cent = startPoint + toCenter;
			Vector3d refVector = startPoint - cent;
			set(cent, n, refVector, refVector.length(), 0.0, 0.0);
			m_endAng = angleOf(endPoint);
		}

		private void set(Point3d cent, Vector3d nrm, Vector3d refVector, double rad, double startAngle, double endAngle)
		{
			m_center = cent;
			m_normal = nrm.normal();
			// The reference direction is kept perpendicular to the normal.
			m_refVec = (refVector - m_normal * refVector.dotProduct(m_normal)).normal();
			m_radius = rad;
			m_startAng = startAngle;
			m_endAng = endAngle;
		}

		public Point3d center
		{
			get { return m_center; }
		}

		public Vector3d normal
		{
			get { return m_normal; }
		}

		public Vector3d refVec
		{
			get { return m_refVec; }
		}

		public double radius
		{
			get { return m_radius; }
		}

		public double startAng
		{
			get { return m_startAng; }
		}

		public double endAng
		{
			get { return m_endAng; }
		}

		public Point3d startPoint
		{
			get { return evalPoint(m_startAng); }
		}

		public Point3d endPoint
		{
			get { return evalPoint(m_endAng); }
		}

		/// <summary>
		/// The angle of the point's direction from the center, in [0, 2 pi).
		/// </summary>
		private double angleOf(Point3d pnt)
		{
			Vector3d d = pnt - m_center;
			double a = System.Math.Atan2(d.dotProduct(m_normal.crossProduct(m_refVec)), d.dotProduct(m_refVec));
			return a < 0.0 ? a + 2.0 * System.Math.PI : a;
		}

		public override Point3d evalPoint(double param)
		{
			return m_center + (m_refVec * System.Math.Cos(param) + m_normal.crossProduct(m_refVec) * System.Math.Sin(param)) * m_radius;
		}

		/// <summary>
		/// The angle of the point, taken in the turn that starts at startAng.
		/// </summary>
		public override double paramOf(Point3d pnt, Tol tol)
		{
			double a = angleOf(pnt);
			while (a < m_startAng)
				a += 2.0 * System.Math.PI;
			while (a >= m_startAng + 2.0 * System.Math.PI)
				a -= 2.0 * System.Math.PI;
			return a;
		}

		/// <summary>
		/// The nearest point of the arc: the projection onto the circle when it falls within the
		/// arc, else the nearer end point.
		/// </summary>
		public override Point3d closestPointTo(Point3d pnt, Tol tol)
		{
			double a = paramOf(pnt, tol);
			if (a <= m_endAng)
				return evalPoint(a);
			Point3d s = startPoint, e = endPoint;
			return s.distanceTo(pnt) <= e.distanceTo(pnt) ? s : e;
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			return closestPointTo(pnt, tol).isEqualTo(pnt, tol);
		}

		/// <summary>
		/// The angles the arc spans.
		/// </summary>
		public Interval interval
		{
			get { return new Interval(m_startAng, m_endAng); }
		}

		/// <summary>
		/// A whole circle.
		/// </summary>
		public bool isClosed(Tol tol)
		{
			return m_endAng - m_startAng >= 2.0 * System.Math.PI - tol.equalAngle;
		}

		/// <summary>
		/// True, with the plane of both, when the arcs lie in one plane.
		/// </summary>
		public bool isCoplanarWith(CircArc3d arc, out Plane plane)
		{
			Plane mine = new Plane(m_center, m_normal);
			plane = null;
			if (!mine.isCoplanarTo(new Plane(arc.m_center, arc.m_normal), Tol.defaultTol))
				return false;
			plane = mine;
			return true;
		}

		public override Entity3dType EntityType
		{
			get { return isClosed(Tol.defaultTol) ? Entity3dType.Circle : Entity3dType.CircArc; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			CircArc3d other = ent as CircArc3d;
			return other != null && m_center.isEqualTo(other.m_center, tol) && System.Math.Abs(m_radius - other.m_radius) < tol.equalPoint
				&& m_normal.isCodirectionalTo(other.m_normal, tol) && startPoint.isEqualTo(other.startPoint, tol) && endPoint.isEqualTo(other.endPoint, tol);
		}

		/// <summary>
		/// The transform is taken to keep angles (a rigid move, maybe with a uniform scale).
		/// </summary>
		public override Entity3d transformBy(Matrix3d xfrm)
		{
			Vector3d r = xfrm * (m_refVec * m_radius);
			return new CircArc3d(xfrm * m_center, xfrm * m_normal, r, r.length(), m_startAng, m_endAng);
		}

		public override object Clone()
		{
			return new CircArc3d(m_center, m_normal, m_refVec, m_radius, m_startAng, m_endAng);
		}

		private Point3d m_center;
		private Vector3d m_normal;
		private Vector3d m_refVec;
		private double m_radius;
		private double m_startAng;
		private double m_endAng;
	}
}
