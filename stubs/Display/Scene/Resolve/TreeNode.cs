// Stand-in for the renderer: the resolved tree, one tree node for each path through the scene graph,
// built from the graph when asked for.

using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;

namespace Autodesk.Catalyst.Components.Display.Scene.Resolve
{
    public abstract class TreeNode
    {
        private readonly Node mGraphNode;
        private readonly TreeGroup mParent;
        private readonly Dictionary<Guid, ObjectId> mInstantiatableObjectIds = new Dictionary<Guid, ObjectId>();

        protected TreeNode(Node graphNode, TreeGroup parent)
        {
            mGraphNode = graphNode;
            mParent = parent;
            if (parent != null)
            {
                foreach (KeyValuePair<Guid, ObjectId> pair in parent.mInstantiatableObjectIds)
                {
                    mInstantiatableObjectIds[pair.Key] = pair.Value;
                }
            }
            if (graphNode.InstantiatableObjectId != null)
            {
                mInstantiatableObjectIds[graphNode.InstantiatableObjectId.UniqueIdentifier] = graphNode.InstantiatableObjectId;
            }
            graphNode.TreeNodes.AddLast(this);
        }

        /// <summary>
        /// Builds the tree below a graph node; the node's earlier tree nodes are dropped.
        /// </summary>
        internal static TreeNode Resolve(Node graphNode, TreeGroup parent)
        {
            graphNode.TreeNodes.Clear();
            Group group = graphNode as Group;
            if (group == null)
            {
                return new TreeInstance(graphNode, parent);
            }
            TreeGroup treeGroup = new TreeGroup(group, parent);
            foreach (Node child in group.GetChildrenList())
            {
                treeGroup.Children.Add(Resolve(child, treeGroup));
            }
            return treeGroup;
        }

        public Node GraphNode
        {
            get { return mGraphNode; }
        }

        public TreeGroup Parent
        {
            get { return mParent; }
        }

        public DisplayAttributes Attributes
        {
            get { return mGraphNode.Attributes; }
        }

        /// <summary>
        /// The graph nodes from this one up to the root.
        /// </summary>
        public NodePath NodePath
        {
            get
            {
                NodePath path = new NodePath(mGraphNode._StorageProvider);
                for (TreeNode node = this; node != null; node = node.mParent)
                {
                    path.PushLast(node.mGraphNode);
                }
                return path;
            }
        }

        /// <summary>
        /// The object ids of this node and the nodes above it, by class.
        /// </summary>
        public Dictionary<Guid, ObjectId> InstantiatableObjectIds
        {
            get { return mInstantiatableObjectIds; }
        }

        /// <summary>
        /// The transform from this node's space to the world.
        /// </summary>
        public Matrix3d LocalToWorld
        {
            get
            {
                Matrix3d m = mGraphNode.Attributes.Transform;
                return mParent == null ? m : mParent.LocalToWorld * m;
            }
        }

        /// <summary>
        /// The bounds of the node in world space.
        /// </summary>
        public Bounds WorldBounds
        {
            get
            {
                Bounds bounds = mGraphNode.Bounds;
                if (mParent != null)
                {
                    bounds.Transform(mParent.LocalToWorld);
                }
                return bounds;
            }
        }
    }

    public class TreeGroup : TreeNode, IEnumerable<TreeNode>
    {
        private readonly List<TreeNode> mChildren = new List<TreeNode>();

        internal TreeGroup(Group graphNode, TreeGroup parent)
            : base(graphNode, parent)
        {
        }

        public List<TreeNode> Children
        {
            get { return mChildren; }
        }

        public IEnumerator<TreeNode> GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }
    }

    public class TreeInstance : TreeNode
    {
        internal TreeInstance(Node graphNode, TreeGroup parent)
            : base(graphNode, parent)
        {
        }
    }
}
