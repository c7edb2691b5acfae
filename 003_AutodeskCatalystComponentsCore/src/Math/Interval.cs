namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A range of parameters from lower to upper; lower above upper is an empty range.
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
	}
}
