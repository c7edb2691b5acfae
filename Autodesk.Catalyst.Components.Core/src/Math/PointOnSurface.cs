namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A point of a surface together with its parameters.
	/// </summary>
	public class PointOnSurface
	{
		public Surface surface;
		public Point2d parameter;
		public Point3d point;
	}

	/// <summary>
	/// One hit of a curve on a surface: the point, its surface parameters and its curve parameter.
	/// </summary>
	public class CurveSurfIntPointData
	{
		public Point3d pnt;
		public Point2d uv;
		public double t;
	}
}
