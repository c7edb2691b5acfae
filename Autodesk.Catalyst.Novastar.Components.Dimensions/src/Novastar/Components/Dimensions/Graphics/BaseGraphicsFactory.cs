/*
 * Builds and refreshes the scene-graph styling for an annotative dimension under a top group node.
 * TransferStyle sets visibility, selectability, depth layer, a disabled attribute, and matching
 * line and material appearances, all colored from the dimension's line color. TransferText hangs a
 * text instance under the same node. OnUpdate later rewrites only the visibility, or only the line
 * and material appearance, on that node when the dimension changes, so the group's attribute set
 * is the state shared by all three.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Common;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;


namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics
{
    /// <summary>
    /// Abstract base for dimension graphics factories; subclasses build the geometry, and this
    /// class supplies the shared styling, text and update handling.
    /// </summary>
    public abstract class BaseGraphicsFactory : DimensionGraphicsFactory
    {
        #region Constructor
        public BaseGraphicsFactory()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Reads DimensionProperties directly, so it expects them to be set, unlike
        /// GetLineAppearance, which falls back to defaults.
        /// </summary>
        public void TransferStyle(AnnotativeDimension dimension, Group topNode)
        {
            // Visibility applies to every attribute group, while selectability and depth layer
            // below apply only to the selectable group.
            topNode.Attributes.SetVisibility(dimension.Visibility, NodeAttributeGroups.All);

            topNode.Attributes.SetSelectability(true, NodeAttributeGroups.Selectable);

            topNode.Attributes.SetDepthLayer(DepthLayers.PlmOnlyDim, NodeAttributeGroups.Selectable);

            // Set the DisabledAttribute
            topNode.Attributes.Add(new DisabledAttribute((byte)169));

            // One color drives both the line appearance and all four material channels, so lines
            // and shaded parts of the dimension match.
            Color color = dimension.DimensionProperties.DimensionLineColor;

            // Lines

            // Line color
            LineAppearanceAttribute line = new LineAppearanceAttribute(new LineAppearance(topNode._StorageProvider)
            {
                Style = LineAppearance.LineStyle.Solid,
                Space = LineAppearance.WeightSpace.World,
                Color = color,
                Weight = dimension.DimensionProperties.LineThickness
            });

            line.Priority = NodeAttributeGroups.None;
            topNode.Attributes.Add(line);

            // Material color
            {
                // Setting diffuse, ambient, emissive and specular to the same color gives a flat
                // tint in the dimension color.
                AppearanceAttribute appearance = new AppearanceAttribute(new StdMaterial(topNode._StorageProvider)
                {
                    DiffuseColor = color,
                    AmbientColor = color,
                    EmissiveColor = color,
                    SpecularColor = color,
                });

                appearance.Priority = NodeAttributeGroups.None;
                topNode.Attributes.Add(appearance);
            }

        }

        /// <summary>
        /// Returns the created Text so the caller can change its content or style after it has been
        /// placed.
        /// </summary>
        public Text TransferText(AnnotativeDimension dimension, Group topNode,string message)
        {

            Text dimText = new Text(topNode._StorageProvider, message);
            // The text sits at the local origin; its real placement comes from the translation on
            // the instance below.
            dimText.Position = new Autodesk.Catalyst.Components.Core.Math.Point3d(0.0, 0.0, 0.0);
            dimText.Color = dimension.DimensionProperties.DimensionLineColor;

            Instance instance = new Instance(dimText);

            // Only translation is set, so the text is moved to TextPosition without rotation or
            // scale from this matrix.
            Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix = new Autodesk.Catalyst.Components.Core.Math.Matrix3d(); matrix.setTranslation(dimension.DimensionProperties.TextPosition);
            instance.Attributes.Add(new TransformAttribute(matrix));
            instance.Attributes.Add(new PixelScalingAttribute(1.0f));
            instance.Attributes.Add(new BillboardingAttribute());
            // Points the instance back at its dimension, so code that reaches this node can
            // recover the owning object.
            instance.UserData = dimension;
            topNode.AddNode(instance);

            return dimText;
        }
        #endregion Public Methods


        #region protected Methods

        public void HighLight(NodePath topNodePath)
        {
            
        }
        public void UnHighLight(NodePath topNodePath)
        {
        }
        public void Select(NodePath topNodePath)
        {
            
        }
        public void UnSelect(NodePath topNodePath)
        {
            
        }
        /// <summary>
        /// Without DimensionProperties the result is a solid black line of weight 2.0 in world
        /// space; with properties, for example red at 0.5, those values are used instead.
        /// </summary>
        protected Autodesk.Catalyst.Components.Display.Common.LineAppearance GetLineAppearance(AnnotativeDimension dimension)
        {            
            float dimensionLineThickness = 2.0f;
            Color dimensionLineColor = Color.Black;            
            
            if (dimension.DimensionProperties != null)
            {
                dimensionLineColor = dimension.DimensionProperties.DimensionLineColor;
                dimensionLineThickness = dimension.DimensionProperties.LineThickness;
            }

            return new LineAppearance(dimension._StorageProvider)
            {
                Weight = dimensionLineThickness,
                Color = dimensionLineColor,
                Style = LineAppearance.LineStyle.Solid,
                Space = LineAppearance.WeightSpace.World
            };  
        }
        /// <summary>
        /// Handles update requests for nodes built by this factory, restyling the existing top node
        /// in place instead of rebuilding it.
        /// </summary>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath = null;
            Group topNode = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            AnnotativeDimension dimension = request.DisplayNode.Object as AnnotativeDimension;

            // Returns without change when the node is not a Group or the displayed object is not
            // an AnnotativeDimension.
            if (topNode == null || dimension == null)
            {
                return;
            }

            // Cases match the exact Flags value, so any value other than these two falls through
            // and leaves the node unchanged.
            switch (request.Flags)
            {
                case UpdateFlags.Visibility:
                {                    
                    // Mirrors the visibility step in TransferStyle, so a hidden dimension hides
                    // its whole node.
                    topNode.Attributes.SetVisibility(dimension.Visibility, NodeAttributeGroups.All);
                    return;
                }

                case UpdateFlags.Appearance:
                {
                    // Without properties nothing is replaced, so the old appearance stays on the
                    // node.
                    if (dimension.DimensionProperties != null)
                    {
                        // Old appearance attributes are removed by type before the new line and
                        // material attributes are added below.
                        topNode.Attributes.Remove(Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.Appearance);

                        // The lines take the new colour as well, replacing their old appearance.
                        LineAppearanceAttribute line = new LineAppearanceAttribute(GetLineAppearance(dimension));
                        line.Priority = NodeAttributeGroups.None;
                        topNode.Attributes.Add(line);

                        // Uses the same color as the line appearance, keeping the material and
                        // lines in step, as in TransferStyle.
                        Color color = dimension.DimensionProperties.DimensionLineColor;
                        AppearanceAttribute appearance = new AppearanceAttribute(new StdMaterial(topNode._StorageProvider)
                        {
                            DiffuseColor = color,
                            AmbientColor = color,
                            EmissiveColor = color,
                            SpecularColor = color,
                        });

                        appearance.Priority = NodeAttributeGroups.None;
                        topNode.Attributes.Add(appearance);
                    }
                    return;
                }
                
            }            
           
        }
        #endregion Protected methods

        internal static System.Drawing.Color gDimensionColor = System.Drawing.Color.Black;
    }

    
}
