namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A parametric curve: a parameter t maps to a point in space.
	/// </summary>
	public abstract class Curve3d : Entity3d
	{
		public abstract Point3d evalPoint(double param);

		/// <summary>
		/// The parameter of the point of the curve nearest to pnt.
		/// </summary>
		public abstract double paramOf(Point3d pnt, Tol tol);

		public double paramOf(Point3d pnt)
		{
			return paramOf(pnt, Tol.defaultTol);
		}

		public abstract Point3d closestPointTo(Point3d pnt, Tol tol);

		/// <summary>
		/// Whether the point lies on the curve; if so, param is set to its parameter.
		/// </summary>
		public bool isOn(Point3d pnt, ref double param, Tol tol)
		{
			if (!isOn(pnt, tol))
			{
				return false;
			}
			param = paramOf(pnt, tol);
			return true;
		}
	}
}
