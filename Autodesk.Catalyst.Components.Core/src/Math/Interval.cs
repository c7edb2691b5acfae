namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A range of parameters from lower to upper; lower above upper is an empty range, and an
	/// infinite end is an open one.
	/// </summary>
	public struct Interval
	{
		public double lower;
		public double upper;

		public Interval(double lowerBound, double upperBound)
		{
			lower = lowerBound;
			upper = upperBound;
		}

		public double length
		{
			get { return upper - lower; }
		}

		/// <summary>
		/// False when the range runs down without end (lower is negative infinity).
		/// </summary>
		public bool boundedBelow
		{
			get { return !double.IsNegativeInfinity(lower); }
		}

		/// <summary>
		/// False when the range runs up without end (upper is positive infinity).
		/// </summary>
		public bool boundedAbove
		{
			get { return !double.IsPositiveInfinity(upper); }
		}
	}
}
