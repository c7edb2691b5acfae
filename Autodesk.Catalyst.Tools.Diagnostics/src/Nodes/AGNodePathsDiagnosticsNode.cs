/*
 * Lists an attribute group's node paths as children. Each reload clears the list and hands this
 * object to the group's Accept, which calls Visit once per path. Each Visit appends one path node,
 * in visiting order.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using Autodesk.Catalyst.Components.Display.Scene;
    using static Autodesk.Catalyst.Components.Display.Scene.AttributeGroup;

    /// <summary>
    /// Lists the node paths attached to an AttributeGroup.
    /// </summary>
    internal class AGNodePathsDiagnosticsNode : DiagnosticsNode, IPathsVisitor
    {
        private AttributeGroup _group;

        public AGNodePathsDiagnosticsNode(AttributeGroup g)
            : base("Node Paths") 
        {
            _group = g;
        }

        public override void LoadChildren()
        {
            Nodes.Clear();
            _group.Accept(this);
        }

        public void Visit(NodePath path)
        {
            Nodes.Add(new AGNodePathDiagnosticsNode(path));
        }
    }
}
