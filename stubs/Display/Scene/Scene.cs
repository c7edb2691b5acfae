// Stand-in for the renderer: a scene holds the top group of its graph, its view, lighting, clip planes
// and options, and answers bounds from the geometry it was given. Nothing is drawn: a compiled
// display list is empty, and for a pick the window rectangles of the nodes' bounds stand for what
// would be drawn, and the segments of a node that draws lines (placed as their transforms, pixel
// scaling, billboarding and view placement place them; hidden and unselectable nodes left out;
// higher depth layers over lower).

using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using BillboardingAttribute = Autodesk.Catalyst.Components.Display.Attributes.BillboardingAttribute;
using DepthLayerAttribute = Autodesk.Catalyst.Components.Display.Attributes.DepthLayerAttribute;
using DisplayAttribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using DisplayAttributes = Autodesk.Catalyst.Components.Display.Attributes.Attributes;
using PixelScalingAttribute = Autodesk.Catalyst.Components.Display.Attributes.PixelScalingAttribute;
using Selectability = Autodesk.Catalyst.Components.Display.Attributes.Selectability;
using SelectabilityAttribute = Autodesk.Catalyst.Components.Display.Attributes.SelectabilityAttribute;
using Text = Autodesk.Catalyst.Components.Display.Geometry.Text;
using VisibilityAttribute = Autodesk.Catalyst.Components.Display.Attributes.VisibilityAttribute;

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
        /// The drawn, selectable nodes (of the scope when one is given: the model objects along the
        /// path that their nodes hold) whose window rectangles cover the window point, or whose
        /// lines pass within a few pixels of it, those of the highest depth layer first, then the
        /// nearest first: each gives the point, in the plane through the target (on the line for a
        /// line), and the path of what it stands for (the scope when given, else the objects its
        /// nodes stand for, from the top node down).
        /// </summary>
        public PickList Pick(PathedObject scope, int x, int y, double tolerance)
        {
            return Pick(scope, new System.Drawing.Rectangle(x, y, 1, 1));
        }

        /// <summary>
        /// The drawn, selectable nodes whose window rectangles (or lines) meet the window area, in
        /// the order of a point's pick, each picked at the middle of what its rectangle shares with
        /// the area (a line at its point nearest the middle of the area).
        /// </summary>
        public PickList Pick(System.Drawing.Rectangle area)
        {
            return Pick(null, area);
        }

        private PickList Pick(PathedObject scope, System.Drawing.Rectangle area)
        {
            PickList picks = new PickList();
            object[] scoped = scope == null ? new object[0] : scope.ToArray();
            List<TreeNode> hits = new List<TreeNode>();
            List<System.Drawing.Rectangle> covered = new List<System.Drawing.Rectangle>();
            List<Point3d?> onLines = new List<Point3d?>();
            foreach (TreeNode node in Leaves(TreeNode.Resolve(mTopNode, null)))
            {
                List<object> along = new List<object>();
                foreach (Node graphNode in node.NodePath.ToArray())
                {
                    along.Add(graphNode);
                    along.Add(graphNode.UserData);
                }
                System.Drawing.Rectangle bounds = WindowBounds(node);
                Point3d? onLine = null;
                if (Array.TrueForAll(scoped, along.Contains) && Meets(node, bounds, area, ref onLine) && IsDrawn(node) && IsSelectable(node))
                {
                    hits.Add(node);
                    covered.Add(System.Drawing.Rectangle.Intersect(bounds, area));
                    onLines.Add(onLine);
                }
            }
            // What a higher depth layer draws is over what lower layers draw.
            List<int> order = new List<int>();
            List<double> nearest = hits.ConvertAll(Nearest);
            List<int> layers = hits.ConvertAll(DepthLayer);
            for (int i = 0; i < hits.Count; i++)
                order.Add(i);
            order.Sort((a, b) => layers[a] != layers[b] ? layers[b].CompareTo(layers[a]) : nearest[a] != nearest[b] ? nearest[a].CompareTo(nearest[b]) : a.CompareTo(b));
            foreach (int i in order)
            {
                Node[] path = hits[i].NodePath.ToArray();
                Array.Reverse(path);
                Point3d world = onLines[i] ?? mView.WindowToWorld(new Point2d(covered[i].X + covered[i].Width / 2, covered[i].Y + covered[i].Height / 2));
                picks.AddLast(new PickItem(scope ?? Singletons.PathedObjectUtility.CreatePathForScene(path), null, world, world, -mView.Direction, -mView.Direction));
            }
            return picks;
        }

        /// <summary>
        /// Whether the node can be picked: the nearest node up its path that carries selectability
        /// attributes has them all selectable. A node with none is selectable.
        /// </summary>
        private static bool IsSelectable(TreeNode node)
        {
            for (; node != null; node = node.Parent)
            {
                bool marked = false, selectable = true;
                foreach (DisplayAttribute attribute in node.Attributes)
                {
                    SelectabilityAttribute selectability = attribute as SelectabilityAttribute;
                    if (selectability == null)
                        continue;
                    marked = true;
                    selectable = selectable && selectability.Selectability == Selectability.Selectable;
                }
                if (marked)
                    return selectable;
            }
            return true;
        }

        /// <summary>
        /// Whether what the node draws meets the window area: for a node that draws lines (a line
        /// mesh's segments, a curve from end to end) one passes within a few pixels of the area,
        /// and the world point on it nearest the area's middle is given; any other node meets it
        /// by its window rectangle.
        /// </summary>
        private bool Meets(TreeNode node, System.Drawing.Rectangle bounds, System.Drawing.Rectangle area, ref Point3d? onLine)
        {
            const double kLineTolerance = 3.0;
            Instance instance = node.GraphNode as Instance;
            Lines lines = instance == null ? null : instance.Geometry as Lines;
            Curve curve = instance == null ? null : instance.Geometry as Curve;
            List<Point3d> ends = new List<Point3d>();
            if (curve != null && curve.Curve3d != null)
            {
                ends.Add(curve.Curve3d.evalPoint(0.0));
                ends.Add(curve.Curve3d.evalPoint(1.0));
            }
            else if (lines != null)
            {
                int[] indices = lines.HasIndices ? lines.Indices : new int[lines.PositionCount];
                for (int i = 0; !lines.HasIndices && i < indices.Length; i++)
                    indices[i] = i;
                // A strip joins each vertex to the next; a list joins them in pairs.
                bool strip = lines.Format == LineFormat.Strip || indices.Length == lines.PrimitiveCount + 1;
                for (int i = 0; i + 1 < indices.Length; i += strip ? 1 : 2)
                {
                    ends.Add(lines.GetVertex(indices[i]));
                    ends.Add(lines.GetVertex(indices[i + 1]));
                }
            }
            else
                return bounds.Width > 0 && bounds.Height > 0 && bounds.IntersectsWith(area);
            Matrix3d placement = Placement(node);
            Point2d middle = new Point2d(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
            double best = double.MaxValue;
            for (int i = 0; i + 1 < ends.Count; i += 2)
            {
                Point3d a = placement.transform(ends[i]), b = placement.transform(ends[i + 1]);
                Point2d p = mView.WorldToWindow(a), q = mView.WorldToWindow(b);
                // The part of the segment inside the area widened by the tolerance (Liang-Barsky).
                double t0 = 0, t1 = 1, dx = q.x - p.x, dy = q.y - p.y;
                double[] towards = { -dx, dx, -dy, dy };
                double[] room = { p.x - (area.Left - kLineTolerance), area.Right + kLineTolerance - p.x, p.y - (area.Top - kLineTolerance), area.Bottom + kLineTolerance - p.y };
                for (int k = 0; k < 4 && t0 <= t1; k++)
                {
                    if (towards[k] == 0)
                        t1 = room[k] < 0 ? -1 : t1;
                    else if (towards[k] < 0)
                        t0 = Math.Max(t0, room[k] / towards[k]);
                    else
                        t1 = Math.Min(t1, room[k] / towards[k]);
                }
                if (t0 > t1)
                    continue;
                double length = dx * dx + dy * dy;
                double t = length == 0 ? t0 : Math.Min(t1, Math.Max(t0, ((middle.x - p.x) * dx + (middle.y - p.y) * dy) / length));
                double distance = Math.Pow(p.x + t * dx - middle.x, 2) + Math.Pow(p.y + t * dy - middle.y, 2);
                if (distance < best)
                {
                    best = distance;
                    onLine = a + (b - a) * t;
                }
            }
            return onLine != null;
        }

        /// <summary>
        /// The depth layer the node is drawn in: that of the nearest node up its path that sets
        /// one, else 0.
        /// </summary>
        private static int DepthLayer(TreeNode node)
        {
            for (; node != null; node = node.Parent)
            {
                DepthLayerAttribute layer = node.Attributes.DepthLayerAttribute;
                if (layer != null)
                    return layer.DepthLayer;
            }
            return 0;
        }

        /// <summary>
        /// Whether the node is drawn: of the visibility attributes along its path (one with an
        /// override path only where the path goes through it), those of the highest priority all
        /// show it. A node with none is shown.
        /// </summary>
        private static bool IsDrawn(TreeNode node)
        {
            Node[] path = node.NodePath.ToArray();
            Array.Reverse(path);
            int priority = -1;
            bool shown = true;
            for (int i = 0; i < path.Length; i++)
            {
                foreach (DisplayAttribute attribute in path[i].Attributes)
                {
                    VisibilityAttribute visibility = attribute as VisibilityAttribute;
                    if (visibility == null || !IsAlong(visibility.OverridePath, path, i))
                        continue;
                    shown = visibility.Priority > priority ? visibility.Visible : shown && visibility.Visible;
                    priority = Math.Max(priority, visibility.Priority);
                }
            }
            return shown;
        }

        /// <summary>
        /// Whether the override path (none: every path) runs down the path from its node at.
        /// </summary>
        private static bool IsAlong(NodePath overridePath, Node[] path, int at)
        {
            if (overridePath == null)
                return true;
            Node[] nodes = overridePath.ToArray();
            if (at + nodes.Length > path.Length)
                return false;
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i] != path[at + i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// How far along the view what the node draws begins.
        /// </summary>
        private double Nearest(TreeNode node)
        {
            double nearest = double.MaxValue;
            foreach (Point3d corner in WorldCorners(node))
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
                        if (bounds.Width <= 0 || bounds.Height <= 0 || !IsDrawn(node))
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
        /// The window rectangle over what the node draws; empty for a node with no geometry.
        /// </summary>
        private System.Drawing.Rectangle WindowBounds(TreeNode node)
        {
            double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
            foreach (Point3d corner in WorldCorners(node))
            {
                Point2d point = mView.WorldToWindow(corner);
                left = Math.Min(left, point.x);
                top = Math.Min(top, point.y);
                right = Math.Max(right, point.x);
                bottom = Math.Max(bottom, point.y);
            }
            if (left > right)
                return System.Drawing.Rectangle.Empty;
            return System.Drawing.Rectangle.FromLTRB((int)left, (int)top, (int)Math.Ceiling(right), (int)Math.Ceiling(bottom));
        }

        /// <summary>
        /// The world corners of the box of what the node draws, placed as its attributes place it.
        /// A text spans the size it is laid out to, in window pixels about its position.
        /// </summary>
        private List<Point3d> WorldCorners(TreeNode node)
        {
            Matrix3d placement = Placement(node);
            List<Point3d> corners = new List<Point3d>();
            Bounds bounds = new Bounds(_StorageProvider);
            node.GraphNode.AddContentBounds(bounds);
            if (bounds.IsEmpty)
                return corners;
            foreach (Point3d corner in bounds.GetCorners())
                corners.Add(placement.transform(corner));
            Instance instance = node.GraphNode as Instance;
            Text text = instance == null ? null : instance.Geometry as Text;
            System.Drawing.Size size = text == null ? System.Drawing.Size.Empty : text.ComputeSize();
            if (!size.IsEmpty)
            {
                // Left, centred or right of the position, and below, about or above it.
                double pixel = mView.GetPixelSize(corners[0]);
                double x = -(int)text.Alignment * size.Width / 2.0;
                double y = text.VerticalAlignment == Text.VerticalTextAlignment.Top ? -size.Height
                    : text.VerticalAlignment == Text.VerticalTextAlignment.Center ? -size.Height / 2.0 : 0;
                Matrix3d view = mView.ViewToWorld;
                foreach (double dx in new[] { x, x + size.Width })
                {
                    foreach (double dy in new[] { y, y + size.Height })
                        corners.Add(corners[0] + (view.getAxis(0) * dx + view.getAxis(1) * dy) * pixel);
                }
            }
            return corners;
        }

        /// <summary>
        /// The map from the node's own space to the world: the transforms down its path, where a
        /// node placed in the view starts again from the window (its units pixels, y down), a pixel
        /// scaling makes its units that many pixels about its origin, and a billboard turns it to
        /// face the eye (about its axis when it has one).
        /// </summary>
        private Matrix3d Placement(TreeNode node)
        {
            DisplayAttributes attributes = node.Attributes;
            Matrix3d placement = (attributes.ViewPlacementAttribute != null ? WindowToWorld() : node.Parent == null ? Matrix3d.Identity : Placement(node.Parent)) * attributes.Transform;
            PixelScalingAttribute scaling = attributes.PixelScalingAttribute;
            BillboardingAttribute billboarding = attributes.BillboardingAttribute;
            bool scaled = scaling != null && scaling.PixelScaling > 0;
            if (attributes.ViewPlacementAttribute != null)
            {
                if (scaled)
                    placement.scale(scaling.PixelScaling);
                return placement;
            }
            if (!scaled && billboarding == null)
                return placement;
            Point3d origin = placement.transform(Point3d.kOrigin);
            Vector3d[] axes = new Vector3d[3];
            double[] lengths = new double[3];
            for (int i = 0; i < 3; i++)
            {
                axes[i] = placement.getAxis(i);
                lengths[i] = scaled ? scaling.PixelScaling * mView.GetPixelSize(origin) : axes[i].length();
                axes[i] = axes[i].isZeroLength() ? mView.ViewToWorld.getAxis(i) : axes[i].normal();
            }
            if (billboarding != null && !billboarding.AroundAxis)
            {
                for (int i = 0; i < 3; i++)
                    axes[i] = mView.ViewToWorld.getAxis(i);
            }
            else if (billboarding != null)
            {
                // Turned about the axis so that its z axis leans towards the eye.
                Vector3d axis = placement.transform(billboarding.Axis);
                Vector3d eye = -mView.Direction;
                Vector3d facing = eye - axis.normal() * eye.dotProduct(axis.normal());
                Vector3d z = axes[2] - axis.normal() * axes[2].dotProduct(axis.normal());
                if (!axis.isZeroLength() && !facing.isZeroLength() && !z.isZeroLength())
                {
                    double angle = Math.Atan2(z.crossProduct(facing).dotProduct(axis.normal()), z.dotProduct(facing));
                    Matrix3d turn = Matrix3d.Identity;
                    turn.setRotation(Point3d.kOrigin, axis, angle);
                    for (int i = 0; i < 3; i++)
                        axes[i] = turn.transform(axes[i]);
                }
            }
            Matrix3d placed = Matrix3d.Identity;
            placed.setCoordinateSystem(origin, axes[0] * lengths[0], axes[1] * lengths[1], axes[2] * lengths[2]);
            return placed;
        }

        /// <summary>
        /// The map from the window (pixels, y down, z towards the eye) to the plane through the
        /// target.
        /// </summary>
        private Matrix3d WindowToWorld()
        {
            Point3d origin = mView.WindowToWorld(new Point2d(0, 0));
            Vector3d right = mView.WindowToWorld(new Point2d(1, 0)) - origin;
            Vector3d down = mView.WindowToWorld(new Point2d(0, 1)) - origin;
            Matrix3d window = Matrix3d.Identity;
            window.setCoordinateSystem(origin, right, down, mView.ViewToWorld.getAxis(2) * right.length());
            return window;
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
