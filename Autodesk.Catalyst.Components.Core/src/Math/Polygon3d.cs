/*
 * Stores a polygon as an ordered array of 3D points with a parallel array holding one parameter
 * value per point. Read-only properties expose the arrays, their count, and their first and last
 * entries. It is typed as a PlanarEnt and reports itself as a plane surface and a Polygon3d
 * entity.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.Math
{
	public class Polygon3d : PlanarEnt
	{
		#region Constructors and Destructor

		public Polygon3d()
		{
			// With no arguments the polygon is a two-point segment from the origin to (1,0,0),
			// with parameters 0 and 1, so StartParam is 0 and EndParam is 1.
			m_points = new Point3d[2];
			m_points[0].set(0.0, 0.0, 0.0);
			m_points[1].set(1.0, 0.0, 0.0);

			m_parameters = new double[2];
			m_parameters[0] = 0.0;
			m_parameters[1] = 1.0;
		}

		public Polygon3d(Point3d[] points, double[] parameters)
		{
			// Both arrays must be non-null and the same length; each failed check, including a
			// length mismatch, throws ArgumentNullException.
			if (points == null) throw new ArgumentNullException();
			if (parameters == null) throw new ArgumentNullException();

			if (points.Length != parameters.Length) throw new ArgumentNullException();

			// The caller's arrays are stored by reference, not copied, so later edits to them
			// change this polygon.
			m_points = points;
			m_parameters = parameters;
		}

		#endregion

		#region Public Methods

		public Point3d[] Points
		{
			// Returns the internal array itself, so writing an element through it alters the
			// polygon.
			get { return m_points; }
		}

		public int PointsCount
		{
			// Guards against null, though both constructors leave m_points non-null; a count of 0
			// comes from zero-length arrays passed to the second constructor.
			get { return m_points != null ? m_points.Length : 0; }
		}

		public double[] Parameters
		{
			get { return m_parameters; }
		}

		public double StartParam
		{
			// Zero-length parameter arrays fall back to 0 instead of throwing; for example,
			// parameters {0, 2.5, 4} give StartParam 0 and EndParam 4.
			get { return (m_parameters != null && m_parameters.Length > 0 ? m_parameters[0] : 0); }
		}

		public double EndParam
		{
			get { return (m_parameters != null && m_parameters.Length > 0 ? m_parameters[m_parameters.Length - 1] : 0); }
		}

		public Point3d StartPoint
		{
			// An empty point array returns a new origin point, so this value alone cannot tell an
			// empty polygon from one that starts at the origin.
			get { return (m_points != null && m_points.Length > 0 ? m_points[0] : new Point3d(0, 0, 0)); }
		}

		public Point3d EndPoint
		{
			get { return (m_points != null && m_points.Length > 0 ? m_points[m_points.Length - 1] : new Point3d(0, 0, 0)); }
		}

		#endregion

		#region PlanarEnt implementation

		public override void getCoefficients(ref double a, ref double b, ref double c, ref double d)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isCoplanarTo(PlanarEnt otherPlnEnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Point3d pointOnPlane
		{
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		public override Vector3d normal
		{
			get { throw new System.Exception("The method or operation is not implemented."); }
		}

		public override SurfaceType SurfaceType
		{
			// The plane classification is constant, and no check is made that the stored points
			// are coplanar.
			get { return SurfaceType.Plane; }
		}

		public override Point3d closestPointTo(Point3d pnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override double distanceTo(Point3d pnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isOn(Point3d pnt, ref Point2d paramPnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Point3d evalPoint(Point2d param, out Vector3d normal)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Marked obsolete with error set to true, so any call to this override fails to compile.
		/// </summary>
		[System.Obsolete("Use evalPoint(param, order, deriv)", true)]
		public override void evalTangents(Point2d param, out Vector3d vecU, out Vector3d vecV)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Point3d evalPoint(Point2d param)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Point3d evalPoint(Point2d param, int derivOrder, ref List<Vector3d> deriv)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isClosedInU(Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isClosedInV(Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Point2d paramOf(Point3d pnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isNormalReversed()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override void reverseNormal()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override void getClosestPointTo(Point3d pnt, ref PointOnSurface surfPnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override void getEnvelope(ref Interval intervalU, ref Interval intervalV)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isPlanar(out Plane plane)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Entity3d implementation

		public override Entity3dType EntityType
		{
			// EntityType is fixed to Polygon3d, whatever the points are.
			get { return Entity3dType.Polygon3d; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool isOn(Point3d pnt, Tol tol)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Entity3d mirror(Plane plane)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Entity3d rotateBy(double angle, Vector3d vec, Point3d wrtPoint)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Entity3d scaleBy(double scaleFactor, Point3d wrtPoint)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override Entity3d translateBy(Vector3d translateVec)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#endregion

		/// <summary>
		/// Parallel to m_parameters; both constructors keep the two arrays the same length.
		/// </summary>
		Point3d[] m_points;
		double[] m_parameters;
	}
}
