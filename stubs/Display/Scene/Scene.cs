// Stand-in for the renderer: a scene holds the top group of its graph, its view, lighting, clip planes
// and options, and answers bounds from the geometry it was given. Nothing is drawn: a compiled
// display list is empty, and for a pick the window rectangles of the nodes' bounds stand for what
// would be drawn.

using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public class Scene : StorageObject, IVisitable, IDisposable
    {
        private Group mTopNode;
        private View mView;
        private Lighting mLighting;
        private readonly RealisticOptions mRealisticOptions = new RealisticOptions();
        private readonly Analyses.Analyses mAnalyses = new Analyses.Analyses();
        private readonly ClipPlaneList mClipPlaneList = new ClipPlaneList();
        private readonly Dictionary<Guid, AttributeGroup> mAttributeGroups = new Dictionary<Guid, AttributeGroup>();
        private readonly Dictionary<byte, bool> mRealisticLayers = new Dictionary<byte, bool>();
        private Vector3d mOrientationFront = Vector3d.kAxisMY;
        private Vector3d mOrientationUp = Vector3d.kAxisZ;
        private bool mOrientationSet;
        private bool mResolvedGraphInitialized;
        private uint mLastObjectId;

        public Scene(IStorageProvider provider)
            : base(provider)
        {
            Initialize();
        }

        public Scene(IRegisteredTypeActivationContext context)
            : base(context)
        {
            Initialize();
        }

        private void Initialize()
        {
            mTopNode = new Group(_StorageProvider);
            mTopNode.OwnerScene = this;
            mView = new View(_StorageProvider);
            mLighting = new Lighting(_StorageProvider);
        }

        /// <summary>
        /// Keeps the view and the orientation; the graph is rebuilt by the graphics factories of the
        /// objects it draws.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveStorageObject<View>("View", mView);
            stream.SaveVector3d("OrientationFront", mOrientationFront);
            stream.SaveVector3d("OrientationUp", mOrientationUp);
            stream.SaveBoolean("OrientationSet", mOrientationSet);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            View view;
            stream.LoadStorageObject<View>("View", out view);
            stream.LoadVector3d("OrientationFront", out mOrientationFront);
            stream.LoadVector3d("OrientationUp", out mOrientationUp);
            stream.LoadBoolean("OrientationSet", out mOrientationSet);
            if (view != null)
            {
                mView = view;
            }
        }

        /// <summary>
        /// Visits each node of the graph and each geometry it draws, top first.
        /// </summary>
        public void Accept(VisitorContext context)
        {
            Visit(mTopNode, context.Visitor);
        }

        private static void Visit(Node node, IVisitor visitor)
        {
            visitor.Visit(node);
            Instance instance = node as Instance;
            if (instance != null && instance.Geometry != null)
            {
                visitor.Visit(instance.Geometry);
            }
            Group group = node as Group;
            if (group != null)
            {
                foreach (Node child in group.GetChildrenList())
                {
                    Visit(child, visitor);
                }
            }
        }

        public Group TopNode
        {
            get { return mTopNode; }
        }

        public View View
        {
            get { return mView; }
        }

        public Lighting Lighting
        {
            get { return mLighting; }
        }

        public RealisticOptions RealisticOptions
        {
            get { return mRealisticOptions; }
        }

        /// <summary>
        /// The analyses to run with the next draw.
        /// </summary>
        public Analyses.Analyses Analyses
        {
            get { return mAnalyses; }
        }

        /// <summary>
        /// The clip planes and clip-plane sets that clip the whole scene.
        /// </summary>
        public ClipPlaneList ClipPlaneList
        {
            get { return mClipPlaneList; }
        }

        public Vector3d OrientationFront
        {
            get { return mOrientationFront; }
            set { mOrientationFront = value; mOrientationSet = true; }
        }

        public Vector3d OrientationUp
        {
            get { return mOrientationUp; }
            set { mOrientationUp = value; mOrientationSet = true; }
        }

        /// <summary>
        /// True until the orientation has been set once.
        /// </summary>
        public bool NeedsOrientationInialization
        {
            get { return !mOrientationSet; }
        }

        public bool RenderCulling { get; set; }

        /// <summary>
        /// A new object id, unique in this scene.
        /// </summary>
        public uint UniqueInstantiableObjectId
        {
            get { return ++mLastObjectId; }
        }

        /// <summary>
        /// The root of the resolved tree: one tree node per path through the graph, rebuilt on each
        /// read.
        /// </summary>
        public TreeNode TreeNode
        {
            get { return TreeNode.Resolve(mTopNode, null); }
        }

        public bool IsSceneResolvedGraphInitialized
        {
            get { return mResolvedGraphInitialized; }
        }

        /// <summary>
        /// Prepares the graph for the renderer; true when a display list is not needed.
        /// </summary>
        public bool InitResolvedGraph(Renderer.Renderer renderer)
        {
            mResolvedGraphInitialized = true;
            return false;
        }

        public void ShutdownResolvedGraph(Renderer.Renderer renderer)
        {
            mResolvedGraphInitialized = false;
        }

        public DisplayList CompileDisplay()
        {
            return CompileDisplay(true);
        }

        /// <summary>
        /// The list of what is to be drawn: this stand-in draws nothing, so it holds only the scene.
        /// </summary>
        public DisplayList CompileDisplay(bool needsList)
        {
            DisplayList list = new DisplayList(this);
            return list;
        }

        public Bounds ComputeBounds(bool visibleOnly)
        {
            return ComputeBounds(visibleOnly, false);
        }

        public Bounds ComputeBounds(bool visibleOnly, bool includeOverlays)
        {
            return mTopNode.Bounds;
        }

        /// <summary>
        /// The bounds of the given tree nodes (all of the scene when none), in the frame of the
        /// three directions; added to the given bounds when there are some.
        /// </summary>
        public Bounds ComputeOrientedBounds(Vector3d[] directions, bool visibleOnly, bool includeOverlays, Bounds bounds, List<TreeNode> nodes, bool useTransforms, bool fast)
        {
            Bounds result = bounds == null ? new Bounds(_StorageProvider) : new Bounds(bounds);
            if (nodes == null || nodes.Count == 0)
            {
                result.Add(mTopNode.Bounds);
            }
            else
            {
                foreach (TreeNode node in nodes)
                {
                    result.Add(node.WorldBounds);
                }
            }
            result.SetDirections(directions[0].normal(), directions[1].normal(), directions[2].normal());
            return result;
        }

        public PickList Pick(int x, int y, double tolerance)
        {
            return Pick(null, x, y, tolerance);
        }

        /// <summary>
        /// The nodes (of the scope when one is given: the model objects along the path that their
        /// nodes hold) whose bounds cover the window point, nearest first: each gives the point, in
        /// the plane through the target, and the path of what it stands for (the scope when given,
        /// else the objects its nodes stand for, from the top node down).
        /// </summary>
        public PickList Pick(PathedObject scope, int x, int y, double tolerance)
        {
            PickList picks = new PickList();
            object[] scoped = scope == null ? new object[0] : scope.ToArray();
            List<TreeNode> hits = new List<TreeNode>();
            foreach (TreeNode node in Leaves(TreeNode.Resolve(mTopNode, null)))
            {
                List<object> along = new List<object>();
                foreach (Node graphNode in node.NodePath.ToArray())
                {
                    along.Add(graphNode);
                    along.Add(graphNode.UserData);
                }
                if (Array.TrueForAll(scoped, along.Contains)
                    && WindowBounds(node).Contains(x, y))
                {
                    hits.Add(node);
                }
            }
            hits.Sort((a, b) => Nearest(a).CompareTo(Nearest(b)));
            foreach (TreeNode node in hits)
            {
                Node[] path = node.NodePath.ToArray();
                Array.Reverse(path);
                Point3d world = mView.WindowToWorld(new Point2d(x, y));
                picks.AddLast(new PickItem(scope ?? Singletons.PathedObjectUtility.CreatePathForScene(path), null, world, world, -mView.Direction, -mView.Direction));
            }
            return picks;
        }

        /// <summary>
        /// How far along the view the node's bounds begin.
        /// </summary>
        private double Nearest(TreeNode node)
        {
            double nearest = double.MaxValue;
            foreach (Point3d corner in node.WorldBounds.GetCorners())
                nearest = Math.Min(nearest, (corner - mView.Position).dotProduct(mView.Direction));
            return nearest;
        }

        /// <summary>
        /// Runs the analyses asked for on an image of the given size. The identification image
        /// fills the window rectangle of each drawn node's bounds with a colour of its own, the
        /// later nodes over the earlier.
        /// </summary>
        public void RunAnalyses(int width, int height)
        {
            foreach (Analyses.AnalysisRequest request in mAnalyses.Requests)
            {
                if (!(request is Analyses.Identification.IdentificationAnalysisRequest))
                    continue;
                System.Drawing.Bitmap map = new System.Drawing.Bitmap(Math.Max(width, 1), Math.Max(height, 1));
                Dictionary<System.Drawing.Color, TreeNode> key = new Dictionary<System.Drawing.Color, TreeNode>();
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(map))
                {
                    foreach (TreeNode node in Leaves(TreeNode.Resolve(mTopNode, null)))
                    {
                        System.Drawing.Rectangle bounds = WindowBounds(node);
                        if (bounds.Width <= 0 || bounds.Height <= 0)
                            continue;
                        System.Drawing.Color color = System.Drawing.Color.FromArgb(255, (key.Count + 1) >> 16 & 255, (key.Count + 1) >> 8 & 255, (key.Count + 1) & 255);
                        key.Add(color, node);
                        using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
                            graphics.FillRectangle(brush, bounds);
                    }
                }
                request.Result = new Analyses.Identification.IdentificationAnalysisResult(map, key);
            }
        }

        private static IEnumerable<TreeNode> Leaves(TreeNode node)
        {
            TreeGroup group = node as TreeGroup;
            if (group == null)
                return new[] { node };
            List<TreeNode> leaves = new List<TreeNode>();
            foreach (TreeNode child in group)
                leaves.AddRange(Leaves(child));
            return leaves;
        }

        /// <summary>
        /// The window rectangle over the node's world bounds; empty for a node with no geometry.
        /// </summary>
        private System.Drawing.Rectangle WindowBounds(TreeNode node)
        {
            Bounds bounds = node.WorldBounds;
            if (bounds.IsEmpty)
                return System.Drawing.Rectangle.Empty;
            double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
            foreach (Point3d corner in bounds.GetCorners())
            {
                Point2d point = mView.WorldToWindow(corner);
                left = Math.Min(left, point.x);
                top = Math.Min(top, point.y);
                right = Math.Max(right, point.x);
                bottom = Math.Max(bottom, point.y);
            }
            return System.Drawing.Rectangle.FromLTRB((int)left, (int)top, (int)Math.Ceiling(right), (int)Math.Ceiling(bottom));
        }

        /// <summary>
        /// The world point of a point given in the space of the last node of the path.
        /// </summary>
        public static Point3d TransformViewportPointToWorld(object[] path, Point3d point)
        {
            Matrix3d toWorld = Matrix3d.Identity;
            if (path != null)
            {
                foreach (object element in path)
                {
                    Node node = element as Node;
                    if (node != null)
                    {
                        toWorld = toWorld * node.Attributes.Transform;
                    }
                }
            }
            return toWorld.transform(point);
        }

        /// <summary>
        /// The group of attributes under the key; made on first use.
        /// </summary>
        public AttributeGroup GetAttributeGroup(Guid key)
        {
            AttributeGroup group;
            if (!mAttributeGroups.TryGetValue(key, out group))
            {
                group = new AttributeGroup();
                mAttributeGroups.Add(key, group);
            }
            return group;
        }

        /// <summary>
        /// The key of the attribute group of a group id for an object id class.
        /// </summary>
        public Guid GetAttributeGroupKey(Guid groupId, Guid objectIdClass)
        {
            byte[] a = groupId.ToByteArray();
            byte[] b = objectIdClass.ToByteArray();
            for (int i = 0; i < a.Length; i++)
            {
                a[i] ^= b[i];
            }
            return new Guid(a);
        }

        public bool IsLayerRealistic(byte layerId)
        {
            bool realistic;
            return mRealisticLayers.TryGetValue(layerId, out realistic) && realistic;
        }

        public void EnableRealisticLayer(byte layerId, bool enable, IRealisticProgressAndAbortHandler handler)
        {
            mRealisticLayers[layerId] = enable;
        }

        public void PauseRealisticRendering(byte layerId)
        {
        }

        public void ResumeRealisticRendering(byte layerId, bool restart)
        {
        }

        /// <summary>
        /// The graph node of the last object along the path that has one, and the path of graph
        /// nodes down to it (top first).
        /// </summary>
        public static Node GetNodeAndPathForPathedObject(PathedObject pathedObject, out NodePath nodePath)
        {
            nodePath = null;
            Node found = null;
            if (pathedObject == null)
            {
                return null;
            }
            foreach (object element in pathedObject)
            {
                Node node = element as Node;
                if (node == null)
                {
                    IDisplayNode displayNode = element as IDisplayNode;
                    node = displayNode == null ? null : displayNode.GraphicsCache as Node;
                }
                if (node != null)
                {
                    if (nodePath == null)
                    {
                        nodePath = new NodePath(node._StorageProvider);
                    }
                    nodePath.PushLast(node);
                    found = node;
                }
            }
            return found;
        }

        /// <summary>
        /// The resolved tree node for the path, or null.
        /// </summary>
        public static TreeNode GetTreeNodeFromPath(PathedObject pathedObject)
        {
            NodePath nodePath;
            Node node = GetNodeAndPathForPathedObject(pathedObject, out nodePath);
            if (node == null)
            {
                return null;
            }
            return TreeNode.Resolve(node, null);
        }

        public void Dispose()
        {
            mTopNode.ClearNodes();
            mAttributeGroups.Clear();
            mResolvedGraphInitialized = false;
        }
    }

    /// <summary>
    /// Visits each node path of an attribute group.
    /// </summary>
    public interface IPathsVisitor
    {
        void Visit(NodePath path);
    }

    /// <summary>
    /// Attributes that apply to a set of node paths.
    /// </summary>
    public class AttributeGroup
    {
        private readonly DisplayAttributes mAttributes = new DisplayAttributes();
        private readonly List<NodePath> mPaths = new List<NodePath>();

        public DisplayAttributes Attributes
        {
            get { return mAttributes; }
        }

        public List<NodePath> Paths
        {
            get { return mPaths; }
        }

        public void Accept(IPathsVisitor visitor)
        {
            foreach (NodePath path in mPaths)
            {
                visitor.Visit(path);
            }
        }
    }
}
