/*
 * Shows one material as a tree node labelled with its internal name, whose children list the
 * material's colours, glossiness, opacity, texture settings and decal flag. The values are read
 * when LoadChildren runs, not when the node is constructed.
 */
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    public class MaterialDiagnosticsNode : DiagnosticsNode
    {
        private Material mMaterial;

        /// <summary>
        /// material must be non-null, because its InternalName is read for the label.
        /// </summary>
        public MaterialDiagnosticsNode(Material material) : base("Material [" + material.InternalName + "]")
        {
            mMaterial = material;
        }

        public override void LoadChildren()
        {
            // Cleared first so each reload shows current values once.
            Nodes.Clear();
            AddNode("Internal Name", mMaterial.InternalName);
            AddNode("Diffuse Color", mMaterial.DiffuseColor.ToString());
            AddNode("Ambient Color", mMaterial.AmbientColor.ToString());
            AddNode("Specular Color", mMaterial.SpecularColor.ToString());
            AddNode("Emissive Color", mMaterial.EmissiveColor.ToString());
            AddNode("Glossiness", mMaterial.Glossiness.ToString());
            AddNode("Opacity", mMaterial.Opacity.ToString());
            AddNode("TextureMatrix", mMaterial.TextureMatrix.ToString());
            AddNode("TextureAddress", mMaterial.TextureAddress.ToString());
            AddNode("Decal", mMaterial.Decal.ToString());
        }
    }
}
