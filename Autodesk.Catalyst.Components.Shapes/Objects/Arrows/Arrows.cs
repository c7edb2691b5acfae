using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Path = Autodesk.Catalyst.Components.Profiles.Objects.Path;

namespace Autodesk.Catalyst.Components.Shapes.Objects.Arrows
{
    /// <summary>
    /// A straight arrow: a shaft and a head (two with DoubleHeaded) filling its box.
    /// </summary>
    public class LinearArrow : Shape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{5E8B2D41-A6C3-4F97-B1D0-9C4A7E3F2B86}");

        public LinearArrow() : this(gUniqueIdentifier, "Linear Arrow") { }

        protected LinearArrow(Guid uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }

        protected virtual bool DoubleHeaded
        {
            get { return false; }
        }

        public Profile CreateProfile(ShapeInfo info, IStorageProvider provider)
        {
            Profile profile = NewProfile(provider);
            SizeF box = info.BoundingBox;
            profile.CircumscribedBoundingBox = new Size((int)Math.Round(Math.Abs(box.Width)), (int)Math.Round(Math.Abs(box.Height)));
            profile.InscribedBoundingBox = profile.CircumscribedBoundingBox;
            profile.Paths.Add(Outline(box.Width, box.Height, info.ShaftTransitionPoint));
            return profile;
        }

        /// <summary>
        /// A box alone gives a head a third of the box long and a shaft half the box high.
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            paths.Add(Outline(width, height, new Point2d(-width / 2 + width / 3, height / 4)));
        }

        /// <summary>
        /// The tip is at -width / 2 on the x axis (the other end too when double headed); the head's
        /// base crosses the box at the transition point's x, the shaft is twice its y wide. A
        /// negative width mirrors the arrow.
        /// </summary>
        private Path Outline(double width, double height, Point2d transition)
        {
            double w = width / 2, h = Math.Abs(height) / 2, x = transition.x, y = Math.Abs(transition.y);
            List<Point2d> points = new List<Point2d>
            {
                new Point2d(-w, 0), new Point2d(x, -h), new Point2d(x, -y)
            };
            if (DoubleHeaded)
            {
                points.AddRange(new[] { new Point2d(-x, -y), new Point2d(-x, -h), new Point2d(w, 0), new Point2d(-x, h), new Point2d(-x, y) });
            }
            else
            {
                points.AddRange(new[] { new Point2d(w, -y), new Point2d(w, y) });
            }
            points.AddRange(new[] { new Point2d(x, y), new Point2d(x, h) });
            return Polygon(points.ToArray());
        }
    }

    public class DoubleHeadedLinearArrow : LinearArrow
    {
        public static new readonly Guid gUniqueIdentifier = new Guid("{C93A6F28-1E4D-4B75-8A02-F6D1B9E4C537}");

        public DoubleHeadedLinearArrow() : base(gUniqueIdentifier, "Double Headed Linear Arrow") { }

        protected override bool DoubleHeaded
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A curved arrow round an axis: the band and head of a CircularArrowInfo (a head at the tail
    /// too when double headed).
    /// </summary>
    public class CircularArrow : Shape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{0F4C7B93-D2A8-4E61-B3F5-8A1E6C9D2074}");

        public CircularArrow() : this(gUniqueIdentifier, "Circular Arrow") { }

        protected CircularArrow(Guid uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }

        protected virtual bool DoubleHeaded
        {
            get { return false; }
        }

        public Profile CreateProfile(CircularArrowInfo info, IStorageProvider provider)
        {
            Profile profile = NewProfile(provider);
            double ratio = info.OuterMajorRadius == 0 ? 1 : Math.Abs(info.OuterMinorRadius / info.OuterMajorRadius);
            double width = (Math.Abs(info.OuterMajorRadius) + info.HeadExtent) * 2;
            double height = (Math.Abs(info.OuterMinorRadius) + info.HeadExtent * ratio) * 2;
            profile.CircumscribedBoundingBox = new Size((int)Math.Round(width), (int)Math.Round(height));
            profile.InscribedBoundingBox = profile.CircumscribedBoundingBox;
            profile.Paths.Add(Outline(info));
            return profile;
        }

        /// <summary>
        /// A box alone gives three quarters of a turn filling it, a band a fifth of it wide.
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            double band = width / 5;
            CircularArrowInfo info = new CircularArrowInfo(width / 2 - band / 2, height / 2 - band / 2, 0, 1.5 * Math.PI, band);
            paths.Add(Outline(info));
        }

        /// <summary>
        /// Along the outer edge from tail to head, round the head to its tip, back along the inner
        /// edge.
        /// </summary>
        private Path Outline(CircularArrowInfo info)
        {
            double start = info.StartAngle, end = start + info.Sweep;
            Path path = new Path();
            Point2d tailOuter = CircularArrowInfo.PointAt(info.OuterMajorRadius, info.OuterMinorRadius, start);
            Point2d tailInner = CircularArrowInfo.PointAt(info.InnerMajorRadius, info.InnerMinorRadius, start);
            if (DoubleHeaded)
            {
                Point2d tailTip = info.MidPoint(start) - info.Tangent(start) * info.HeadHeight;
                Point2d from = info.ExtentPoint(start, -1);
                foreach (Point2d to in new[] { tailTip, info.ExtentPoint(start, 1), tailOuter })
                {
                    path.Entities.Add(new LineSeg2d(from, to));
                    from = to;
                }
            }
            path.Entities.Add(Band(info.OuterMajorRadius, info.OuterMinorRadius, start, end, false));
            Point2d outer, inner;
            info.GetHeadExtentPoints(out outer, out inner);
            Point2d previous = CircularArrowInfo.PointAt(info.OuterMajorRadius, info.OuterMinorRadius, end);
            foreach (Point2d next in new[] { outer, info.GetTipPoint(), inner, CircularArrowInfo.PointAt(info.InnerMajorRadius, info.InnerMinorRadius, end) })
            {
                path.Entities.Add(new LineSeg2d(previous, next));
                previous = next;
            }
            path.Entities.Add(Band(info.InnerMajorRadius, info.InnerMinorRadius, start, end, true));
            path.Entities.Add(new LineSeg2d(tailInner, DoubleHeaded ? info.ExtentPoint(start, -1) : tailOuter));
            return path;
        }

        /// <summary>
        /// The edge of radii a and b from start to end, or back from end to start.
        /// </summary>
        private static EllipArc2d Band(double a, double b, double start, double end, bool backwards)
        {
            // (-a cos t, b sin t) runs backwards as t' = -t on the axes (-a, 0) and (0, -b).
            Vector2d major = new Vector2d(-Math.Sign(a == 0 ? 1 : a), 0);
            Vector2d minor = new Vector2d(0, (backwards ? -1 : 1) * Math.Sign(b == 0 ? 1 : b));
            return backwards
                ? new EllipArc2d(Point2d.kOrigin, major, minor, Math.Abs(a), Math.Abs(b), -end, -start)
                : new EllipArc2d(Point2d.kOrigin, major, minor, Math.Abs(a), Math.Abs(b), start, end);
        }
    }

    public class DoubleHeadedCircularArrow : CircularArrow
    {
        public static new readonly Guid gUniqueIdentifier = new Guid("{8D2E5A17-F9B4-4C36-A7E1-3B0C6D8F5A92}");

        public DoubleHeadedCircularArrow() : base(gUniqueIdentifier, "Double Headed Circular Arrow") { }

        protected override bool DoubleHeaded
        {
            get { return true; }
        }
    }
}
