namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A half-line from its base point (parameter 0) along its direction.
	/// </summary>
	public class Ray3d : LinearEnt3d
	{
		public Ray3d(Point3d pnt, Vector3d vec)
			: base(pnt, vec)
		{
		}

		protected override double clampParam(double param)
		{
			return param < 0.0 ? 0.0 : param;
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.Ray3d; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			Ray3d other = ent as Ray3d;
			return other != null && m_point.isEqualTo(other.m_point, tol) && direction.isCodirectionalTo(other.direction, tol);
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			return new Ray3d(xfrm * m_point, xfrm * m_vector);
		}

		public override object Clone()
		{
			return new Ray3d(m_point, m_vector);
		}
	}
}
