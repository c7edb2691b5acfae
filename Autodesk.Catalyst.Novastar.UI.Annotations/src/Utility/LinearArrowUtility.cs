using System;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Math = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Utility
{
    /// <summary>
    /// Utility class to compute orientation of Linear and Circual Line Arrow.
    /// </summary>
    internal class LinearArrowUtility
    {
        // Default orientation of Linear Line Arrow is 
        // facing tail towards -X direction, i.e. facing +X direction.
        #region private fields

        private static readonly Vector3d DEFAULT_LINEARARROW_DIRECTION = Vector3d.kAxisMX;

        #endregion

        #region Methods

        /// <summary>
        /// Method retunes matrix transform to place Linear Line Arrow orienrted to pick point.
        /// </summary>
        /// <param name="selectedPos">Selected Position on line object.</param>
        /// <param name="pathedObject">Object on which line is picked.</param>
        /// <param name="offset">Offset distance of line from the selected object.</param>
        /// <returns>Matrix of the Linear Line Arrow object.</returns>
        internal static Matrix3d? AlignToLine(Point3d selectedPos, PathedObject pathedObject, double offset)
        {
            Line line = pathedObject.Object as Line;

            if (line == null)
            {
                return null;
            }

            Math.LineSeg3d lineSeg = line.Curve as Math.LineSeg3d;
            Math.CircArc3d circArc = line.Curve as Math.CircArc3d;

            // AnalyzeLine handles only these two curve types. Anything else would return null.
            if (lineSeg != null || circArc != null)
            {
                Matrix3d matrixTransform = Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pathedObject);
                Ray3d rayAlongLine = GeometryUtility.AnalyzeLine(line, selectedPos, matrixTransform);

                if (rayAlongLine == null) return null;

                // Retrive the orientation matrix
                Matrix3d lineArrowTransform = GeometryUtility.GetRotateTransform(DEFAULT_LINEARARROW_DIRECTION, rayAlongLine.direction);

                // Add position as well to transform
                Point3d offsetPoint = rayAlongLine.pointOnLine + rayAlongLine.direction.normal() * offset;
                lineArrowTransform.setTranslation(offsetPoint);

                return lineArrowTransform;
            }
            return null;
        }


        /// <summary>
        /// Method retunes matrix transform to place Linear Line Arrow orienrted to pick point.
        /// </summary>
        /// <param name="pathedObject">Object on which line is picked.</param>
        /// <param name="selectedPos">Selected Position on line object.</param>
        /// <param name="faceNormal">Rotation Normal of Face.</param>
        /// <param name="offset">Offset distance of line from the selected object.</param>
        /// <returns>Matrix of the Linear Line Arrow object.</returns>
        internal static Matrix3d? AlignToFace(PathedObject pathedObject, Point3d selectedPos, Vector3d faceNormal, double offset)
        {
            Vector3d normal = faceNormal;
            // The start point is the pick point moved along the face normal by offset.
            // Non-cylinder faces keep it.
            Point3d startPoint = selectedPos + faceNormal.normal() * offset;

            Face surfaceFace = pathedObject.Object as Face;
            
            // Check whether the picked surface of face  is a cynldirical surface and reevaluate the access, start and normal when true
            if ((surfaceFace != null) && (surfaceFace.Surface != null) && (surfaceFace.Surface.SurfaceType == SurfaceType.Cylinder))
            {
                Math.Cylinder cylinder = surfaceFace.Surface as Math.Cylinder;
                if (cylinder != null)
                {
                    IPathedObjectUtility pathedObjUtil = Singletons.PathedObjectUtility;
                    Matrix3d matTransformOCS2WCS = pathedObjUtil.CalculateTransformFromObjectToWorld(pathedObject);
                    // The cylinder axis is in object coordinates and is moved to world coordinates
                    // before being used as the arrow direction.
                    normal = matTransformOCS2WCS * cylinder.axisOfSymmetry;
                    Bounds localBounds = PositionUtility.GetBounds(pathedObject);

                    // Editing the start point such that the start point is located at the edge of the face
                    startPoint = localBounds.Center + normal * localBounds.Radius;
                }
            }
           
            // located at the start of the line for Linear Line Arrow
            Matrix3d lineArrowTransform = GeometryUtility.GetRotateTransform(DEFAULT_LINEARARROW_DIRECTION, normal);          
            // The translation is set after the rotation so it is not rotated itself.
            lineArrowTransform.setTranslation(startPoint);          
            return lineArrowTransform;
        }

        #endregion
    }
}
