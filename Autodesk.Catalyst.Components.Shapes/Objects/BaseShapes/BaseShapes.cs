/*
 * Outlines for callouts, labels and detail views, drawn centred on the origin within a width ×
 * height box. Besides AddPaths, a shape may override Inscribed and Circumscribed, which convert
 * between the outer box of the outline and the largest axis-aligned box that fits inside it. This
 * lets content of a known size be given an outline that holds it, and the reverse. The pairs here
 * invert each other: Slot's 20 × 10 outline holds a 17.07 × 7.07 box, and that box gives back 20 ×
 * 10. Circle also keeps its ratio and fits a box by its smaller side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Path = Autodesk.Catalyst.Components.Profiles.Objects.Path;

namespace Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes
{
    /// <summary>
    /// The outlines of callouts, labels and detail views.
    /// </summary>
    public abstract class BaseShape : Shape
    {
        protected BaseShape(Guid uniqueIdentifier, string name)
            : base(uniqueIdentifier, name)
        {
        }

        public override bool IsShape
        {
            get { return true; }
        }
    }

    /// <summary>
    /// No outline: the text or image alone.
    /// </summary>
    public class NoneShape : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{3F1B7C2E-9A45-4D6B-8E01-C5D2A7F4B390}");

        public NoneShape() : base(gUniqueIdentifier, "None") { }

        /// <summary>
        /// Adds no path, so this shape contributes no outline.
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
        }
    }

    public class Rectangle : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{8C4A2E61-7B3D-4F90-A1E5-2D6C9B8F0A47}");

        public Rectangle() : base(gUniqueIdentifier, "Rectangle") { }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            // Corners at ± half the box; a 20 × 10 box spans (−10, −5) to (10, 5).
            double w = width / 2, h = height / 2;
            paths.Add(Polygon(new Point2d(-w, -h), new Point2d(w, -h), new Point2d(w, h), new Point2d(-w, h)));
        }
    }

    /// <summary>
    /// A circle keeps its ratio: it fits the smaller side of a box, and holds a box in a circle
    /// through its corners.
    /// </summary>
    public class Circle : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{D27E5F93-4C18-4A6B-B3D0-9E1F6A2C8B54}");

        public Circle() : base(gUniqueIdentifier, "Circle") { }

        protected override bool KeepRatio
        {
            get { return true; }
        }

        protected override SizeF Fit(SizeF box)
        {
            // Takes the smaller side, so a 30 × 20 box gives a 20 × 20 circle.
            float side = Math.Min(box.Width, box.Height);
            return new SizeF(side, side);
        }

        protected override SizeF Inscribed(SizeF circumscribed)
        {
            // The largest square in a circle of diameter d has side d / √2; a 10 × 14 box uses 10
            // and gives about 7.07 × 7.07.
            float side = (float)(Math.Min(circumscribed.Width, circumscribed.Height) / Math.Sqrt(2));
            return new SizeF(side, side);
        }

        protected override SizeF Circumscribed(SizeF inscribed)
        {
            // The circle through the box's corners has the box's diagonal as its diameter; a 3 × 4
            // box needs a circle 5 across.
            float side = (float)Math.Sqrt(inscribed.Width * inscribed.Width + inscribed.Height * inscribed.Height);
            return new SizeF(side, side);
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            // The radius comes from the smaller side, so in a non-square box the circle is centred
            // and does not fill the longer direction.
            double r = Math.Min(width, height) / 2;
            paths.Add(Ellipse(Point2d.kOrigin, r, r));
        }
    }

    public class Ellipse : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{5A9D0B34-E2C7-4F81-96B3-7C4E1D8A2F06}");

        public Ellipse() : base(gUniqueIdentifier, "Ellipse") { }

        // The largest box inside an ellipse has its corners on it at 45 degrees.
        protected override SizeF Inscribed(SizeF circumscribed)
        {
            // A 10 × 6 ellipse holds a box of about 7.07 × 4.24; Circumscribed multiplies by √2 to
            // go back.
            return new SizeF((float)(circumscribed.Width / Math.Sqrt(2)), (float)(circumscribed.Height / Math.Sqrt(2)));
        }

        protected override SizeF Circumscribed(SizeF inscribed)
        {
            return new SizeF((float)(inscribed.Width * Math.Sqrt(2)), (float)(inscribed.Height * Math.Sqrt(2)));
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            paths.Add(Ellipse(Point2d.kOrigin, width / 2, height / 2));
        }
    }

    /// <summary>
    /// Pointed at the left and right, with flat top and bottom edges half the width long.
    /// </summary>
    public class Hexagon : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{B61F3A08-2D9E-4C75-8A14-F0E3C6D9B721}");

        public Hexagon() : base(gUniqueIdentifier, "Hexagon") { }

        protected override SizeF Inscribed(SizeF circumscribed)
        {
            // The largest box inside the hexagon is the one under its flat edges, which span half
            // the width at full height; a 20 × 10 hexagon holds a 10 × 10 box.
            return new SizeF(circumscribed.Width / 2, circumscribed.Height);
        }

        protected override SizeF Circumscribed(SizeF inscribed)
        {
            // Doubling the width makes the inner box's corners the ends of the flat edges.
            return new SizeF(inscribed.Width * 2, inscribed.Height);
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            double w = width / 2, h = height / 2;
            // The six vertices run counter-clockwise from the left point; the flat edges lie at y
            // = ±h between x = ±w / 2, a quarter of the width from the centre.
            paths.Add(Polygon(new Point2d(-w, 0), new Point2d(-w / 2, -h), new Point2d(w / 2, -h),
                new Point2d(w, 0), new Point2d(w / 2, h), new Point2d(-w / 2, h)));
        }
    }

    public class Rhombus : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{7E0C4B92-A3F6-4D18-B5E7-1A9D2C6F8E35}");

        public Rhombus() : base(gUniqueIdentifier, "Rhombus") { }

        protected override SizeF Inscribed(SizeF circumscribed)
        {
            // The largest box in a rhombus has its corners at the midpoints of the edges, which
            // makes it half of each diagonal; a 20 × 10 rhombus holds a 10 × 5 box.
            return new SizeF(circumscribed.Width / 2, circumscribed.Height / 2);
        }

        protected override SizeF Circumscribed(SizeF inscribed)
        {
            return new SizeF(inscribed.Width * 2, inscribed.Height * 2);
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            double w = width / 2, h = height / 2;
            // The vertices are the midpoints of the box's sides: left, bottom, right, top.
            paths.Add(Polygon(new Point2d(-w, 0), new Point2d(0, -h), new Point2d(w, 0), new Point2d(0, h)));
        }
    }

    /// <summary>
    /// A box with half circles at its short ends.
    /// </summary>
    public class Slot : BaseShape
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{2C8E6D15-F4A9-4B37-9D02-E6B1A7C5F483}");

        public Slot() : base(gUniqueIdentifier, "Slot") { }

        // The box inside takes the straight part and the squares inside the end circles.
        protected override SizeF Inscribed(SizeF circumscribed)
        {
            // The end radius is half the shorter side, and shrink = r(2 − √2) is what each
            // direction loses when the end circles' inner squares, of side r√2, join the straight
            // part. Example, 20 × 10: r is 5, shrink is about 2.93, and the inscribed box is about
            // 17.07 × 7.07.
            double r = Math.Min(circumscribed.Width, circumscribed.Height) / 2;
            double shrink = 2 * r - r * Math.Sqrt(2);
            return new SizeF((float)(circumscribed.Width - shrink), (float)(circumscribed.Height - shrink));
        }

        protected override SizeF Circumscribed(SizeF inscribed)
        {
            // The inverse of Inscribed: the shorter inner side is the inner square's side r√2, so
            // r = side / √2. A 17.07 × 7.07 box gives r 5, growth of about 2.93, and back 20 × 10.
            double r = Math.Min(inscribed.Width, inscribed.Height) / Math.Sqrt(2);
            double grow = 2 * r - r * Math.Sqrt(2);
            return new SizeF((float)(inscribed.Width + grow), (float)(inscribed.Height + grow));
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            // For a 20 × 10 box, r is 5, w is 5 and h is 0: the bottom edge runs from (−5, −5) to
            // (5, −5), the ends are centred at (±5, 0), and the vertical sides have no length. A
            // tall box is the mirror case, where w is 0 and the horizontal edges vanish.
            double r = Math.Min(width, height) / 2;
            double w = width / 2 - r, h = height / 2 - r;
            Path path = new Path();
            // Counter-clockwise: bottom edge, right end, top edge, left end; a straight part of no
            // length (the ends of a slot) is dropped when the profile is split into points.
            path.Entities.Add(new LineSeg2d(new Point2d(-w, -h - r), new Point2d(w, -h - r)));
            path.Entities.Add(Arc(new Point2d(w, -h), r, -Math.PI / 2));
            path.Entities.Add(new LineSeg2d(new Point2d(w + r, -h), new Point2d(w + r, h)));
            path.Entities.Add(Arc(new Point2d(w, h), r, 0));
            path.Entities.Add(new LineSeg2d(new Point2d(w, h + r), new Point2d(-w, h + r)));
            path.Entities.Add(Arc(new Point2d(-w, h), r, Math.PI / 2));
            path.Entities.Add(new LineSeg2d(new Point2d(-w - r, h), new Point2d(-w - r, -h)));
            path.Entities.Add(Arc(new Point2d(-w, -h), r, Math.PI));
            paths.Add(path);
        }

        /// <summary>
        /// A quarter circle turning counter-clockwise from the angle given.
        /// </summary>
        private static EllipArc2d Arc(Point2d center, double r, double from)
        {
            // Equal radii r along the x and y axes make a circular arc; the end angle is a quarter
            // turn past the start, for example from −π/2 to 0 for the lower-right end.
            return new EllipArc2d(center, Vector2d.kAxisX, Vector2d.kAxisY, r, r, from, from + Math.PI / 2);
        }
    }
}
