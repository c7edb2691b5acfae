namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A surface lying in one plane.
	/// </summary>
	public abstract class PlanarEnt : Surface
	{
		/// <summary>
		/// The plane's equation a*x + b*y + c*z + d = 0, with (a,b,c) the unit normal.
		/// </summary>
		public abstract void getCoefficients(ref double a, ref double b, ref double c, ref double d);

		public abstract bool isCoplanarTo(PlanarEnt otherPlnEnt, Tol tol);

		public abstract Point3d pointOnPlane { get; }

		public abstract Vector3d normal { get; }
	}
}
