/*
 * Checks the geometry library against hand-worked numbers: matrices, arcs through three points,
 * curve-plane intersections, plane projections and vector angle tests. Near compares two points
 * within a distance of 1e-9 and prints both when they differ.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;

namespace Tests.Core
{
    public class MathTests
    {
        private static void Near(Point3d expected, Point3d actual)
        {
            Assert.True(expected.distanceTo(actual) < 1e-9, "expected " + expected + " got " + actual);
        }

        [Fact]
        public void MatrixRotationTranslationAndInverse()
        {
            Matrix3d m = new Matrix3d();
            // The point (2,1,5) sits (1,0,0) from the axis. A quarter turn maps that offset to
            // (0,1,0), giving (1,2,5), and z is unchanged.
            m.setRotation(new Point3d(1, 1, 0), Vector3d.kAxisZ, Math.PI / 2);
            // Counter-clockwise about +Z, the axis point stays put.
            Near(new Point3d(1, 1, 0), m * new Point3d(1, 1, 0));
            Near(new Point3d(1, 2, 5), m * new Point3d(2, 1, 5));
            // A vector turns but does not move.
            m.setTranslation(new Vector3d(7, 8, 9));
            Vector3d v = m * Vector3d.kAxisX;
            Assert.True(v.isCodirectionalTo(Vector3d.kAxisY));
            // Rounding to 12 places strips the tiny remainders of cos(pi/2), and adding 0.0 turns
            // any negative zero into positive zero.
            Assert.Equal(new[] { 0.0, -1, 0, 7, 1, 0, 0, 8, 0, 0, 1, 9, 0, 0, 0, 1 }, Array.ConvertAll(m.getRowMajor(), d => Math.Round(d, 12) + 0.0));

            Matrix3d inverse = new Matrix3d(m);
            inverse.invert();
            Assert.True((m * inverse).isIdentity());
            Assert.True((inverse * m).isIdentity());
            // Parent on the left: the child's move happens first.
            Near(m * (inverse * new Point3d(3, 4, 5)), new Point3d(3, 4, 5));

            // A default-constructed matrix cannot be inverted; invert throws instead of returning
            // a flag.
            Matrix3d singular = new Matrix3d();
            Assert.Throws<InvalidOperationException>(() => singular.invert());
        }

        [Fact]
        public void ArcThroughThreePoints()
        {
            // All three points lie on the circle of radius 2 about the origin. Running
            // counter-clockwise from (2,0,0) through (0,2,0) to (-2,0,0) sweeps pi about +Z.
            CircArc3d arc = new CircArc3d(new Point3d(2, 0, 0), new Point3d(0, 2, 0), new Point3d(-2, 0, 0));
            Near(Point3d.kOrigin, arc.center);
            Assert.Equal(2, arc.radius, 9);
            Assert.True(arc.normal.isCodirectionalTo(Vector3d.kAxisZ));
            Assert.Equal(Math.PI, arc.endAng - arc.startAng, 9);
            Near(new Point3d(-2, 0, 0), arc.evalPoint(arc.endAng));

            // Traversed the other way, the normal flips and the arc still runs through the middle.
            CircArc3d back = new CircArc3d(new Point3d(-2, 0, 0), new Point3d(0, 2, 0), new Point3d(2, 0, 0));
            Assert.True(back.normal.isCodirectionalTo(Vector3d.kAxisMZ));
            Near(new Point3d(0, 2, 0), back.evalPoint((back.startAng + back.endAng) / 2));
            // Collinear points define no circle and throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new CircArc3d(Point3d.kOrigin, new Point3d(1, 0, 0), new Point3d(2, 0, 0)));
        }

        [Fact]
        public void CurveMeetsPlaneOnlyWithinItsRange()
        {
            Plane plane = new Plane(new Point3d(0, 0, 5), Vector3d.kAxisZ);
            // The plane is z=5. The unbounded line from (1,2,0) along Z crosses it at (1,2,5).
            CurveSurfInt lineHit = new CurveSurfInt(new Line3d(new Point3d(1, 2, 0), new Vector3d(0, 0, 2)), plane);
            Assert.Equal(1, lineHit.numIntPoints());
            Near(new Point3d(1, 2, 5), lineHit.intPoint(0));

            // The segment ends at z=4, the downward ray points away from the plane, and the X line
            // is parallel to it, so each has zero hits. The upward ray has one.
            Assert.Equal(0, new CurveSurfInt(new LineSeg3d(Point3d.kOrigin, new Point3d(0, 0, 4)), plane).numIntPoints());
            Assert.Equal(0, new CurveSurfInt(new Ray3d(Point3d.kOrigin, Vector3d.kAxisMZ), plane).numIntPoints());
            Assert.Equal(0, new CurveSurfInt(new Line3d(Point3d.kOrigin, Vector3d.kAxisX), plane).numIntPoints());
            Assert.Equal(1, new CurveSurfInt(new Ray3d(Point3d.kOrigin, Vector3d.kAxisZ), plane).numIntPoints());
        }

        [Fact]
        public void APointIsFoundWithoutCountingFirst()
        {
            // Asking for the point before the count still computes the intersection.
            Plane plane = new Plane(new Point3d(0, 0, 5), Vector3d.kAxisZ);
            Near(new Point3d(0, 0, 5), new CurveSurfInt(new Ray3d(Point3d.kOrigin, Vector3d.kAxisZ), plane).intPoint(0));
        }

        [Fact]
        public void PlaneProjectsAndMapsParameters()
        {
            // The plane passes through (1,0,0) with a normal along (1,1,0). For (3,2,7),
            // (2,2,7)·(1,1,0)/√2 = 4/√2 = √8, which is the expected distance.
            Plane tilted = new Plane(new Point3d(1, 0, 0), new Vector3d(1, 1, 0));
            Point3d p = new Point3d(3, 2, 7);
            Point3d foot = tilted.closestPointTo(p);
            Assert.True(tilted.isOn(foot));
            Assert.Equal(Math.Sqrt(8), tilted.distanceTo(p, Tol.defaultTol), 9);
            Near(foot, tilted.evalPoint(tilted.paramOf(p, Tol.defaultTol)));
            // The U x V basis follows the normal.
            Assert.True(tilted.directionU.crossProduct(tilted.directionV).isCodirectionalTo(tilted.normal));
            Assert.True(Plane.kXYPlane.directionU.isCodirectionalTo(Vector3d.kAxisX));

            // A move returns a moved copy; the original stays.
            BoundedPlane rect = new BoundedPlane(new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(0, 2, 0));
            Matrix3d shift = Matrix3d.Identity;
            shift.setTranslation(new Vector3d(0, 0, 3));
            BoundedPlane raised = (BoundedPlane)rect.transformBy(shift);
            Near(new Point3d(2, 1, 3), raised.Center);
            Near(new Point3d(2, 1, 0), rect.Center);
        }

        [Fact]
        public void SignedAnglesAndParallelTests()
        {
            Assert.Equal(Math.PI / 2, Vector3d.kAxisX.angleTo(Vector3d.kAxisY), 12);
            // With +Z as reference the angle is measured counter-clockwise, so X to -Y is 3π/2
            // rather than π/2.
            Assert.Equal(3 * Math.PI / 2, Vector3d.kAxisX.angleTo(Vector3d.kAxisMY, Vector3d.kAxisZ), 12);
            // Parallel accepts opposite directions; codirectional does not.
            Assert.True(new Vector3d(0, 0, 3).isParallelTo(Vector3d.kAxisMZ));
            Assert.False(new Vector3d(0, 0, 3).isCodirectionalTo(Vector3d.kAxisMZ));
            Tol loose = new Tol();
            loose.equalVector = 0.1;
            // The vector (1,0.05,0) is about 0.05 off the X axis. That is within the loosened 0.1
            // tolerance but outside the default one.
            Assert.True(new Vector3d(1, 0.05, 0).isCodirectionalTo(Vector3d.kAxisX, loose));
            Assert.False(new Vector3d(1, 0.05, 0).isCodirectionalTo(Vector3d.kAxisX));
        }
    }
}
