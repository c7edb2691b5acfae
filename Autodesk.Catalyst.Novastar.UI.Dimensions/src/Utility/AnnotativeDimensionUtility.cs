/*
 * Computes the planes and snap points used when placing linear dimensions in a 3D view. Plane
 * helpers build a plane from the active sheet's view and model bounds, from picked points, or from
 * two selected edges or faces. Object-space geometry is mapped to world space through the
 * transform of the pick's object path. Snap helpers pull a pick on a line or arc to its start,
 * middle or end when it falls within a tolerance, and report through a ref flag whether a snap
 * happened. Arc snapping reads a shared style setting that the toggle method flips, so the chosen
 * mode carries over between calls.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using System;
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Utility
{
    class AnnotativeDimensionUtility
    {
        #region const
        /// <summary>
        /// On-screen snap radius. It is turned into a world length along the picked line, so the
        /// snap zone stays the same size on screen at any zoom.
        /// </summary>
        internal const double POINT_SNAP_DEVICE_DISTANCE = 10.0;
        /// <summary>
        /// Fallback snap tolerance for lines too short to measure. For arcs it is the fraction of
        /// the sweep angle used as the snap window.
        /// </summary>
        internal const double POINT_SNAP_WORLD_DISTANCE = 0.1;
        #endregion

        #region GetDimensionPlane

        /// <summary>
        /// Returns a plane through the center of the sheet model's bounds that faces along the view
        /// direction. Returns null when the active sheet is not an IllustrationSheet, has no
        /// component instance, or its bounds have no center.
        /// </summary>
        internal static BoundedPlane GetDefaultDimensionPlane(ModelDocument modelDocument)
        {
            IllustrationSheet illustrationSheet = modelDocument.ActiveSheet as IllustrationSheet;
            ComponentInstance componentInstance = illustrationSheet != null ? illustrationSheet.Model.ComponentInstance : null;
            if (componentInstance == null || illustrationSheet == null)
                return null;

            // The path runs scene top node, then sheet, then component instance, so the bounds
            // center is computed in that context.
            List<object> pathedList = new List<object>();
            pathedList.Add(illustrationSheet.Scene.TopNode);
            pathedList.Add(illustrationSheet);
            pathedList.Add(componentInstance);
            PathedObject path = new PathedObject(pathedList.ToArray());
            Point3d? center = PositionUtility.GetBoundsCenter(path);

            if (!center.HasValue)
                return null;
            Vector3d normal = illustrationSheet.Scene.View.Direction;
            normal.normalize();
            return new BoundedPlane(center.Value, normal);
        }

        /// <summary>
        /// Builds a plane through start that holds the start-to-end line. Returns null when the two
        /// points coincide.
        /// </summary>
        internal static BoundedPlane GetDimensionPlane (ModelDocument modelDocument, Point3d start, Point3d end)
        {
            ModelSheet3D sheet = modelDocument.ActiveModelSheet as ModelSheet3D;

            // A zero-length segment gives no direction to build a normal from.
            if (end.isEqualTo(start, Tol.defaultTol))
                return null;

            Vector3d normal = Vector3d.kZeroVec;
            Vector3d toward = end - start;
            Vector3d viewUp = sheet.Scene.View.Up;
            // A segment along the view up vector makes the cross product zero, so the plane falls
            // back to facing the viewer.
            if (toward.isParallelTo(viewUp, Tol.defaultTol))
            {
                normal = sheet.Scene.View.Direction;
            }
            else
            {
                // The normal is perpendicular to both the segment and view up, so the plane holds
                // both. Example: toward (1,0,0) × up (0,1,0) gives (0,0,1), the plane z = start.z.
                normal = toward.crossProduct(viewUp);
            }
            normal.normalize();
            return new BoundedPlane(start, normal);
        }

		/// <summary>
		/// Builds the dimension plane through the start point that contains both the end point and the text position,
		/// so the text always lies on the dimension plane.
		/// The exact position of the text is not known, so an alternate point is used as start of the dimension line.
		/// </summary>
		/// <param name="start">The alternate start point of the linear dimension.</param>
		/// <param name="end">The end point of the linear dimension.</param>
		/// <param name="textPosition">The position of the text. This often is dragged along the mouse.</param>
		/// <returns>The plane, or null if the points do not define one.</returns>
        internal static BoundedPlane GetDimensionPlane(Point3d start, Point3d end, Point3d textPosition)
        {
			// If start coincides with either other point, one of the two spanning vectors would be
			// zero.
			if (start.isEqualTo(end, Tol.defaultTol) || start.isEqualTo(textPosition, Tol.defaultTol))
				return null;

			Vector3d vToEnd = end - start;
			Vector3d vToMiddle = textPosition - start;

			// Collinear points span only a line, not a plane.
			if (vToEnd.isParallelTo(vToMiddle, Tol.defaultTol))
				return null;

			// Example: start (0,0,0), end (10,0,0), text (5,3,0) give (10,0,0) × (5,3,0) =
			// (0,0,30), which normalizes to (0,0,1).
			Vector3d normal = vToEnd.crossProduct(vToMiddle);
			normal.normalize();
			return new BoundedPlane(start, normal);
        }

        /// <summary>
        /// Projects location onto the plane along projectDirection. Returns false and leaves
        /// location unchanged when the line misses the plane.
        /// </summary>
        internal static bool GetProjectionPoint(BoundedPlane plane, Point3d location, Vector3d projectDirection, out Point3d projectionPoint)
        {
            bool hasProjectPoint = false;
            // A direction lying in the plane can never hit it, so the orthogonal closest point is
            // used and the result counts as found.
            if (projectDirection.isPerpendicularTo(plane.normal, Tol.defaultTol))
            {
                projectionPoint = plane.Plane.closestPointTo(location, Tol.defaultTol);
                hasProjectPoint = true;
            }
            else
            {
                // Seeds the ref argument so the output has a value before the intersection call.
                projectionPoint = location;
                Line3d line3d = new Line3d(location, projectDirection);
                hasProjectPoint = line3d.intersectWith(plane, ref projectionPoint, Tol.defaultTol);
                if (!hasProjectPoint)
                    projectionPoint = location;
            }
            return hasProjectPoint;
        }

        /// <summary>
        /// Builds a new plane through the dimension's start point that holds its start-end line and
        /// the point the cursor location projects to. This lets a drag tilt the dimension plane
        /// about its own line.
        /// </summary>
        internal static BoundedPlane GetAdjustDimensionPlane(LinearDimension LinearDimension, Point3d location, Vector3d projectDirection)
        {
            Point3d start = LinearDimension.StartPoint.Position;
            Point3d end = LinearDimension.EndPoint.Position;
            // Stays equal to location if neither projection below moves it.
            Point3d projectionPoint = location;
            BoundedPlane plane;
            // in most cases, we can just project onto the dimension plane
            if (LinearDimension.DimensionPlane.Location.normal.isParallelTo(projectDirection, Tol.defaultTol))
            {
                GetProjectionPoint(LinearDimension.DimensionPlane.Location, location, projectDirection, out projectionPoint);
            }
            else
            {
                // otherwise, use the plane through the line's middle point with the line as normal.
                plane = GetLineTangentPlane(start, end);
                // Casts along the view direction onto the plane that bisects the line at right
                // angles. The intersection lands on a plane perpendicular to the dimension line.
                Ray3d ray = new Ray3d(location, projectDirection);
                ray.intersectWith(plane, ref projectionPoint);
            }
            Vector3d toward = end - start;
            Vector3d tangent = projectionPoint - end;
            // Example: start (0,0,0), end (10,0,0), projection (10,0,5) give (10,0,0) × (0,0,5) =
            // (0,-50,0), so the normal is (0,-1,0) and the plane is y = 0.
            Vector3d normal = toward.crossProduct(tangent);
            normal.normalize();
            BoundedPlane WorldPlane = new BoundedPlane(start, normal);
            
            return WorldPlane;
        }
        #endregion

        /// <summary>
        /// Get the plane through the middle point of the line, with the line direction as its normal.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private static BoundedPlane GetLineTangentPlane(Point3d startPoint, Point3d endPoint)
        {
            // The plane's unit normal is the start-to-end direction and its origin is the segment
            // midpoint. Example: (0,0,0) to (4,0,0) gives origin (2,0,0) and normal (1,0,0).
            LineSeg3d line = new LineSeg3d(startPoint, endPoint);
            Vector3d vUp = endPoint - startPoint;
            vUp.normalize();
            // Use the middle point as origin point is alright.
            Point3d centerPoint = new Point3d((startPoint.x + endPoint.x)/2, (startPoint.y+endPoint.y)/2, (startPoint.z+endPoint.z)/2);
            BoundedPlane plane = new BoundedPlane(centerPoint, vUp);
            return plane;
        }

        /// <summary>
        /// Picks the snap rule by the curve type. Any other curve returns the raw world pick, and
        /// snapped is left as it was.
        /// </summary>
        internal static Point3d GetSnapPointOnEdge(ModelDocument doc, PickItem pickItem, Curve3d curve, ref bool snapped)
        {
            if (curve is CircArc3d)
            {
                CircArc3d arc = curve as CircArc3d;
                return GetSnapPoint( pickItem, arc, ref snapped);
            }
            else if (curve is LinearEnt3d)
            {
                LinearEnt3d line = curve as LinearEnt3d;
                return GetSnapPoint(doc, pickItem, line, ref snapped);
            }
            return pickItem.PointWorld;
        }

        /// <summary>
        /// Snaps a pick on a straight edge to its start, middle or end. Parameters are compared in
        /// object space, and only the final point is moved to world space.
        /// </summary>
        private static Point3d GetSnapPoint(ModelDocument doc, PickItem pickItem, LinearEnt3d line, ref bool snapped)
        {
            snapped = false;

            // The early exits return PointWorld, which is already in world space. snapped stays
            // false.
            if (line == null)
                return pickItem.PointWorld;
            Point3d start = Point3d.kOrigin;
            if (!line.hasStartPoint(ref start))
                return pickItem.PointWorld;

            Point3d end = Point3d.kOrigin;
            if (!line.hasEndPoint(ref end))
                return pickItem.PointWorld;

            Point3d mid = line.evalPoint(0.5);
            
            Point3d point = pickItem.Point;
       
            // The parameter is taken from the object-space pick point, the same space as the line.
            double param = line.paramOf(pickItem.Point);
            Ray3d ray = new Ray3d(pickItem.PointWorld, line.direction);
            // Converts the on-screen snap radius to a world length measured along the line's
            // direction at the pick.
            double paramVariant = doc.DefaultModelWindow.GetWorldSizeForDeviceSize(ray, POINT_SNAP_DEVICE_DISTANCE);
            double paramLength = line.length(0.0, 1.0, Tol.defaultTol.equalRoot);
            // Divides that world length by the line's length between parameters 0 and 1, giving a
            // tolerance in parameter units. Example: a 50-unit line where 10 pixels equal 0.5
            // units gives 0.01, so param 0.004 snaps to start. Lines with no measurable length use
            // 0.1 instead.
            double criterion = paramLength > Tol.defaultTol.equalRoot ? paramVariant / paramLength : POINT_SNAP_WORLD_DISTANCE;
            snapped = true;
            // The checks run in order start, middle, end. If windows overlap on a very short line,
            // the earlier candidate wins.
            if (Math.Abs(param) < criterion)
                point = start;
            else if (Math.Abs(param - 0.5) < criterion)
                point = mid;
            else if (Math.Abs(param - 1.0) < criterion)
                point = end;
            else
            {
                // With no snap, the point is re-evaluated on the line at the picked parameter.
                point = line.evalPoint(param);
                snapped = false;
            }
            // Maps the object-space result into world space through the pick's full object path.
            Matrix3d matrix = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pickItem.PathedObjectFull);
            point = matrix * point;
            return point;
        }

        /// <summary>
        /// Picks between snapping to the arc's center and snapping to its start, middle or end. The
        /// choice comes from the shared style setting.
        /// </summary>
        private static Point3d GetSnapPoint(PickItem pickItem, CircArc3d arc, ref bool snapped)
        {
            if (arc == null)
                return pickItem.PointWorld;
            Matrix3d matrix;
            // In center mode the world center is returned at once, and snapped is not assigned.
            if(DimensionStyleSettings.Instance.AutoSnapToCenterPointForArc)
            {
                matrix = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pickItem.PathedObjectFull);
                
                Point3d center = arc.center;
                return matrix * center;
            }

            // A null here means a closed arc. The raw world pick is returned in that case.
            Point3d? end = GetSnapedEndPoint(arc, pickItem.Point, ref snapped);
            if (end != null)
            {
                matrix = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pickItem.PathedObjectFull);
                return matrix * end.Value;
            }

            return pickItem.PointWorld;
        }

        /// <summary>
        /// Tests the pick's angular parameter against the start, mid and end angles. The window is
        /// 0.1 times the sweep. Example: a sweep of π/2 (about 1.571) gives about 0.157 radians.
        /// The result is in the arc's own space.
        /// </summary>
        private static Point3d? GetSnapedEndPoint(CircArc3d arc, Point3d point,ref bool snapped)
        {
            snapped = false;
            // A full circle has no distinct endpoints to snap to.
            if (arc.isClosed(Tol.defaultTol))
                return null;
            Point3d start = arc.startPoint;
            Point3d end = arc.endPoint;
            double halfAngle = (arc.startAng + arc.endAng) / 2.0;
            Point3d mid = arc.evalPoint(halfAngle);
            double angle = Math.Abs(arc.endAng - arc.startAng);
            double param = arc.paramOf(point);
            double criterion = POINT_SNAP_WORLD_DISTANCE * angle;
            snapped = true;
            if (Math.Abs(param - arc.startAng) < criterion)
                return start;
            else if (Math.Abs(param - halfAngle) < criterion)
                return mid;
            else if (Math.Abs(param - arc.endAng) < criterion)
                return end;
            else
            {
                // With no snap, the point on the arc at the picked parameter is returned, not
                // null. The caller still transforms it.
                snapped = false;
                return arc.evalPoint(param);
            }
        }

        internal static void ToggleCircleArcAutoSnapCenterPoint()
        {
            // Flips the shared setting, so later arc picks switch between center snapping and
            // endpoint snapping.
            DimensionStyleSettings.Instance.AutoSnapToCenterPointForArc = !DimensionStyleSettings.Instance.AutoSnapToCenterPointForArc;
        }

        #region BuildAlternateBoundedPlane
        /// <summary>
        /// Lazy. The planes are computed only when the sequence is enumerated, and each is rebuilt
        /// as a BoundedPlane from its point and normal.
        /// </summary>
        internal static IEnumerable<BoundedPlane> BuildAlternateBoundedPlanes(PathedObject firstSelection, PathedObject secondSelection)
        {
            IEnumerable<Plane> planes = GetAlternatePlanes(firstSelection, secondSelection);
            foreach (Plane plane in planes)
            {
                yield return new BoundedPlane(plane.pointOnPlane, plane.normal);
            }
        }
        #endregion

        #region GetAlternatePlanes
        private static IEnumerable<Plane> GetAlternatePlanes(PathedObject firstSelection, PathedObject secondSelection)
        {
            // Mixed selections, such as an edge with a face, also fall through to an empty list.
            if (firstSelection == null || secondSelection == null)
                return new List<Plane>();
            Edge firstEdge = firstSelection.Object as Edge;
            Edge secondEdge = secondSelection.Object as Edge;
            if (firstEdge != null && secondEdge != null)
            {
                return GetPlanes(firstSelection, firstEdge, secondSelection, secondEdge);
            }
            Mesh firstFace = firstSelection.Object as Mesh;
            Mesh secondFace = secondSelection.Object as Mesh;
            if (firstFace != null && secondFace != null)
            {
                return GetPlanes(firstSelection, firstFace, secondSelection, secondFace);
            }
            return new List<Plane>();
        }

        /// <summary>
        /// Finds world planes that hold both edges. Picking the same edge twice gives the planar
        /// faces next to that edge. The casts require each edge to be a Line.
        /// </summary>
        private static IEnumerable<Plane> GetPlanes(PathedObject firstTarget, Edge firstEdge, PathedObject secondTarget, Edge secondEdge)
        {
            if (firstEdge == null || secondEdge == null)
                return new List<Plane>();
            if (firstEdge == secondEdge)
            {
                return GetPlanes(firstTarget, firstEdge);
            }
            Curve3d firstCurve = TranslateToWorldCoordinate(firstTarget, ((Line)firstEdge).Curve);
            if (firstCurve == null)
                return new List<Plane>();
            Curve3d secondCurve = TranslateToWorldCoordinate(secondTarget, ((Line)secondEdge).Curve);
            if (secondCurve == null)
                return new List<Plane>();
            LinearEnt3d firstLine = firstCurve as LinearEnt3d;
            LinearEnt3d secondLine = secondCurve as LinearEnt3d;
            CircArc3d firstArc = firstCurve as CircArc3d;
            CircArc3d secondArc = secondCurve as CircArc3d;
            if (firstLine != null && secondLine != null)
            {
                Plane plane = null;
                // Skew lines share no plane.
                if (!firstLine.isCoplanarWith(secondLine, out plane))
                    return new List<Plane>();
                // Two distinct coplanar lines define exactly one plane.
                if (!firstLine.isColinearTo(secondLine, Tol.defaultTol))
                    return new List<Plane>() { plane };
                // Collinear lines lie in endless planes, so the planar faces next to either edge
                // are offered. Union merges planes whose normals match.
                var alternatePlanes = GetPlanes(firstTarget, firstEdge);
                var planeAlternatePlanes = GetPlanes(secondTarget, secondEdge);
                return alternatePlanes.Union(planeAlternatePlanes,new PlaneEqualityComparer() );
            }
            if (firstArc != null && secondArc != null)
            {
                Plane plane = null;
                if (firstArc.isCoplanarWith(secondArc, out plane))
                {
                    return new List<Plane>() { plane };
                }
                return new List<Plane>();
            }
            // A line and an arc share a plane only if the line lies in the arc's plane. Both
            // argument orders use the same helper.
            if (firstLine != null && secondArc != null)
            {
                return GetPlanes(firstLine, secondArc);
            }
            if (secondLine != null && firstArc != null)
            {
                return GetPlanes(secondLine, firstArc);
            }
    
            return new List<Plane>();
        }

        /// <summary>
        /// Yields a plane only when both picks are the same planar face. The plane is then mapped
        /// to world space with the first target's transform.
        /// </summary>
        private static IEnumerable<Plane> GetPlanes(PathedObject firstTarget, Mesh firstFace, PathedObject secondTarget, Mesh secondFace)
        {
            List<Plane> planes = new List<Plane>();
            if (firstFace != null && secondFace != null)
            {
                IEnumerable<Plane> commonPlanes = GetPlanes(firstFace, secondFace);
                if (commonPlanes != null)
                {
                    Matrix3d firstTargetTransform = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(firstTarget);
                    foreach (Plane plane in commonPlanes)
                    {
                        var worldPlane = plane.transformBy(firstTargetTransform) as Plane;
                        planes.Add(worldPlane);
                    }
                }
            }
            return planes;
        }

        /// <summary>
        /// Get the plane of the arc when the line lies in it.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="circArc"></param>
        /// <returns></returns>
        private static IEnumerable<Plane> GetPlanes(LinearEnt3d line, CircArc3d circArc)
        {
            // Points at parameters 0 and 1 both lying on the arc's plane means the line lies in
            // it.
            Plane containingPlane = new Plane(circArc.center, circArc.normal);
            Point3d startPoint = line.evalPoint(0);
            Point3d endPoint = line.evalPoint(1);
            if (containingPlane.isOn(startPoint) && containingPlane.isOn(endPoint))
            {
                return new List<Plane>() { containingPlane };
            }
            return new List<Plane>();
        }

        /// <summary>
        /// Lazy. It yields, in world space, each plane-type surface of the faces that meet at the
        /// edge.
        /// </summary>
        private static IEnumerable<Plane> GetPlanes(PathedObject target, Edge edge)
        {
            Matrix3d targetTransform = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(target);
            foreach (Face face in edge.FaceEnumerator)
            {
                if (face.Surface != null && face.Surface.SurfaceType == SurfaceType.kPlaneType)
                {
                    Plane plane = face.Surface as Plane;
                    if (plane != null)
                    {
                        Plane worldPlane = plane.transformBy(targetTransform) as Plane;
                        yield return worldPlane;
                    }
                }
            }
        }

        /// <summary>
        /// Two different faces give no shared plane. Only one planar face is returned, in its own
        /// space.
        /// </summary>
        private static IEnumerable<Plane> GetPlanes(Mesh firstFace, Mesh secondFace)
        {
            if (firstFace == secondFace && firstFace.Surface != null)
            {
                Plane faceTangentPlane = null;
                if (firstFace.Surface.isPlanar(out faceTangentPlane))
                {
                    return new List<Plane>() { faceTangentPlane };
                }
            }
            return new List<Plane>();
        }

        /// <summary>
        /// Returns null for null input or when the transformed result is not a Curve3d.
        /// </summary>
        private static Curve3d TranslateToWorldCoordinate(PathedObject target, Curve3d curve)
        {
            if (target == null || curve == null)
                return null;
            Matrix3d targetTransform = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(target);
            return curve.transformBy(targetTransform) as Curve3d;
        }

        /// <summary>
        /// Treats two planes as equal when their normals match within the default tolerance.
        /// Parallel planes at different offsets merge, and planes with opposite normals stay
        /// distinct.
        /// </summary>
        internal class PlaneEqualityComparer : IEqualityComparer<Plane>
        {
            public bool Equals(Plane x, Plane y)
            {
                // Any null makes the pair unequal, even when both are null.
                if (x == null || y == null)
                    return false;
                return x.normal.isEqualTo(y.normal, Tol.defaultTol);
            }
            public int GetHashCode(Plane obj)
            {
                return obj.normal.GetHashCode();
            }
        }
#endregion
    }
}
