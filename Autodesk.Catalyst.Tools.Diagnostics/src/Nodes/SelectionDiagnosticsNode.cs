/*
 * Lists the current selection of a model document. Each selected object gets two children: its
 * scene-graph node and the matching scene tree node, both looked up from the selection path.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Objects;
using AGNode = Autodesk.Catalyst.Components.Display.Scene.Node;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class SelectionDiagnosticsNode : DiagnosticsNode
    {
        public SelectionDiagnosticsNode() : base("Selection")
        {
        }

        public override void LoadChildren()
        {
            base.Nodes.Clear();
            ModelDocument modeldocument = this.Document as ModelDocument;
            // When the document is not a ModelDocument, the node stays empty.
            if (modeldocument != null)
            {
                int num = 0;
                foreach (PathedObject selected in ModelDocument.SelectionSet)
                {
                    // Numbering starts at 1 and is shared by each pair, so two selected objects
                    // give Graph Node 1, Tree Node 1, Graph Node 2, Tree Node 2.
                    num++;
                    // Both lookups below use the path returned here rather than the raw selection
                    // entry.
                    PathedObject pathedObject    = PathedObjectUtility.EnsurePathForScene(selected);
                    AGNode       node            = pathedObject.Object as AGNode;
                    TreeNode     stackTreeNode   = Components.Display.Scene.Scene.GetTreeNodeFromPath(pathedObject);
                    var          sceneNode       = new SceneNodeDiagnosticsNode(node);
                    sceneNode.Text = string.Format("Graph Node {0}", num);
                    base.Nodes.Add(sceneNode);
                    SceneTreeNodeDiagnosticsNode treeNodeDiag = new SceneTreeNodeDiagnosticsNode(stackTreeNode);
                    treeNodeDiag.Text = string.Format("Tree Node {0}", num);
                    base.Nodes.Add(treeNodeDiag);
                }
            }
        }
    }
}
