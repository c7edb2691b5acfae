namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// The parallelogram origin + s * U + t * V for s and t in [0,1], in the plane through origin
	/// with normal U x V. Made from a point and a normal, U and V are the plane's unit directions.
	/// </summary>
	public class BoundedPlane : Plane
	{
		public BoundedPlane(Point3d origin, Vector3d normal)
			: base(origin, normal)
		{
			m_uExtent = m_u;
			m_vExtent = m_v;
		}

		public BoundedPlane(Point3d origin, Vector3d uVec, Vector3d vVec)
		{
			setBounds(origin, uVec, vVec);
		}

		/// <summary>
		/// The parallelogram with a corner at origin and the two sides to uPnt and vPnt.
		/// </summary>
		public BoundedPlane(Point3d origin, Point3d uPnt, Point3d vPnt)
		{
			setBounds(origin, uPnt - origin, vPnt - origin);
		}

		public BoundedPlane(BoundedPlane src)
			: base(src)
		{
			m_uExtent = src.m_uExtent;
			m_vExtent = src.m_vExtent;
		}

		private void setBounds(Point3d origin, Vector3d uVec, Vector3d vVec)
		{
			setBasis(origin, uVec, uVec.crossProduct(vVec));
			m_uExtent = uVec;
			m_vExtent = vVec;
		}

		/// <summary>
		/// The side from the origin along U, with its length.
		/// </summary>
		public override Vector3d directionU
		{
			get { return m_uExtent; }
		}

		public override Vector3d directionV
		{
			get { return m_vExtent; }
		}

		/// <summary>
		/// The unbounded plane this lies in.
		/// </summary>
		public Plane Plane
		{
			get { return new Plane(this); }
		}

		/// <summary>
		/// The corners in turn: the origin, then along U, then opposite the origin, then along V.
		/// </summary>
		public Point3d point1
		{
			get { return m_origin; }
		}

		public Point3d point2
		{
			get { return m_origin + m_uExtent; }
		}

		public Point3d point3
		{
			get { return m_origin + m_uExtent + m_vExtent; }
		}

		public Point3d point4
		{
			get { return m_origin + m_vExtent; }
		}

		public Point3d Center
		{
			get { return m_origin + (m_uExtent + m_vExtent) * 0.5; }
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.BoundedPlane; }
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			return new BoundedPlane(xfrm * m_origin, xfrm * m_uExtent, xfrm * m_vExtent);
		}

		public override object Clone()
		{
			return new BoundedPlane(this);
		}

		private Vector3d m_uExtent;
		private Vector3d m_vExtent;
	}
}
