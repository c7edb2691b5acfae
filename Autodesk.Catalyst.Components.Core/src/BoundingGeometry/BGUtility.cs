using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{
	/// <summary>
	/// Bounding spheres of the objects held by the bounding tree.
	/// </summary>
	public static class BGUtility
	{
		/// <summary>
		/// The object's own bounding sphere, or null when it has none.
		/// </summary>
		public static IBGBoundSphere getBoundSphereInterface(object obj)
		{
			return obj as IBGBoundSphere;
		}

		/// <summary>
		/// The object's bounding sphere moved by the transform; its radius grows by the largest
		/// scale of the transform. Null when the object has no sphere.
		/// </summary>
		public static IBGBoundSphere transformBGInterface(object obj, BGTransform transform)
		{
			IBGBoundSphere sphere = getBoundSphereInterface(obj);
			if (sphere == null || transform == null)
				return sphere;
			Point3d center;
			double radius;
			sphere.getBoundSphere(out center, out radius);
			Matrix3d m = transform.Matrix;
			double scale = System.Math.Max((m * Vector3d.kAxisX).length(), System.Math.Max((m * Vector3d.kAxisY).length(), (m * Vector3d.kAxisZ).length()));
			return new BGBoundSphere(m * center, radius * scale);
		}

		private class BGBoundSphere : IBGBoundSphere
		{
			private Point3d m_center;
			private double m_radius;

			public BGBoundSphere(Point3d center, double radius)
			{
				m_center = center;
				m_radius = radius;
			}

			public void getBoundSphere(out Point3d center, out double radius)
			{
				center = m_center;
				radius = m_radius;
			}
		}
	}
}
