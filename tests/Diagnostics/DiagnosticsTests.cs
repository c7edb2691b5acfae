/*
 * Tests that find the diagnostics pane's tree in the running program's left toolbox panel and walk
 * it from its first root node. Tree locates the one TreeView inside the pane, Child picks a node
 * by its text, and Opened expands nodes depth first down to a given depth. Each test expands a
 * node before it reads that node's children, because the tree fills each level when its parent
 * opens. The first test also runs one of the scene node's operations and then reads what it added
 * to the graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Tools.Diagnostics.Nodes;
using Tests.CommonCommands;
using Xunit;
using Control = System.Windows.Forms.Control;

namespace Tests.Diagnostics
{
    /// <summary>
    /// The diagnostics pane the plug-in puts in the program's left toolbox panel: its tree of the
    /// application, the active document and its scene, each level read when its parent opens.
    /// </summary>
    [Collection("Framework")]
    public class DiagnosticsTests : RunningProgram
    {
        /// <summary>
        /// Finds the pane by its identifier among the left panel's allowable panes, then the
        /// TreeView among the pane's controls; Single throws if there are none or more than one of
        /// either.
        /// </summary>
        TreeView Tree()
        {
            ToolboxPanel left = mApplication.ControlManager.ToolboxPanels.GetLeftToolboxPanel();
            Control pane = left.Panes.AllowablePanes.Single(p => p.Identifier == "Catalyst-ToolboxPane-Diagnostics").Control;
            return Within(pane).OfType<TreeView>().Single();
        }

        static TreeNode Child(TreeNode parent, string text)
        {
            TreeNode child = parent.Nodes.Cast<TreeNode>().FirstOrDefault(node => node.Text == text);
            // The failure message lists the text of every child, so a renamed or missing node
            // shows what the tree held instead.
            Assert.True(child != null, text + " not under " + parent.Text + ": " + string.Join(", ", parent.Nodes.Cast<TreeNode>().Select(node => node.Text)));
            return child;
        }

        /// <summary>
        /// Yields the node itself, then expands it and recurses into each child with one less
        /// depth, so depth 0 yields the node alone and unexpanded. The method is lazy: nothing
        /// expands until the sequence is enumerated, which the ToList call in the first test
        /// forces.
        /// </summary>
        static IEnumerable<TreeNode> Opened(TreeNode node, int depth)
        {
            yield return node;
            if (depth == 0)
                yield break;
            node.Expand();
            foreach (TreeNode child in node.Nodes)
                foreach (TreeNode below in Opened(child, depth - 1))
                    yield return below;
        }

        [Fact]
        public void TheTreeShowsTheApplicationTheDocumentAndWhatItsSceneDraws()
        {
            // Puts a material named Blue in the document before the tree is read, so the Materials
            // node is later counted against a collection that holds it.
            Document.Materials.UseSimilar(new Autodesk.Catalyst.Components.Interfaces.Core.Material(Document.Materials) { InternalName = "Blue" });

            TreeNode root = Tree().Nodes[0];
            // The root's three children are already present before the root is expanded.
            Assert.Equal(new[] { "Application", "Document", "Performance Categories" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));

            root.Expand();
            TreeNode document = Child(root, "Document");
            Assert.Equal(new[] { "Scene", "Rendering", "Materials" }, document.Nodes.Cast<TreeNode>().Select(node => node.Text));
            // The performance categories node must hold exactly five children.
            Assert.Equal(5, Child(root, "Performance Categories").Nodes.Count);

            document.Expand();
            Assert.Equal(Document.Materials.Count(), Child(document, "Materials").Nodes.Count);
            TreeNode scene = Child(document, "Scene");
            TreeNode graph = Child(scene, "Graph Root");
            Child(scene, "Tree Root");

            // The scene's own operation draws four sets of eighty lines and labels of the
            // coordinates in a group of the scene; the graph then shows them under the top node.
            var operations = new List<DiagnosticNodeOperation>();
            ((DiagnosticsNode)scene).GetOperations(operations);
            // Runs the operation through its callback, with a null sender and empty arguments,
            // instead of through a menu.
            operations.Single(operation => operation.DisplayText == "Create Test Text").Callback(null, EventArgs.Empty);
            // The scene is expanded after the operation has run, so the levels below it are read
            // with the new group in place.
            scene.Expand();
            // Collects the texts of Graph Root and of every node down to six levels below it; the
            // existing comment's four sets of eighty lines and the coordinate label must all be
            // within that depth.
            List<string> texts = Opened(graph, 6).Select(node => node.Text).ToList();
            Assert.Equal(4, texts.Count(text => text == "Primitives: 80"));
            Assert.Contains("Text: (400,400)", texts);
        }

        [Fact]
        public void TheSceneStatisticsCountTheSceneAnewEachTimeTheSceneOpens()
        {
            TreeNode root = Tree().Nodes[0];
            root.Expand();
            TreeNode document = Child(root, "Document");
            document.Expand();
            TreeNode scene = Child(document, "Scene");
            scene.Expand();
            TreeNode statistics = Child(scene, "Scene Statistics");
            // Takes a snapshot of the texts as an array so that the later comparison is against
            // the first count, not against the live nodes.
            string[] first = statistics.Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
            Assert.Contains("Group Nodes (Total): 1", first);

            // Opened again, the scene's statistics count it again from nothing.
            scene.Collapse();
            // Collapsing and expanding again makes the scene node read its children once more.
            scene.Expand();
            // Equal texts show that the counts were made from nothing again rather than added to,
            // e.g. the group nodes stay at 1 instead of becoming 2.
            Assert.Equal(first, statistics.Nodes.Cast<TreeNode>().Select(node => node.Text));
        }
    }
}
