namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// The surface a circle sweeps as it turns about an axis; its centre is the point of the axis in
	/// the circle's plane. Readers of model files derive the kinds of torus they hold from it.
	/// </summary>
	public abstract class Torus : Surface
	{
		public abstract Point3d Center { get; }

		public abstract Vector3d Axis { get; }
	}
}
