using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using Xunit;

namespace Tests.Shapes
{
    public class CircularArrowTests
    {
        private static double Area(List<Point2d> points, List<int> triangles)
        {
            double area = 0;
            for (int i = 0; i < triangles.Count; i += 3)
            {
                Point2d a = points[triangles[i]], b = points[triangles[i + 1]], c = points[triangles[i + 2]];
                area += Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
            }
            return area;
        }

        [Fact]
        public void QuarterTurnArrowIsTheBandAndTheHeadFilledOnce()
        {
            // Radius 10, band 3 wide, from the point at -10 on the x axis a quarter turn on: the head
            // stands on the band's end at the top of the circle.
            var info = new CircularArrowInfo(10, 10, 0, Math.PI / 2, 3);
            Assert.Equal(7, info.InnerMajorRadius, 9);
            Assert.True(info.GetHeadInnerPoint().isEqualTo(new Point2d(0, 7)));
            Point2d outer, inner;
            info.GetHeadExtentPoints(out outer, out inner);
            Assert.True(outer.isEqualTo(new Point2d(0, 11.5)));
            Assert.True(inner.isEqualTo(new Point2d(0, 5.5)));
            // The tip points on round the circle, the head's height (3) from the band's middle.
            Assert.True(info.GetTipPoint().isEqualTo(new Point2d(3, 8.5)));
            Assert.True(info.GetInnerArcMidPoint().isEqualTo(new Point2d(-7 * Math.Cos(Math.PI / 4), 7 * Math.Sin(Math.PI / 4))));

            Profile profile = new ShapeService().CreateShape(info, CircularArrow.gUniqueIdentifier, null);
            Assert.Equal(new Size(23, 23), profile.CircumscribedBoundingBox);

            List<Point2d> points;
            List<List<int>> borders;
            List<int> triangles;
            profile.GetDiscretization(out points, out borders, out triangles, 256);
            List<int> border = Assert.Single(borders);
            Assert.Equal(border[0], border[border.Count - 1]);
            Assert.Contains(points, p => p.isEqualTo(new Point2d(3, 8.5)));
            // A quarter of the ring between radii 10 and 7, plus the head's triangle (6 wide, 3 high).
            double expected = Math.PI / 4 * (100 - 49) + 6 * 3 / 2.0;
            Assert.Equal(expected, Area(points, triangles), 1);
        }

        [Fact]
        public void ATailPastTheHeadSweepsOnThroughAFullTurn()
        {
            // The tail at 1.785 and the head at 1 sweep on through 2 pi: 5.498, the most the arrow
            // allows (315 degrees); both heads of a double headed arrow stay on the outline.
            var info = new CircularArrowInfo(10, 10, 1.785, 1, 3);
            Assert.Equal(2 * Math.PI - 0.785, info.Sweep, 9);

            Profile profile = new ShapeService().CreateShape(info, DoubleHeadedCircularArrow.gUniqueIdentifier, null);
            List<Point2d> points;
            List<List<int>> borders;
            List<int> triangles;
            profile.GetDiscretization(out points, out borders, out triangles, 512);
            double band = info.Sweep / 2 * (100 - 49);
            Assert.Equal(band + 2 * 9, Area(points, triangles), 0);
        }

        [Fact]
        public void ACircleRoundATextBoxPassesThroughItsCorners()
        {
            // Holding a 30 by 40 box, the circle's diameter is the box's diagonal, 50; filling
            // that 50 by 50 box it leaves a square of 50 / sqrt 2 inside.
            Size outside;
            Profile profile = new ShapeService().CreateShape(new Size(30, 40), out outside,
                Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Circle.gUniqueIdentifier, false, null);
            Assert.Equal(new Size(50, 50), outside);
            Assert.True(profile.KeepRatio);
            Size inside;
            new ShapeService().CreateShape(new Size(50, 80), out inside,
                Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Circle.gUniqueIdentifier, true, null);
            Assert.Equal(new Size(35, 35), inside);
        }
    }
}
