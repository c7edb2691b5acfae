/*
 * Finds table views for component instances, matches table view rows against component definitions
 * and instances along an object path, computes net transforms and bounding boxes of pathed
 * instances, and renders a thumbnail bitmap for a row. Row matching starts from a path made of the
 * active sheet's scene top node, the active sheet, the active root instance and its definition. It
 * then searches referenced instances depth first, pushing and popping the shared path, until a
 * row's referenced definitions or instances match. The thumbnail routine uses the found path
 * twice: to override the instance's display traits for one drawing, and to build the node path
 * that drawing follows. Every override is undone afterwards. The static building flag lets nested
 * or batched thumbnail calls suspend and resume document drawing only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Styles.Objects.RenderingStyles;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.BoundingGeometry;
using Autodesk.Catalyst.Components.Display.Common;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    using Body = Autodesk.Catalyst.Components.Body.Objects.Body;

    /// <summary>
    /// Provides utility functions for Table Views.
    /// </summary>
    public static class TableUtility
    {
        /// <summary>
        /// The default thumbnail width.
        /// </summary>
        public const int DEFAULT_THUMBNAIL_WIDTH = 50;
        /// <summary>
        /// The default thumbnail height.
        /// </summary>
        public const int DEFAULT_THUMBNAIL_HEIGHT = 50;

        /// <summary>
        /// Gets a TableView given a ComponentInstance.
        /// </summary>
        /// <param name="modelDoc">Document containing the TableView.</param>
        /// <param name="componentInstance">ComponentInstance to find a table view for.</param>
        /// <returns>TableView associated with the document.  Returns null if not found.</returns>
        public static TableView GetTableViewByComponentInstance(ModelDocument modelDoc, ComponentInstance componentInstance)
        {
            // Either argument being null yields null rather than an exception, as does a document
            // whose table views all have a different associated definition.
            if (null == modelDoc || null == componentInstance)
            {
                return null;
            }

            // Table views are checked in the document's order, and the first one whose associated
            // assembly definition is the instance's child definition wins.
            foreach (TableView tableView in modelDoc.TableViews)
            {
                if (tableView.AssociatedAssemblyDefinition == componentInstance.Child)
                {
                    return tableView;
                }
            }

            return null;
        }

        #region CreateThumbnailImage

        /// <summary>
        /// Match in the definition for pathedCD.
        /// </summary>
        /// <param name="pathedCD">The referenced ComponentDefinition's path.</param>
        /// <returns>True if the List has the Object pathedCD. Otherwise return false.</returns>
        public static bool MatchReferencedCD(this ViewRow viewRow, PathedObject pathedCD)
        {
            if (null == pathedCD || null == viewRow)
            {
                return false;
            }

            // If the path does not end in a ComponentDefinition, componentDef is null and the
            // referenced definitions are compared against null.
            ComponentDefinition componentDef = pathedCD.Object as ComponentDefinition;
            List<ComponentDefinition> componentDefList = viewRow.DataRow.GetReferencedComponentDefinitions();
            if (componentDefList.Exists(delegate(ComponentDefinition definition)
            {
                return definition == componentDef;
            }))
            {
                // A row with no parent is the top of the row hierarchy, so a match of the
                // definition alone is enough.
                if (null == viewRow.Parent)
                {
                    return true;
                }

                // pathedCD is changed in place, so callers pass a copy. The matched definition is
                // popped, and each pass trims the path with PopToLast for ComponentDefinition,
                // then asks the parent row, recursively, to match what the path now ends with. As
                // a result, every ancestor row must match something further up the same path.
                pathedCD.Pop();
                while (pathedCD.PopToLast(typeof(ComponentDefinition), true))
                {
                    if (MatchReferencedCD(viewRow.Parent, pathedCD))
                    {
                        return true;
                    }

                    // Popping once more after a failed parent check lets the next PopToLast move
                    // further up, so the parent may match any earlier definition. The loop stops
                    // when PopToLast returns false.
                    pathedCD.Pop();
                }
            }

            return false;
        }

        /// <summary>
        /// Match in the definition for pathedCI.
        /// </summary>
        /// <param name="pathedCI">The referenced ComponentInstance's path.</param>
        /// <returns>True if the List has the Object pathedCI. Otherwise return false.</returns>
        public static bool MatchReferencedCI(this ViewRow viewRow, PathedObject pathedCI)
        {
            if (null == pathedCI || null == viewRow)
            {
                return false;
            }

            // As with definitions, a path that does not end in a ComponentInstance makes
            // componentInst null.
            ComponentInstance componentInst = pathedCI.Object as ComponentInstance;
            List<ComponentInstance> instanceList = viewRow.DataRow.GetReferencedComponentInstances();
            if (instanceList.Exists(delegate(ComponentInstance instance)
            {
                return instance == componentInst;
            }))
            {
                if (null == viewRow.Parent)
                {
                    return true;
                }

                // Unlike MatchReferencedCD, only one position is tried for the parent row. The
                // path is trimmed once with PopToLast for ComponentInstance, its result is
                // ignored, and the parent must match what the path then ends with. The argument is
                // mutated here as well.
                pathedCI.Pop();
                pathedCI.PopToLast(typeof(ComponentInstance), true);
                return MatchReferencedCI(viewRow.Parent, pathedCI);
            }

            return false;
        }

        /// <summary>
        /// Conducts the net transform from a path.
        /// </summary>
        /// <param name="pathedCI">Path to the instance in question.</param>
        /// <returns>The net transform.</returns>
        public static Matrix3d GetNetTransform(PathedObject pathedCI)
        {
            // Starting from identity means a path with no ComponentInstance yields the identity
            // matrix.
            Matrix3d netMtx = Matrix3d.Identity;

            PathedObject localPath = new PathedObject();
            // Transforms multiply in path order. For a path holding instances A then B among
            // sheets and definitions, the result is Identity * T_A * T_B.
            foreach (object container in pathedCI)
            {
                if (container is ComponentInstance)
                {
                    // localPath holds only the instances seen so far, so each transform trait is
                    // read for the chain of occurrences down to that instance.
                    localPath.Push(container);
                    Matrix3d localMtx = (Matrix3d)(container as ComponentInstance).GetTraitValue(ComponentInstanceTraitName.TransformationTrait, localPath);
                    netMtx *= localMtx;
                }
            }

            return netMtx;
        }

        /// <summary>
        /// Returns null if the path does not end in a ComponentInstance. Otherwise the box covers
        /// all referenced child instances recursively, plus the definition's bodies when the
        /// instance's bodies trait yields Bodies. Everything is placed by the net transform of the
        /// whole path.
        /// </summary>
        public static BoundBlock3d CalculateBoundsForPathedComponentInstance(PathedObject occurrencePath)
        {
            ComponentInstance inst = occurrencePath.Object as ComponentInstance;
            if (null == inst)
            {
                return null;
            }

            BoundBlock3d genericBBox = new BoundBlock3d();

            ComponentDefinition def = inst.Child;
            // Because the path ends at inst, mtx already includes inst's own transform, and the
            // helper multiplies in each child's transform.
            Matrix3d mtx = GetNetTransform(occurrencePath);

            // Get the partial bbox.
            foreach(ComponentInstance refInst in def.ReferencedComponentInstances)
            {
                // The push and pop around each child leave occurrencePath as the caller passed it
                // once the method returns.
                occurrencePath.Push(refInst);
                genericBBox.orthoExtend(ComputeBoundBlock3dForPathedComponentInstance(mtx, occurrencePath));
                occurrencePath.Pop();

            }

            // Get bounding box from the in's body
            Bodies inst_body = inst.GetTraitValue(ComponentInstanceTraitName.BodiesTrait, occurrencePath) as Bodies;
            // The bodies trait only decides whether bodies are counted; the boxes themselves come
            // from the definition's Bodies.
            if (null != inst_body)
            {
                foreach (Body body in def.Bodies)
                {
                    genericBBox.orthoExtend(ComputeBoundblock3dForBody(mtx, body));
                }
            }

            return genericBBox;
        }

        /// <summary>
        /// Find the first referenced ComponentInstance path by traversing the Template trait, the Definition, and ReferencedComponentInstances.
        /// </summary>
        /// <param name="viewRow">the ViewRow where the search begins.</param>
        /// <returns>The ComponentInstance path. If not found, return null.</returns>
        public static PathedObject GetFirstReferencedComponentInstance(this ViewRow viewRow)
        {
            // Nothing here is null-checked. The document must be a ModelDocument with an active
            // component instance and an active model sheet, or a NullReferenceException follows.
            ModelDocument modelDoc = viewRow.TableView.Document as ModelDocument;
            PathedObject pathedCD = new PathedObject();

            ComponentInstance rootCI = modelDoc.ActiveComponentInstance;
            ComponentDefinition rootCD = rootCI.Child;
            ModelSheet oActiveSheet = modelDoc.ActiveModelSheet;
            Group sceneGroup = oActiveSheet.Scene.TopNode;

            // The starting path is [scene top node, active sheet, root instance, root definition],
            // and the search extends it below the root definition.
            pathedCD.Push(sceneGroup);
            pathedCD.Push(oActiveSheet);
            pathedCD.Push(rootCI);
            pathedCD.Push(rootCD);

            // The result is this same PathedObject, left ending at the matched instance, or null
            // when no referenced instance matches.
            return GetFirstMatchComponentInstance(viewRow, pathedCD);
        }

        #region CreateThumbnail

        /// <summary>
        /// Whether the thumbnail image is building.
        /// </summary>
        public static bool IsBuildingThumbnailImage
        {
            set
            {
                // When the flag is already true on entry to CreateThumbnailImage, that call
                // neither suspends nor resumes drawing, nor does it clear the flag.
                isBuildingThumbnailImage = value;
            }
            get
            {
                return isBuildingThumbnailImage;
            }
        }

        /// <summary>
        /// To test whether the function is building thumbnail image.
        /// </summary>
        private static bool isBuildingThumbnailImage = false;

        /// <summary>
        /// Create a thumbnail image.
        /// </summary>
        /// <param name="row">The viewRow which the ComponentInstance is added to.</param>
        /// <returns>The image which has a thumbnail.</returns>
        public static Bitmap CreateThumbnailImage(ViewRow row)
        {
            ModelDocument modelDoc = row.TableView.Document as ModelDocument;
            // Without a renderer nothing can be drawn, so null is returned before any state is
            // changed.
            if (null == modelDoc.DefaultModelWindow.Renderer)
            {
                return null;
            }
            PathedObject pco = row.GetFirstReferencedComponentInstance();
            if (null == pco)
            {
                return null;
            }

            ComponentInstance inst = null;
            Node instGraphicsCache = null;
            object orgMaterial = null;
            object orgRenderingStyle = null;
            object orgOpacity = null;
            bool orgVisible = true;
            DisabledAttribute disabledAttribute = null;
            // The entry value decides ownership: only a call that finds the flag false suspends
            // drawing here, and later clears the flag and resumes drawing in finally.
            bool previousIsBuildingThumbnailFlag = IsBuildingThumbnailImage;
            // Avoid refreshing on every call to prepare thumbnail image 
            if (!previousIsBuildingThumbnailFlag)
            {
                modelDoc.DrawSuspend();
                IsBuildingThumbnailImage = true;
            }

            inst = pco.Object as ComponentInstance;
            // Each trait is read before it is overridden so finally can write it back. Material
            // and opacity are reset to their original trait values, the style becomes a new handle
            // around the default rendering style, and a hidden instance is made visible.
            orgMaterial = inst.GetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, pco);
            inst.SetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, pco, inst.GetTraitOriginalValue(ComponentInstanceTraitName.ProteinMaterialTrait, pco));
            orgRenderingStyle = inst.GetTraitValue(ComponentInstanceTraitName.RenderingStyleHandleTrait, pco);
            RenderingStyleHandle styleHandle = new RenderingStyleHandle(RenderingStyleCreator.Instance.GetDefaultRenderingStyle(modelDoc)); //Use a copy of the default rendering style.
            inst.SetTraitValue(ComponentInstanceTraitName.RenderingStyleHandleTrait, pco, styleHandle);
            orgOpacity = inst.GetTraitValue(ComponentInstanceTraitName.OpacityTrait, pco);
            inst.SetTraitValue(ComponentInstanceTraitName.OpacityTrait, pco, inst.GetTraitOriginalValue(ComponentInstanceTraitName.OpacityTrait, pco));
            orgVisible = (bool)inst.GetTraitValue(ComponentInstanceTraitName.VisibleTrait, pco);
            if (false == orgVisible)
            {
                inst.SetTraitValue(ComponentInstanceTraitName.VisibleTrait, pco, true);
            }
            instGraphicsCache = inst.GraphicsCache as Node;
            // Pickability is disabled on the instance's graphics cache node while it is drawn, and
            // the attribute object is kept so exactly it is removed afterwards.
            disabledAttribute = new DisabledAttribute(Attribute.AttributeTypes.PICKABILITY_ATTRIBUTE);
            instGraphicsCache.Attributes.Add(disabledAttribute);
            // The instance search runs again inside this call. The node path's first node is split
            // off as the root, and the remainder is attached to that root as a traversal attribute
            // for hit, draw and predraw.
            NodePath nodePath = GetNodePathFromFirstReferencedComponentInstance(row);
            Node nRoot = nodePath.PopFirst();
            TraversalAttribute oPath = new TraversalAttribute(nodePath, TraversalFlags.TRANS_HIT | TraversalFlags.TRANS_DRAW | TraversalFlags.TRANS_PREDRAW);
            nRoot.Attributes.Add(oPath);

            CameraEvents cameraEvents = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            // Camera events stay paused around the fit and draw, and DecrementPauses in finally
            // balances this call.
            cameraEvents.IncrementPauses();

            // Ensure that the camera is fit around the ComponentInstance before we draw the image
            ModelSheet3D activeSheet = modelDoc.ActiveSheet as ModelSheet3D;
            Camera cam = activeSheet.ActiveCamera;
            View view = activeSheet.Scene.View;
            // The view size is saved because it is overwritten with the camera's size before
            // drawing.
            double vWidth = view.Width;
            double vHeight = view.Height;
            Bitmap bmp = null;
            try
            {
                cam.SaveState();
                cam.Fit();

                // Ensure that the width and height are equal in the correct
                // aspect ratio for the camera
                if (row.HasThumbnail())
                {
                    view.Width = cam.Width;
                    view.Height = cam.Height;
                    // The image is always requested at the 50 by 50 default size, with camera
                    // capture.
                    bmp = modelDoc.DefaultModelWindow.DrawImage(TableUtility.DEFAULT_THUMBNAIL_WIDTH, TableUtility.DEFAULT_THUMBNAIL_HEIGHT, DrawImageFlags.DRAWIMAGE_CAMERACAPTURE);
                }
            }
            catch (Exception)
            {
                // Nothing.
            }
            finally
            {
                // Any exception from fitting or drawing leaves bmp null. The steps here run either
                // way, undoing the camera, view, pause, traversal, trait and attribute changes
                // made above.
                cam.RestoreState();
                view.Width = vWidth;
                view.Height = vHeight;

                cameraEvents.DecrementPauses();

                nRoot.Attributes.Remove(oPath);

                inst.SetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, pco, orgMaterial);
                inst.SetTraitValue(ComponentInstanceTraitName.RenderingStyleHandleTrait, pco, orgRenderingStyle);
                inst.SetTraitValue(ComponentInstanceTraitName.OpacityTrait, pco, orgOpacity);
                inst.SetTraitValue(ComponentInstanceTraitName.VisibleTrait, pco, orgVisible);
                instGraphicsCache.Attributes.Remove(disabledAttribute);

                // Only the outermost call, the one that set the flag, clears it and resumes
                // drawing with a refresh.
                if (!previousIsBuildingThumbnailFlag)
                {
                    IsBuildingThumbnailImage = false;
                    modelDoc.DrawResume(true);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Create a NodePath to route to the ComponentOccurrence referenced via ViewRow.
        /// </summary>
        /// <param name="row">The ViewRow</param>
        /// <returns>The NodePath.</returns>
        public static NodePath GetNodePathFromFirstReferencedComponentInstance(ViewRow row)
        {
            // This is the same search CreateThumbnailImage uses, so the node path follows the same
            // instance path as the trait overrides.
            PathedObject pco = row.GetFirstReferencedComponentInstance();

            NodePath nodePath = null;
            bool isReferenced = false;
            // Path elements before the first ComponentInstance, such as the scene node and sheet,
            // are skipped. The node path is seeded with that instance's storage provider, then
            // every IDisplayNode from that instance on, including the instance itself if it is
            // one, adds its graphics cache node. A path with no ComponentInstance yields null.
            foreach (object obj in pco)
            {
                if (!isReferenced && obj is ComponentInstance)
                {
                    isReferenced = true;
                    nodePath = new NodePath((obj as ComponentInstance)._StorageProvider);
                }
                if (isReferenced && obj is IDisplayNode)
                {
                    nodePath.PushLast((obj as IDisplayNode).GraphicsCache as Node);
                }
            }
            return nodePath;
        }
        #endregion CreateThumbnail



        /// <summary>
        /// Recursive helper function to CalculateBoundsForPathedComponentInstance.  Given an occurrence and net transform of its parent if necessary.
        /// </summary>
        /// <param name="mtx">Transform of occurrence's parent if necessary.</param>
        /// <param name="pathedComponentInstance">Occurrence path for which to comptue bbox.</param>
        private static BoundBlock3d ComputeBoundBlock3dForPathedComponentInstance(Matrix3d mtx, PathedObject pathedComponentInstance)
        {
            // A path that does not end in a ComponentInstance contributes null instead of a box.
            ComponentInstance inst = pathedComponentInstance.Object as ComponentInstance;
            if (null == inst)
            {
                return null;
            }

            // The trait is read for the full occurrence path. For example, a parent net transform
            // M and an own transform T give M * T, and a grandchild with T2 then gets M * T * T2.
            Matrix3d compMat = mtx * (Matrix3d)inst.GetTraitValue(ComponentInstanceTraitName.TransformationTrait, pathedComponentInstance);
            BoundBlock3d genericBBox = new BoundBlock3d();

            ComponentDefinition def = inst.Child;
            // An instance without a child definition contributes an empty box.
            if (null == def)
            {
                return genericBBox;
            }

            // Get the partial bbox.
            foreach (ComponentInstance refInst in def.ReferencedComponentInstances)
            {
                // Pushing before and popping after the recursion keeps the path unchanged for the
                // next sibling and for the caller.
                pathedComponentInstance.Push(refInst);
                genericBBox.orthoExtend(ComputeBoundBlock3dForPathedComponentInstance(compMat, pathedComponentInstance));
                pathedComponentInstance.Pop();

            }

            // Get bounding box from the in's body
            Bodies inst_body = inst.GetTraitValue(ComponentInstanceTraitName.BodiesTrait, pathedComponentInstance) as Bodies;
            if (null != inst_body)
            {
                foreach (Body refBody in def.Bodies)
                {
                    genericBBox.orthoExtend(ComputeBoundblock3dForBody(compMat, refBody));
                }
            }

            return genericBBox;

        }

        /// <summary>
        /// Each mesh's display-node bounds are turned into an axis-scaled block, moved by mtx, and
        /// merged into the body's box.
        /// </summary>
        private static BoundBlock3d ComputeBoundblock3dForBody(Matrix3d mtx, Body body)
        {
            BoundBlock3d indivBBox = new BoundBlock3d();

            foreach (Mesh eachMesh in body.MeshAndFaceEnumerator)
            {
                Node bodyNode = eachMesh.GraphicsCache as Node;
                IBGBoundBox lbbox = bodyNode.Bounds;
                Point3d ccorner;
                Vector3d dx, dy, dz;
                double[] verticalSideLengthRatios;
                lbbox.getBoundBox(out ccorner, out dx, out dy, out dz, out verticalSideLengthRatios);
                // The returned point is treated as the box centre. With centre (5,5,5), unit axes
                // and ratios [2,4,6], the corner becomes (4,3,2), and the block spans to (6,7,8).
                ccorner -= ( dx * verticalSideLengthRatios[0] + dy * verticalSideLengthRatios[1] + dz * verticalSideLengthRatios[2] ) / 2;
                BoundBlock3d bboxForMesh = new BoundBlock3d(ccorner, dx * verticalSideLengthRatios[0], dy * verticalSideLengthRatios[1], dz * verticalSideLengthRatios[2]);
                indivBBox.extend(mtx * bboxForMesh);
            }
            return indivBBox;
        }

        /// <summary>
        /// Find the first matched ComponentInstance path by traversing ReferencedComponentInstance.
        /// </summary>
        /// <param name="viewRow">The first row which begin to find.</param>
        /// <param name="pathedCD">The ComponentDefinition's path.</param>
        /// <returns>The ComponentInstance path. If not found, return null.</returns>
        private static PathedObject GetFirstMatchComponentInstance(ViewRow viewRow, PathedObject pathedCD)
        {
            // The search is depth first. The path that is found has the form [..., definition, its
            // referenced-instance collection, instance, child definition, collection, instance],
            // ending at the matching instance.
            ComponentDefinition cd = pathedCD.Object as ComponentDefinition;
            // The collection itself is pushed, so it is part of every returned path and is popped
            // at the end when nothing matches.
            pathedCD.Push(cd.ReferencedComponentInstances);
            foreach (ComponentInstance ci in cd.ReferencedComponentInstances)
            {
                pathedCD.Push(ci);
                // Copies are made because both Match methods pop their argument, while pathedCD
                // must stay intact for the search.
                PathedObject pathedCI = new PathedObject(pathedCD);
                PathedObject cdPathedCD = new PathedObject(pathedCD);
                cdPathedCD.Push(ci.Child);
                // A row that references the instance's child definition wins before a row check of
                // the instance itself.
                if (viewRow.MatchReferencedCD(cdPathedCD))
                {
                    // The live pathedCD is returned while it ends at ci, and recursive callers
                    // return the same object unchanged.
                    return pathedCD;
                }
                else if (viewRow.MatchReferencedCI(pathedCI))
                {
                    return pathedCD;
                }
                else if (null != ci.Child.ReferencedComponentInstances && ci.Child.ReferencedComponentInstances.Count > 0)
                {
                    // The child definition is pushed so the recursive call reads it as
                    // pathedCD.Object.
                    pathedCD.Push(ci.Child);
                    PathedObject firstChildRCI = GetFirstMatchComponentInstance(viewRow, pathedCD);
                    if (null != firstChildRCI)
                    {
                        return firstChildRCI;
                    }
                    else
                    {
                        // A failed recursion has already popped its own collection, so only the
                        // child definition is removed here, before ci is popped below.
                        pathedCD.Pop();
                    }
                }

                pathedCD.Pop();
            }

            // Removing the collection pushed at the start returns the path to its state on entry,
            // which the caller's bookkeeping relies on.
            pathedCD.Pop();
            return null;
        }
        #endregion CreateThumbnailImage
    }
}
