namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// A straight segment from start (parameter 0) to end (parameter 1).
	/// </summary>
	public class LineSeg3d : LinearEnt3d
	{
		public LineSeg3d(Point3d start, Point3d end)
			: base(start, end - start)
		{
		}

		public Point3d start
		{
			get { return m_point; }
		}

		public Point3d end
		{
			get { return m_point + m_vector; }
		}

		/// <summary>
		/// The distance from start to end.
		/// </summary>
		public double length()
		{
			return m_vector.length();
		}

		public Point3d midPoint
		{
			get { return m_point + m_vector * 0.5; }
		}

		/// <summary>
		/// Makes this the part of its line between the interval's parameters.
		/// </summary>
		public void setInterval(Interval interval)
		{
			Point3d s = evalPoint(interval.lower), e = evalPoint(interval.upper);
			m_point = s;
			m_vector = e - s;
		}

		public override bool hasStartPoint(ref Point3d startPnt)
		{
			startPnt = start;
			return true;
		}

		public override bool hasEndPoint(ref Point3d endPnt)
		{
			endPnt = end;
			return true;
		}

		protected override double clampParam(double param)
		{
			return param < 0.0 ? 0.0 : (param > 1.0 ? 1.0 : param);
		}

		public override Entity3dType EntityType
		{
			get { return Entity3dType.LineSeg3d; }
		}

		/// <summary>
		/// The same two end points in the same order.
		/// </summary>
		public override bool isEqualTo(Entity3d ent, Tol tol)
		{
			LineSeg3d other = ent as LineSeg3d;
			return other != null && start.isEqualTo(other.start, tol) && end.isEqualTo(other.end, tol);
		}

		public override Entity3d transformBy(Matrix3d xfrm)
		{
			return new LineSeg3d(xfrm * start, xfrm * end);
		}

		public override object Clone()
		{
			return new LineSeg3d(start, end);
		}
	}
}
