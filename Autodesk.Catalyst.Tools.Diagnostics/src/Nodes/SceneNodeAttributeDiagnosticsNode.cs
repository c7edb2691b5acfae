/*
 * Shows one display attribute as a diagnostics tree entry labelled with its attribute type, and
 * builds its property rows only when LoadChildren runs. LoadChildren clears the entry and adds the
 * client id, priority and classification rows that every attribute gets. It then adds the optional
 * override-path and qualification rows. Last come rows chosen by testing the stored attribute
 * against each concrete attribute type in turn.
 */
using System;
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// UI class for querying rendering attributes
    /// </summary>
    public class SceneNodeAttributeDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// Set once by the constructor and never replaced. The constructor reads AttributeType for
        /// the label before assigning it, so a null attribute throws before this field is set.
        /// </summary>
        private Components.Display.Attributes.Attribute mAttribute;

        /// <summary>
        /// Create tree node to explore an attribute.
        /// </summary>
        /// <param name="attribute"></param>
        public SceneNodeAttributeDiagnosticsNode(Components.Display.Attributes.Attribute attribute) : base(attribute.AttributeType.ToString())
        {
            // LoadChildren reads this reference each time it runs, so the rows show the
            // attribute's values when the entry is expanded, not when it was constructed.
            mAttribute = attribute;
        }

        /// <summary>
        /// Recursively load the children of the attribute.
        /// </summary>
        public override void LoadChildren()
        {
            // Rows are rebuilt on each load; the common fields come first, then the type-specific
            // ones below.
            Nodes.Clear();

            AddNode("Client Id", mAttribute.ClientId.ToString());
            AddNode("Priority", mAttribute.Priority.ToString());
            AddNode("Classification", mAttribute.AttributeClassification.ToString());

            // With no override path the row is left out rather than shown empty, which also keeps
            // ToString from being called on null.
            if (mAttribute.OverridePath!=null)
            {
                AddNode("OverridePath", mAttribute.OverridePath.ToString());
            }

            // The qualification rows appear only when the attribute has qualifications; the node
            // mask is shown in hex.
            if (mAttribute.HasQualifications)
            {
                AddNode("QualifiedNodes", String.Format("0x{0:X}", mAttribute.QualifiedNodes));
                AddNode("QualificationType", String.Format("{0:G}", mAttribute.QualifyWith));
            }

            // Specialized code for each attribute type.
            if (mAttribute is Components.Display.Attributes.AppearanceAttribute)
            {
                Components.Display.Attributes.AppearanceAttribute app = (Components.Display.Attributes.AppearanceAttribute)mAttribute;
                // The as cast yields null for any other appearance type, which sends the lookup on
                // to the protein material branch.
                Components.Display.Common.StdMaterial mat = app.Appearance as Components.Display.Common.StdMaterial;
                // Color.Empty doubles as "no colour found", so a row appears only for StdMaterial
                // or StdProteinMaterial appearances.
                System.Drawing.Color col = System.Drawing.Color.Empty;
                if (mat!=null)
                {
                    col = mat.DiffuseColor;
                }
                else
                {
                    // Reached only when the StdMaterial cast failed, so StdMaterial is always
                    // tried first and the two branches never both set the colour.
                    Components.Display.Common.StdProteinMaterial pro = app.Appearance as Components.Display.Common.StdProteinMaterial;
                    if (pro != null)
                    {
                        col = pro.DiffuseColor;
                    }
                }

                // This row uses lowercase hex digits, unlike the uppercase X format of the
                // qualification and Bits rows.
                if (col!=System.Drawing.Color.Empty)
                {
                    // ToArgb packs alpha into the top byte, so opaque white prints as 0xffffffff.
                    AddNode("Color", String.Format("0x{0:x}", col.ToArgb()));
                }
            }
            // Each type test below is a separate if rather than an else-if, so an attribute that
            // passes more than one test gets the rows of every matching branch, in this order.
            if (mAttribute is Components.Display.Attributes.ColorBlendAttribute)
            {
                Components.Display.Attributes.ColorBlendAttribute colbend = (Components.Display.Attributes.ColorBlendAttribute)mAttribute;
                // Factor and Color are passed to AddNode without conversion, as are most values
                // below; turning them into text is left to that AddNode overload.
                AddNode("Factor", colbend.Factor);
                AddNode("Color", colbend.Color);
            }
            if (mAttribute is Components.Display.Attributes.DepthLayerAttribute)
            {
                Components.Display.Attributes.DepthLayerAttribute depthl = (Components.Display.Attributes.DepthLayerAttribute)mAttribute;
                AddNode("Depth Layer", depthl.DepthLayer);
            }
            if (mAttribute is Components.Display.Attributes.LongevityAttribute)
            {
                Components.Display.Attributes.LongevityAttribute longe = (Components.Display.Attributes.LongevityAttribute)mAttribute;
                AddNode("Longevity", longe.Longevity);
            }
            if (mAttribute is Components.Display.Attributes.OcclusionGroupAttribute)
            {
                Components.Display.Attributes.OcclusionGroupAttribute occlg = (Components.Display.Attributes.OcclusionGroupAttribute)mAttribute;
                AddNode("Group ID", occlg.GroupId);
                AddNode("Occlusion Type", occlg.OcclusionType);
            }
            if (mAttribute is Components.Display.Attributes.OpacityAttribute)
            {
                Components.Display.Attributes.OpacityAttribute opac = (Components.Display.Attributes.OpacityAttribute)mAttribute;
                AddNode("Opacity", opac.Opacity);
            }
            if (mAttribute is Components.Display.Attributes.PixelScalingAttribute)
            {
                Components.Display.Attributes.PixelScalingAttribute pix = (Components.Display.Attributes.PixelScalingAttribute)mAttribute;
                AddNode("Pixel Scaling", pix.PixelScaling);
            }
            if (mAttribute is Components.Display.Attributes.SelectabilityAttribute)
            {
                Components.Display.Attributes.SelectabilityAttribute select = (Components.Display.Attributes.SelectabilityAttribute)mAttribute;
                // Selectability is converted with ToString here, like the matrix further down,
                // rather than handed to AddNode unconverted.
                AddNode("Selectability", select.Selectability.ToString());
            }
            if (mAttribute is Components.Display.Attributes.ShadowCastAttribute)
            {
                Components.Display.Attributes.ShadowCastAttribute shc = (Components.Display.Attributes.ShadowCastAttribute)mAttribute;
                AddNode("Shadow Cast", shc.ShadowCast);
            }
            if (mAttribute is Components.Display.Attributes.ShaderAttribute)
            {
                Components.Display.Attributes.ShaderAttribute shader = (Components.Display.Attributes.ShaderAttribute)mAttribute;
                AddNode("Shader", shader.ShaderId);
            }
            if (mAttribute is Components.Display.Attributes.ShadowReceiveAttribute)
            {
                Components.Display.Attributes.ShadowReceiveAttribute shr = (Components.Display.Attributes.ShadowReceiveAttribute)mAttribute;
                AddNode("Shadow Receive", shr.ShadowReceive);
            }
            if (mAttribute is Components.Display.Attributes.TransformAttribute)
            {
                Components.Display.Attributes.TransformAttribute transf = (Components.Display.Attributes.TransformAttribute)mAttribute;
                Components.Core.Math.Matrix3d matrix = transf.Transform;
                // The whole matrix is printed under the Translation label, not only its offset.
                AddNode("Translation", matrix.ToString());
            }
            if (mAttribute is Components.Display.Attributes.VisibilityAttribute)
            {
                Components.Display.Attributes.VisibilityAttribute vis = (Components.Display.Attributes.VisibilityAttribute)mAttribute;
                AddNode("Visible", vis.Visible);
            }
            if (mAttribute is Components.Display.Attributes.QualificationAttribute)
            {
                Components.Display.Attributes.QualificationAttribute qa = (Components.Display.Attributes.QualificationAttribute)mAttribute;
                // Unlike the QualifiedNodes row, no 0x prefix is added, so these bits print as
                // bare hex digits.
                AddNode("Bits", String.Format("{0:X}", qa.Bits));
            }
            if (mAttribute is Components.Display.Attributes.ObjectIdAttribute)
            {
                Components.Display.Attributes.ObjectIdAttribute oid = (Components.Display.Attributes.ObjectIdAttribute)mAttribute;
                AddNode("Class", oid.ObjectIdClass);
                AddNode("OffsetClass", oid.OffsetClass);
                AddNode("ObjectId", oid.ObjectId);
            }
        }
    }
}
