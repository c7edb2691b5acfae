/*
 * Builds and maintains the display-graph node for a ComponentDefinition. On create it makes a
 * Group and fills it through Transfer with the definition's scaling transform, shadow settings,
 * appearance and child objects. On update it rewrites only the transform or only the appearance,
 * depending on the request's flags. Appearance comes from the protein material when one is set and
 * otherwise from the plain material, and an OverrideBody resolution adds a DisabledAttribute for
 * the appearance attribute type. Attach, detach and dirty requests are passed to the base
 * factory's processing methods, and delete does nothing here.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    public class ComponentDefinitionGraphicsFactory : BaseGraphicsFactory
    {
        #region Static

        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        static ComponentDefinitionGraphicsFactory mInstance;

        public static ComponentDefinitionGraphicsFactory Instance
        {
            get
            {
                // Created on the first read; later reads return the same object.
                if (mInstance == null)
                {
                    mInstance = new ComponentDefinitionGraphicsFactory();
                }

                return mInstance;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Public, so instances other than the shared Instance can also be created.
        /// </summary>
        public ComponentDefinitionGraphicsFactory()
        {
        }

        #endregion

        /// <summary>
        /// Fills a freshly created Group; OnCreate calls it once per node, and OnUpdate repeats
        /// only the appearance part for paint updates.
        /// </summary>
        protected void Transfer(ComponentDefinition componentDefinition, Group topNode)
        {
            // Links the node back to the definition it draws.
            topNode.UserData = componentDefinition;
            // The definition's scaling transform is applied at the top node; OnUpdate reapplies
            // the same value on transform updates.
            topNode.Attributes.SetTransform(componentDefinition.ScalingTransform);

            // Both shadow casting and receiving are switched on for every definition node.
            topNode.Attributes.SetShadowCast(true);
            topNode.Attributes.SetShadowReceive(true);

            // only attach instantiatable object if the component has visible bodies.
            if (componentDefinition.Bodies != null && componentDefinition.Bodies.Count > 0)
            {
                // Definitions without bodies get no instantiatable object id.
                topNode.InstantiatableObjectId = new ComponentDefinitionObjectId(componentDefinition._StorageProvider);
            }
            // The protein material wins when both are set; the plain material is used only when
            // the protein material is null.
            if (componentDefinition.ProteinMaterial != null)
            {
                StdProteinMaterial material = this.GetProteinMaterial(componentDefinition.ProteinMaterial);

                AppearanceAttribute materialAttribute = new AppearanceAttribute(material);
                // This shared client id is what OnUpdate uses to find and replace the attribute
                // later.
                materialAttribute.ClientId = ComponentDefinition.AppearanceClientId;
                topNode.Attributes.Add(materialAttribute);

                if (componentDefinition.ProteinMaterialResolution == Components.Interfaces.Core.ProteinMaterialResolution.OverrideBody)
                {
                    // Added only for OverrideBody resolution, and it targets the appearance
                    // attribute type.
                    DisabledAttribute disablingBodyAttribute = new DisabledAttribute(Attribute.AttributeTypes.AppearanceAttribute);
                    topNode.Attributes.Add(disablingBodyAttribute);
                }
            }
            else if (componentDefinition.Material != null)
            {
                StdMaterial material = this.GetMaterial(componentDefinition.Material);

                AppearanceAttribute materialAttribute = new AppearanceAttribute(material);
                materialAttribute.ClientId = ComponentDefinition.AppearanceClientId;
                topNode.Attributes.Add(materialAttribute);

                if (componentDefinition.MaterialResolution == Components.Interfaces.Core.MaterialResolution.OverrideBody)
                {
                    DisabledAttribute disablingBodyAttribute = new DisabledAttribute(Attribute.AttributeTypes.AppearanceAttribute);
                    topNode.Attributes.Add(disablingBodyAttribute);
                }
            }

            // Children are attached in a fixed order: bodies, lights, images, annotations,
            // dimensions, then referenced component instances.
            this.AttachChild(topNode, componentDefinition.Bodies);
            this.AttachChild(topNode, componentDefinition.Lights);
            this.AttachChild(topNode, componentDefinition.Images);
            this.AttachChild(topNode, componentDefinition.Annotations);
            this.AttachChild(topNode, componentDefinition.Dimensions);
            this.AttachChild(topNode, componentDefinition.ReferencedComponentInstances);
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            // Attachment is handled entirely by the base factory.
            this.ProcessAttach(request);
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // A display node whose object is not a ComponentDefinition yields no result.
            ComponentDefinition componentDefinition = request.DisplayNode.Object as ComponentDefinition;

            // No object, no render
            if (componentDefinition == null)
            {
                return;
            }

            // The group is created with the definition's storage provider.
            Group topNode = new Group(componentDefinition._StorageProvider);

            this.Transfer(componentDefinition, topNode);

            // On the early return above Result stays unset, so no node is produced.
            request.Result = topNode;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            // Both the existing group and the definition are required; otherwise the update is
            // skipped.
            Group topNode = this.GetNodeFromRequest(request) as Group;

            ComponentDefinition componentDefinition = request.DisplayNode.Object as ComponentDefinition;

            if (topNode == null || componentDefinition == null)
            {
                return;
            }

            // Only the exact values Transform and Paint are handled; any other flag value changes
            // nothing.
            switch (request.Flags)
            {
                case UpdateFlags.Transform:
                    topNode.Attributes.SetTransform(componentDefinition.ScalingTransform);
                    break;
                case UpdateFlags.Paint:
                    if (topNode.Attributes != null)
                    {
                        // Finds the attribute Transfer added through the shared client id, so
                        // other appearance attributes on the node stay in place.
                        AppearanceAttribute appearanceAttribute = topNode.Attributes.GetAttributeByAttributeTypeAndClientId(Attribute.AttributeTypes.AppearanceAttribute, ComponentDefinition.AppearanceClientId) as AppearanceAttribute;
                        if (appearanceAttribute != null)
                        {
                            // The disabling attribute tied to the old appearance is removed first,
                            // so an OverrideBody setting does not linger after the material
                            // changes.
                            DisabledAttribute disablingAttribute = topNode.Attributes.GetDisabledAttributeByAttribute(appearanceAttribute);
                            if (disablingAttribute != null)
                            {
                                topNode.Attributes.Remove(disablingAttribute);
                            }

                            topNode.Attributes.Remove(appearanceAttribute);
                        }

                        // Rebuilds the appearance with the same precedence and resolution rules as
                        // Transfer.
                        if (componentDefinition.ProteinMaterial != null)
                        {
                            StdProteinMaterial material = this.GetProteinMaterial(componentDefinition.ProteinMaterial);
                            AppearanceAttribute materialAttribute = new AppearanceAttribute(material);
                            materialAttribute.ClientId = ComponentDefinition.AppearanceClientId;
                            topNode.Attributes.Add(materialAttribute);

                            if (componentDefinition.ProteinMaterialResolution == Components.Interfaces.Core.ProteinMaterialResolution.OverrideBody)
                            {
                                DisabledAttribute disablingBodyAttribute = new DisabledAttribute(Attribute.AttributeTypes.AppearanceAttribute);
                                topNode.Attributes.Add(disablingBodyAttribute);
                            }
                        }
                        else if (componentDefinition.Material != null)
                        {
                            StdMaterial material = this.GetMaterial(componentDefinition.Material);
                            AppearanceAttribute materialAttribute = new AppearanceAttribute(material);
                            materialAttribute.ClientId = ComponentDefinition.AppearanceClientId;
                            topNode.Attributes.Add(materialAttribute);

                            if (componentDefinition.MaterialResolution == Components.Interfaces.Core.MaterialResolution.OverrideBody)
                            {
                                DisabledAttribute disablingBodyAttribute = new DisabledAttribute(Attribute.AttributeTypes.AppearanceAttribute);
                                topNode.Attributes.Add(disablingBodyAttribute);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Nothing is released here.
        /// </summary>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            // Detachment is handled entirely by the base factory.
            this.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            // Dirty handling is left to the base factory.
            this.ProcessDirty(request);
        }
    }
}
