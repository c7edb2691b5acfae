/*
 * Lists a Materials collection as a tree node with one MaterialDiagnosticsNode child per material.
 */
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class MaterialsDiagnosticsNode : DiagnosticsNode
    {
        private Materials mMaterials;

        public MaterialsDiagnosticsNode(Materials materials) : base("Materials")
        {
            mMaterials = materials;
        }

        public override void LoadChildren()
        {
            Nodes.Clear();

            // A null collection gives an empty node rather than an error.
            if (mMaterials != null)
            {
                foreach (var material in mMaterials)
                {
                    // Each child fills its own entries only when its own LoadChildren is called.
                    var materialNode = new MaterialDiagnosticsNode(material);
                    Nodes.Add(materialNode);
                }
            }
        }

    }
}
