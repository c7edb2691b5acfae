using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// Shows a scene node path as text.
    /// </summary>
    internal class AGNodePathDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// Shows the path's text only and has no children.
        /// </summary>
        public AGNodePathDiagnosticsNode(NodePath path) : base(path.ToString())
        {
        }
    }
}
