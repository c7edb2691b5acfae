/*
 * Groups a sequence of scene tree nodes under a "TreeNodes" entry. Each LoadChildren clears the
 * children and enumerates the stored sequence again, wrapping every element in its own
 * SceneTreeNodeDiagnosticsNode.
 */
using System.Collections.Generic;


using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class SceneTreeNodesDiagnosticsNode : DiagnosticsNode
    {
        private IEnumerable<TreeNode> mNodes;

        public SceneTreeNodesDiagnosticsNode(IEnumerable<TreeNode> nodes)
            : base("TreeNodes")
        {
            mNodes = nodes;
        }

        public override void LoadChildren()
        {
            Nodes.Clear();
            foreach (TreeNode leaf in mNodes)
            {
                SceneTreeNodeDiagnosticsNode node = new SceneTreeNodeDiagnosticsNode(leaf);
                Nodes.Add(node);
            }
        }
    }
}
