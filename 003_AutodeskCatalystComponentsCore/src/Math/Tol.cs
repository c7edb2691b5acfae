namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Tolerances for comparisons: equalPoint bounds the distance between two points taken as one,
	/// equalVector bounds the difference between two unit directions taken as one.
	/// </summary>
	public class Tol
	{
		public double equalPoint;
		public double equalVector;

		public static Tol defaultTol { get { return m_defaultTol; } }

		public Tol()
		{
			equalPoint = 1.0e-10;
			equalVector = 1.0e-12;
		}

		public Tol(double point, double vector)
		{
			equalPoint = point;
			equalVector = vector;
		}

		private static Tol m_defaultTol = new Tol();
	}
}
