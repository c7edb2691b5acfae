using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Unbounded plane through an origin with a unit normal. Its parameters are measured along two
	/// unit directions U and V in the plane, with U x V = normal.
	/// </summary>
	public class Plane : PlanarEnt
	{
		#region Constructors

		public static Plane kXYPlane { get { return new Plane(Point3d.kOrigin, Vector3d.kAxisZ); } }

		public Plane()
			: this(Point3d.kOrigin, Vector3d.kAxisZ)
		{
		}

		/// <summary>
		/// U is chosen by the arbitrary axis rule: the world Y axis crossed with the normal when the
		/// normal is near the world Z axis, else the world Z axis crossed with the normal.
		/// </summary>
		public Plane(Point3d origin, Vector3d normal)
		{
			set(origin, normal);
		}

		/// <summary>
		/// The plane through three points: U points from the second to the first, the normal is
		/// (p1 - p2) x (p3 - p2).
		/// </summary>
		public Plane(Point3d pntU, Point3d org, Point3d pntV)
		{
			Vector3d u = pntU - org;
			Vector3d n = u.crossProduct(pntV - org);
			setBasis(org, u, n);
		}

		public Plane(Plane src)
		{
			m_origin = src.m_origin;
			m_normal = src.m_normal;
			m_u = src.m_u;
			m_v = src.m_v;
			m_reversed = src.m_reversed;
		}

		#endregion

		public void set(Point3d origin, Vector3d normal)
		{
			Vector3d n = normal.normal();
			Vector3d u = (System.Math.Abs(n.x) < 1.0 / 64 && System.Math.Abs(n.y) < 1.0 / 64)
				? Vector3d.kAxisY.crossProduct(n) : Vector3d.kAxisZ.crossProduct(n);
			setBasis(origin, u, n);
		}

		protected void setBasis(Point3d origin, Vector3d u, Vector3d n)
		{
			m_origin = origin;
			m_normal = n.normal();
			m_u = u.normal();
			m_v = m_normal.crossProduct(m_u).normal();
		}

		public virtual Vector3d directionU
		{
			get { return m_u; }
		}

		public virtual Vector3d directionV
		{
			get { return m_v; }
		}

		#region PlanarEnt implementation

		public override void getCoefficients(ref double a, ref double b, ref double c, ref double d)
		{
			a = m_normal.x;
			b = m_normal.y;
			c = m_normal.z;
			d = -m_normal.dotProduct(m_origin - Point3d.kOrigin);
		}

		/// <summary>
		/// Parallel normals, either way round, and the other's point on this plane.
		/// </summary>
		public override bool isCoplanarTo(PlanarEnt otherPlnEnt, Tol tol)
		{
			return m_normal.isParallelTo(otherPlnEnt.normal, tol) && isOn(otherPlnEnt.pointOnPlane, tol);
		}

		public override Point3d pointOnPlane
		{
			get { return m_origin; }
		}

		public override Vector3d normal
		{
			get { return m_normal; }
		}

		#endregion

		#region Surface implementation

		public override SurfaceType SurfaceType
		{
			get { return SurfaceType.Plane; }
		}

		public double signedDistanceTo(Point3d pnt)
		{
			return (pnt - m_origin).dotProduct(m_normal);
		}

		public override Point3d closestPointTo(Point3d pnt, Tol tol)
		{
			return pnt - m_normal * signedDistanceTo(pnt);
		}

		public Point3d closestPointTo(Point3d pnt)
		{
			return closestPointTo(pnt, Tol.defaultTol);
		}

		public override double distanceTo(Point3d pnt, Tol tol)
		{
			return System.Math.Abs(signedDistanceTo(pnt));
		}

		public override bool isOn(Point3d pnt, ref Point2d paramPnt, Tol tol)
		{
			if (!isOn(pnt, tol))
				return false;
			paramPnt = paramOf(pnt, tol);
			return true;
		}

		public override Point3d evalPoint(Point2d param, out Vector3d normal)
		{
			normal = m_normal;
			return evalPoint(param);
		}

		[System.Obsolete("Use evalPoint(param, order, deriv)", true)]
		public override void evalTangents(Point2d param, out Vector3d vecU, out Vector3d vecV)
		{
			vecU = m_u;
			vecV = m_v;
		}

		public override Point3d evalPoint(Point2d param)
		{
			return m_origin + m_u * param.x + m_v * param.y;
		}

		public override Point3d evalPoint(Point2d param, int derivOrder, ref List<Vector3d> deriv)
		{
			if (deriv == null)
				deriv = new List<Vector3d>();
			deriv.Clear();
			if (derivOrder >= 1)
			{
				deriv.Add(m_u);
				deriv.Add(m_v);
			}
			for (int order = 2; order <= derivOrder; order++)
				for (int i = 0; i <= order; i++)
					deriv.Add(Vector3d.kZeroVec);
			return evalPoint(param);
		}

		public override bool isClosedInU(Tol tol)
		{
			return false;
		}

		public override bool isClosedInV(Tol tol)
		{
			return false;
		}

		/// <summary>
		/// The parameters of the point's projection onto the plane.
		/// </summary>
		public override Point2d paramOf(Point3d pnt, Tol tol)
		{
			Vector3d d = pnt - m_origin;
			return new Point2d(d.dotProduct(m_u), d.dotProduct(m_v));
		}

		public override bool isNormalReversed()
		{
			return m_reversed;
		}

		/// <summary>
		/// Flips the normal and V, so U x V stays the normal.
		/// </summary>
		public override void reverseNormal()
		{
			m_normal = -m_normal;
			m_v = -m_v;
			m_reversed = !m_reversed;
		}

		public override void getClosestPointTo(Point3d pnt, ref PointOnSurface surfPnt, Tol tol)
		{
			if (surfPnt == null)
				surfPnt = new PointOnSurface();
			surfPnt.surface = this;
			surfPnt.point = closestPointTo(pnt, tol);
			surfPnt.parameter = paramOf(pnt, tol);
		}

		public override void getEnvelope(ref Interval intervalU, ref Interval intervalV)
		{
			intervalU = new Interval(double.NegativeInfinity, double.PositiveInfinity);
			intervalV = new Interval(double.NegativeInfinity, double.PositiveInfinity);
		}

		public override bool isPlanar(out Plane plane)
		{
			plane = new Plane(this);
			return true;
		}

		#endregion

		#region Entity3d implementation

		public override Entity3dType EntityType
		{
			get { return Entity3dType.Plane; }
		}

		/// <summary>
		/// The same plane with the same normal direction.
		/// </summary>
		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			Plane other = ent as Plane;
			return other != null && other.EntityType == EntityType && m_normal.isCodirectionalTo(other.m_normal, tol) && isOn(other.m_origin, tol);
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			return distanceTo(pnt, tol) < tol.equalPoint;
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			Vector3d u = xfrm * m_u;
			Plane moved = new Plane(this);
			moved.setBasis(xfrm * m_origin, u, u.crossProduct(xfrm * m_v));
			return moved;
		}

		public override object Clone()
		{
			return new Plane(this);
		}

		#endregion

		protected Point3d m_origin;
		protected Vector3d m_normal;
		protected Vector3d m_u;
		protected Vector3d m_v;
		protected bool m_reversed;
	}
}
