namespace Autodesk.Catalyst.Components.Core.Math
{
	public enum Entity3dType
	{
		Plane,
		BoundedPlane,
		Polygon3d,
		Line3d,
		LineSeg3d,
		Ray3d,
		CircArc3d,
	}

	public enum SurfaceType
	{
		Plane,
	}
}
