/*
 * Shows one scene geometry as a tree node labelled with its runtime type name. On expansion it
 * lists the properties it recognizes: alignment, color and message for text, and the primitive
 * count for triangle or line meshes. A geometry implementing both mesh interfaces gets two
 * "Primitives" entries.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class SceneGeometryDiagnosticsNode : DiagnosticsNode
    {
        private Geometry mGeometry;

        internal static string GetText(Geometry geometry)
        {
            return geometry.GetType().Name;
        }

        public SceneGeometryDiagnosticsNode(Geometry geometry)
            : base(GetText(geometry))
        {
            mGeometry = geometry;
        }

        public override void LoadChildren()
        {
            Nodes.Clear();

            Autodesk.Catalyst.Components.Display.Geometry.Text text = mGeometry as Autodesk.Catalyst.Components.Display.Geometry.Text;
            if(text!=null)
            {
                AddNode("Alignment", text.Alignment);
                AddNode("Color", text.Color);
                AddNode("Text", text.Message);
            }

            ITriangleMesh tmesh = mGeometry as ITriangleMesh;
            if(tmesh!=null)
            {
                AddNode("Primitives", tmesh.PrimitiveCount);
            }

            ILineMesh lmesh = mGeometry as ILineMesh;
            if(lmesh!=null)
            {
                AddNode("Primitives", lmesh.PrimitiveCount);
            }
        }
    }
}
