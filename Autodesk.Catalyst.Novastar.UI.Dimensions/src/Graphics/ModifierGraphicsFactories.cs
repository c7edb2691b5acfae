/*
 * Builds and moves the display nodes of dimension handles. For each handle component of a
 * modifier, the base factory puts an Instance of the subclass's handle geometry into one group. It
 * stores that node in the component's GraphicsCache, so that later updates of the modifier, or of
 * a single component, find the node and set its transform and selectability again. Subclasses only
 * supply the geometry, the position and, optionally, whether the handle can be picked. One shared
 * static Instance of each concrete factory is used.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Graphics
{
    /// <summary>
    /// Graphics of the dimension handles: a group for the modifier holding, for each component, a
    /// node of its handle geometry moved to the component's position; updates move the nodes
    /// again.
    /// </summary>
    public abstract class HandleModifierGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Identifies the transform and selectability attributes that this factory sets on its
        /// nodes.
        /// </summary>
        private const byte ClientId = 21;

        /// <summary>
        /// The geometry of a component's handle, built at the origin.
        /// </summary>
        protected abstract Geometry CreateHandle(ModelModifierComponent component);

        /// <summary>
        /// The world position that the handle's node is moved to each time it is placed.
        /// </summary>
        protected abstract Point3d PositionOf(ModelModifierComponent component);

        protected virtual bool IsSelectable(ModelModifierComponent component)
        {
            return true;
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            if (modifier == null)
                return;
            // The group carries the modifier as UserData, and each node carries its component, so
            // a picked node leads back to its handle.
            Group group = new Group(GlobalStorageProvider.Instance);
            group.UserData = modifier;
            foreach (ModifierComponent component in modifier.ModifierComponents)
            {
                ModelModifierComponent handle = component as ModelModifierComponent;
                // Components of other types get no node and are skipped again on update.
                if (handle == null)
                    continue;
                Instance node = new Instance(CreateHandle(handle));
                node.UserData = handle;
                // This cache link is the only way OnUpdate finds the node, so a component without
                // it is never moved again.
                handle.GraphicsCache = node;
                Place(handle, node);
                group.AddNode(node);
            }
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            // The update may target the whole modifier or one component. The first is tried first,
            // and a component whose cache is not a Node is left alone.
            ModelModifierComponent single = request.DisplayNode.Object as ModelModifierComponent;
            if (modifier != null)
            {
                foreach (ModifierComponent component in modifier.ModifierComponents)
                {
                    ModelModifierComponent handle = component as ModelModifierComponent;
                    if (handle != null && handle.GraphicsCache is Node)
                        Place(handle, (Node)handle.GraphicsCache);
                }
            }
            else if (single != null && single.GraphicsCache is Node)
            {
                Place(single, (Node)single.GraphicsCache);
            }
            // Nodes are placed before the base update runs.
            base.OnUpdate(request);
        }

        private void Place(ModelModifierComponent handle, Node node)
        {
            // Selectability is set again on every placement, so a change such as a handle that
            // stops being pickable shows up on the next update.
            node.Attributes.SetTransform(new Matrix3d(PositionOf(handle)), ClientId, false);
            node.Attributes.SetSelectability(IsSelectable(handle), ClientId);
        }
    }

    /// <summary>
    /// The spheres on the ends of a witness line.
    /// </summary>
    public class WitnessLineModifierGraphicsFactory : HandleModifierGraphicsFactory
    {
        public static readonly WitnessLineModifierGraphicsFactory Instance = new WitnessLineModifierGraphicsFactory();

        protected override Geometry CreateHandle(ModelModifierComponent component)
        {
            WitnessLineModifier modifier = (WitnessLineModifier)component.ModelModifier;
            // The component graphics are created once per modifier and then shared. Every handle
            // of that modifier uses the same Sphere[0] geometry.
            if (modifier.ModifierComponentGraphics == null)
                modifier.ModifierComponentGraphics = new WitnessLineModifierComponentGraphics(GlobalStorageProvider.Instance);
            return modifier.ModifierComponentGraphics.Sphere[0];
        }

        protected override Point3d PositionOf(ModelModifierComponent component)
        {
            return ((WitnessLineModifierComponent)component).Position;
        }
    }

    /// <summary>
    /// One sphere of a witness line, moved on its own.
    /// </summary>
    public class WitnessLineModifierComponentGraphicsFactory : WitnessLineModifierGraphicsFactory
    {
        /// <summary>
        /// Hides the base Instance with one of this type; the behaviour is inherited unchanged.
        /// </summary>
        public new static readonly WitnessLineModifierComponentGraphicsFactory Instance = new WitnessLineModifierComponentGraphicsFactory();
    }

    /// <summary>
    /// The spheres on the anchor points of a dimension, each a small mark in window pixels about
    /// its point; a handle being dragged cannot be picked.
    /// </summary>
    public class PointsModifierGraphicsFactory : HandleModifierGraphicsFactory
    {
        public static readonly PointsModifierGraphicsFactory Instance = new PointsModifierGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Pixel scaling is set only once, when the nodes are created; updates change only the
            // transform and selectability.
            base.OnCreate(request);
            Group group = request.Result as Group;
            if (group != null)
            {
                foreach (Node node in group.GetChildrenList())
                    node.Attributes.SetPixelScaling(1f);
            }
        }

        protected override Geometry CreateHandle(ModelModifierComponent component)
        {
            // Each handle gets its own sphere at the origin, sized by the witness-line default;
            // Place then moves it.
            return Geometry.CreateSphere(GlobalStorageProvider.Instance, Point3d.kOrigin, WitnessLineModifierComponentGraphics.DEFAULTSIZE);
        }

        protected override Point3d PositionOf(ModelModifierComponent component)
        {
            return ((PointsModifierComponent)component).Position;
        }

        protected override bool IsSelectable(ModelModifierComponent component)
        {
            // Read on every placement, so updating a handle as it is dragged makes it unpickable.
            return ((PointsModifierComponent)component).Selectable;
        }
    }
}
