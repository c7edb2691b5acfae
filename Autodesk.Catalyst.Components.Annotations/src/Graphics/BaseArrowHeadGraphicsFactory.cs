/*
 * Builds and maintains the scene Group that draws an arrowhead. The group holds a transform
 * placing the 2D profile at the start point along the start-to-end direction, billboarding, pixel
 * scaling and a diffuse material. It also holds one Instance per profile border plus an optional
 * filled Instance. Callers set the write-only properties before OnCreate or OnUpdate, and Create,
 * Update and GetGeometry later read the stored fields. OnUpdate applies one kind of change per
 * call: a geometry rebuild with optional halo copies, material, placement or visibility. OnDelete
 * removes the Instance children but keeps the group and its attributes.
 */
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using System.Linq;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class BaseArrowHeadGraphicsFactory : BaseGraphicsFactory
    {
        protected BaseArrowHeadGraphicsFactory()
        {
        }

        /// <summary>
        /// Apart from Halo, these properties are write-only, and each one only stores a value;
        /// nothing reaches the scene until the next create or update.
        /// </summary>
        public Point3d StartPoint
        {
            set { this.mStartPnt = value; }
        }

        public Point3d EndPoint
        {
            set { this.mEndPnt = value; }
        }

        public Color Color
        {
            set { this.mDiffuseColor = value; }
        }

        public Guid OcclusionID
        {
            set { this.mOcclusionId = value; }
        }

        public Boolean Halo
        {
            get { return this.mHalo; }
            set { this.mHalo = value; }
        }

        public Guid HaloOcclusionGroupID
        {
            set { this.mHaloOcclusionId = value; }
        }

        public Color HaloColor
        {
            set { this.mHaloColor = value; }
        }

        public float HaloGap
        {
            set { this.mHaloGap = value; }
        }

        public bool Visible
        {
            set { this.mVisible = value; }
        }

        public Byte ClientID
        {
            set { this.mClientID = value; }
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {

            // Objects that are not a BaseArrowHead produce no result.
            BaseArrowHead arrowHead = request.DisplayNode.Object as BaseArrowHead;
            if (arrowHead == null)
                return;
          
            Group arrowHeadGroup = new Group(arrowHead._StorageProvider);
            // Create fills the group in place and never reassigns the ref, so the group returned
            // as the result is this same group.
            Create(ref arrowHeadGroup, arrowHead);

            request.Result = arrowHeadGroup;
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            this.ProcessAttach(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath outArr;
            // The group built by OnCreate is looked up from the request; if it is missing or the
            // object is not a BaseArrowHead, nothing is updated.
            Group arrowHeadGroup = GetNodeAndPathFromRequest(request, out outArr) as Group;
            BaseArrowHead arrowHead = request.DisplayNode.Object as BaseArrowHead;
            if (arrowHeadGroup == null || arrowHead == null)
                return;

            // Only the case equal to request.Flags runs, so each call applies exactly one kind of
            // change; any other flag value leaves the group untouched.
            switch (request.Flags)
            {
                case UpdateFlags.FlagGeometry:
                    {
                        // Update first removes every Instance child, including halo instances from
                        // an earlier geometry update, so halo copies do not pile up across
                        // updates.
                        Update(ref arrowHeadGroup, arrowHead);

                        if (mHalo)
                        {
                            // First halo pass: fresh copies of all borders and of the fill (when
                            // the profile is filled), each given an occlusion group attribute with
                            // value 2 and the halo id, and with reflection disabled.
                            List<Instance> Geom = GetGeometry(arrowHeadGroup, arrowHead, false);
                            foreach (Instance geo in Geom)
                            {
                                OcclusionGroupAttribute m2 = new OcclusionGroupAttribute(2, mHaloOcclusionId);
                                geo.Attributes.Add(m2);
                                geo.Attributes.Add(new DisabledAttribute(DisabledAttribute.AttributeTypes.ReflectionAttribute));
                                arrowHeadGroup.AddNode(geo);
                            }

                            // A single line appearance is shared by all halo border copies: the
                            // halo color, a width of mHaloGap in screen space, and round joins.
                            LineAppearanceAttribute lineApp = new LineAppearanceAttribute(new LineAppearance(arrowHead._StorageProvider)
                                {
                                    Color = mHaloColor,
                                    Weight = mHaloGap,
                                    Space = LineAppearance.WeightSpace.Screen,
                                    JoinStyle = LineAppearance.WeightedLineJoinStyle.Round
                                });

                            // Second halo pass: border-only copies that disable their own line
                            // appearance and use the wide halo line instead, tagged with value 4
                            // and the halo id.
                            List<Instance> geomb = GetGeometry(arrowHeadGroup, arrowHead, true);
                            foreach (Instance geo in geomb)
                            {
                                geo.Attributes.Add(new DisabledAttribute(DisabledAttribute.AttributeTypes.LineAppearanceAttribute));
                                geo.Attributes.Add(lineApp);

                                OcclusionGroupAttribute m2 = new OcclusionGroupAttribute(4, mHaloOcclusionId);
                                geo.Attributes.Add(m2);
                                geo.Attributes.Add(new DisabledAttribute(DisabledAttribute.AttributeTypes.ReflectionAttribute));
                                arrowHeadGroup.AddNode(geo);
                            }
    
                        }
                    }
                    break;
                case UpdateFlags.FlagMaterial:
                    {
                        // The old appearance is removed first so the group carries one material
                        // built from the current color.
                        arrowHeadGroup.Attributes.Remove(Attribute.AttributeTypes.AppearanceAttribute);
                        AppearanceAttribute aa = new AppearanceAttribute(new StdMaterial(arrowHeadGroup._StorageProvider) { DiffuseColor = mDiffuseColor }) { ClientId = 156 };
                        arrowHeadGroup.Attributes.Add(aa);
                    }
                    break;
                case UpdateFlags.FlagEnable:
                    {
                        // This case repeats the placement half of Update without touching
                        // geometry: it rebuilds the frame from the stored points, drops pixel
                        // scaling and adds billboarding.
                        Vector3d dir = (this.mEndPnt - this.mStartPnt);
                        Matrix3d cf = Matrix3d.Identity;
                        Vector3d xAxis = Vector3d.kZeroVec, yAxis = Vector3d.kZeroVec, zAxis = Vector3d.kZeroVec;
                        Vector3d.BuildBasis(dir, ref xAxis, ref yAxis, ref zAxis);
                        cf.setCoordinateSystem(this.mStartPnt, xAxis, yAxis, zAxis);

                        arrowHeadGroup.Attributes.SetTransform(cf, 156);
                        arrowHeadGroup.Attributes.Remove(Attribute.AttributeTypes.PixelScalingAttribute);

                        BillboardingAttribute bb = new BillboardingAttribute(Vector3d.kAxisX);
                        if (arrowHead.BillboardingStyle == BillboardingAttribute.BillboardingStyle.Front_Facing_Screen)
                            bb = new BillboardingAttribute();

                        arrowHeadGroup.Attributes.Add(bb);
                    }
                    break;
                case UpdateFlags.FlagCPGraphicalAttrs:
                    // Visibility uses mVisible and mClientID, which stay true and 0 unless the
                    // properties were set.
                    arrowHeadGroup.Attributes.SetVisibility(mVisible, mClientID);
                    break;
            }

           
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            NodePath outArr;
            Group arrowHeadGroup = GetNodeAndPathFromRequest(request, out outArr) as Group;
            // Unlike OnUpdate, this casts to Arrowhead, so only nodes whose object is an Arrowhead
            // have their instances removed.
            Arrowhead arrowHead = request.DisplayNode.Object as Arrowhead;
            if (arrowHeadGroup == null || arrowHead == null)
                return;

            // Instances are gathered before removal so the group's children are not changed while
            // they are being enumerated.
            List<Instance> visualNodes = new List<Instance>();
            
            foreach (Node node in arrowHeadGroup.GetChildrenList())
            {
                if (node is Instance)
                    visualNodes.Add(node as Instance);
            }

            foreach (Instance visualNode in visualNodes)
                arrowHeadGroup.RemoveNode(visualNode);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            this.ProcessDirty(request);
        }

        private void Create(ref Group topNode, BaseArrowHead arrowhead)
        {
            // UserData links the group back to its arrowhead, just as GetGeometry links each
            // instance.
            topNode.UserData = arrowhead;

            // The frame's origin is the start point and its basis is built from the direction end
            // minus start, so the profile's local axes follow the leader.
            Vector3d dir = (this.mEndPnt - this.mStartPnt);
            Matrix3d cf = Matrix3d.Identity;
            Vector3d xAxis = Vector3d.kZeroVec, yAxis = Vector3d.kZeroVec, zAxis = Vector3d.kZeroVec;
            Vector3d.BuildBasis(dir, ref xAxis, ref yAxis, ref zAxis);
            cf.setCoordinateSystem(this.mStartPnt, xAxis, yAxis, zAxis);
            // Client id 156 is also passed by Update and OnUpdate when they replace the transform
            // and appearance, so these uses must stay matched.
            TransformAttribute tr = new TransformAttribute(cf) { ClientId = 156 };

            AppearanceAttribute aa = new AppearanceAttribute(new StdMaterial(topNode._StorageProvider) { DiffuseColor = this.mDiffuseColor }) { ClientId = 156 };

            topNode.Attributes.Add(tr);

            // Default billboarding uses the X axis; the Front_Facing_Screen style uses the
            // no-argument attribute instead.
            BillboardingAttribute bb = new BillboardingAttribute(Vector3d.kAxisX);
            if(arrowhead.BillboardingStyle == BillboardingAttribute.BillboardingStyle.Front_Facing_Screen)
                bb = new BillboardingAttribute();

            topNode.Attributes.Add(bb);

            // Pixel scaling of 1.0 is added only here; Update and the enable case remove it and do
            // not add it back.
            PixelScalingAttribute pa = new PixelScalingAttribute(1.0f);

            topNode.Attributes.Add(pa);
            topNode.Attributes.Add(aa);

            

            List<Instance> geometry = GetGeometry(topNode, arrowhead);
            
            foreach (Instance g in geometry)
            {
                topNode.AddNode(g);
            }

        }

        /// <summary>
        /// Refreshes the transform and billboarding from the stored points, then replaces every
        /// Instance child with geometry rebuilt from the current profile; material and halo are
        /// left to OnUpdate.
        /// </summary>
        private void Update(ref Group group, BaseArrowHead arrowhead)
        {
            Vector3d dir = (this.mEndPnt - this.mStartPnt);
            Matrix3d cf = Matrix3d.Identity;
            Vector3d xAxis = Vector3d.kZeroVec, yAxis = Vector3d.kZeroVec, zAxis = Vector3d.kZeroVec;
            Vector3d.BuildBasis(dir, ref xAxis, ref yAxis, ref zAxis);
            cf.setCoordinateSystem(this.mStartPnt, xAxis, yAxis, zAxis);

            group.Attributes.SetTransform(cf, 156);
            group.Attributes.Remove(Attribute.AttributeTypes.PixelScalingAttribute);

            BillboardingAttribute bb = new BillboardingAttribute(Vector3d.kAxisX);
            if (arrowhead.BillboardingStyle == BillboardingAttribute.BillboardingStyle.Front_Facing_Screen)
                bb = new BillboardingAttribute();

            group.Attributes.Add(bb);

            List<Instance> group_geom = new List<Instance>();

            foreach (Node node in group.GetChildrenList())
            {
                if (node is Instance)
                    group_geom.Add(node as Instance);
            }

            foreach (Instance node in group_geom)
                group.RemoveNode(node);

            List<Instance> geometry = GetGeometry(group, arrowhead);
            foreach (Instance g in geometry)
            {
                group.AddNode(g);
            }
        }

        /// <summary>
        /// Builds the border and fill instances of the arrowhead profile
        /// </summary>
        /// <param name="borderOnly">Only create the border</param>
        /// <returns></returns>
        private List<Instance> GetGeometry(Group group, BaseArrowHead arrowhead, bool borderOnly = false)
        {
            List<Instance> list = new List<Instance>();
            List<Point2d> vertices;
            List<List<Int32>> borders;
            List<Int32> faces;
            // The profile is discretized into 2D vertices, one index list per border, and a flat
            // triangle index list.
            arrowhead.Profile.GetDiscretization(out vertices, out borders, out faces, 0);

            //if there are no discretized values  do not try and create anything
            if (borders == null && faces == null)
            {
                return list;
            }

            // Vertices are flattened to x, y, z floats with z = 0, so points (1,2) and (3,4) give
            // [1, 2, 0, 3, 4, 0]; every instance built below shares this one array.
            float[] verts = new float[3 * vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                verts[3 * i] = (float)vertices[i].x;
                verts[3 * i + 1] = (float)vertices[i].y;
                verts[3 * i + 2] = 0;
            }

            for (int i = 0; i < borders.Count; i++)
            {
                // Each border becomes a line strip, where n indices make n - 1 segments; a border
                // of 5 indices draws 4 segments.
                Lines geo = new Lines(group._StorageProvider, LineFormat.Strip);
                int[] inds = borders[i].ToArray();
                geo.Positions = verts;
                geo.Indices = inds;
                geo.PrimitiveCount = inds.Count() - 1;
                Instance inst = new Instance(geo);
                inst.UserData = arrowhead;
                list.Add(inst);
            }

            // The fill is skipped when the profile's fill style is Filled_Off or when only borders
            // are requested.
            if(arrowhead.Profile.FilledStyle != FilledStyle.Filled_Off && !borderOnly)
            {
                Triangles Geometry = new Triangles(group._StorageProvider, TriangleFormat.List);
                Geometry.Positions = verts;
                Geometry.Indices = faces.ToArray();
                // Faces hold three indices per triangle, so 12 indices give 4 triangles; the fill
                // is two-sided so it shows from either side of its plane.
                Geometry.PrimitiveCount = faces.Count / 3;
                Geometry.TwoSided = true;
                Instance inst = new Instance(Geometry);
                inst.UserData = arrowhead;

                // Filled_On_Print_Off fills get an occlusion group attribute with value 2 and the
                // id set through OcclusionID.
                if (arrowhead.Profile.FilledStyle == FilledStyle.Filled_On_Print_Off)
                {

                    OcclusionGroupAttribute oca = new OcclusionGroupAttribute(2, mOcclusionId);
                    inst.Attributes.Add(oca);
                }


                list.Add(inst);
            }


                return list;
        }


        /// <summary>
        /// Defaults until set: halo off, halo gap 1.0 and visible true, with the start and end
        /// points as default Point3d values.
        /// </summary>
        Boolean mHalo = false;
        byte mClientID;

        Point3d mStartPnt = new Point3d();
        Point3d mEndPnt = new Point3d();
        Color mDiffuseColor;
        Guid mOcclusionId;
        Guid mHaloOcclusionId;
        Color mHaloColor;
        float mHaloGap = 1.0f;
        Boolean mVisible = true;
    }
}
