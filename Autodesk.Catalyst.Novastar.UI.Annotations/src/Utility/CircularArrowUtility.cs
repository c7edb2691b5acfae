using System;
using Autodesk.Catalyst.Components.Body.Objects;
using M = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Utility
{
    /// <summary>
    /// Utility class to compute orientation of Linear and Circual CircularArrow Arrow.
    /// </summary>
    internal class CircularArrowUtility
    {
        #region private fields

        // Default orientation of Linear Circular Arrow is 
        // facing tail towards +Z direction.
        private static readonly M.Vector3d DEFAULT_CIRCULARARARROW_DIRECTION = M.Vector3d.kAxisZ;
        // Constant for default distance of 'CircularArrow' Arrow from line and face object.
        private static readonly double OFFSET_DISTANCE = 0.1;
        #endregion

        #region Methods

        /// <summary>
        /// Method retunes matrix transform to place Circular Line Arrow orienrted to pick point.
        /// </summary>
        /// <param name="selectedPos">Selected Position on line object.</param>
        /// <param name="pathedObject">Object on which line is picked.</param>
        /// <returns>Matrix of the Circular Arrow result.</returns>
        internal static M.Matrix3d? AlignToLine(M.Point3d selectedPos, PathedObject pathedObject)
        {
            Line line = pathedObject.Object as Line;

            if (line == null)
            {
                return null;
            }

            M.Matrix3d matrixTransform = Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pathedObject);
            M.Ray3d rayAlongLine = GeometryUtility.AnalyzeLine(line, selectedPos, matrixTransform);

            if (rayAlongLine == null) return null;

            // Retrive the orientation matrix
            M.Matrix3d circularArrowTransform = GeometryUtility.GetRotateTransform(DEFAULT_CIRCULARARARROW_DIRECTION, rayAlongLine.direction);

            // Add position as well to transform
            M.Point3d offsetPoint = rayAlongLine.pointOnLine + rayAlongLine.direction.normal() * OFFSET_DISTANCE;
            circularArrowTransform.setTranslation(offsetPoint);

            return circularArrowTransform;
        }

        /// <summary>
        /// Method retunes matrix transform to place Circular Line Arrow orienrted to pick point.
        /// </summary>
        /// <param name="pathedObject">Object on which line is picked.</param>
        /// <param name="selectedPos">Selected Position on line object.</param>
        /// <param name="faceNormal">Rotation Normal of Face.</param>
        /// <returns>Matrix of the Circular Line Arrow result.</returns>
        internal static M.Matrix3d? AlignToFace(PathedObject pathedObject, M.Point3d selectedPos, M.Vector3d faceNormal)
        {
            M.Vector3d normal = faceNormal;
            // For a non-cylinder face the arrow sits just off the pick point, along the face
            // normal.
            M.Point3d startPoint = selectedPos + faceNormal.normal() * OFFSET_DISTANCE;

            Face surfaceFace = pathedObject.Object as Face;
            // Check whether the picked surface of face  is a cynldirical surface and reevaluate the access, start and normal when true
            if ((surfaceFace != null) && (surfaceFace.Surface != null) && (surfaceFace.Surface.SurfaceType == M.SurfaceType.Cylinder))
            {
                M.Cylinder cylinder = surfaceFace.Surface as M.Cylinder;
                if (cylinder != null)
                {
                    IPathedObjectUtility pathedObjUtil = Singletons.PathedObjectUtility;

                    M.Matrix3d matTransformOCS2WCS = pathedObjUtil.CalculateTransformFromObjectToWorld(pathedObject);
                    normal = matTransformOCS2WCS * cylinder.axisOfSymmetry;

                    //point on the cylinder axis 
                    M.Ray3d rayAlongAxis = new M.Ray3d(matTransformOCS2WCS * cylinder.origin,normal);

                    // Editing the start point to be projected on the axis to get the circular arrow located on central axis of the cylinder
                    startPoint = rayAlongAxis.closestPointTo(selectedPos, M.Tol.defaultTol);               
                } 
            }

            // Circular Arrow will always be aligned with normal and start point of the circular arrow will be located on normal.
            M.Matrix3d circArrowTransform = GeometryUtility.GetRotateTransform(DEFAULT_CIRCULARARARROW_DIRECTION, normal);          
            // The translation is set after the rotation so it is not rotated itself.
            circArrowTransform.setTranslation(startPoint);           
            return circArrowTransform;
        }

        #endregion     
    }
}
