/*
 * Infinite line held as a base point plus a vector; transforming and cloning return new lines.
 */
namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// An unbounded straight line.
	/// </summary>
	public class Line3d : LinearEnt3d
	{
		public Line3d(Point3d pnt, Vector3d vec)
			: base(pnt, vec)
		{
		}

		public Line3d(Point3d pnt1, Point3d pnt2)
			: base(pnt1, pnt2 - pnt1)
		{
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.Line3d; }
		}

		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			Line3d other = ent as Line3d;
			// Lines are equal when their directions are parallel within tol and the other line's
			// base point lies on this line, so base points and vector lengths may differ.
			return other != null && other.EntityType == EntityType && direction.isParallelTo(other.direction, tol) && isOn(other.m_point, tol);
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			return new Line3d(xfrm * m_point, xfrm * m_vector);
		}

		public override object Clone()
		{
			return new Line3d(m_point, m_vector);
		}
	}
}
