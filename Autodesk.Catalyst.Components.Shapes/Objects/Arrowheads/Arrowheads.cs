/*
 * Arrowhead shapes for the ends of leaders and dimension lines, each a Shape subclass with a fixed
 * Guid, a display name and an AddPaths override that adds outlines sized to a width × height box.
 * The overrides only choose geometry; the open kinds also return Filled_Off from FilledStyle.
 * Pointed kinds put the tip at the origin and reach toward +x, while round kinds are centred on
 * the origin. The concrete leaf classes mostly differ only in their identifier, their name and one
 * constructor argument.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Path = Autodesk.Catalyst.Components.Profiles.Objects.Path;

namespace Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads
{
    /// <summary>
    /// The ends of leaders and dimension lines. A pointed arrowhead has its tip at the origin and
    /// lies along +x, the way the leader runs from it; a round one is centred on the origin.
    /// </summary>
    public abstract class Arrowhead : Shape
    {
        protected Arrowhead(Guid uniqueIdentifier, string name)
            : base(uniqueIdentifier, name)
        {
        }

        public override bool IsArrowHead
        {
            get { return true; }
        }
    }

    public class FilledArrow : Arrowhead
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{E4A71C36-0B9F-4D52-8C6E-3F2D5A9B1E07}");

        public FilledArrow() : base(gUniqueIdentifier, "Filled Arrow") { }

        /// <summary>
        /// A triangle running from the tip at the origin to a base across x = width; a 10 × 6 box
        /// gives corners (0, 0), (10, −3) and (10, 3).
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            paths.Add(Polygon(Point2d.kOrigin, new Point2d(width, -height / 2), new Point2d(width, height / 2)));
        }
    }

    /// <summary>
    /// A filled dot, a round arrowhead of the box's size.
    /// </summary>
    public abstract class Dot : Arrowhead
    {
        protected Dot(Guid uniqueIdentifier, string name)
            : base(uniqueIdentifier, name)
        {
        }

        /// <summary>
        /// The ellipse fills the box, with half the width and half the height as its radii, so a
        /// box that is not square gives an oval.
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            paths.Add(Ellipse(Point2d.kOrigin, width / 2, height / 2));
        }
    }

    /// <summary>
    /// SmallDot, MediumDot and LargeDot draw identical geometry for the same box; only their
    /// identifiers and names differ.
    /// </summary>
    public class SmallDot : Dot
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{1D5B8E42-C7A3-4F96-B0E1-6A2C9D4F7B38}");

        public SmallDot() : base(gUniqueIdentifier, "Small Dot") { }
    }

    public class MediumDot : Dot
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{9F3C2A57-6E1B-4D08-A4C9-B7E5D1F2A680}");

        public MediumDot() : base(gUniqueIdentifier, "Medium Dot") { }
    }

    public class LargeDot : Dot
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{4B7E9D13-A2F5-4C68-9E30-D1C8B6A5F924}");

        public LargeDot() : base(gUniqueIdentifier, "Large Dot") { }
    }

    /// <summary>
    /// An open circle.
    /// </summary>
    public class Circle : Dot
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{C0E6F281-5D4A-4B93-8F17-2A9E3C7D6B15}");

        public Circle() : base(gUniqueIdentifier, "Circle") { }

        /// <summary>
        /// Turns filling off, so the dot's outline is drawn as a ring.
        /// </summary>
        protected override FilledStyle FilledStyle
        {
            get { return FilledStyle.Filled_Off; }
        }
    }

    /// <summary>
    /// The origin mark: an open circle round a smaller one.
    /// </summary>
    public class Origin : Arrowhead
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{6A1F4E97-B8C2-4D35-A7E6-0F9B2D5C3A81}");

        public Origin() : base(gUniqueIdentifier, "Origin") { }

        protected override FilledStyle FilledStyle
        {
            get { return FilledStyle.Filled_Off; }
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            // The inner ellipse has half the outer's radii, a quarter of the box each way; a 12 ×
            // 12 box gives circles of radius 6 and 3.
            paths.Add(Ellipse(Point2d.kOrigin, width / 2, height / 2));
            paths.Add(Ellipse(Point2d.kOrigin, width / 4, height / 4));
        }
    }

    /// <summary>
    /// A datum triangle standing on the leader's end: its base at the origin across the leader,
    /// its apex along it, the base angles of the given degrees.
    /// </summary>
    public abstract class Datum : Arrowhead
    {
        private readonly double mBaseAngle;
        private readonly bool mFilled;

        protected Datum(Guid uniqueIdentifier, string name, double baseAngleDegrees, bool filled)
            : base(uniqueIdentifier, name)
        {
            // Stored in radians for Math.Tan.
            mBaseAngle = baseAngleDegrees * Math.PI / 180;
            mFilled = filled;
        }

        protected override FilledStyle FilledStyle
        {
            get { return mFilled ? FilledStyle.Solid : FilledStyle.Filled_Off; }
        }

        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            // Half the base, as long as the box allows for the apex at the box's far side.
            double half = Math.Min(height / 2, width / Math.Tan(mBaseAngle));
            // With the 60-degree kind and a 10 × 12 box, width / tan 60° is about 5.77 and height
            // / 2 is 6, so the base runs from y −5.77 to 5.77 with the apex at (10, 0). When
            // height / 2 is the smaller value, the base is shortened and its angles come out
            // steeper than the given ones. At 45 degrees, width / tan is the width itself.
            paths.Add(Polygon(new Point2d(0, -half), new Point2d(width, 0), new Point2d(0, half)));
        }
    }

    public class BlankDatumFortyFive : Datum
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{A8D3B6F1-4E27-4C90-B5A1-7E6C2F9D0B43}");

        public BlankDatumFortyFive() : base(gUniqueIdentifier, "Blank Datum 45", 45, false) { }
    }

    public class FilledDatumFortyFive : Datum
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{3E9A5C72-D1B8-4F46-A0C3-B8D7E2F5A196}");

        public FilledDatumFortyFive() : base(gUniqueIdentifier, "Filled Datum 45", 45, true) { }
    }

    public class BlankDatumSixty : Datum
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{F5B2D8E3-7A61-4C19-9B4E-C3A0D6F1E827}");

        public BlankDatumSixty() : base(gUniqueIdentifier, "Blank Datum 60", 60, false) { }
    }

    public class FilledDatumSixty : Datum
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{0D6C9F14-E3B5-4A82-8D7F-1B4E7A2C9F60}");

        public FilledDatumSixty() : base(gUniqueIdentifier, "Filled Datum 60", 60, true) { }
    }

    /// <summary>
    /// Slanted strokes across the leader's end.
    /// </summary>
    public abstract class Oblique : Arrowhead
    {
        private readonly int mStrokes;

        protected Oblique(Guid uniqueIdentifier, string name, int strokes)
            : base(uniqueIdentifier, name)
        {
            mStrokes = strokes;
        }

        /// <summary>
        /// Spreads the strokes a third of the width apart, centred on x = 0. Each stroke is a
        /// parallelogram spanning the full height, leaning right by width / 4 above and below its
        /// centre, and at least 1 unit thick. Example, an 8 × 8 box with two strokes: thickness 1,
        /// lean 2, centres at x −1.33 and 1.33; the first stroke runs from x −3.83…−2.83 at the
        /// bottom to 0.17…1.17 at the top.
        /// </summary>
        protected override void AddPaths(List<Path> paths, double width, double height)
        {
            double thickness = Math.Max(1, width / 8), lean = width / 4, h = height / 2;
            for (int i = 0; i < mStrokes; i++)
            {
                // Subtracting (mStrokes − 1) / 2.0 centres the set: one stroke sits at 0, and two
                // sit at ±width / 6.
                double x = (i - (mStrokes - 1) / 2.0) * width / 3;
                paths.Add(Polygon(new Point2d(x - lean - thickness / 2, -h), new Point2d(x - lean + thickness / 2, -h),
                    new Point2d(x + lean + thickness / 2, h), new Point2d(x + lean - thickness / 2, h)));
            }
        }
    }

    public class ObliqueOne : Oblique
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{B2F7A4C8-9D36-4E51-A8B2-5C1E9F3D7A04}");

        public ObliqueOne() : base(gUniqueIdentifier, "Oblique", 1) { }
    }

    public class ObliqueTwo : Oblique
    {
        public static readonly Guid gUniqueIdentifier = new Guid("{7C4D1E95-2A8F-4B63-9E05-D6A3B8F2C157}");

        public ObliqueTwo() : base(gUniqueIdentifier, "Double Oblique", 2) { }
    }
}
