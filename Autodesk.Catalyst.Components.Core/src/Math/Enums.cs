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
		/// <summary>
		/// A whole circle.
		/// </summary>
		Circle,
		/// <summary>
		/// A part of a circle.
		/// </summary>
		CircArc,
		Ellipse,
		Cylinder,
	}

	public enum SurfaceType
	{
		Plane,
		Planar = Plane,
		kPlaneType = Plane,
		Cylinder,
	}
}
