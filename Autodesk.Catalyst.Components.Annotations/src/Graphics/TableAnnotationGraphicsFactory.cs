using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model.Graphics;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Create Graphics for TableAnnotation object.
    /// </summary>
    public class TableAnnotationGraphicsFactory : AnnotationGraphicsFactory
    {

        #region Singleton
        /// <summary>
        /// Retrieve the Singleton instance of the graphics factory
        /// </summary>
        public static TableAnnotationGraphicsFactory Instance
        {
            // Lazily created on first access with no locking, so concurrent first calls from
            // several threads could each build an instance; only one is kept.
            get
            {
                if (mInstance == null)
                {
                    mInstance = new TableAnnotationGraphicsFactory();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Make the constructor protected to prevent instantiation other than thru the Instance property.
        /// </summary>
        protected TableAnnotationGraphicsFactory()
        {

        }

        #endregion
        
        /// <summary>
        /// OnAttach lets the factory create the graphics and attach them to the node graph
        /// every time the active state or workspace is dirtied (we do NOT use caching since
        /// annotation changes will NOT dirty (we don't want it(, if you want caching for this
        /// grapics factory, you would have to explicitly dirty the graphics factory node or 
        /// handle it otherwise
        /// </summary>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            // Graphics are rebuilt on every attach rather than cached, because annotation edits do
            // not dirty this factory's node.
            base.ProcessAttach(request);
        }

        /// <summary>
        /// Create the graphics for a table annotation.
        /// </summary>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            TableAnnotation ta = request.DisplayNode.Object as TableAnnotation;
            if (ta == null)
            {
                return;
            }

            // Child order matters: the line group is added first and is later reached through
            // FirstChild, so AttachLines must run before anything else is added.
            Display.Scene.Group root = new Display.Scene.Group(ta._StorageProvider);

            // The flag is raised only while columns and rows are attached and lowered afterwards;
            // keep the attach calls between the two assignments.
            ta.IsAttachCells = true;

            AttachLines(ta, root);

            AttachChild(root, ta.CanvasColumns);
            
            AttachChild(root, ta.CanvasRows);

            AttachFillArea(ta, root);

            ta.IsAttachCells = false;

            // If true always on top, else use current scenetree settings
            if (ta.AlwaysOnTop)
            {
                // Layer is ten above the annotation layer so an always-on-top table draws over
                // other annotations, including the +1 layer used for the active state.
                root.Attributes.SetDepthLayer(Constants.ANNOTATIONS_DEPTH_LAYER_ID + 10, Clients.Catalyst);
            }

            root.Attributes.SetVisibility(ta.Visibility, Clients.DrawingManagement);
            
            // When the node is turned on be default, it will process both its "On"
            // attributes and its "Disabled" attributes.  The "Disable" attributes will
            // override "On" attributes.
            DisabledAttribute disabled = new DisabledAttribute(Clients.AppDrawingManagement);
            // The client id is assigned again after construction; both set the same value.
            disabled.ClientId = Clients.AppDrawingManagement;

            root.Attributes.Add(disabled);
            
            // Set user data on the scene node to ensure proper selection behavior
            root.UserData = ta;

            // Set the result in the request to return whatever node we created.
            request.Result = root;

        }
        
        /// <summary>
        /// Update the grahpics for this table node
        /// </summary>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath path = null;
            // Returns early when the node is not a group or the object is not a table, so none of
            // the flag handlers need null checks for these two.
            Display.Scene.Group root = GetNodeAndPathFromRequest(request, out path) as Display.Scene.Group;
            TableAnnotation ta = request.DisplayNode.Object as TableAnnotation;
            if (root == null || ta == null)
            {
                return;
            }

            // Flags are matched as a single value, so a request that combines several flags falls
            // to no case and only the base update runs.
            switch (request.Flags)
            {
                case UpdateFlags.LineFormat: 
                    UpdateLines(root.FirstChild as Display.Scene.Group, ta);

                    // update fill area too
                    Display.Scene.Group fillGroup = GetFillGroup(root);
                    // An ARGB of zero means fully transparent black; the fill group is emptied
                    // instead of drawing an invisible plane.
                    if (ta.FillColor.ToArgb() == 0)
                    {
                        fillGroup.ClearNodes();
                    }
                    else
                    {
                        UpdateFillArea(fillGroup, ta);
                    }
                    break;
                case UpdateFlags.AlwaysOnTop:
                    if (ta.AlwaysOnTop)
                    {
                        root.Attributes.SetDepthLayer(Constants.ANNOTATIONS_DEPTH_LAYER_ID + 10, Clients.Catalyst);
                    }
                    else
                    {
                        // Turning always-on-top off removes the depth layer entirely so the node
                        // falls back to the scene tree's own layering.
                        DepthLayerAttribute layerAttribute = root.Attributes.DepthLayerAttribute;
                        if (layerAttribute != null)
                        {
                            root.Attributes.Remove(layerAttribute);
                        }
                    }
                    break;
                case UpdateFlags.Position:
                    // Columns and rows carry their own placement, so only the line group, fill
                    // group and halo are moved to the new window position.
                    foreach (Node child in root.GetChildrenList())
                    {
                        // skipping Columns and Rows
                        if (child.UserData is CanvasColumns || child.UserData is CanvasRows)
                            continue;

                        // for all other nodes: cells/their outline, halo
                        Matrix3d transform = Matrix3d.Identity;
                        transform.setTranslation(ta.WindowPosition);
                        // The last argument is false here, unlike the attach path which adds a
                        // fresh transform attribute.
                        child.Attributes.SetTransform(transform, Clients.Catalyst, false);
                    }
                    break;

                case UpdateFlags.FillColor:
                    {
                        LineAppearance ap = new LineAppearance(ta._StorageProvider);
                        ap.Weight = ta.LineWeight;
                        ap.Color = ta.LineColor;
                        ap.Style = LineAppearance.LineStyle.Solid;
                        ap.Space = LineAppearance.WeightSpace.ScreenSpace;
                        // Line appearance is reapplied on a fill change as well, so line colour
                        // and weight stay in step with the table's current values.
                        root.FirstChild.Attributes.SetLineAppearance(ap, Clients.Catalyst);
                        Display.Scene.Group fillColorGroup = GetFillGroup(root);
                        if (ta.FillColor.ToArgb() == 0)
                        {
                            fillColorGroup.ClearNodes();
                            break;
                        }
                        // When a fill was previously cleared for being transparent, the plane is
                        // rebuilt before the new material is applied.
                        if (fillColorGroup.GetChildrenList().Count == 0)
                        {
                            UpdateFillArea(fillColorGroup, ta);
                        }
                        StdMaterial m = new StdMaterial(ta._StorageProvider);
                        m.DiffuseColor = ta.FillColor;
                        if (m.DiffuseColor.A == 0)
                        {
                            m.Opacity = 0;
                        }
                        fillColorGroup.Attributes.SetAppearance(m, Clients.Catalyst);
                        break;
                    }
                case UpdateFlags.Zoom:
                    // Assumes the document has an active model sheet with a scene; only a null
                    // view is guarded.
                    View v = ta.Document.ActiveModelSheet.Scene.View;
                    if (v != null)
                    {
                        Display.Scene.Group lineNode = root.FirstChild as Display.Scene.Group;
                        if (lineNode != null)
                        {
                            // Inverse of pixels per point keeps screen-space lines and fill the
                            // same on-screen size at any zoom; for example 2 pixels per point
                            // gives a scale of 0.5.
                            lineNode.Attributes.SetPixelScaling(1f / v.PixelsPerPoint, 0);
                        }

                        Display.Scene.Group fillArea = GetFillGroup(root);
                        if (fillArea != null)
                        {
                            fillArea.Attributes.SetPixelScaling(1f / v.PixelsPerPoint, 0);
                        }
                    }
                    break;
                case UpdateFlags.Active:
                    // Active tables go one above the annotation layer under the drawing management
                    // client, while always-on-top uses +10 under the Catalyst client.
                    root.Attributes.SetDepthLayer(Constants.ANNOTATIONS_DEPTH_LAYER_ID + 1, Clients.DrawingManagement);
                    break;
                case UpdateFlags.Inactive:
                    if (ta.AlwaysOnTop)
                    {
                        root.Attributes.SetDepthLayer(Constants.ANNOTATIONS_DEPTH_LAYER_ID + 10, Clients.DrawingManagement);
                    }
                    else
                    {
                        DepthLayerAttribute depthLayer = root.Attributes.DepthLayerAttribute;
                        if (depthLayer != null)
                        {
                            root.Attributes.Remove(depthLayer);
                        }
                    }
                    break;
            }
            base.OnUpdate(request);
        }


        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }

        /// <summary>
        /// Attaching fill area, but not updating it
        /// if we need to update fill area, just clear all instance and
        /// transfer fill area from ta again
        /// </summary>
        /// <param name="ta"></param>
        /// <param name="topNode"></param>
        private void AttachFillArea(TableAnnotation ta, Display.Scene.Group topNode)
        {
            // The fill group is found later by its UserData being the table, so that assignment
            // below must stay unique among the root's children.
            Display.Scene.Group majorGrp = new Display.Scene.Group(ta._StorageProvider);
            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(ta.WindowPosition);
            TransformAttribute transformAttrib = new TransformAttribute(transform);
            transformAttrib.ClientId = Clients.Catalyst;

            majorGrp.Attributes.Add(transformAttrib);
            majorGrp.Attributes.Add(new ViewPlacementAttribute());
            majorGrp.Attributes.Add(new BillboardingAttribute());
            majorGrp.Attributes.Add(new PixelScalingAttribute(1f));
            // Depth priority 14 sits below the lines' 32 so grid lines draw over the fill.
            majorGrp.Attributes.Add(new DepthPriorityAttribute(14));

            // Appearance
            StdMaterial mat = new StdMaterial(ta._StorageProvider);
            mat.DiffuseColor = ta.FillColor;
            // A fully transparent fill colour also gets zero opacity so the plane cannot tint
            // anything behind it.
            if (mat.DiffuseColor.A == 0)
            {
                mat.Opacity = 0;
            }
            // Create an attribute solely to attach the material
            AppearanceAttribute matAttr = new AppearanceAttribute(mat);
            matAttr.ClientId = Clients.Catalyst;
            matAttr.Priority = 10;
            // Add it to the tree
            majorGrp.Attributes.Add(matAttr);

            majorGrp.AddNode(TransferFillArea(ta));
            // Set user data on the scene node to ensure proper selection behavior
            majorGrp.UserData = ta;
            topNode.AddNode(majorGrp);

        }

        /// <summary>
        /// create a primitive that is used for fill color only
        /// </summary>
        /// <param name="ta"></param>
        /// <returns></returns>
        private static Display.Scene.Instance TransferFillArea(TableAnnotation ta)
        {
            Point3d pt0 = Point3d.kOrigin;

            Point3d pt1 = new Point3d(ta.ScaledWidth, 0, 0);

            Point3d pt2 = new Point3d(ta.ScaledWidth, ta.ScaledHeight, 0);

            Point3d pt3 = new Point3d(0, ta.ScaledHeight, 0);

            // The plane spans from the origin to the scaled width and height; placement comes from
            // the parent group's transform.
            Triangles t = Geometry.CreatePlane(ta._StorageProvider, pt0, pt1, pt2, pt3);

            (t as BaseMesh).Normals = null;

            t.TwoSided = true;

            Display.Scene.Instance n = new Display.Scene.Instance(t);

            return n;
        }

        /// <summary>
        /// Given a tableAnnotation graphic group, return the fill color group associated within fill.
        /// </summary>
        /// <param name="taGroupNode"></param>
        /// <returns></returns>
        private static Display.Scene.Group GetFillGroup(Display.Scene.Group taGroupNode)
        {
            // Returns the first child whose UserData is the table; yields null when none exists,
            // which the LineFormat and FillColor cases do not check.
            foreach (Display.Scene.Node child in taGroupNode.GetChildrenList())
            {
                if (child.UserData is TableAnnotation)
                {
                    return child as Display.Scene.Group;
                }
            }
            return null;
        }
        

        /// <summary>
        /// Create all the lines associated with a table annotation
        /// 
        /// Since we need LERP, attach a table outline line set first
        /// </summary>
        /// 
        /// <param name="ta"></param>
        /// <param name="topNode"></param>
        private void AttachLines(TableAnnotation ta, Display.Scene.Group topNode)
        {
            Display.Scene.Group lines = new Display.Scene.Group(ta._StorageProvider);

            // create outline, array lines and attach them
            TransferLines(lines, ta);

            LineAppearance ap = new Display.Common.LineAppearance(ta._StorageProvider);
            ap.Weight = ta.LineWeight;
            ap.Color = ta.LineColor;
            ap.Style = LineAppearance.LineStyle.Solid;
            ap.Space = LineAppearance.WeightSpace.ScreenSpace;

            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(ta.WindowPosition);

            TransformAttribute transformAttrib = new TransformAttribute(transform);
            transformAttrib.ClientId = Clients.Catalyst;
            lines.Attributes.Add(transformAttrib);
            lines.Attributes.Add(new ViewPlacementAttribute());
            lines.Attributes.Add(new BillboardingAttribute());
            lines.Attributes.Add(new PixelScalingAttribute(1f));
            lines.Attributes.SetLineAppearance(ap, Clients.Catalyst);
            lines.Attributes.Add(new DepthPriorityAttribute(32));

            topNode.AddNode(lines);
        }

        /// <summary>
        /// Create primitives for array lines
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="ta"></param>
        private void TransferLines(Display.Scene.Group lines, TableAnnotation ta)
        {
            // The outline goes into its own subgroup first, ahead of the row and column lines.
            Lines outline = CreateTableOutline(ta);
            
            Instance outlineInst = new Instance(outline);

            Display.Scene.Group outGrp = new Display.Scene.Group(ta._StorageProvider);
            outGrp.AddNode(outlineInst);
            lines.AddNode(outGrp);

            List<float> verts = new List<float>();
            List<int> indices = new List<int>();

            float x0 = 0f;
            float x1 = ta.ScaledWidth;
            // Row lines start below the header and step down by each visible row height; with a
            // header of 20 and rows of 10 and 15, lines fall at 20, 30 and 45.
            float y = ta.HeaderHeight;

            int i = 0;
            foreach(CanvasRow row in ta.SortedVisibleCanvasRows(true))
            {
                verts.Add(x0); verts.Add(y); verts.Add(0);
                indices.Add(i++);

                verts.Add(x1); verts.Add(y); verts.Add(0);
                indices.Add(i++);
                
                y += row.Height;
            }

            // With no visible rows no row primitive is made, while the column primitive below is
            // always created even if empty.
            if (verts.Count > 0)
            {
                // Each segment takes six floats, two XYZ points, so the segment count is the float
                // count divided by six.
                Lines l = new Lines(ta._StorageProvider, LineFormat.kXY, verts.Count / 6, verts.ToArray(), indices.ToArray());
                Instance n = new Instance(l);
                lines.AddNode(n);
            }

            verts = new List<float>();
            indices = new List<int>();
            float y0 = ta.ScaledHeight;
            float y1 = 0f;
            x0 = 0f;

            i = 0;
            // Stops one before the visible column count so no line is drawn on the right edge,
            // which the outline already covers.
            int cntr = ta.ColumnsVisibilityIndex.Count - 1;

            foreach(CanvasColumn column in ta.SortedVisibleCanvasColumns())
            {
                // Lines go at each column's right edge; widths 30 and 40 give lines at x 30 and
                // 70.
                x0 += column.Width;

                verts.Add(x0); verts.Add(y1); verts.Add(0);
                indices.Add(i++);

                verts.Add(x0); verts.Add(y0); verts.Add(0);
                indices.Add(i++);
                
                // no change in line with column is hidded in change visibility
                if ((i / 2) == cntr)
                    break;
            }

            Lines columnLines = new Lines(ta._StorageProvider, LineFormat.kXY, verts.Count / 6, verts.ToArray(), indices.ToArray());
            Instance columnInst = new Instance(columnLines);
            lines.AddNode(columnInst);
            CreateHalo(lines, ta);
        }

        /// <summary>
        /// update fill area primitives
        /// </summary>
        /// <param name="fillGroup"></param>
        /// <param name="ta"></param>
        private void UpdateFillArea(Display.Scene.Group fillGroup, TableAnnotation ta)
        {
            // Fill geometry is never edited in place; it is always dropped and rebuilt from the
            // table's current size.
            fillGroup.ClearNodes();
            fillGroup.AddNode(TransferFillArea(ta));
        }

        /// <summary>
        /// Update all the line geometry of the table
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="ta"></param>
        private void UpdateLines(Display.Scene.Group lines, TableAnnotation ta)
        {
            // All line children, including the halo, are cleared and rebuilt, so their positions
            // follow the table's current size.
            lines.ClearNodes();

            TransferLines(lines, ta);
        }

        private void CreateHalo(Display.Scene.Group parentNode, Lines outline, TableAnnotation ta, Color color)
        {
            Instance halo = new Instance(outline);
            halo.UserData = ta;
            // The stamp instance marks the occlusion group; the wide outline drawn with the test
            // mode only shows where the stamp does not cover.
            OcclusionGroupAttribute occGrp = new OcclusionGroupAttribute(OcclusionGroupAttribute.Mode.StampInverse, ta.HaloOcclusionGroupID);
            halo.Attributes.Add(occGrp);
            parentNode.AddNode(halo);

            Instance outlineInst = new Instance(outline);
            outlineInst.UserData = ta;
            OcclusionGroupAttribute outlineOccGroup = new OcclusionGroupAttribute(OcclusionGroupAttribute.Mode.TestInverse, ta.HaloOcclusionGroupID);

            outlineInst.Attributes.Add(outlineOccGroup);
            outlineInst.Attributes.Add(new DisabledAttribute(DisabledAttribute.AttributeTypes.Transparency));

            LineAppearance lineApp = new LineAppearance(ta._StorageProvider);
            lineApp.Color = color;
            // The halo line widens by the gap on both sides; weight 1 with a gap of 3 gives a 7
            // pixel halo.
            lineApp.Weight = ta.LineWeight + (2 * ta.HaloGap);
            lineApp.Space = LineAppearance.WeightSpace.ScreenSpace;
            lineApp.CapStyle = LineAppearance.WeightedLineCapStyle.Square;

            LineAppearanceAttribute lineAppAttr = new LineAppearanceAttribute(lineApp);
            outlineInst.Attributes.Add(lineAppAttr);
            parentNode.AddNode(outlineInst);

            Point3d pt0 = new Point3d(0, 0, 0);

            Point3d pt1 = new Point3d(ta.ScaledWidth, 0, 0);

            Point3d pt2 = new Point3d(ta.ScaledWidth, ta.ScaledHeight, 0);

            Point3d pt3 = new Point3d(0, ta.ScaledHeight, 0);

            Triangles tri = Geometry.CreatePlane(ta._StorageProvider, pt0, pt1, pt2, pt3);
            (tri as BaseMesh).Normals = null;
            tri.TwoSided = true;

            Instance inst = new Instance(tri);
            // The same stamp attribute instance is shared by the halo line and the fill plane so
            // both mark one occlusion group.
            inst.Attributes.Add(occGrp);
            parentNode.AddNode(inst);
        }

        private Lines CreateTableOutline(TableAnnotation ta)
        {
            List<float> verts = new List<float>();
            List<int> indices = new List<int>();

            // Eight points form four segments, each corner listed twice, tracing bottom, right,
            // top and left edges back to the origin.
            verts.Add(0);
            verts.Add(0);
            verts.Add(0);
            indices.Add(0);

            verts.Add(ta.ScaledWidth);
            verts.Add(0);
            verts.Add(0);
            indices.Add(1);

            verts.Add(ta.ScaledWidth);
            verts.Add(0);
            verts.Add(0);
            indices.Add(2);

            verts.Add(ta.ScaledWidth);
            verts.Add(ta.ScaledHeight);
            verts.Add(0);
            indices.Add(3);

            verts.Add(ta.ScaledWidth);
            verts.Add(ta.ScaledHeight);
            verts.Add(0);
            indices.Add(4);

            verts.Add(0);
            verts.Add(ta.ScaledHeight);
            verts.Add(0);
            indices.Add(5);

            verts.Add(0);
            verts.Add(ta.ScaledHeight);
            verts.Add(0);
            indices.Add(6);

            verts.Add(0);
            verts.Add(0);
            verts.Add(0);
            indices.Add(7);

            return new Lines(ta._StorageProvider, LineFormat.kXY, verts.Count / 6, verts.ToArray(), indices.ToArray());
        }

        public void CreateHalo(Display.Scene.Group parentNode, TableAnnotation ta)
        {
            ModelSheet3D sheet = ta.Document.ActiveModelSheet as ModelSheet3D;
            // A halo is drawn only over a solid background, taking its colour; any other
            // background kind gets none.
            SolidBackground bg = sheet.Background.ActiveValue as SolidBackground;
            if (ta.Halo && bg != null)
            {
                Lines outline = CreateTableOutline(ta);

                CreateHalo(parentNode, outline, ta, bg.Color);
            }
        }

        #region Properties

        /// <summary>
        /// Table Padding between Header and Table Body
        /// </summary>
        public static int PADDING = 10;

        /// <summary>
        /// Table Margin. This amount is added into the bounding box that we see 
        /// on the screen. So user is able to select Table Annotation easier.
        /// </summary>
        public static int MARGIN = 15;

        static TableAnnotationGraphicsFactory mInstance = null;
        
        #endregion
    }
}
