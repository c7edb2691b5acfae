/*
 * Draws a section plane while it is edited as a translucent light-blue disc. SectionPlaneModifier
 * holds the plane, the radius and its single disc component, and hands the shared
 * SectionPlaneModifierGraphicsFactory to the display. When graphics are created, the factory asks
 * each component for a node, draws it and puts the nodes in one group; on update it redraws the
 * cached nodes in place. The disc node is a unit disc that Draw places with a transform, so moving
 * the plane needs only a new Plane followed by UpdateGraphics.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;

using Display = Autodesk.Catalyst.Components.Display;
using Scene = Autodesk.Catalyst.Components.Display.Scene;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;
using Geometry = Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    /// <summary>
    /// Shows one section plane while it is edited: a disc of the given radius lying in the plane.
    /// </summary>
    public class SectionPlaneModifier : ModelModifier
    {
        private SectionPlane mSectionPlane;
        private Plane mPlane;
        private double mRadius;
        private SectionPlaneModifierComponent mComponent;

        public SectionPlaneModifier(ModelDocument document, SectionPlane sectionPlane, double radius)
            : base(document)
        {
            mSectionPlane = sectionPlane;
            // The plane is taken from the section plane only here; later moves of the section
            // plane reach the disc only through the Plane setter.
            mPlane = new Plane(sectionPlane.Position, sectionPlane.Normal);
            mRadius = radius;
            // The one component is built here and returned by every ModifierComponents call, so
            // its cached node stays the one that OnUpdate redraws.
            mComponent = new SectionPlaneDiscModifierComponent(this);
        }

        public SectionPlane SectionPlane
        {
            get { return mSectionPlane; }
        }

        /// <summary>
        /// The plane the disc is drawn in; callers set it as the section plane moves.
        /// </summary>
        public Plane Plane
        {
            get { return mPlane; }
            // Storing a plane does not redraw anything; call UpdateGraphics afterwards so that
            // Draw reads the new plane.
            set { mPlane = value; }
        }

        public double Radius
        {
            get { return mRadius; }
        }

        /// <summary>
        /// The disc, which is what gets selected and adorned.
        /// </summary>
        public SectionPlaneModifierComponent Component
        {
            get { return mComponent; }
        }

        public override ModifierComponents ModifierComponents
        {
            get
            {
                // A fresh collection on each call, holding only the disc.
                ModifierComponents components = new ModifierComponents();
                components.Add(mComponent);
                return components;
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return SectionPlaneModifierGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Has no effect until the graphics exist, because the factory returns early for a modifier
        /// with no GraphicsCache.
        /// </summary>
        public void UpdateGraphics()
        {
            SectionPlaneModifierGraphicsFactory.UpdateGraphics(this);
        }
    }

    /// <summary>
    /// The disc of a section plane modifier.
    /// </summary>
    public class SectionPlaneDiscModifierComponent : SectionPlaneModifierComponent
    {
        public SectionPlaneDiscModifierComponent(SectionPlaneModifier modifier)
            : base(modifier)
        {
        }

        public override Scene.Node CreateNode()
        {
            // A unit disc at the origin facing +Z; its size and placement come only from the
            // transform in Draw, so one node serves any radius and plane.
            Scene.Node node = new Scene.Instance(Geometry.Geometry.CreateDisc(GlobalStorageProvider.Instance, Point3d.kOrigin, Vector3d.kAxisZ, 1.0));
            // Ties the scene node back to this component.
            node.UserData = this;
            // Cached so that OnUpdate finds and redraws this node instead of making a new one.
            GraphicsCache = node;
            return node;
        }

        public override void Draw(Scene.Node node)
        {
            SectionPlaneModifier modifier = (SectionPlaneModifier)ModelModifier;
            // Draw runs again on every update, so the old appearance and transform are cleared
            // first; without this, each update would add another pair of attributes.
            node.Attributes.Clear();
            var material = new Display.Common.StdMaterial(GlobalStorageProvider.Instance);
            // Alpha 64 of 255 makes the disc about a quarter opaque, so the model behind it stays
            // visible.
            material.AmbientColor = material.DiffuseColor = System.Drawing.Color.FromArgb(64, System.Drawing.Color.LightBlue);
            node.Attributes.Add(new Attributes.AppearanceAttribute(material));
            // Puts the unit disc into the plane's coordinate system and scales it by Radius: with
            // Radius 5, the disc drawn has radius 5 and lies in Plane.
            Matrix3d transform = new Matrix3d(true);
            transform.setCoordinateSystem(modifier.Plane);
            transform.scale(modifier.Radius);
            node.Attributes.Add(new Attributes.TransformAttribute(transform));
            // Makes the disc pickable, with the Highlight display mode.
            node.Attributes.SetSelectability(true, (byte)Attributes.DisplayMode.Highlight);
        }
    }

    /// <summary>
    /// Builds the graphics of the section plane modifiers from their components: one node for each,
    /// which the component creates and draws.
    /// </summary>
    public class SectionPlaneModifierGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// The class declares no fields of its own, so this one instance serves every section plane
        /// modifier through GraphicsFactory.
        /// </summary>
        public static readonly SectionPlaneModifierGraphicsFactory Instance = new SectionPlaneModifierGraphicsFactory();

        public static void UpdateGraphics(ModelModifier modifier)
        {
            // Without graphics there is nothing to redraw; the nodes are drawn in full when they
            // are created.
            if (null == modifier.GraphicsCache)
                return;
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(modifier);
            Instance.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path));
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Objects that are not model modifiers get no result.
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            if (null == modifier)
                return;
            // One group holds all the component nodes and points back at the modifier.
            Scene.Group group = new Scene.Group(GlobalStorageProvider.Instance);
            group.UserData = modifier;
            foreach (ModifierComponent component in modifier.ModifierComponents)
            {
                SectionPlaneModifierComponent sectionComponent = component as SectionPlaneModifierComponent;
                // Components of other types, and those that return no node, are left out of the
                // group.
                Scene.Node node = null != sectionComponent ? sectionComponent.CreateNode() : null;
                if (null != node)
                {
                    // Drawn once here, so the node has its material and transform before it is
                    // shown.
                    sectionComponent.Draw(node);
                    group.AddNode(node);
                }
            }
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            if (null != modifier)
            {
                foreach (ModifierComponent component in modifier.ModifierComponents)
                {
                    SectionPlaneModifierComponent sectionComponent = component as SectionPlaneModifierComponent;
                    // Only nodes already made by CreateNode are redrawn; a component without a
                    // cached node is skipped, not created.
                    Scene.Node node = null != sectionComponent ? sectionComponent.GraphicsCache as Scene.Node : null;
                    if (null != node)
                        sectionComponent.Draw(node);
                }
            }
            base.OnUpdate(request);
        }
    }
}
