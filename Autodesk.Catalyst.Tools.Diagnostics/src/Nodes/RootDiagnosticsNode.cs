/*
 * Top of the diagnostics tree: each reload discards its children and builds three fresh nodes, for
 * the application, the document and the performance categories, in that display order.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// The base/root Diagnostics node.
    /// </summary>
    public class RootDiagnosticsNode : DiagnosticsNode
    {
        public RootDiagnosticsNode()
            : base("Diagnostics")
        {
        }

        public override void LoadChildren()
        {
            this.Nodes.Clear();

            var applicationNode = new ApplicationDiagnosticsNode();
            var documentNode = new DocumentDiagnosticsNode();
            var performanceCategoriesNode = new PerformanceCategoriesDiagnosticsNode();

            this.Nodes.Add(applicationNode);
            this.Nodes.Add(documentNode);
            this.Nodes.Add(performanceCategoriesNode);
        }
    }
}
