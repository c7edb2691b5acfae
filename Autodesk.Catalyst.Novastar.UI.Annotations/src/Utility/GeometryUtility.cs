using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Math = Autodesk.Catalyst.Components.Core.Math;
using System;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Utility
{
    /// <summary>
    /// Utility class to compute orientation of Linear and Circual Arrow.
    /// </summary>
    internal class GeometryUtility
    {
        /// <summary>
        /// This method returns location and direction of the selected linear/circular arrow object to align the arrow object to.
        /// Location will be the point closer to the pick point.
        /// </summary>
        /// <param name="line">Selected Line object.</param>
        /// <param name="pickPoint">Pick point.</param>
        /// <param name="targetWorldTransform">World transformation of the line.</param>
        /// <returns>Location and Direction in World coordinates required to align Linear/Circular Arrow.</returns>
        internal static Ray3d AnalyzeLine(Line line, Point3d pickPoint, Matrix3d targetWorldTransform)
        {
            // Line segments and circular arcs give a result. Any other curve type returns null.
            Point3d pointOnLine = Point3d.kOrigin;
            Vector3d arrowDirection = Vector3d.kZeroVec;
            Math.LineSeg3d lineSeg = line.Curve as Math.LineSeg3d;

            if (lineSeg != null)
            {
                // Initial values will be closer to start of the line.
                arrowDirection = -lineSeg.direction;
                pointOnLine = lineSeg.start;

                // Get the point in the object coordinates.
                Matrix3d transform = targetWorldTransform;
                // The pick point is given in world coordinates. The segment is in object
                // coordinates, so it is brought into the same space first.
                transform.invert();

                Point3d pickPointInObjCoSys = transform * pickPoint;

                // check if the object pick point on line is closer to end.
                double t = lineSeg.paramOf(pickPointInObjCoSys, Math.Tol.defaultTol);
                // A parameter past the middle means the pick is nearer the end, so the arrow flips
                // to that end.
                if (t > 0.5)
                {
                    arrowDirection = -arrowDirection;
                    pointOnLine = lineSeg.end;
                }

                // Change position and direction to world coordinates.
                pointOnLine = targetWorldTransform * pointOnLine;
                arrowDirection = targetWorldTransform * arrowDirection;
                return new Ray3d(pointOnLine, arrowDirection);
            }
            else
            {
                Math.CircArc3d circArc = line.Curve as Math.CircArc3d;

                if (circArc != null)
                {
                    // For an arc the arrow goes at the centre, along the reversed arc normal. The
                    // pick point is not used.
                    pointOnLine = targetWorldTransform * circArc.center;
                    arrowDirection = targetWorldTransform * -circArc.normal;
                    return new Ray3d(pointOnLine, arrowDirection);
                }
            }
            return null;
        }

        /// <summary>
        /// Helper method returns rotation transform to rotate arrow towards the given direction from its default orientation.
        /// </summary>
        /// <param name="refVector">Reference vector.</param>
        /// <param name="arrowDirection">Direction to be aligned.</param>
        /// <returns>Rotation Transform.</returns>
        internal static Matrix3d GetRotateTransform(Vector3d refVector, Vector3d arrowDirection)
        {
            // The direction is normalized in place. Vector3d is a struct passed by value, so the
            // caller's vector is unchanged.
            arrowDirection.normalize();

            // Always the arrows are aligned towards direction a CCW axis of rotation. Change the orientation.
            Matrix3d transform = Matrix3d.Identity;
            // A cross product of parallel vectors is zero and gives no usable axis, so these cases
            // are handled first.
            if (arrowDirection.isParallelTo(refVector, Tol.defaultTol))
            {
                if (arrowDirection.isEqualTo(refVector, Tol.defaultTol))
                {
                    return Matrix3d.Identity;
                }
                else
                {
                    // Opposite vectors: a half turn about an axis perpendicular to refVector.
                    // Z serves for the -X linear default, X when refVector lies along Z.
                    Vector3d halfTurnAxis = refVector.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol) ? Vector3d.kAxisX : Vector3d.kAxisZ;
                    transform.setRotation(Point3d.kOrigin, halfTurnAxis, -System.Math.PI);
                    return transform;
                }
            }
            Vector3d axis = refVector.crossProduct(arrowDirection);
            double angle = refVector.angleTo(arrowDirection, axis);
            // The negated angle matches the rotation sense used by setRotation in this library.
            transform.setRotation(Point3d.kOrigin, axis, -angle);
            return transform;
        }

        /// <summary>
        /// Helper method calculate the dynamic rotation axis and angle from Initial matrix to new matrix. Method is 
        /// similar to Common.Mutators.RotateModifier.
        /// </summary>
        /// <param name="initialValue">Inititla value of matrix.</param>
        /// <param name="finalValue">Modified matrix.</param>
        /// <param name="rotationalAxis">Axis of rotation</param>
        /// <param name="rotationlAngle">The angle of rotation about the Reference Points Axis</param>
        /// <returns>Returns true if rotation was successfully computed, false otherwise.</returns>
        internal static bool CalulateRotate(ref Matrix3d initialValue, ref Matrix3d finalValue, out Ray3d rotationalAxis, out double rotationlAngle)
        {
            rotationalAxis = new Ray3d(Point3d.kOrigin, Vector3d.kZeroVec);
            rotationlAngle = 0;

            Point3d initialPos = initialValue.getTranslation();
            Point3d finalPos = finalValue.getTranslation();

            // No change in position means no rotation can be derived from the translations.
            if (initialPos.isEqualTo(finalPos, Tol.defaultTol))
            {
                return false;
            }

            // Transform the final trasform to referece frame, an intermediate location is obtained. 
            Matrix3d transToRef = initialValue;
            transToRef.invert();
            // Where finalValue*inverse(initialValue) sends finalPos. Together with initialPos and
            // finalPos it defines the circle of rotation.
            Point3d intermediatePos = finalValue * transToRef * finalPos;

            // When the intermediate point coincides with either end, three points cannot define an
            // arc, so the rotation is treated as a half turn.
            if (initialPos.isEqualTo(intermediatePos, Tol.defaultTol) ||
                intermediatePos.isEqualTo(finalPos, Tol.defaultTol))
            {
                // An arbitrary probe point whose displacement under the two matrices gives a
                // second direction for building the axis.
                Point3d temp = new Math.Point3d(1, 1, 1);
                Point3d initialTemp = initialValue * temp;
                Point3d finalTemp = finalValue * temp;

                // 180 degrees rotation between the initial and final point about an axis : 
                // (1) which cuts the segment joing the points at its midpoint, and 
                // (2) which is perpendicular to both the segment and the difference of the x and x' directions.

                // This will be a 180 degree arc at the middle point of the initial point and final point
                // with axis of rotation perpendicular to the arrow and a temp vector with filpped axis.
                Vector3d directionVector = (finalPos - initialPos).normal();
                Vector3d diffVector = (finalTemp - initialTemp).normal();
                Vector3d axisOfRotation = (directionVector.crossProduct(diffVector)).normal();
                Point3d midPoint = Point3d.kOrigin;
                midPoint.x = (initialPos.x + finalPos.x) * 0.5;
                midPoint.y = (initialPos.y + finalPos.y) * 0.5;
                midPoint.z = (initialPos.z + finalPos.z) * 0.5;

                rotationalAxis = new Ray3d(midPoint, axisOfRotation);
                rotationlAngle = System.Math.PI;
            }
            else
            {
                Math.Line3d initialToFinal = new Math.Line3d(initialPos, finalPos);
                
                // If the intermediate point is on the line draw between the initial point and final point, there is no rotation.
                if (initialToFinal.isOn(intermediatePos))
                {
                    // Three collinear points mean pure translation with no rotation.
                    return false;
                }
                else
                {
                    Math.CircArc3d circArc = new Math.CircArc3d(initialPos, finalPos, intermediatePos);
                    // Half the arc sweep through the three points is taken as the rotation angle.
                    rotationlAngle = (circArc.endAng - circArc.startAng) * 0.5;
                    // The arc normal is reversed to match the rotation sense in
                    // GetRotateTransform.
                    rotationalAxis = new Ray3d(circArc.center, (-circArc.normal));
                }
            }
            return true;
        }
    }
}
