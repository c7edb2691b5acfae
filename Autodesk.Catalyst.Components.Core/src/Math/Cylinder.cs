using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A circular cylinder around the axis through origin along axisOfSymmetry (a unit vector). The
	/// point of parameters (u, v) is origin + v * axisOfSymmetry + radius * (cos u * refAxis + sin u
	/// * (axisOfSymmetry x refAxis)); height is the range of v and the angles run over a full turn.
	/// </summary>
	public class Cylinder : Surface
	{
		public Cylinder(double radius, Point3d origin, Vector3d axisOfSymmetry, Vector3d refAxis, Interval height)
		{
			m_radius = radius;
			m_origin = origin;
			m_axis = axisOfSymmetry.normal();
			m_ref = (refAxis - m_axis * refAxis.dotProduct(m_axis)).normal();
			if (m_ref.isZeroLength())
				m_ref = m_axis.perpVector();
			m_height = height;
		}

		public double radius
		{
			get { return m_radius; }
		}

		public Point3d origin
		{
			get { return m_origin; }
		}

		public Vector3d axisOfSymmetry
		{
			get { return m_axis; }
		}

		public Interval height
		{
			get { return m_height; }
		}

		private Vector3d radial(double u)
		{
			return m_ref * System.Math.Cos(u) + m_axis.crossProduct(m_ref) * System.Math.Sin(u);
		}

		public override SurfaceType SurfaceType
		{
			get { return SurfaceType.Cylinder; }
		}

		/// <summary>
		/// The angle of the point about the axis, in [0, 2 pi), and its height along it.
		/// </summary>
		public override Point2d paramOf(Point3d pnt, Tol tol)
		{
			Vector3d d = pnt - m_origin;
			double a = System.Math.Atan2(d.dotProduct(m_axis.crossProduct(m_ref)), d.dotProduct(m_ref));
			return new Point2d(a < 0.0 ? a + 2.0 * System.Math.PI : a, d.dotProduct(m_axis));
		}

		public override Point3d evalPoint(Point2d param)
		{
			return m_origin + m_axis * param.y + radial(param.x) * m_radius;
		}

		public override Point3d evalPoint(Point2d param, out Vector3d normal)
		{
			normal = m_reversed ? -radial(param.x) : radial(param.x);
			return evalPoint(param);
		}

		[System.Obsolete("Use evalPoint(param, order, deriv)", true)]
		public override void evalTangents(Point2d param, out Vector3d vecU, out Vector3d vecV)
		{
			vecU = m_axis.crossProduct(radial(param.x)) * m_radius;
			vecV = m_axis;
		}

		public override Point3d evalPoint(Point2d param, int derivOrder, ref List<Vector3d> deriv)
		{
			if (deriv == null)
				deriv = new List<Vector3d>();
			deriv.Clear();
			Vector3d r = radial(param.x), t = m_axis.crossProduct(r);
			if (derivOrder >= 1)
			{
				deriv.Add(t * m_radius);
				deriv.Add(m_axis);
			}
			if (derivOrder >= 2)
			{
				deriv.Add(-r * m_radius);
				deriv.Add(Vector3d.kZeroVec);
				deriv.Add(Vector3d.kZeroVec);
			}
			return evalPoint(param);
		}

		/// <summary>
		/// The foot on the surface, with its height kept within the cylinder's height.
		/// </summary>
		public override Point3d closestPointTo(Point3d pnt, Tol tol)
		{
			Point2d p = paramOf(pnt, tol);
			p.y = System.Math.Max(m_height.lower, System.Math.Min(m_height.upper, p.y));
			return evalPoint(p);
		}

		public override double distanceTo(Point3d pnt, Tol tol)
		{
			return closestPointTo(pnt, tol).distanceTo(pnt);
		}

		public override bool isOn(Point3d pnt, ref Point2d paramPnt, Tol tol)
		{
			if (!isOn(pnt, tol))
				return false;
			paramPnt = paramOf(pnt, tol);
			return true;
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			return distanceTo(pnt, tol) < tol.equalPoint;
		}

		public override bool isClosedInU(Tol tol)
		{
			return true;
		}

		public override bool isClosedInV(Tol tol)
		{
			return false;
		}

		public override bool isNormalReversed()
		{
			return m_reversed;
		}

		/// <summary>
		/// Makes the normal point to the axis instead of away from it.
		/// </summary>
		public override void reverseNormal()
		{
			m_reversed = !m_reversed;
		}

		public override void getClosestPointTo(Point3d pnt, ref PointOnSurface surfPnt, Tol tol)
		{
			if (surfPnt == null)
				surfPnt = new PointOnSurface();
			surfPnt.surface = this;
			surfPnt.point = closestPointTo(pnt, tol);
			surfPnt.parameter = paramOf(surfPnt.point, tol);
		}

		public override void getEnvelope(ref Interval intervalU, ref Interval intervalV)
		{
			intervalU = new Interval(0.0, 2.0 * System.Math.PI);
			intervalV = m_height;
		}

		public override bool isPlanar(out Plane plane)
		{
			plane = null;
			return false;
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.Cylinder; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			Cylinder other = ent as Cylinder;
			return other != null && System.Math.Abs(m_radius - other.m_radius) < tol.equalPoint
				&& m_axis.isParallelTo(other.m_axis, tol) && new Line3d(m_origin, m_axis).isOn(other.m_origin, tol);
		}

		/// <summary>
		/// The transform is taken to be rigid.
		/// </summary>
		public override Entity3d transformBy(Matrix3d xfrm)
		{
			Cylinder moved = new Cylinder(m_radius, xfrm * m_origin, xfrm * m_axis, xfrm * m_ref, m_height);
			moved.m_reversed = m_reversed;
			return moved;
		}

		public override object Clone()
		{
			return transformBy(Matrix3d.Identity);
		}

		private double m_radius;
		private Point3d m_origin;
		private Vector3d m_axis;
		private Vector3d m_ref;
		private Interval m_height;
		private bool m_reversed;
	}
}
