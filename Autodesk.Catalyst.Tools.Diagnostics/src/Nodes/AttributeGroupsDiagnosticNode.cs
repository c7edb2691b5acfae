/*
 * Builds a fixed list of highlight attribute groups for one scene. Each child shows the group
 * found under a pair of ids: a highlight id and an object class. Every reload clears the children
 * and resolves all twelve keys again through the scene, so the children follow the scene's current
 * groups rather than values cached at construction. Select and pre-select entries alternate for
 * each class, with the built-in classes first.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using System;

    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Names;

    internal class AttributeGroupsDiagnosticNode : DiagnosticsNode
    {
        /// <summary>
        /// These select and pre-select highlight ids are each combined with an object class to form
        /// a lookup key. The pre-select id is reused for every pre-select entry, including the
        /// Freeway ones.
        /// </summary>
        private static Guid _kHighlightGroupId = new Guid("168F93AC-5210-47F0-AEFB-1699B783DD6C");
        private static Guid _kHighlightPreviewGroupId = new Guid("F4734A4A-9FC7-41F7-AA80-BEAADB84080A");

        //SSP-FREEWAY GUIDS
        private static Guid FreewayLine_OBJECTIDCLASS = new Guid("{1D0C1BBF-1DE7-40BD-8FCE-DCAE6B27FC00}");
        /// <summary>
        /// Freeway object class ids are passed as the second key part, where the built-in entries
        /// pass an ObjectIdClass member.
        /// </summary>
        private static Guid FreewayMesh_OBJECTIDCLASS = new Guid("C4E9CC1D-8113-464F-8E96-C1CCDA0BAFEF");
        private static Guid FreewayFeature_OBJECTIDCLASS = new Guid("7BE475AE-2D72-4AF5-BF1B-95C2CCFC0DBE");
        private static Guid FreewayBody_OBJECTIDCLASS = new Guid("D4BF12A7-1808-4D32-B86E-D7C60A79C7FC");
        private static Guid FreewayGeomConstraint_OBJECTIDCLASS = new Guid("9C33CE46-95D5-47AE-8C14-E75976001B5F");
        /// <summary>
        /// There are two Freeway select ids: the line entry uses FreewayLine_kHighlightGroupId,
        /// while the mesh, feature and body entries share Freeway_kHighlightGroupId.
        /// </summary>
        private static Guid Freeway_kHighlightGroupId = new Guid("CB9E997A-71BD-47CF-A4FF-1FAAD1AD2759");
        private static Guid FreewayLine_kHighlightGroupId = new Guid("CF060DD5-9F2B-43A5-952B-350D5C761893");

        /// <summary>
        /// The scene is given at construction; it resolves every key and is also handed on to each
        /// child node.
        /// </summary>
        private Scene _scene;

        public AttributeGroupsDiagnosticNode(Scene s)
            : base("Attribute Groups")
        {
            this._scene = s;
        }

        /// <summary>
        /// Each key is computed before its child exists, so a child receives only the resolved key,
        /// not the two ids behind it.
        /// </summary>
        public override void LoadChildren()
        {
            this.Nodes.Clear();
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Body Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightGroupId, ObjectIdClass.Bodies)));
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Body Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, ObjectIdClass.Bodies)));

            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Face Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightGroupId, ObjectIdClass.Face)));
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Face Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, ObjectIdClass.Face)));

            //SSP-FREEWAY ADDITIONS
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Line Select Highlight", this._scene.GetAttributeGroupKey(FreewayLine_kHighlightGroupId, FreewayLine_OBJECTIDCLASS)));
            // This pairs the shared pre-select id with the Freeway line class, unlike the select
            // entry above, which uses the line-specific select id.
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Line Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, FreewayLine_OBJECTIDCLASS)));

            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Mesh Select Highlight", this._scene.GetAttributeGroupKey(Freeway_kHighlightGroupId, FreewayMesh_OBJECTIDCLASS)));
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Mesh Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, FreewayMesh_OBJECTIDCLASS)));

            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Feature Select Highlight", this._scene.GetAttributeGroupKey(Freeway_kHighlightGroupId, FreewayFeature_OBJECTIDCLASS)));
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Feature Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, FreewayFeature_OBJECTIDCLASS)));

            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Body Select Highlight", this._scene.GetAttributeGroupKey(Freeway_kHighlightGroupId, FreewayBody_OBJECTIDCLASS)));
            this.Nodes.Add(new AttributeGroupDiagnosticNode(this._scene, "Freeway Body Pre-Select Highlight", this._scene.GetAttributeGroupKey(_kHighlightPreviewGroupId, FreewayBody_OBJECTIDCLASS)));
        }
    }
}
