namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A bounding block: the parallelepiped basePoint + a * direction1 + b * direction2 + c *
	/// direction3 for a, b, c in [0,1]. A new block is empty until it is extended. Extending gives
	/// the box along the world axes around both.
	/// </summary>
	public class BoundBlock3d
	{
		public BoundBlock3d()
		{
			mIsEmpty = true;
		}

		/// <summary>
		/// The box along the world axes between two opposite corners.
		/// </summary>
		public BoundBlock3d(Point3d point1, Point3d point2)
		{
			setMinMax(point1, point1);
			extend(point2);
		}

		public BoundBlock3d(Point3d basePoint, Vector3d dir1, Vector3d dir2, Vector3d dir3)
		{
			mBasePoint = basePoint;
			mDirection1 = dir1;
			mDirection2 = dir2;
			mDirection3 = dir3;
		}

		public BoundBlock3d(BoundBlock3d src)
		{
			mIsEmpty = src.mIsEmpty;
			mBasePoint = src.mBasePoint;
			mDirection1 = src.mDirection1;
			mDirection2 = src.mDirection2;
			mDirection3 = src.mDirection3;
		}

		public Point3d basePoint
		{
			get { return mBasePoint; }
		}

		public Vector3d direction1
		{
			get { return mDirection1; }
		}

		public Vector3d direction2
		{
			get { return mDirection2; }
		}

		public Vector3d direction3
		{
			get { return mDirection3; }
		}

		/// <summary>
		/// The lowest and highest corners of the box along the world axes around the block; both
		/// are left as they are for an empty block.
		/// </summary>
		public void getMinMaxPoints(ref Point3d minPoint, ref Point3d maxPoint)
		{
			if (mIsEmpty)
				return;
			Point3d lo = mBasePoint, hi = mBasePoint;
			for (int i = 1; i < 8; i++)
			{
				Point3d c = mBasePoint;
				if ((i & 1) != 0) c = c + mDirection1;
				if ((i & 2) != 0) c = c + mDirection2;
				if ((i & 4) != 0) c = c + mDirection3;
				lo.set(System.Math.Min(lo.x, c.x), System.Math.Min(lo.y, c.y), System.Math.Min(lo.z, c.z));
				hi.set(System.Math.Max(hi.x, c.x), System.Math.Max(hi.y, c.y), System.Math.Max(hi.z, c.z));
			}
			minPoint = lo;
			maxPoint = hi;
		}

		private void setMinMax(Point3d lo, Point3d hi)
		{
			mIsEmpty = false;
			mBasePoint = lo;
			mDirection1 = new Vector3d(hi.x - lo.x, 0, 0);
			mDirection2 = new Vector3d(0, hi.y - lo.y, 0);
			mDirection3 = new Vector3d(0, 0, hi.z - lo.z);
		}

		public BoundBlock3d extend(Point3d point)
		{
			if (mIsEmpty)
			{
				setMinMax(point, point);
				return this;
			}
			Point3d lo = Point3d.kOrigin, hi = Point3d.kOrigin;
			getMinMaxPoints(ref lo, ref hi);
			setMinMax(new Point3d(System.Math.Min(lo.x, point.x), System.Math.Min(lo.y, point.y), System.Math.Min(lo.z, point.z)),
				new Point3d(System.Math.Max(hi.x, point.x), System.Math.Max(hi.y, point.y), System.Math.Max(hi.z, point.z)));
			return this;
		}

		/// <summary>
		/// Grows this to the box along the world axes around this and the other block; an empty
		/// other block changes nothing.
		/// </summary>
		public BoundBlock3d extend(BoundBlock3d block)
		{
			if (block == null || block.mIsEmpty)
				return this;
			Point3d lo = Point3d.kOrigin, hi = Point3d.kOrigin;
			block.getMinMaxPoints(ref lo, ref hi);
			extend(lo);
			return extend(hi);
		}

		public BoundBlock3d orthoExtend(Point3d point)
		{
			return extend(point);
		}

		public BoundBlock3d orthoExtend(BoundBlock3d block)
		{
			return extend(block);
		}

		/// <summary>
		/// The block moved by the transform; it stays a parallelepiped.
		/// </summary>
		public static BoundBlock3d operator *(Matrix3d mat, BoundBlock3d block)
		{
			if (block.mIsEmpty)
				return new BoundBlock3d();
			return new BoundBlock3d(mat * block.mBasePoint, mat * block.mDirection1, mat * block.mDirection2, mat * block.mDirection3);
		}

		private bool mIsEmpty;
		private Point3d mBasePoint;
		private Vector3d mDirection1;
		private Vector3d mDirection2;
		private Vector3d mDirection3;
	}
}
