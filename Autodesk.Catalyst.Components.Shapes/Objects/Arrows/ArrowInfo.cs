using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Shapes.Objects.Arrows
{
    /// <summary>
    /// What a linear arrow's outline is made from: its box, centred on the origin, and the point
    /// where the shaft meets the head (its y is half the shaft's width). The head's tip is at the
    /// box's side beyond that point.
    /// </summary>
    public class ShapeInfo
    {
        public ShapeInfo(SizeF boundingBox, Point2d shaftTransitionPoint)
        {
            BoundingBox = boundingBox;
            ShaftTransitionPoint = shaftTransitionPoint;
        }

        public SizeF BoundingBox { get; set; }

        public Point2d ShaftTransitionPoint { get; set; }
    }

    /// <summary>
    /// What a circular arrow's outline is made from: a band between an outer and an inner ellipse
    /// about the origin, swept from StartAngle (the tail) to EndAngle (the head). The point of angle
    /// t on the ellipse of radii a and b is (-a cos t, b sin t), so angles are measured from the
    /// point at -a on the x axis; the sweep runs from the start to the end angle the way t grows,
    /// a full turn added when the end angle is the smaller. The head stands on the band's end,
    /// reaching HeadExtent beyond both edges, and its tip lies HeadHeight along the band's middle
    /// tangent. Radii of opposite signs mirror the arrow.
    /// </summary>
    public class CircularArrowInfo
    {
        /// <summary>
        /// A band of the given width inside the outer ellipse; the inner minor radius shrinks in the
        /// ratio of the radii. The head reaches half the width beyond the band and is the width high.
        /// </summary>
        public CircularArrowInfo(double majorRadius, double minorRadius, double startAngle, double endAngle, double width)
        {
            OuterMajorRadius = majorRadius;
            OuterMinorRadius = minorRadius;
            InnerMajorRadius = majorRadius - width;
            InnerMinorRadius = majorRadius == 0 ? minorRadius : minorRadius - width * minorRadius / majorRadius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            HeadExtent = Math.Abs(width) / 2;
            HeadHeight = Math.Abs(width);
        }

        public double OuterMajorRadius { get; set; }

        public double OuterMinorRadius { get; set; }

        public double InnerMajorRadius { get; set; }

        public double InnerMinorRadius { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        public double HeadExtent { get; set; }

        public double HeadHeight { get; set; }

        /// <summary>
        /// The angle swept from the tail to the head, in [0, 2 pi).
        /// </summary>
        public double Sweep
        {
            get
            {
                double sweep = (EndAngle - StartAngle) % (2 * Math.PI);
                return sweep < 0 ? sweep + 2 * Math.PI : sweep;
            }
        }

        public static Point2d PointAt(double majorRadius, double minorRadius, double angle)
        {
            return new Point2d(-majorRadius * Math.Cos(angle), minorRadius * Math.Sin(angle));
        }

        public Point2d GetTailOuterPoint()
        {
            return PointAt(OuterMajorRadius, OuterMinorRadius, StartAngle);
        }

        public Point2d GetTailInnerPoint()
        {
            return PointAt(InnerMajorRadius, InnerMinorRadius, StartAngle);
        }

        public Point2d GetHeadOuterPoint()
        {
            return PointAt(OuterMajorRadius, OuterMinorRadius, EndAngle);
        }

        public Point2d GetHeadInnerPoint()
        {
            return PointAt(InnerMajorRadius, InnerMinorRadius, EndAngle);
        }

        /// <summary>
        /// The middle of the inner edge between tail and head.
        /// </summary>
        public Point2d GetInnerArcMidPoint()
        {
            return PointAt(InnerMajorRadius, InnerMinorRadius, StartAngle + Sweep / 2);
        }

        /// <summary>
        /// The corners of the head's base: outer is HeadExtent beyond the outer edge, inner HeadExtent
        /// inside the inner edge, both on ellipses of the band's ratio at the end angle.
        /// </summary>
        public void GetHeadExtentPoints(out Point2d outer, out Point2d inner)
        {
            outer = ExtentPoint(EndAngle, 1);
            inner = ExtentPoint(EndAngle, -1);
        }

        public Point2d GetHeadExtentInnerPoint()
        {
            return ExtentPoint(EndAngle, -1);
        }

        /// <summary>
        /// The middle of the band at the head's base.
        /// </summary>
        public Point2d GetHeadMidPoint()
        {
            return MidPoint(EndAngle);
        }

        /// <summary>
        /// A point a unit away from the head's mid point along the band's middle, the way the arrow
        /// points.
        /// </summary>
        public Point2d GetHeadMidTangentPoint()
        {
            return MidPoint(EndAngle) + Tangent(EndAngle);
        }

        public Point2d GetTipPoint()
        {
            return MidPoint(EndAngle) + Tangent(EndAngle) * HeadHeight;
        }

        internal Point2d ExtentPoint(double angle, int side)
        {
            // Outward is away from the centre whatever the signs of the radii.
            double ratio = OuterMajorRadius == 0 ? 1 : OuterMinorRadius / OuterMajorRadius;
            double step = side * Math.Sign(OuterMajorRadius == 0 ? 1 : OuterMajorRadius) * HeadExtent;
            double major = (side > 0 ? OuterMajorRadius : InnerMajorRadius) + step;
            double minor = (side > 0 ? OuterMinorRadius : InnerMinorRadius) + step * ratio;
            return PointAt(major, minor, angle);
        }

        internal Point2d MidPoint(double angle)
        {
            return PointAt((OuterMajorRadius + InnerMajorRadius) / 2, (OuterMinorRadius + InnerMinorRadius) / 2, angle);
        }

        /// <summary>
        /// The unit tangent of the band's middle at the angle, the way the angle grows.
        /// </summary>
        internal Vector2d Tangent(double angle)
        {
            Vector2d tangent = new Vector2d((OuterMajorRadius + InnerMajorRadius) / 2 * Math.Sin(angle),
                (OuterMinorRadius + InnerMinorRadius) / 2 * Math.Cos(angle));
            return tangent.length() == 0 ? Vector2d.kAxisY : tangent.normal();
        }
    }
}
