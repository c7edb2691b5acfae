using System;

namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Base of the 2D geometric entities; transformBy returns a moved copy.
	/// </summary>
	public abstract class Entity2d : ICloneable
	{
		public abstract Entity2d transformBy(Matrix2d xfrm);

		public abstract object Clone();
	}

	/// <summary>
	/// A straight segment from start to end.
	/// </summary>
	public class LineSeg2d : Entity2d
	{
		public LineSeg2d(Point2d start, Point2d end)
		{
			m_start = start;
			m_end = end;
		}

		public Point2d start
		{
			get { return m_start; }
		}

		public Point2d end
		{
			get { return m_end; }
		}

		public double length
		{
			get { return m_start.distanceTo(m_end); }
		}

		public override Entity2d transformBy(Matrix2d xfrm)
		{
			return new LineSeg2d(xfrm * m_start, xfrm * m_end);
		}

		public override object Clone()
		{
			return new LineSeg2d(m_start, m_end);
		}

		private Point2d m_start;
		private Point2d m_end;
	}

	/// <summary>
	/// An unbounded straight line through a point along a direction.
	/// </summary>
	public class Line2d : Entity2d
	{
		public Line2d(Point2d pnt, Vector2d vec)
		{
			m_point = pnt;
			m_direction = vec.normal();
		}

		/// <summary>
		/// The foot of the perpendicular from the point to the line.
		/// </summary>
		public Point2d closestPointTo(Point2d pnt)
		{
			return m_point + m_direction * (pnt - m_point).dotProduct(m_direction);
		}

		public override Entity2d transformBy(Matrix2d xfrm)
		{
			return new Line2d(xfrm * m_point, xfrm * m_direction);
		}

		public override object Clone()
		{
			return new Line2d(m_point, m_direction);
		}

		private Point2d m_point;
		private Vector2d m_direction;
	}

	/// <summary>
	/// An elliptical arc: the point of angle a is center + cos a * majorAxisLen * majorAxis + sin a *
	/// minorAxisLen * minorAxis, from startAngParam to endAngParam, with unit axes. It runs clockwise when the
	/// minor axis is the major axis turned clockwise.
	/// </summary>
	public class EllipArc2d : Entity2d
	{
		public EllipArc2d(Point2d center, Vector2d majorAxis, Vector2d minorAxis, double majorAxisLen, double minorAxisLen, double startAngle, double endAngle)
		{
			m_center = center;
			m_majorAxis = majorAxis.normal();
			m_minorAxis = minorAxis.normal();
			m_majorAxisLen = majorAxisLen;
			m_minorAxisLen = minorAxisLen;
			m_startAng = startAngle;
			m_endAng = endAngle;
		}

		public Point2d center
		{
			get { return m_center; }
		}

		protected Vector2d majorAxis
		{
			get { return m_majorAxis; }
		}

		protected Vector2d minorAxis
		{
			get { return m_minorAxis; }
		}

		public double majorAxisLen
		{
			get { return m_majorAxisLen; }
		}

		public double minorAxisLen
		{
			get { return m_minorAxisLen; }
		}

		public double startAngParam
		{
			get { return m_startAng; }
		}

		public double endAngParam
		{
			get { return m_endAng; }
		}

		public bool clockWise
		{
			get { return m_majorAxis.x * m_minorAxis.y - m_majorAxis.y * m_minorAxis.x < 0; }
		}

		public Point2d evalPoint(double angle)
		{
			return m_center + m_majorAxis * (System.Math.Cos(angle) * m_majorAxisLen) + m_minorAxis * (System.Math.Sin(angle) * m_minorAxisLen);
		}

		public Point2d startPoint
		{
			get { return evalPoint(m_startAng); }
		}

		public Point2d endPoint
		{
			get { return evalPoint(m_endAng); }
		}

		/// <summary>
		/// A full turn or more.
		/// </summary>
		public bool isClosed()
		{
			return m_endAng - m_startAng >= 2.0 * System.Math.PI - Tol.defaultTol.equalAngle;
		}

		/// <summary>
		/// The transform is taken to keep the axes perpendicular (a rigid move, maybe with a
		/// uniform scale and a mirror).
		/// </summary>
		public override Entity2d transformBy(Matrix2d xfrm)
		{
			Vector2d major = xfrm * (m_majorAxis * m_majorAxisLen);
			Vector2d minor = xfrm * (m_minorAxis * m_minorAxisLen);
			return new EllipArc2d(xfrm * m_center, major, minor, major.length(), minor.length(), m_startAng, m_endAng);
		}

		public override object Clone()
		{
			return new EllipArc2d(m_center, m_majorAxis, m_minorAxis, m_majorAxisLen, m_minorAxisLen, m_startAng, m_endAng);
		}

		private Point2d m_center;
		private Vector2d m_majorAxis;
		private Vector2d m_minorAxis;
		private double m_majorAxisLen;
		private double m_minorAxisLen;
		private double m_startAng;
		private double m_endAng;
	}

	/// <summary>
	/// A circular arc: an elliptical arc with equal radii.
	/// </summary>
	public class CircArc2d : EllipArc2d
	{
		/// <summary>
		/// The arc of the circle from startAngle to endAngle, measured from refVec, turning
		/// counter-clockwise, or clockwise when isClockWise.
		/// </summary>
		public CircArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d refVec, bool isClockWise)
			: base(center, refVec, isClockWise ? new Vector2d(refVec.y, -refVec.x) : new Vector2d(-refVec.y, refVec.x), radius, radius, startAngle, endAngle)
		{
		}

		public double radius
		{
			get { return majorAxisLen; }
		}

		public override Entity2d transformBy(Matrix2d xfrm)
		{
			Vector2d r = xfrm * majorAxis;
			Vector2d m = xfrm * minorAxis;
			return new CircArc2d(xfrm * center, radius * r.length(), startAngParam, endAngParam, r, r.x * m.y - r.y * m.x < 0);
		}

		public override object Clone()
		{
			return new CircArc2d(center, radius, startAngParam, endAngParam, majorAxis, clockWise);
		}
	}
}
