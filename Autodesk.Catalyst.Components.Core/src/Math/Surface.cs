using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A parametric surface: a point of parameters (u,v) maps to a point in space.
	/// </summary>
	public abstract class Surface : Entity3d
	{
		public abstract SurfaceType SurfaceType { get; }

		public abstract Point3d closestPointTo(Point3d pnt, Tol tol);

		public abstract double distanceTo(Point3d pnt, Tol tol);

		public abstract bool isOn(Point3d pnt, ref Point2d paramPnt, Tol tol);

		public abstract Point3d evalPoint(Point2d param, out Vector3d normal);

		[Obsolete("Use evalPoint(param, order, deriv)", true)]
		public abstract void evalTangents(Point2d param, out Vector3d vecU, out Vector3d vecV);

		public abstract Point3d evalPoint(Point2d param);

		/// <summary>
		/// Fills deriv with the partial derivatives up to derivOrder: for order 1, d/du then d/dv.
		/// </summary>
		public abstract Point3d evalPoint(Point2d param, int derivOrder, ref List<Vector3d> deriv);

		public abstract bool isClosedInU(Tol tol);

		public abstract bool isClosedInV(Tol tol);

		public abstract Point2d paramOf(Point3d pnt, Tol tol);

		public abstract bool isNormalReversed();

		public abstract void reverseNormal();

		public abstract void getClosestPointTo(Point3d pnt, ref PointOnSurface surfPnt, Tol tol);

		public abstract void getEnvelope(ref Interval intervalU, ref Interval intervalV);

		public abstract bool isPlanar(out Plane plane);
	}
}
