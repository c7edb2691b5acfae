/*
 * Wraps a scene TreeNode as a diagnostics tree entry whose label, child entries and context
 * operations depend on whether the node is a group or an instance. The constructor computes the
 * label once from the node and keeps the node for later. LoadChildren then builds attribute,
 * geometry, group-member and object-id children on demand. GetOperations offers clip-plane
 * toggles, a capping texture, and circle or triangle creation for groups. Each operation handler
 * delegates to static helpers on SceneNodeDiagnosticsNode, passing either a reversed copy of the
 * node path or the node's Group.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Display.Scene.Resolve;

    /// <summary>
    /// Diagnostics node which describes a TreeNode
    /// </summary>
    public class SceneTreeNodeDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// TreeNode associated with this diagnostics node
        /// </summary>
        private TreeNode mNode;

        /// <summary>
        /// Get the text description associated with a TreeNode
        /// </summary>
        /// <param name="node">TreeNode to get a description for</param>
        /// <returns>text description of TreeNode</returns>
        private static string GetText(TreeNode node)
        {
            // Labels build up in stages: a base kind word, replaced for instances, then suffixed
            // with the user data type, e.g. a group whose graph node carries a Foo object reads
            // "Group (Foo)".
            string text = "Node";
            if (node is TreeGroup)
            {
                text = "Group";
            }

            TreeInstance treeInstance = node as TreeInstance;
            if (treeInstance != null)
            {
                // A TreeInstance's graph node is cast to Instance to reach its geometry, whose own
                // description is embedded in the label.
                Instance instance = treeInstance.GraphNode as Instance;
                text = "Instance (" + SceneGeometryDiagnosticsNode.GetText(instance.Geometry) + ")";
            }

            // Both the graph node and its user data must be non-null before the suffix is added;
            // otherwise the label stays as the kind text alone.
            if (node.GraphNode != null && node.GraphNode.UserData != null)
            {
                text += " (" + node.GraphNode.UserData.GetType().Name + ")";
            }

            return text;
        }

        /// <summary>
        /// Constructor for the SceneTreeNodeDiagnosticsNode
        /// </summary>
        /// <param name="node">TreeNode used to populate diagnostics node</param>
        public SceneTreeNodeDiagnosticsNode(TreeNode node)
            : base(GetText(node))
        {
            // Kept so that children and operations can be produced later, after the label has
            // already been fixed by the base constructor.
            this.mNode = node;
        }

        /// <summary>
        /// Loads the children nodes with descriptions of the underlying objects
        /// </summary>
        public override void LoadChildren()
        {
            // Clearing first lets LoadChildren run repeatedly without duplicating entries.
            this.Nodes.Clear();

            // An attributes entry is added for every node type, so it is always the first child.
            SceneNodeAttributesDiagnosticsNode attributes = new SceneNodeAttributesDiagnosticsNode(this.mNode.Attributes);
            this.Nodes.Add(attributes);

            TreeInstance treeInstance = this.mNode as TreeInstance;
            if (treeInstance != null)
            {
                Instance instance = treeInstance.GraphNode as Instance;
                SceneGeometryDiagnosticsNode geometry = new SceneGeometryDiagnosticsNode(instance.Geometry);
                this.Nodes.Add(geometry);
            }

            TreeGroup treeGroup = this.mNode as TreeGroup;
            if (treeGroup != null)
            {
                SceneTreeNodesDiagnosticsNode group = new SceneTreeNodesDiagnosticsNode(treeGroup);
                this.Nodes.Add(group);
            }

            // Only the dictionary values are shown; the Guid keys are dropped when the values are
            // copied into a list.
            Dictionary<Guid, ObjectId> ids = this.mNode.InstantiatableObjectIds;
            // A null or empty dictionary adds no child at all, rather than an empty ids entry.
            if (ids != null && 0 < ids.Count)
            {
                this.Nodes.Add(new ObjectIdsDiagnosticsNode(new List<ObjectId>(ids.Values)));
            }
        }

        /// <summary>
        /// Declares diagnostics operations which can be performed on this node
        /// </summary>
        /// <param name="operations">list of diagnostics operations available on this node</param>
        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            // Calling the base first keeps its operations ahead of the ones added here in the
            // list.
            base.GetOperations(operations);

            DiagnosticNodeOperation op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationXYClip;
            op.Callback = new EventHandler(this.OnXYClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationYZClip;
            op.Callback = new EventHandler(this.OnYZClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationXZClip;
            op.Callback = new EventHandler(this.OnXZClipPlaneToggle);
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = Properties.Resources.OperationCappingTexture;
            op.Callback = new EventHandler(this.OnSetCappingTexture);
            operations.Add(op);

            var treeGroup = this.mNode as TreeGroup;
            var group = this.mNode.GraphNode as Group;

            // Shape creation is offered only when the tree node is a group and its graph node is a
            // Group, because the handlers attach new instances to that Group.
            if (treeGroup != null && group != null)
            {
                op.DisplayText = Properties.Resources.OperationCreateCircle;
                op.Callback = new EventHandler(OnCreateCircle);
                operations.Add(op);
                op.DisplayText = Properties.Resources.OperationCreateTriangle;
                op.Callback = new EventHandler(OnCreateTriangle);
                operations.Add(op);
            }
        }

        /// <summary>
        /// Shared by the three plane handlers so each supplies only the plane normal; the node path
        /// is copied into an array and reversed before being wrapped in a PathedObject.
        /// </summary>
        private void ToggleClipNode(Vector3d norm)
        {
            // dump this into an []
            Node[] nodes = this.mNode.NodePath.ToArray();

            // and reverse it.
            Array.Reverse(nodes);

            SceneNodeDiagnosticsNode.ToggleClipNode(new PathedObject(nodes), norm);
        }

        /// <summary>
        /// Each plane is identified by its normal, the axis not lying in it: XY uses Z, YZ uses X,
        /// and XZ uses Y.
        /// </summary>
        private void OnXYClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleClipNode(Vector3d.kAxisZ);
        }

        private void OnYZClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleClipNode(Vector3d.kAxisX);
        }

        private void OnXZClipPlaneToggle(object sender, EventArgs args)
        {
            ToggleClipNode(Vector3d.kAxisY);
        }

        private void OnSetCappingTexture(object sender, EventArgs args)
        {
            // Builds the same reversed path as ToggleClipNode, then hands it to the capping
            // texture helper.
            Node[] nodes = this.mNode.NodePath.ToArray();

            // and reverse it.
            Array.Reverse(nodes);

            SceneNodeDiagnosticsNode.SetCappingTexture(new PathedObject(nodes));
        }

        private void OnCreateTriangle(object sender, EventArgs args)
        {
            // create a circle, because circles are easy to make.
            double side = 10d;
            // With these values the shape is centred at (10, 10, 10), normal to Z, with radius 20
            // and 4 segments.
            double thickness = 20d;
            Point3d ctr = new Point3d(side, side, side);
            Geometry refg = Geometry.CreateCircle(ModelDocument._StorageProvider, ctr, Vector3d.kAxisZ, thickness, 4);
            Instance refe = new Instance(refg);
            // The new instance goes under this node's Group; GetOperations offers this handler
            // only when that cast succeeds.
            SceneNodeDiagnosticsNode.AttacheNode(this.mNode.GraphNode as Group, refe);
        }

        private void OnCreateCircle(object sender, EventArgs args)
        {
            // create a circle, because circles are easy to make.
            Point3d ctr = new Point3d(2d, 2d, 2d);
            double radius = 10d;
            int segs = 18;

            // Centred at (2, 2, 2) in the XY plane with radius 10 and 18 segments; the result is
            // cast to Lines before being wrapped in an Instance.
            var lines = Geometry.CreateCircle(ModelDocument._StorageProvider, ctr, Vector3d.kAxisZ, radius, segs) as Lines;

            SceneNodeDiagnosticsNode.AttacheNode(this.mNode.GraphNode as Group, new Instance(lines));
        }
    }
}
