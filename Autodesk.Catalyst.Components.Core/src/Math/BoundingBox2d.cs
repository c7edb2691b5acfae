using System.Drawing;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// An axis-aligned rectangle of the plane, from its least to its greatest corner.
	/// </summary>
	public class BoundingBox2d
	{
		private Point2d mMinPoint;
		private Point2d mMaxPoint;

		public BoundingBox2d(Point2d minPoint, Point2d maxPoint)
		{
			mMinPoint = minPoint;
			mMaxPoint = maxPoint;
		}

		/// <summary>
		/// The width and height of the box.
		/// </summary>
		public static explicit operator SizeF(BoundingBox2d box)
		{
			return new SizeF((float)(box.mMaxPoint.x - box.mMinPoint.x), (float)(box.mMaxPoint.y - box.mMinPoint.y));
		}
	}
}
