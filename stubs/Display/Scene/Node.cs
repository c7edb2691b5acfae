// Stand-in for the renderer: the nodes of the scene graph. A node keeps its attributes, its user data
// and, for a group, its children; an instance keeps its geometry. Bounds are computed from the
// geometry that was given; nothing is drawn.

using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;
using DisplayGeometry = Autodesk.Catalyst.Components.Display.Geometry.Geometry;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public abstract class Node : StorageObject, INode
    {
        private readonly DisplayAttributes mAttributes;
        private readonly LinkedList<Group> mParents = new LinkedList<Group>();
        private readonly LinkedList<TreeNode> mTreeNodes = new LinkedList<TreeNode>();
        private object mUserData;
        private ObjectId mInstantiatableObjectId;

        protected Node(IStorageProvider provider)
            : base(provider)
        {
            mAttributes = new DisplayAttributes(this);
        }

        protected Node(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mAttributes = new DisplayAttributes(this);
        }

        public DisplayAttributes Attributes
        {
            get { return mAttributes; }
        }

        /// <summary>
        /// Whatever the client hangs on the node, usually the object the node draws.
        /// </summary>
        public object UserData
        {
            get { return mUserData; }
            set { mUserData = value; }
        }

        public ObjectId InstantiatableObjectId
        {
            get { return mInstantiatableObjectId; }
            set { mInstantiatableObjectId = value; }
        }

        /// <summary>
        /// The groups this node was added to.
        /// </summary>
        public IEnumerable<Group> Parents
        {
            get { return mParents; }
        }

        internal LinkedList<Group> ParentList
        {
            get { return mParents; }
        }

        /// <summary>
        /// The nodes of the resolved tree that stand for this node, one per path to it; filled when
        /// the scene's tree is resolved.
        /// </summary>
        public LinkedList<TreeNode> TreeNodes
        {
            get { return mTreeNodes; }
        }

        /// <summary>
        /// The scene whose top node this node is under, or null.
        /// </summary>
        public Scene Scene
        {
            get
            {
                Node node = this;
                while (node != null)
                {
                    Group group = node as Group;
                    if (group != null && group.OwnerScene != null)
                    {
                        return group.OwnerScene;
                    }
                    node = node.mParents.First == null ? null : node.mParents.First.Value;
                }
                return null;
            }
        }

        /// <summary>
        /// The bounds of the node in its parent's space: its own content moved by its transform.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(_StorageProvider);
                AddContentBounds(bounds);
                bounds.Transform(mAttributes.Transform);
                return bounds;
            }
        }

        /// <summary>
        /// The bounds of the node along the path (first element this node), in this node's parent
        /// space. A path that does not start here gives the node's own bounds.
        /// </summary>
        public Bounds GetBoundsByNodePath(NodePath path)
        {
            return Bounds;
        }

        /// <summary>
        /// Adds the bounds of what the node holds, in its own space.
        /// </summary>
        internal abstract void AddContentBounds(Bounds bounds);
    }

    public class Group : Node, IEnumerable<Node>
    {
        private readonly LinkedList<Node> mChildren = new LinkedList<Node>();
        private Scene mOwnerScene;

        public Group(IStorageProvider provider)
            : base(provider)
        {
        }

        public Group(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        internal Scene OwnerScene
        {
            get { return mOwnerScene; }
            set { mOwnerScene = value; }
        }

        public int Count
        {
            get { return mChildren.Count; }
        }

        public Node FirstChild
        {
            get { return mChildren.First == null ? null : mChildren.First.Value; }
        }

        public LinkedList<Node> GetChildrenList()
        {
            return mChildren;
        }

        public void AddNode(Node node)
        {
            if (node == null)
            {
                return;
            }
            mChildren.AddLast(node);
            node.ParentList.AddLast(this);
        }

        public bool RemoveNode(Node node)
        {
            if (node == null || !mChildren.Remove(node))
            {
                return false;
            }
            node.ParentList.Remove(this);
            return true;
        }

        public bool ContainsNode(Node node)
        {
            return mChildren.Contains(node);
        }

        public void ClearNodes()
        {
            foreach (Node child in mChildren)
            {
                child.ParentList.Remove(this);
            }
            mChildren.Clear();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }

        internal override void AddContentBounds(Bounds bounds)
        {
            foreach (Node child in mChildren)
            {
                bounds.Add(child.Bounds);
            }
        }
    }

    /// <summary>
    /// A group the renderer may draw as one image of its children (an imposter) while they
    /// stay still; it holds them as any group does.
    /// </summary>
    public class ImposterGroup : Group
    {
        public ImposterGroup(IStorageProvider provider)
            : base(provider)
        {
        }

        public ImposterGroup(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
    }

    public class Instance : Node
    {
        private DisplayGeometry mGeometry;

        public Instance(DisplayGeometry geometry)
            : base(geometry == null ? null : geometry._StorageProvider)
        {
            mGeometry = geometry;
        }

        public DisplayGeometry Geometry
        {
            get { return mGeometry; }
            set { mGeometry = value; }
        }

        internal override void AddContentBounds(Bounds bounds)
        {
            if (mGeometry != null)
            {
                bounds.Add(mGeometry.Bounds);
            }
        }
    }

    /// <summary>
    /// A light placed in the scene.
    /// </summary>
    public class LightInstance : Node
    {
        private readonly IDisplayNode mLight;

        public LightInstance(IDisplayNode light)
            : base(light is IStorageObject ? ((IStorageObject)light).StorageProvider : null)
        {
            mLight = light;
        }

        public IDisplayNode Light
        {
            get { return mLight; }
        }

        public Vector3d Direction { get; set; }

        public Point3d Position { get; set; }

        internal override void AddContentBounds(Bounds bounds)
        {
        }
    }

    /// <summary>
    /// The global and local lights of a scene or viewport.
    /// </summary>
    public class Lighting : StorageObject
    {
        private readonly List<LightInstance> mGlobalLights = new List<LightInstance>();
        private readonly List<LightInstance> mLocalLights = new List<LightInstance>();
        private bool mDirty;

        public Lighting(IStorageProvider provider)
            : base(provider)
        {
        }

        public List<LightInstance> GlobalLights
        {
            get { return mGlobalLights; }
        }

        public List<LightInstance> LocalLights
        {
            get { return mLocalLights; }
        }

        public bool IsDirty
        {
            get { return mDirty; }
        }

        public void SetDirty()
        {
            mDirty = true;
        }
    }

    /// <summary>
    /// A group drawn through its own view and lighting, clipped to a shape.
    /// </summary>
    public class Viewport : Group
    {
        private readonly DisplayGeometry mClipGeometry;
        private readonly View mView;
        private readonly Lighting mLighting;

        public Viewport(DisplayGeometry clipGeometry, View view, Lighting lighting)
            : base(view == null ? null : view._StorageProvider)
        {
            mClipGeometry = clipGeometry;
            mView = view;
            mLighting = lighting;
        }

        public DisplayGeometry ClipGeometry { get { return mClipGeometry; } }

        public View View { get { return mView; } }

        public Lighting Lighting { get { return mLighting; } }
    }
}
