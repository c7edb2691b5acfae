/*
 * Builds and maintains the scene-graph graphics for a callout leader: a Group that holds line
 * instances for straight or elbow leaders, or a filled triangle with border lines for cone
 * leaders, plus optional halo instances drawn in the background color. OnCreate builds the group
 * through Create, and OnUpdate either rebuilds the geometry through Update or swaps the group's
 * appearance attributes, depending on the update flag. Cone geometry is worked out in window space
 * from the active view, so it has to be rebuilt when the view changes. When the leader needs an
 * arrowhead, each pass attaches, updates or deletes the arrowhead display node through its own
 * graphics factory.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;
using Group = Autodesk.Catalyst.Components.Display.Scene.Group;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Shapes.Objects;
using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class LeaderGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Single shared factory, created lazily by the Instance getter on first access.
        /// </summary>
        static LeaderGraphicsFactory mInstance;

        /// <summary>
        /// Protected so the only shown way to get a factory is the Instance property, while
        /// subclasses can still construct one.
        /// </summary>
        protected LeaderGraphicsFactory()
        {

        }

        public static LeaderGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LeaderGraphicsFactory();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Builds a new Group for the leader, fills it through Create, and returns it in
        /// request.Result. When an arrowhead is needed, the arrowhead node is attached as a child
        /// and given a Dependent update, so its graphics are built against the new leader group.
        /// </summary>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {

            var leader = request.DisplayNode.Object as Leader;

            var leaderGroup = new Group(leader._StorageProvider);
            leaderGroup.UserData = leader;

            // Create also adds the group's line appearance attribute, so it runs before the
            // arrowhead is attached and updated.
            Create(leader, leaderGroup);

            if(leader.NeedArrowHead)
            {
                this.AttachChild(leaderGroup, leader.ArrowHead);

                var arrowheadPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader.ArrowHead);
                var arrowheadUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(arrowheadPath, UpdateFlags.Dependent);
                arrowheadPath.Object.GraphicsFactory.Update(arrowheadUpdateRequest);
            }

            request.Result = leaderGroup;

        }

        /// <summary>
        /// Attach, detach and dirty handling is passed to the base class helpers unchanged.
        /// </summary>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        /// <summary>
        /// Dispatches on the update flag. Dependent rebuilds the geometry and syncs the arrowhead.
        /// ViewChanged rebuilds the geometry, because cone size depends on the view. All refreshes
        /// the appearance attributes. DependentAndViewChanged takes no action. The method returns
        /// early when the node is not a Group or the object is not a Leader.
        /// </summary>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            var leaderGroup = this.GetNodeAndPathFromRequest(request, out nodePath) as Group;
            var leader = request.DisplayNode.Object as Leader;

            if (leaderGroup == null || leader == null)
                return;

            switch (request.Flags)
            {
                // Update for Dirty.
                case UpdateFlags.Dependent:
                {
                    Update(leader, leaderGroup);

                    //update dependent nodes 
                    if (!leader.NeedArrowHead)
                    {
                        bool update = false;
                        foreach (var node in leaderGroup.GetChildrenList())
                        {
                            if (node.UserData is Arrowhead)
                            {
                                update = true;
                            }
                        }

                        if (!update)
                            break;

                        var arrowheadPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader.ArrowHead);
                        var arrowheadDeleteRequest = new DisplayNodeGraphicsFactoryDeleteRequest(arrowheadPath);
                        arrowheadPath.Object.GraphicsFactory.Delete(arrowheadDeleteRequest);
                    }
                    else 
                    {
                        // A null GraphicsCache is taken as the arrowhead never having been
                        // attached to this group, for example when NeedArrowHead has just turned
                        // on.
                        if(leader.ArrowHead.GraphicsCache == null)
                        {
                            this.AttachChild(leaderGroup, leader.ArrowHead);
                        }

                        //add color here
                        var arrowHeadMat = new StdMaterial(leaderGroup._StorageProvider);
                        arrowHeadMat.DiffuseColor = leader.Callout.LineColor;
                        var arrowheadAppAttr = new AppearanceAttribute(arrowHeadMat);

                        // Replaces any Appearance attribute on the group, including the one Update
                        // may have just set from the fill color, with one in the callout's line
                        // color.
                        leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Appearance);
                        leaderGroup.Attributes.Add(arrowheadAppAttr);

                        var arrowheadPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader.ArrowHead);
                        var arrowheadPathUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(arrowheadPath, UpdateFlags.Dependent);
                        arrowheadPath.Object.GraphicsFactory.Update(arrowheadPathUpdateRequest);

                    }
                }
                    break;

                // Update for UpdateFlags.ViewUpdate.
                case UpdateFlags.ViewChanged:
                {
                    Update(leader, leaderGroup);

                    if (!leader.NeedArrowHead)
                        break;

                    //update dependent nodes 
                    var arrowheadPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader.ArrowHead);
                    var arrowheadPathUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(arrowheadPath, UpdateFlags.ViewChanged);
                    arrowheadPath.Object.GraphicsFactory.Update(arrowheadPathUpdateRequest);
                }
                break;

                case UpdateFlags.DependentAndViewChanged:
                    break;

                // Rebuilds the appearance state without necessarily rebuilding geometry. The group
                // gets a fresh line appearance from the callout's line color and weight, and an
                // appearance in the fill color (cone) or the line color (other types). Cone
                // leaders fall back to a full Update when the fill switches between having all
                // ARGB channels zero and not, because that changes which instances
                // AddConeLeaderGeometry creates.
                case UpdateFlags.All:
                {
                    var lineAppearance = new LineAppearance(leaderGroup._StorageProvider);
                    lineAppearance.Color = leader.Callout.LineColor;
                    lineAppearance.Weight = leader.Callout.LineWeight;
                    lineAppearance.Style = LineAppearance.LineStyle.Solid;
                    lineAppearance.Space = LineAppearance.WeightSpace.Model;
                    var lineAppearanceAttribute = new LineAppearanceAttribute(lineAppearance);

                    var fillColor = leader.Callout.FillColor;

                    // Defaults to White so that, when the group has no appearance attribute, the
                    // previous color never reads as all channels zero.
                    var prevBackground = System.Drawing.Color.White;
                    var appAttribute = leaderGroup.Attributes.AppearanceAttribute;
                    if (appAttribute != null)
                    {
                        // Since this has been created by this factory we can safely cast it to StdMaterial
                        prevBackground = (appAttribute.Appearance as StdMaterial).DiffuseColor;
                    }

                    // A cone whose fill has all four channels zero is rebuilt through Update.
                    // Update re-adds the appearance attribute and creates only the single instance
                    // in the LineWithNoAlpha queue.
                    if (LeaderType.Cone == leader.LeaderType && fillColor.A == 0 && fillColor.R == 0 && fillColor.G == 0 && fillColor.B == 0)
                    {
                        //Since, there is no fill color so we need a re-update to get rid of the previous appearance attribute.
                        Update(leader, leaderGroup);
                    }
                    else if (LeaderType.Cone == leader.LeaderType && appAttribute != null && prevBackground.A == 0 && prevBackground.R == 0 && prevBackground.G == 0 && prevBackground.B == 0)
                    {
                        //Since, there was no fill color last time and now we have a fill color so we need a re-update to create a new one for the case of cone.
                        Update(leader, leaderGroup);
                    }
                    else
                    {
                        var leaderAppearance = new StdMaterial(leaderGroup._StorageProvider);
                        if (LeaderType.Cone == leader.LeaderType)
                        {
                            leaderAppearance.DiffuseColor = leader.Callout.FillColor;
                        }
                        else
                        {
                            leaderAppearance.DiffuseColor = leader.Callout.LineColor;
                        }
                        var leaderAppearanceAttribute = new AppearanceAttribute(leaderAppearance);
                        leaderAppearanceAttribute.ClientId = 155;

                        leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Appearance);
                        leaderGroup.Attributes.Add(leaderAppearanceAttribute);
                    }

                    //remove the 'line appearance (round points)' attribute due to the way cone is built
                    leaderGroup.Attributes.Remove(Attribute.AttributeTypes.WireframeWeighted);
                    
                    leaderGroup.Attributes.Add(lineAppearanceAttribute);

                    if (leader.NeedArrowHead)
                    {
                        //update dependent nodes 
                        var arrowheadPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader.ArrowHead);
                        var arrowheadPathUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(arrowheadPath, UpdateFlags.All);
                        arrowheadPath.Object.GraphicsFactory.Update(arrowheadPathUpdateRequest);
                    }
                }
                break;

            }


        }

        /// <summary>
        /// Takes no action on delete.
        /// </summary>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            ProcessDirty(request);
        }

        /// <summary>
        /// Fills an empty leader group. The line appearance attribute is always added. A None
        /// leader gets no geometry. A cone gets a fill appearance, a transform to a local frame at
        /// the start point, a billboarding attribute and the triangle geometry. Elbow and straight
        /// leaders get one line instance plus an optional halo.
        /// </summary>
        void Create(Leader leader, Group leaderGroup)
        {
            leaderGroup.UserData = leader;

            var lineAppearance = new LineAppearance(leaderGroup._StorageProvider);
            lineAppearance.Color = leader.Callout.LineColor;
            lineAppearance.Weight = leader.Callout.LineWeight;
            lineAppearance.Style = LineAppearance.LineStyle.Solid;
            lineAppearance.Space = LineAppearance.WeightSpace.Model;
            var lineAppearanceAttribute = new LineAppearanceAttribute(lineAppearance);
            leaderGroup.Attributes.Add(lineAppearanceAttribute);

            if (leader.LeaderType == LeaderType.None)
                return;

            if (LeaderType.Cone == leader.LeaderType)
            {
                //LeaderType:Cone, use the Native Line Implementation
                var leaderAppearance = new StdMaterial(leaderGroup._StorageProvider);
                leaderAppearance.DiffuseColor = leader.Callout.FillColor;
                var leaderAppearanceAttribute = new AppearanceAttribute(leaderAppearance);
                leaderAppearanceAttribute.ClientId = 155;

                leaderGroup.Attributes.Add(leaderAppearanceAttribute);

                var leaderDirection = leader.EndPoint - leader.StartPoint;
                // The frame is built from the start-to-end direction with its origin at
                // StartPoint. AddConeLeaderGeometry lays the triangle along local X from the
                // origin, so its geometry is expressed in this frame rather than in world
                // coordinates.
                Matrix3d wcsMatrix = Matrix3d.Identity;
                Vector3d matrixx = Vector3d.kZeroVec;
                Vector3d matrixy = Vector3d.kZeroVec;
                Vector3d matrixz = Vector3d.kZeroVec;
                Vector3d.BuildBasis(leaderDirection, ref matrixx, ref matrixy, ref matrixz);
                wcsMatrix.setCoordinateSystem(leader.StartPoint, matrixx, matrixy, matrixz);

                leaderGroup.Attributes.SetTransform(wcsMatrix, 156, false, null);

                // Billboarding is set about local X, the axis the cone triangle is laid along.
                var lineBillboardingAttribute = new BillboardingAttribute(Vector3d.kAxisX);
                leaderGroup.Attributes.Add(lineBillboardingAttribute);

                //we add the cone leader geometery (triangle + line)
                AddConeLeaderGeometry(leaderGroup, leader);
            }
            else
            {
                // Straight and elbow leaders use world-space points from GetLeaderGeometry. The
                // instance also gets an identity transform and pixel scaling from
                // ApplyViewDependentAttributesToLeader.
                var leaderIns = new Instance(GetLeaderGeometry(leader));
                leaderIns.UserData = leader;

                var occelussionGroup = new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineCategory, leader.Callout.OcclusionGroupID);
                leaderIns.Attributes.Add(occelussionGroup);

                ApplyViewDependentAttributesToLeader(leaderIns);

                leaderGroup.AddNode(leaderIns);

                AddHalo(leader, leaderGroup);
            }
        }

        /// <summary>
        /// Turns the three cone vertices into a two-sided Triangles primitive and a Lines primitive
        /// that share the same vertex and index buffers. It adds one triangle instance, plus a
        /// second in the LineWithNoAlpha queue when the fill is not all-zero. A halo triangle is
        /// added when a solid background exists, a border line instance unless NoBorder is set, and
        /// a halo line instance drawn in the background color.
        /// </summary>
        void AddConeLeaderGeometry(Group leaderGroup, Leader leader)
        {

            var triangleVertex = new List<Point3d>();
            Point3d trianglePoint1;
            Point3d trianglePoint2;
            Point3d trianglePoint3;

            AddConeLeaderGeometry(leader, out trianglePoint1, out trianglePoint2, out trianglePoint3);
            
            // Order is apex-adjacent corner, apex, other corner. The line strip therefore traces
            // the two long sides through the apex and leaves the base at the end point undrawn.
            triangleVertex.Add(trianglePoint2);
            triangleVertex.Add(trianglePoint1);
            triangleVertex.Add(trianglePoint3);

            // Example: vertices (10,2,0), (0,0,0), (10,-2,0) give the positions [10,2,0, 0,0,0,
            // 10,-2,0] and the indices [0,1,2].
            var triangleVertexBuffer = new float[triangleVertex.Count * 3];
            var triangleIndexBuffer = new int[triangleVertex.Count];

            for (int count = 0; count < triangleVertex.Count; count++)
            {
                triangleVertexBuffer[count * 3] = (float)triangleVertex[count].x;
                triangleVertexBuffer[(count * 3) + 1] = (float)triangleVertex[count].y;
                triangleVertexBuffer[(count * 3) + 2] = (float)triangleVertex[count].z;

                triangleIndexBuffer[count] = count;
            }

            var csTriangles = new Triangles(leaderGroup._StorageProvider);
            csTriangles.Positions = triangleVertexBuffer;
            csTriangles.Indices = triangleIndexBuffer;
            csTriangles.TwoSided = true;

            var csInstance = new Instance(csTriangles);
            
            System.Drawing.Color fillColor = leader.Callout.FillColor;

            // A fill with all four channels zero gets only the LineWithNoAlpha instance. A real
            // fill also gets an extra instance of the same triangles in LineWithNoAlpha, while the
            // main instance moves to LineCategory under the callout's occlusion group.
            if(fillColor.A == 0 && fillColor.R == 0 && fillColor.G == 0 && fillColor.B == 0)
            {
                csInstance.Attributes.Add(new OcclusionGroupAttribute((Byte) BaseRenderQueue.LineWithNoAlpha, leader.Callout.OcclussionLeaderAndShapeGroupID));
            }
            else
            {
                var csInstanceOpaque = new Instance(csTriangles);
                csInstanceOpaque.Attributes.Add(new OcclusionGroupAttribute((Byte) BaseRenderQueue.LineWithNoAlpha, leader.Callout.OcclussionLeaderAndShapeGroupID));
                leaderGroup.AddNode(csInstanceOpaque);

                csInstance.Attributes.Add(new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineCategory, leader.Callout.OcclusionGroupID));
            }

            csInstance.UserData = leader;

            leaderGroup.AddNode(csInstance);

            SolidBackground solidBgd = null;
            if(leader.Callout.Halo)
            {
                // The halo needs a 3D model sheet with a solid background, because it is drawn in
                // that background's color. solidBgd stays null otherwise, and that also skips the
                // halo lines further down.
                var modelSheet = leader.Callout.Document.ActiveModelSheet as ModelSheet3D;
                if (modelSheet != null)
                {
                    solidBgd = modelSheet.Background.ActiveValue as SolidBackground;
                    if (solidBgd != null)
                    {
                        var csInstanceTri = new Instance(csTriangles);
                        csInstanceTri.Attributes.Add(new OcclusionGroupAttribute((int) BaseRenderQueue.LineWithNoAlpha, leader.Callout.HaloOcclusionGroupID));
                        csInstanceTri.UserData = leader;

                        leaderGroup.AddNode(csInstanceTri);
                    }

                }
            }

            var csLines = new Lines(leader._StorageProvider, LineFormat.format2D);
            csLines.Positions = triangleVertexBuffer;
            csLines.Indices = triangleIndexBuffer;
            // The segment count is one less than the vertex count: three vertices give two
            // segments, the two sides of the cone.
            csLines.PrimitiveCount = triangleVertex.Count - 1;

            if(!leader.Callout.NoBorder)
            {
                var csLinesIns = new Instance(csLines);
                var occelussionGroup = new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineCategory, leader.Callout.OcclusionGroupID);
                csLinesIns.Attributes.Add(occelussionGroup);
                csLinesIns.UserData = csLines;
                leaderGroup.AddNode(csLinesIns);
            }

            if (leader.Callout.Halo && solidBgd != null)
            {
                var lineAppearance = new LineAppearance(leaderGroup._StorageProvider);
                lineAppearance.Color = solidBgd.Color;
                // Example: LineWeight 2 and HaloGap 1.5 give a halo weight of 2 + 3 = 5. With
                // NoBorder, where no border line is drawn, it is just 3.
                lineAppearance.Weight = leader.Callout.NoBorder ? leader.Callout.HaloGap * 2 :leader.Callout.LineWeight + (leader.Callout.HaloGap * 2);
                lineAppearance.Space = LineAppearance.WeightSpace.Model;
                lineAppearance.JoinStyle = LineAppearance.WeightedLineJoinStyle.Round;
                var lineAppearanceAttribute = new LineAppearanceAttribute(lineAppearance);

                var csHaloLinesIns = new Instance(csLines);
                csHaloLinesIns.Attributes.Add(new OcclusionGroupAttribute((int)BaseRenderQueue.LineCategory, leader.Callout.HaloOcclusionGroupID));
                csHaloLinesIns.Attributes.Add(lineAppearanceAttribute);
                csHaloLinesIns.Attributes.Add(new DisabledAttribute(Attribute.AttributeTypes.WireframeWeighted));
                leaderGroup.AddNode(csHaloLinesIns);
            }
            
        }

        #region Leader Support
        /// <summary>
        /// Computes the cone triangle in the leader's local frame. The apex is at the origin, and
        /// the other two corners lie at the leader's length along X, split evenly above and below
        /// on Y. The base width is sized in window space from the callout shape's inscribed box and
        /// then reprojected to world, so it follows the current view. It needs an active model
        /// sheet with a scene view and a callout shape profile.
        /// </summary>
        public static void AddConeLeaderGeometry(Leader leader, out Point3d triangleVertex1,
            out Point3d triangleVertex2, out Point3d triangleVertex3)
        {

            var viewCon = leader.Callout.Document.ActiveModelSheet.Scene.View;
            Vector2d xAxis2D = new Vector2d(1.0, 0.0);

            //get the width of leader shape
            var shapeDimensions = leader.Callout.Shape.Profile.InscribedBoundingBox;
            // The shape width is an int, so the offsets below scale a whole-number width.
            int shapeXLength = shapeDimensions.Width;

            //Triangle Point 1:
            triangleVertex1 = new Point3d(0.0, 0.0, 0.0d);

            //Triange Point 2 and 3: We will use the line end points 
            //and calculate relative offset from the end Point

            //get the window coordinate, we will working in the 2d space
            Point2d windowEs = viewCon.WorldToWindow(leader.EndPoint);
            Point2d windowSs = viewCon.WorldToWindow(leader.StartPoint);

            //get the triangle width and height relative to the LeaderLine
            Vector2d vecEs = windowEs - windowSs;

            //convert the line to shape offsets 
            double shapeOffsetFactor = 0;

            // DetailView callouts use 0.3 of the shape width on each side of the end point, and
            // all others 0.1. The factor is then scaled by the view's PixelsPerPoint.
            if (leader.Callout is DetailView)
            {
                shapeOffsetFactor = 0.3f;
            }
            else
            {
                shapeOffsetFactor = 0.1f;
            }

            float xFactor = leader.Callout.Document.ActiveModelSheet.Scene.View.PixelsPerPoint;
            shapeOffsetFactor = shapeOffsetFactor * xFactor;

            Point2d windowE1 = new Point2d();
            Point2d windowE2 = new Point2d();

            // Example: a window-space leader of (3,4) gives the normal (4,-3)/5 = (0.8,-0.6). With
            // a shape width of 100, factor 0.1 and PixelsPerPoint 1, the base ends lie 10 units
            // either side of the end point along that normal.
            if (leader.Callout.ShapeGuid == BaseShapes.Circle.gUniqueIdentifier)
            {
                // For circle shapes the base is laid perpendicular to the window-space leader. (y,
                // -x) has a zero dot product with (x, y). Other shapes keep a horizontal base
                // along the window X axis.
                Vector2d normalVecX = new Vector2d(vecEs.y, -1.0 * vecEs.x);
                normalVecX.normalize();

                windowE1 = windowEs + normalVecX * shapeXLength * shapeOffsetFactor;
                windowE2 = windowEs - normalVecX * shapeXLength * shapeOffsetFactor;
            }
            else
            {
                windowE1 = windowEs + xAxis2D * shapeXLength * shapeOffsetFactor;
                windowE2 = windowEs - xAxis2D * shapeXLength * shapeOffsetFactor;
            }

            //reproject them back into world coordinate
            Point3d corelEs1 = viewCon.WindowToWorld(windowE1);
            Point3d corelEs2 = viewCon.WindowToWorld(windowE2);

            //we will use the shape Height as the width of the triangle, its better than trial and error
            double angleToMove = Math.Atan(Math.Abs(vecEs.y) / Math.Abs(vecEs.x));
            // tan(atan(|y|/|x|)) equals |y|/|x|. Example: vecEs = (40,30), shape height 20 and
            // xFactor 1 give an x offset of 0.75 * 20 / 2 = 7.5 and a y offset of 10, so pt =
            // windowEs - (7.5, 10).
            var pt = new Point2d(windowEs.x - (Math.Tan(angleToMove) * leader.Callout.Shape.Profile.InscribedBoundingBox.Height * xFactor / 2.0),
                windowEs.y - ((leader.Callout.Shape.Profile.InscribedBoundingBox.Height * xFactor) / 2.0f));
            var corelEs3 = viewCon.WindowToWorld(pt);

            //scale the width of the triangle as per shape width
            double triangleWidth = corelEs1.distanceTo(corelEs2);
            // The base width is capped at the world distance from the end point to that
            // height-based point, so a wide shape cannot give a triangle wider than the
            // shape-height bound.
            double endPointDistance = leader.EndPoint.distanceTo(corelEs3);
            if (triangleWidth > endPointDistance)
            {
                triangleWidth = endPointDistance;
            }

            //convert double to point for triangle vertex
            triangleVertex2 = triangleVertex1 + Vector3d.kAxisX * leader.EndPoint.distanceTo(leader.StartPoint) + Vector3d.kAxisY * triangleWidth / 2.0;
            triangleVertex3 = triangleVertex1 + Vector3d.kAxisX * leader.EndPoint.distanceTo(leader.StartPoint) - Vector3d.kAxisY * triangleWidth / 2.0;
        }
        /// <summary>
        /// Rebuilds the leader's geometry in place. It first removes every Instance child, so that
        /// repeated updates do not stack geometry. Child nodes of other kinds stay in place. It
        /// then recreates the instances and attributes that Create adds for the current leader
        /// type.
        /// </summary>
        void Update(Leader leader, Group leaderGroup)
        {
            //there is no resource dispose required
            var insToRemove = new List<Instance>();
            // Instances are gathered into a list first and removed afterwards, rather than removed
            // while iterating over the children.
            foreach (var node in leaderGroup.GetChildrenList())
            {
                if (node is Instance)
                {
                    insToRemove.Add(node as Instance);
                }
            }

            foreach (var ins in insToRemove)
            {
                leaderGroup.RemoveNode(ins);
            }

            if (leader.LeaderType == LeaderType.None)
                return;

            // For cone leaders, the Appearance, Transform and Billboarding attributes are removed
            // and then added again from current values, so the fill color, the start point and the
            // direction are all refreshed.
            if (LeaderType.Cone == leader.LeaderType)
            {
                //remove the existing appearance attribute
                leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Appearance);
                //remove any existing transform attr
                leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Transform);
                //remove the billboarding attribute
                leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Billboarding);

                //redo all this since callout delete the filling color by caching the original fill color
                var leaderAppearance = new StdMaterial(leaderGroup._StorageProvider);
                var leaderAppearanceAttribute = new AppearanceAttribute(leaderAppearance);
                leaderAppearance.DiffuseColor = leader.Callout.FillColor;
                leaderAppearanceAttribute.ClientId = 155;

                leaderGroup.Attributes.Add(leaderAppearanceAttribute);

                var leaderDirection = leader.EndPoint - leader.StartPoint;
                Matrix3d wcsMatrix = Matrix3d.Identity;
                Vector3d matrixx = Vector3d.kZeroVec;
                Vector3d matrixy = Vector3d.kZeroVec;
                Vector3d matrixz = Vector3d.kZeroVec;
                Vector3d.BuildBasis(leaderDirection, ref matrixx, ref matrixy, ref matrixz);
                wcsMatrix.setCoordinateSystem(leader.StartPoint, matrixx, matrixy, matrixz);

                leaderGroup.Attributes.SetTransform(wcsMatrix, 156, false, null);

                var lineBillboardingAttribute = new BillboardingAttribute(Vector3d.kAxisX);
                leaderGroup.Attributes.Add(lineBillboardingAttribute);

                //we add the cone leader geometery (triangle + line)
                this.AddConeLeaderGeometry(leaderGroup, leader);

            }
            else
            {
                //remove any existing transform attr
                leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Transform);
                //remove the billboarding attribute
                leaderGroup.Attributes.Remove(Attribute.AttributeTypes.Billboarding);

                var leaderIns = new Instance(GetLeaderGeometry(leader));
                leaderIns.UserData = leader;
                leaderGroup.AddNode(leaderIns);

                var occelussionGroup = new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineCategory, leader.Callout.OcclusionGroupID);
                leaderIns.Attributes.Add(occelussionGroup);

                ApplyViewDependentAttributesToLeader(leaderIns);

                AddHalo(leader, leaderGroup);
            }

        }

        /// <summary>
        /// Adds two halo instances only when the callout has Halo set and the active sheet is a 3D
        /// model sheet with a solid background. One instance goes in the LineWithNoAlpha queue. The
        /// other goes in LineCategory, drawn in the background color at LineWeight + 2 * HaloGap
        /// with round joins and with WireframeWeighted disabled. Each instance gets its own
        /// geometry from GetLeaderGeometry.
        /// </summary>
        void AddHalo(Leader leader, Group leaderGroup)
        {
            if (leader.Callout.Halo)
            {
                var modelSheet = leader.Callout.Document.ActiveModelSheet as ModelSheet3D;
                if (modelSheet == null)
                {
                    return;
                }

                var solidBgd = modelSheet.Background.ActiveValue as SolidBackground;
                if (solidBgd == null)
                {
                    return;
                }

                var leaderIns = new Instance(GetLeaderGeometry(leader));
                leaderIns.UserData = leader;

                var occelussionGroup = new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineWithNoAlpha, leader.Callout.HaloOcclusionGroupID);
                leaderIns.Attributes.Add(occelussionGroup);

                ApplyViewDependentAttributesToLeader(leaderIns);

                leaderGroup.AddNode(leaderIns);

                var leaderIns2 = new Instance(GetLeaderGeometry(leader));
                leaderIns2.UserData = leader;

                var occelussionGroup2 = new OcclusionGroupAttribute((Byte)BaseRenderQueue.LineCategory, leader.Callout.HaloOcclusionGroupID);
                leaderIns2.Attributes.Add(occelussionGroup2);

                ApplyViewDependentAttributesToLeader(leaderIns2);

                var lineAppearance = new LineAppearance(leaderGroup._StorageProvider);
                lineAppearance.Color = solidBgd.Color;
                lineAppearance.Weight = leader.Callout.LineWeight + (leader.Callout.HaloGap * 2);
                lineAppearance.Space = LineAppearance.WeightSpace.Model;
                lineAppearance.JoinStyle = LineAppearance.WeightedLineJoinStyle.Round;
                var lineAppearanceAttribute = new LineAppearanceAttribute(lineAppearance);
                
                leaderIns2.Attributes.Add(lineAppearanceAttribute);
                leaderIns2.Attributes.Add(new DisabledAttribute(Attribute.AttributeTypes.WireframeWeighted));
                
                leaderGroup.AddNode(leaderIns2);

            }
        }

        /// <summary>
        /// Builds a line strip from the leader's points: start, middle and end for Elbow, or start
        /// and end for SimpleLine. Any other type leaves the buffers empty and gives a primitive
        /// count of -1. The shown callers return on None and send Cone elsewhere before calling
        /// this.
        /// </summary>
        Lines GetLeaderGeometry(Leader leader)
        {
            var leaderVertex = new List<Point3d>();
            switch (leader.LeaderType)
            {
                case LeaderType.Elbow:
                    leaderVertex.Add(leader.StartPoint);
                    leaderVertex.Add(leader.MiddlePoint);
                    leaderVertex.Add(leader.EndPoint);
                    break;

                case LeaderType.SimpleLine:
                    leaderVertex.Add(leader.StartPoint);
                    leaderVertex.Add(leader.EndPoint);
                    break;
            }

            // Example: an elbow through (0,0,0), (5,5,0) and (10,5,0) gives positions [0,0,0,
            // 5,5,0, 10,5,0], indices [0,1,2] and two segments. Coordinates are narrowed to float
            // here.
            var lineVertexBuffer = new float[leaderVertex.Count * 3];
            var lineIndexBuffer = new int[leaderVertex.Count];

            for (int count = 0; count < leaderVertex.Count; count++)
            {
                lineVertexBuffer[count * 3] = (float)leaderVertex[count].x;
                lineVertexBuffer[(count * 3) + 1] = (float)leaderVertex[count].y;
                lineVertexBuffer[(count * 3) + 2] = (float)leaderVertex[count].z;

                lineIndexBuffer[count] = count;
            }

            var leaderLines = new Lines(leader._StorageProvider, LineFormat.format2D);
            leaderLines.Positions = lineVertexBuffer;
            leaderLines.Indices = lineIndexBuffer;
            leaderLines.PrimitiveCount = leaderVertex.Count - 1;

            return leaderLines;
        }

        /// <summary>
        /// Gives a leader line instance an identity transform and a PixelScalingAttribute with
        /// 0.0f. Every line-leader instance created in Create, Update and AddHalo passes through
        /// here. A null instance is ignored.
        /// </summary>
        void ApplyViewDependentAttributesToLeader(Instance leaderIns)
        {
            if (leaderIns == null)
                return;

            Matrix3d matrix = Matrix3d.Identity;
            var transfomAttr = new TransformAttribute(matrix);
            leaderIns.Attributes.Add(transfomAttr);

            //pixel size
            var pixelAttr = new PixelScalingAttribute(0.0f);
            leaderIns.Attributes.Add(pixelAttr);
        }

        #endregion

    }
}
