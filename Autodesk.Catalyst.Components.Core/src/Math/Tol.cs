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

		/// <summary>
		/// Bounds the difference between two angles, in radians, taken as one.
		/// </summary>
		public double equalAngle = 1.0e-10;

		/// <summary>
		/// Bounds a scalar taken as zero, such as the root of an equation.
		/// </summary>
		public double equalRoot = 1.0e-10;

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

		public bool isZero(double value)
		{
			return System.Math.Abs(value) <= equalRoot;
		}

		public bool isEqual(double a, double b)
		{
			return isZero(a - b);
		}

		private static Tol m_defaultTol = new Tol();
	}
}
