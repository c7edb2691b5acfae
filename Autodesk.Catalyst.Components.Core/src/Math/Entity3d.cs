using System;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Base of the 3D geometric entities. The moves (mirror, rotateBy, scaleBy, translateBy) go
	/// through transformBy, which returns a moved copy and leaves the entity as it is.
	/// </summary>
	public abstract class Entity3d : GeomEnt, ICloneable
	{
		public abstract Entity3dType EntityType { get; }

		public abstract bool isEqualTo(Entity3d ent, Tol tol);

		public abstract bool isOn(Point3d pnt, Tol tol);

		public abstract Entity3d transformBy(Matrix3d xfrm);

		public abstract object Clone();

		public virtual Entity3d mirror(Plane plane)
		{
			return transformBy(Matrix3d.mirroring(plane));
		}

		public virtual Entity3d rotateBy(double angle, Vector3d vec, Point3d wrtPoint)
		{
			Matrix3d m = new Matrix3d();
			m.setRotation(wrtPoint, vec, angle);
			return transformBy(m);
		}

		public virtual Entity3d scaleBy(double scaleFactor, Point3d wrtPoint)
		{
			return transformBy(Matrix3d.scaling(scaleFactor, wrtPoint));
		}

		public virtual Entity3d translateBy(Vector3d translateVec)
		{
			return transformBy(new Matrix3d(translateVec));
		}

		public bool isEqualTo(Entity3d ent)
		{
			return isEqualTo(ent, Tol.defaultTol);
		}

		public bool isOn(Point3d pnt)
		{
			return isOn(pnt, Tol.defaultTol);
		}
	}
}
