/*
 * Geometry helpers for images that lie on a bounded plane in the 3D scene: placing, removing,
 * orienting and flipping them. PlaceImage sizes a bitmap so that one pixel covers one screen pixel
 * of the current view, then orients it with GetImageRightAndUpDirection. That method picks which
 * of the image's four edge directions looks most like "right" to the active camera. LookAtTheImage
 * and the flip helpers use the same choice to turn the camera toward an image, or to flip its
 * plane so it reads the right way up. Larger and IsEqual give the tolerance comparisons that the
 * direction choice relies on.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.UI.Common.PlugIn;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    public class Utility
    {
        /// <summary>
        /// Returns null when the document is not a ModelDocument. Otherwise it returns the new
        /// image, already added to the component definition. bTemporary decides whether the image
        /// is scaled and whether it gets the background depth priority.
        /// </summary>
        public static Autodesk.Catalyst.Components.Model.Objects.Image PlaceImage(Bitmap bitmap, Point3d centerPoint, BoundedPlane basedBoundedPlane, Document doc, bool bTemporary = true)
        {
            ModelDocument modelDoc = doc as ModelDocument;
            if (modelDoc == null)
                return null;

            ModelSheet3D modelSheet3D = modelDoc.ActiveModelSheet as ModelSheet3D;
            ComponentDefinition compDef = modelSheet3D.Model.ComponentDefinition;

            // create image object and add to image db
            ResourceImage resImage = modelDoc.Resources.AddImage(bitmap);
            Autodesk.Catalyst.Components.Model.Objects.Image imageObj = new Autodesk.Catalyst.Components.Model.Objects.Image(compDef, resImage);
            imageObj.IsScaled = !bTemporary;
            if (bTemporary)
            {
                imageObj.DepthPriority = 19; // background image
            }

            Size size = doc.DefaultWindow.Size;
            ModelSheet3D modelSheet = doc.ActiveSheet as ModelSheet3D;
            // World units per screen pixel. For example, a view 10 units wide in a 1000-pixel
            // window gives 0.01, so a 200×100 bitmap spans 2×1 units.
            double unitPerPixel = modelSheet.Scene.View.Width / size.Width;
            Vector3d xAxis = Vector3d.kAxisX;
            Vector3d yAxis = Vector3d.kAxisY;

            // Both axes are always overwritten, because out parameters must be assigned. The
            // kAxisX/kAxisY starting values therefore have no effect.
            GetImageRightAndUpDirection(basedBoundedPlane, doc, out xAxis, out yAxis);

            xAxis = xAxis.normal() * bitmap.Width * unitPerPixel;
            // The up direction is negated, so yAxis runs opposite to the chosen up vector.
            yAxis = yAxis.normal() * (-1) * bitmap.Height * unitPerPixel;

            // Moving back half of each axis from centerPoint gives the corner from which xAxis and
            // yAxis span the image. This keeps centerPoint at the image's middle.
            Point3d leftBottom = centerPoint - xAxis / 2.0 - yAxis / 2.0;

            BoundedPlane boundedPlane3D = new BoundedPlane(leftBottom, xAxis, yAxis);
            imageObj.Location = boundedPlane3D;

            // RemoveImage below takes the image out of the same collection.
            compDef.Images.Add(imageObj);

            return imageObj;
        }

        public static void RemoveImage(Autodesk.Catalyst.Components.Model.Objects.Image image)
        {
            ComponentDefinition compDef = image.ComponentDefinition;
            compDef.Images.Remove(image);
        }

        /// <summary>
        /// With no active camera, the outputs stay the plane's own U and V. Otherwise the plane's
        /// U, V, -U and -V are projected onto a plane facing the camera. Whichever projection has
        /// the smallest angle to the camera's Right becomes vecRight. Example: if U equals camera
        /// Right, the angles are 0°, 90°, 180° and 90°, so vecRight is U. If V also equals camera
        /// Up, vecUp is V.
        /// </summary>
        public static void GetImageRightAndUpDirection(BoundedPlane imagePlane, Document doc, out Vector3d vecRight, out Vector3d vecUp)
        {
            vecRight = imagePlane.directionU;
            vecUp = imagePlane.directionV;

            ModelDocument modelDoc = doc as ModelDocument;
            Camera activeCamera = modelDoc.ActiveModelSheet.ActiveCamera;
            if (activeCamera != null)
            {
                //The current camera's normal (cameraPos->cameraTarget)
                Vector3d cameraNormal = activeCamera.Right.crossProduct(activeCamera.Up);

                //Generate a plane with the reference point on it, directionU of imagePlane/directionV of imagePlane as x and y vector respectively
                Plane curPlane = new Plane(activeCamera.Position, cameraNormal);
                Vector3d imageRightVecProjection = GetVectorProjectionInPlane(imagePlane.directionU, curPlane);
                Vector3d imageUpVecProjection = GetVectorProjectionInPlane(imagePlane.directionV, curPlane);
                Vector3d imageRightNegativeVecProjection = (-1) * imageRightVecProjection;
                Vector3d imageUpNegativeVecProjection = (-1) * imageUpVecProjection;

                Vector3d vecProjrectionRight = imageRightVecProjection;

                double angleRightToImageRight = imageRightVecProjection.angleTo(activeCamera.Right);
                double angleRightToImageUp = imageUpVecProjection.angleTo(activeCamera.Right);
                double angleRightToImageLeft = imageRightNegativeVecProjection.angleTo(activeCamera.Right);
                double angleRightToImageDown = imageUpNegativeVecProjection.angleTo(activeCamera.Right);

                // Each of these four branches takes a candidate only when its angle is smaller
                // than all three others by more than the tolerance. Exact or near ties fall
                // through to the block below.
                if (Utility.Larger(angleRightToImageUp, angleRightToImageRight) && Utility.Larger(angleRightToImageLeft, angleRightToImageRight) && Utility.Larger(angleRightToImageDown, angleRightToImageRight))
                {
                    vecRight = imagePlane.directionU;
                    vecProjrectionRight = imageRightVecProjection;
                }
                else
                    if (Utility.Larger(angleRightToImageRight, angleRightToImageUp) && Utility.Larger(angleRightToImageLeft, angleRightToImageUp) && Utility.Larger(angleRightToImageDown, angleRightToImageUp))
                    {
                        vecRight = imagePlane.directionV;
                        vecProjrectionRight = imageUpVecProjection;

                    }
                    else
                        if (Utility.Larger(angleRightToImageRight, angleRightToImageLeft) && Utility.Larger(angleRightToImageUp, angleRightToImageLeft) && Utility.Larger(angleRightToImageDown, angleRightToImageLeft))
                        {
                            vecRight = (-1) * imagePlane.directionU;
                            vecProjrectionRight = imageRightNegativeVecProjection;

                        }
                        else
                            if (Utility.Larger(angleRightToImageRight, angleRightToImageDown) && Utility.Larger(angleRightToImageUp, angleRightToImageDown) && Utility.Larger(angleRightToImageLeft, angleRightToImageDown))
                            {
                                vecRight = (-1) * imagePlane.directionV;
                                vecProjrectionRight = imageUpNegativeVecProjection;
                            }
                            else
                            {
                                //Handle the situation when angle is 45, 135, 225 or 315
                                if (Utility.IsEqual(angleRightToImageRight, angleRightToImageUp))
                                {
                                    if (Utility.Larger(angleRightToImageRight, angleRightToImageLeft))
                                    {
                                        Vector3d tempVec = imageRightNegativeVecProjection.crossProduct(activeCamera.Right);

                                        if (tempVec.isCodirectionalTo(cameraNormal))
                                        {
                                            vecRight = (-1) * imagePlane.directionU;
                                            vecProjrectionRight = imageRightNegativeVecProjection;
                                        }
                                        else
                                        {
                                            vecRight = (-1) * imagePlane.directionV;
                                            vecProjrectionRight = imageUpNegativeVecProjection;
                                        }
                                    }
                                    else
                                    {
                                        Vector3d tempVec = imageRightVecProjection.crossProduct(activeCamera.Right);

                                        if (tempVec.isCodirectionalTo(cameraNormal))
                                        {
                                            vecRight = imagePlane.directionU;
                                            vecProjrectionRight = imageRightVecProjection;
                                        }
                                        else
                                        {
                                            vecRight = imagePlane.directionV;
                                            vecProjrectionRight = imageUpVecProjection;
                                        }
                                    }
                                }
                                else
                                {
                                    // The same below-Right test is used for a tie between right
                                    // and down. The fallback is V in one branch and −V in the
                                    // other. If no tie block matches, vecRight stays U.
                                    if (Utility.IsEqual(angleRightToImageRight, angleRightToImageDown))
                                    {
                                        if (Utility.Larger(angleRightToImageRight, angleRightToImageLeft))
                                        {
                                            Vector3d tempVec = imageRightNegativeVecProjection.crossProduct(activeCamera.Right);

                                            if (tempVec.isCodirectionalTo(cameraNormal))
                                            {
                                                vecRight = (-1) * imagePlane.directionU;
                                                vecProjrectionRight = imageRightNegativeVecProjection;
                                            }
                                            else
                                            {
                                                vecRight = imagePlane.directionV;
                                                vecProjrectionRight = imageUpVecProjection;
                                            }
                                        }
                                        else
                                        {
                                            Vector3d tempVec = imageRightVecProjection.crossProduct(activeCamera.Right);

                                            if (tempVec.isCodirectionalTo(cameraNormal))
                                            {
                                                vecRight = imagePlane.directionU;
                                                vecProjrectionRight = imageRightVecProjection;
                                            }
                                            else
                                            {
                                                vecRight = (-1) * imagePlane.directionV;
                                                vecProjrectionRight = imageUpNegativeVecProjection;
                                            }
                                        }
                                    }
                                }
                            }

                // If the chosen projection is not parallel to the U projection, a ±V edge was
                // taken as right, so up becomes ±U. Otherwise up becomes ±V. The sign is the one
                // whose cross product with the chosen right points along the camera normal.
                if (!vecProjrectionRight.isParallelTo(imageRightVecProjection))
                {
                    vecUp = vecProjrectionRight.crossProduct(imageRightVecProjection).isCodirectionalTo(cameraNormal) ? imagePlane.directionU : -imagePlane.directionU;
                }
                else
                {
                    vecUp = vecProjrectionRight.crossProduct(imageUpVecProjection).isCodirectionalTo(cameraNormal) ? imagePlane.directionV : -imagePlane.directionV;
                }
            }
        }

        /// <summary>
        /// Aims the active camera at the center of the transformed image, looking along right × up
        /// of the chosen directions. Afterwards it may flip the image's untransformed location to
        /// match the new view. It does nothing if there is no document or camera.
        /// </summary>
        public static void LookAtTheImage(Autodesk.Catalyst.Components.Model.Objects.Image image, Matrix3d imageTransformation)
        {
            ModelDocument doc = image.Document;
            if (doc == null)
                return;

            Camera curCamera = doc.ActiveModelSheet.ActiveCamera;
            if (curCamera == null)
                return;

            BoundedPlane boundedPlane = image.Location.transformBy(imageTransformation) as BoundedPlane;
            Point3d center = boundedPlane.Center;
            Point3d target = center;
            Vector3d xAxis = Vector3d.kAxisX;
            Vector3d yAxis = Vector3d.kAxisY;

            Utility.GetImageRightAndUpDirection(boundedPlane, image.Document, out xAxis, out yAxis);

            Vector3d newCameraLook = xAxis.crossProduct(yAxis).normal();
            Vector3d newCameraRight = Utility.GetRightVectorOfCamera(curCamera, newCameraLook, xAxis, yAxis);

            // The LookAt call is bracketed by the Begin/End operation and change calls, closed in
            // the reverse order of opening.
            curCamera.BeginOperation();
            curCamera.BeginChange(true);
            curCamera.LookAt(target, newCameraLook, newCameraRight);
            curCamera.EndChange();
            curCamera.EndOperation();

            FlipImageIfNeeded(image);
        }

        /// <summary>
        /// The image's location and the redraw change only when FlipBoundedPlaneIfNeeded returns a
        /// new plane. A null result means no flip is needed.
        /// </summary>
        public static void FlipImageIfNeeded(Autodesk.Catalyst.Components.Model.Objects.Image image)
        {
            if (image == null)
                return;

            BoundedPlane boundedPlane = Utility.FlipBoundedPlaneIfNeeded(image.Location, image.Document);
            if (boundedPlane != null)
            {
                image.Location = boundedPlane;
                image.Document.Draw();
            }
        }

        /// <summary>
        /// Both candidates are normalized and then flipped so that their dot product with vecPrev
        /// (Up × PPrev) is not negative. The result is the candidate with the larger absolute dot
        /// product, or candidate1 on a tie. Example: dot products of 0.6 and −0.8 give −candidate2.
        /// </summary>
        public static Vector3d GetRightVectorOfCamera(Camera activeCamera, Vector3d vecNormal, Vector3d candidate1, Vector3d candidate2)
        {
            Point3d target = activeCamera.Target;
            Point3d position = activeCamera.Position;
            Vector3d PPrev = new Vector3d(target, position);
            Vector3d vecPrev = activeCamera.Up.crossProduct(PPrev);

            PPrev.normalize();
            vecPrev.normalize();

            Vector3d vecHoriView = position - target;
            // vecNormal is turned to face the position side, but the result is taken from the
            // candidates alone.
            if (vecNormal.dotProduct(vecHoriView) < 0)
                vecNormal = -vecNormal;

            candidate1.normalize();
            double dRet1 = candidate1.dotProduct(vecPrev);
            if (dRet1 < 0)
                candidate1 = -candidate1;

            candidate2.normalize();
            double dRet2 = candidate2.dotProduct(vecPrev);
            if (dRet2 < 0)
                candidate2 = -candidate2;

            Vector3d vecRight = candidate1;
            if (System.Math.Abs(dRet2) > System.Math.Abs(dRet1))
                vecRight = candidate2;
            return vecRight;
        }

        /// <summary>
        /// The window point is mapped to world space through the view, then dropped onto the plane
        /// as its closest point.
        /// </summary>
        public static Point3d GetMousePositionInPlane(System.Drawing.Point mousePos, Plane plane, Document doc)
        {
            ModelSheet3D modelSheet3D = doc.ActiveSheet as ModelSheet3D;
            // Obtain the point on the model that was picked
            Point2d pickPoint2d = new Point2d(mousePos);
            Point3d pickPoint3d = modelSheet3D.Scene.View.WindowToWorld(pickPoint2d);

            //Project the point on the image plane
            Point3d closestPoint = plane.closestPointTo(pickPoint3d, Tol.defaultTol);

            return closestPoint;
        }

        /// <summary>
        /// Projects both the origin and the vector's tip onto the plane and subtracts them, so the
        /// plane's offset cancels. Example: for a plane with normal Z, (1,2,3) becomes (1,2,0).
        /// </summary>
        public static Vector3d GetVectorProjectionInPlane(Vector3d vector, Plane plane)
        {
            Point3d origin = plane.closestPointTo(new Point3d(0.0, 0.0, 0.0), Tol.defaultTol);
            Point3d noPoint = plane.closestPointTo(new Point3d(vector.x, vector.y, vector.z), Tol.defaultTol);

            Vector3d vectorProjection = noPoint - origin;
            return vectorProjection;
        }

        /// <summary>
        /// True when the two values differ by less than the default tolerance's equalRoot.
        /// </summary>
        public static bool IsEqual(double dValueOne, double dValueTwo)
        {
            if (System.Math.Abs(dValueOne - dValueTwo) < Tol.defaultTol.equalRoot)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Strictly larger by more than the tolerance. Values within tolerance are "larger" neither
        /// way, which is what sends ties to the tie-handling code above.
        /// </summary>
        public static bool Larger(double dValueOne, double dValueTwo)
        {
            if (dValueOne - dValueTwo > Tol.defaultTol.equalRoot)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The out arguments are swapped on purpose: yAxis receives the chosen right and xAxis the
        /// chosen up. If up equals V, the plane is flipped along V. Otherwise, if right differs
        /// from U, it is flipped along U. Null means no change, or a null input.
        /// </summary>
        public static BoundedPlane FlipBoundedPlaneIfNeeded(BoundedPlane boundedPlane, Document doc)
        {
            if (boundedPlane == null || doc == null)
                return null;

            Vector3d xAxis = Vector3d.kAxisY;
            Vector3d yAxis = Vector3d.kAxisX;

            Utility.GetImageRightAndUpDirection(boundedPlane, doc, out yAxis, out xAxis);

            if (xAxis.isEqualTo(boundedPlane.directionV))
                return Utility.FlipBoundePlane(boundedPlane, false, true);
            else if (!yAxis.isEqualTo(boundedPlane.directionU))
                return Utility.FlipBoundePlane(boundedPlane, true, false);
            return null;
        }

        /// <summary>
        /// Does nothing without an image or location. Otherwise it replaces the location with the
        /// flipped plane and redraws.
        /// </summary>
        public static void FlipImage(Autodesk.Catalyst.Components.Model.Objects.Image image, bool bFlipX, bool bFlipY)
        {
            if (image == null || image.Location == null)
                return;

            image.Location = Utility.FlipBoundePlane(image.Location, bFlipX, bFlipY);
            image.Document.Draw();
        }

        /// <summary>
        /// Negates the selected axes and recomputes the corner so the center stays fixed. Example:
        /// center (0,0,0), U=(2,0,0), V=(0,1,0), flipped on X gives U=(−2,0,0) and corner
        /// (1,−0.5,0).
        /// </summary>
        public static BoundedPlane FlipBoundePlane(BoundedPlane boundedPlane, bool bFlipX, bool bFlipY)
        {
            if (boundedPlane == null)
                return null;

            Vector3d newXAxis = boundedPlane.directionU;
            if (bFlipX == true)
                newXAxis *= -1.0;

            Vector3d newYAxis = boundedPlane.directionV;
            if (bFlipY == true)
                newYAxis *= -1.0;

            Point3d leftBottom = boundedPlane.Center - newXAxis / 2.0 - newYAxis / 2.0;

            BoundedPlane flippedPlane = new BoundedPlane(leftBottom, newXAxis, newYAxis);

            return flippedPlane;
        }
    }
}
