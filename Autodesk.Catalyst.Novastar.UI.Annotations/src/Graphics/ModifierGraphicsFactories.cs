/*
 * Builds the scene-graph nodes that draw annotation modifiers and their handles. Factories
 * deriving from ModifierHandlesGraphicsFactory draw a whole modifier as a Group in the frame of
 * what it edits, with each handle's display node attached as a child. Factories deriving from
 * HandleGraphicsFactory draw one handle as a Group translated to its place, scaled in pixels and
 * on a top depth layer, holding one Instance per geometry. Each factory exposes a single static
 * Instance, and subclasses only say which handles show, where a handle is and what it looks like.
 * Create and update both go through a private Build, so created and updated nodes are made alike.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Graphics
{
    /// <summary>
    /// Draws a modifier as a group, in the frame of the object it edits, holding the nodes of the
    /// handles it shows; an update makes the handles' nodes again, as the handles move with the
    /// object.
    /// </summary>
    public abstract class ModifierHandlesGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Priority used with the transform of modifier groups; handle groups use one more than
        /// this.
        /// </summary>
        internal const byte ApplicationPriority = 193;

        /// <summary>
        /// Handles to attach as children; only those that are also display nodes are drawn.
        /// </summary>
        protected abstract IEnumerable<ModifierComponent> Handles(ModelModifier modifier);

        /// <summary>
        /// Defaults to identity, so handles stay in the parent's coordinates unless a subclass
        /// supplies a frame.
        /// </summary>
        protected virtual Matrix3d Frame(ModelModifier modifier)
        {
            return Matrix3d.Identity;
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Any object other than a ModelModifier leaves the request's Result unset.
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            if (modifier == null)
            {
                return;
            }
            Group group = new Group(modifier.Document._StorageProvider);
            // The group's UserData is set to the modifier, so the drawn node leads back to it.
            group.UserData = modifier;
            Build(modifier, group);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            ModelModifier modifier = request.DisplayNode.Object as ModelModifier;
            Group group = GetNodeFromRequest(request) as Group;
            if (modifier == null || group == null)
            {
                return;
            }
            // Nodes and attributes are both cleared before rebuilding, so the group ends up
            // holding only what Build adds now.
            group.ClearNodes();
            group.Attributes.Clear();
            Build(modifier, group);
        }

        private void Build(ModelModifier modifier, Group group)
        {
            group.Attributes.SetTransform(Frame(modifier), ApplicationPriority, false);
            foreach (ModifierComponent handle in Handles(modifier))
            {
                IDisplayNode node = handle as IDisplayNode;
                if (node != null)
                {
                    // The handle's cached graphics are dropped, so they are made again under this
                    // group rather than reused from an earlier build.
                    node.GraphicsCache = null;
                    AttachChild(group, node);
                }
            }
        }
    }

    /// <summary>
    /// Draws a handle: its figure, drawn at a fixed size in pixels, at the handle's place.
    /// </summary>
    public abstract class HandleGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>Half the side of a square handle, in pixels.</summary>
        protected const float HandleSize = 4f;

        /// <summary>
        /// Translation applied to the handle's group, read in the coordinates of the parent; for
        /// arrow handles that parent carries the arrow's frame.
        /// </summary>
        protected abstract Point3d Place(object handle);

        /// <summary>
        /// Geometry drawn for the handle; each item becomes one Instance.
        /// </summary>
        protected abstract IEnumerable<Geometry> Figure(object handle, IStorageProvider provider);

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            object handle = request.DisplayNode.Object;
            // A handle that is neither a Modifier nor a ModifierComponent of one has no document,
            // and nothing is built for it.
            Document document = DocumentOf(handle);
            if (document == null)
            {
                return;
            }
            Group group = new Group(document._StorageProvider);
            group.UserData = handle;
            Build(handle, document._StorageProvider, group);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            object handle = request.DisplayNode.Object;
            Group group = GetNodeFromRequest(request) as Group;
            Document document = DocumentOf(handle);
            if (group == null || document == null)
            {
                return;
            }
            group.ClearNodes();
            group.Attributes.Clear();
            Build(handle, document._StorageProvider, group);
        }

        private void Build(object handle, IStorageProvider provider, Group group)
        {
            Matrix3d place = Matrix3d.Identity;
            // Identity plus a translation: the handle is moved, but not rotated or scaled,
            // relative to its parent.
            place.setTranslation(Place(handle));
            // One above the priority of the modifier group's transform.
            group.Attributes.SetTransform(place, ModifierHandlesGraphicsFactory.ApplicationPriority + 1, false);
            // Gives the fixed pixel size stated for handles, so the ±HandleSize corners of Square
            // come out as an 8-pixel square whatever the zoom.
            group.Attributes.Add(new PixelScalingAttribute(1f));
            // Handles are drawn over the model and the annotation they change, as the triad's are.
            group.Attributes.SetDepthLayer(0xFF, ModifierHandlesGraphicsFactory.ApplicationPriority + 1);
            foreach (Geometry geometry in Figure(handle, provider))
            {
                Instance instance = new Instance(geometry);
                // Each instance carries the handle as UserData, as the group does, so either node
                // leads back to the handle.
                instance.UserData = handle;
                group.AddNode(instance);
            }
        }

        private static Document DocumentOf(object handle)
        {
            Modifier modifier = handle as Modifier;
            // Anchor and AddLeader handles are modifiers themselves; component handles reach their
            // modifier through Modifier.
            if (modifier == null && handle is ModifierComponent)
            {
                modifier = ((ModifierComponent)handle).Modifier;
            }
            return modifier != null ? modifier.Document : null;
        }

        /// <summary>
        /// The point of the model under a point of the window.
        /// </summary>
        protected static Point3d FromWindow(Document document, Point2d windowPoint)
        {
            // Uses the active sheet's current view, so the result follows zoom and pan; the
            // document must be a ModelDocument.
            return ((ModelDocument)document).ActiveModelSheet.Scene.View.WindowToWorld(windowPoint);
        }

        /// <summary>
        /// A square of the handle's size, centred on the place.
        /// </summary>
        internal static Geometry Square(IStorageProvider provider)
        {
            // With HandleSize 4, the corners run from (-4, -4) to (4, 4), an 8-unit square centred
            // on the origin that Build's translation moves to the handle's place.
            Triangles square = Geometry.CreatePlane(provider,
                new Point3d(-HandleSize, -HandleSize, 0), new Point3d(-HandleSize, HandleSize, 0),
                new Point3d(HandleSize, HandleSize, 0), new Point3d(HandleSize, -HandleSize, 0));
            // Drawn from both sides of the plane.
            square.TwoSided = true;
            return square;
        }
    }

    /// <summary>
    /// The square marker of a size handle.
    /// </summary>
    internal class SizeModifierComponentGraphics
    {
        /// <summary>
        /// Holds the single square; all handles of one size modifier share this list.
        /// </summary>
        private readonly List<Geometry> mGeometryList = new List<Geometry>();

        public SizeModifierComponentGraphics(IStorageProvider storageProvider)
        {
            mGeometryList.Add(HandleGraphicsFactory.Square(storageProvider));
        }

        public List<Geometry> GeometryList
        {
            get { return mGeometryList; }
        }
    }

    /// <summary>
    /// Draws an anchor modifier as one handle at its current position, using the geometry list the
    /// modifier itself holds.
    /// </summary>
    public class AnchorModifierGraphicsFactory : HandleGraphicsFactory
    {
        public static readonly AnchorModifierGraphicsFactory Instance = new AnchorModifierGraphicsFactory();

        protected override Point3d Place(object handle)
        {
            return ((AnchorModifier)handle).CurrentPosition;
        }

        protected override IEnumerable<Geometry> Figure(object handle, IStorageProvider provider)
        {
            return ((AnchorModifier)handle).AnchorModifierGraphics.GeometryList;
        }
    }

    /// <summary>
    /// Works like the anchor factory, for the handle that adds a leader.
    /// </summary>
    public class AddLeaderModifierGraphicsFactory : HandleGraphicsFactory
    {
        public static readonly AddLeaderModifierGraphicsFactory Instance = new AddLeaderModifierGraphicsFactory();

        protected override Point3d Place(object handle)
        {
            return ((AddLeaderModifier)handle).CurrentPosition;
        }

        protected override IEnumerable<Geometry> Figure(object handle, IStorageProvider provider)
        {
            return ((AddLeaderModifier)handle).AddLeaderModifierGraphics.GeometryList;
        }
    }

    /// <summary>
    /// An arrow's handles, in the arrow's frame.
    /// </summary>
    public class ArrowModifierGraphicsFactory : ModifierHandlesGraphicsFactory
    {
        public static readonly ArrowModifierGraphicsFactory Instance = new ArrowModifierGraphicsFactory();

        protected override IEnumerable<ModifierComponent> Handles(ModelModifier modifier)
        {
            // Only the arrow modifier's active components are drawn.
            return ((ArrowModifier)modifier).ActiveComponents;
        }

        protected override Matrix3d Frame(ModelModifier modifier)
        {
            // The arrow's transform becomes the group's, so its handles' local positions are read
            // in the arrow's frame.
            return ((ArrowModifier)modifier).Transform;
        }
    }

    public class ArrowModifierComponentGraphicsFactory : HandleGraphicsFactory
    {
        public static readonly ArrowModifierComponentGraphicsFactory Instance = new ArrowModifierComponentGraphicsFactory();

        protected override Point3d Place(object handle)
        {
            // The component's 2D local position is lifted to z = 0 in that frame.
            Point2d local = ((ArrowModifierComponent)handle).LocalPosition;
            return new Point3d(local.x, local.y, 0.0);
        }

        protected override IEnumerable<Geometry> Figure(object handle, IStorageProvider provider)
        {
            // A new square is made on every build, whereas size and table handles reuse a marker
            // made once per modifier.
            return new Geometry[] { Square(provider) };
        }
    }

    public class CircularArrowModifierComponentGraphicsFactory : ArrowModifierComponentGraphicsFactory
    {
        /// <summary>
        /// Hides the base Instance with one of this type; it draws exactly as arrow component
        /// handles do.
        /// </summary>
        public static new readonly CircularArrowModifierComponentGraphicsFactory Instance = new CircularArrowModifierComponentGraphicsFactory();
    }

    /// <summary>
    /// A box's size handles; the handles' marker is made once per modifier.
    /// </summary>
    public class SizeModifierGraphicsFactory : ModifierHandlesGraphicsFactory
    {
        public static readonly SizeModifierGraphicsFactory Instance = new SizeModifierGraphicsFactory();

        protected override IEnumerable<ModifierComponent> Handles(ModelModifier modifier)
        {
            SizeModifier sizeModifier = (SizeModifier)modifier;
            // The marker is made on first drawing and kept on the modifier even while the handles
            // are hidden.
            if (sizeModifier.SizeModifierComponentGraphics == null)
            {
                sizeModifier.SizeModifierComponentGraphics = new SizeModifierComponentGraphics(modifier.Document._StorageProvider);
            }
            // When the size modifier is hidden, its group is left empty: no handles are attached.
            return sizeModifier.ShowSizeModifier ? (IEnumerable<ModifierComponent>)sizeModifier.ActiveComponents : new ModifierComponent[0];
        }
    }

    public class SizeModifierComponentGraphicsFactory : HandleGraphicsFactory
    {
        public static readonly SizeModifierComponentGraphicsFactory Instance = new SizeModifierComponentGraphicsFactory();

        /// <summary>
        /// A handle of a box kept on the screen is at a point of the window; otherwise at its offset
        /// in pixels from the box's centre on the screen.
        /// </summary>
        protected override Point3d Place(object handle)
        {
            SizeModifierComponent component = (SizeModifierComponent)handle;
            SizeModifier modifier = component.SizeModifier;
            Point2d local = component.LocalPosition;
            if (modifier.ScreenSpace)
            {
                // Screen-space boxes store their handle positions directly as window coordinates.
                return FromWindow(modifier.Document, local);
            }
            Point2d centre = ((ModelDocument)modifier.Document).ActiveModelSheet.Scene.View.WorldToWindow(modifier.Position);
            // The offset's x is added and its y subtracted; e.g. a centre at (100, 200) and an
            // offset of (10, 5) give the window point (110, 195).
            return FromWindow(modifier.Document, new Point2d(centre.x + local.x, centre.y - local.y));
        }

        protected override IEnumerable<Geometry> Figure(object handle, IStorageProvider provider)
        {
            // Uses the marker made once per modifier in SizeModifierGraphicsFactory.Handles.
            return ((SizeModifierComponent)handle).SizeModifier.SizeModifierComponentGraphics.GeometryList;
        }
    }

    /// <summary>
    /// A table's handles; the marker is made once per modifier.
    /// </summary>
    public class TableAnnotationModifierGraphicsFactory : ModifierHandlesGraphicsFactory
    {
        public static readonly TableAnnotationModifierGraphicsFactory Instance = new TableAnnotationModifierGraphicsFactory();

        protected override IEnumerable<ModifierComponent> Handles(ModelModifier modifier)
        {
            // This is an iterator, so the marker is made and the components filtered only when
            // Build enumerates the result.
            TableAnnotationModifier tableModifier = (TableAnnotationModifier)modifier;
            if (tableModifier.TableAnnotationModifierComponentGraphics == null)
            {
                tableModifier.TableAnnotationModifierComponentGraphics = new TableAnnotationModifierComponentGraphics(modifier.Document._StorageProvider);
            }
            foreach (ModifierComponent component in tableModifier.ModifierComponents)
            {
                // Components whose IsVisible is false are left out of the group.
                if (((TableAnnotationModifierComponent)component).IsVisible())
                {
                    yield return component;
                }
            }
        }
    }

    public class TableAnnotationModifierComponentGraphicsFactory : HandleGraphicsFactory
    {
        public static readonly TableAnnotationModifierComponentGraphicsFactory Instance = new TableAnnotationModifierComponentGraphicsFactory();

        /// <summary>
        /// The handles of a table are at points of the window.
        /// </summary>
        protected override Point3d Place(object handle)
        {
            TableAnnotationModifierComponent component = (TableAnnotationModifierComponent)handle;
            // The stored position's z is dropped, and x and y are read as window coordinates.
            Point3d local = component.LocalPosition;
            return FromWindow(component.Modifier.Document, new Point2d(local.x, local.y));
        }

        protected override IEnumerable<Geometry> Figure(object handle, IStorageProvider provider)
        {
            // Every handle of a table shows the Sphere geometry of the modifier's shared graphics.
            return ((TableAnnotationModifierComponent)handle).TableAnnotationModifier.TableAnnotationModifierComponentGraphics.Sphere;
        }
    }
}
