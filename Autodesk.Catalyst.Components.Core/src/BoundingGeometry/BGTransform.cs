using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{
	/// <summary>
	/// The transform of a link in the bounding tree.
	/// </summary>
	public class BGTransform
	{
		private Matrix3d m_matrix;

		public BGTransform(Matrix3d matrix)
		{
			m_matrix = matrix;
		}

		public Matrix3d Matrix
		{
			get { return m_matrix; }
			set { m_matrix = value; }
		}

		public static implicit operator BGTransform(Matrix3d matrix)
		{
			return new BGTransform(matrix);
		}
	}
}
