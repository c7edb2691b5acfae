using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{
	/// <summary>
	/// A bounding sphere.
	/// </summary>
	public interface IBGBoundSphere
	{
		void getBoundSphere(out Point3d center, out double radius);
	}

	/// <summary>
	/// An oriented bounding box: its center, three unit edge directions and the length of the box
	/// along each.
	/// </summary>
	public interface IBGBoundBox
	{
		void getBoundBox(out Point3d center, out Vector3d direction1, out Vector3d direction2, out Vector3d direction3, out double[] lengths);
	}
}
