/*
 * Builds and keeps up to date the scene-graph Group that draws a ComponentInstance. Its values
 * come from the instance's traits (visibility, transform, opacity, material, bodies), read through
 * GetTraitValue for the requesting display node. OnCreate builds the group once with every
 * attribute and attaches the child's graphics. OnUpdate then handles one UpdateFlags value per
 * request, and Suspend removes the transform, visibility or appearance attribute that OnUpdate
 * writes. For a component instance occurrence (IsCIO), attributes go on a path's first node with
 * an override path, so one shared group can show different values per occurrence; otherwise they
 * go straight on the group.
 */
namespace Autodesk.Catalyst.Components.Model.Graphics
{
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Display.Scene;
    using static Autodesk.Catalyst.Components.Framework.Objects.Application;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using AttributeTypes = Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes;
    using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

    /// <summary>
    /// Graphics factory for ComponentInstance display nodes; attach, detach and dirty requests are
    /// handed to the base class, and create and update requests are handled here.
    /// </summary>
    public class ComponentInstanceGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Client id stamped on every attribute this factory sets, and the key used by OnUpdate and
        /// Suspend to find those attributes again, so all writes and lookups must keep using the
        /// same value.
        /// </summary>
        private const byte View3DClientId = 21;

        /// <summary>
        /// Backing field for Instance, created on the first read and then reused; the constructor
        /// stays public, so other instances can still be made directly.
        /// </summary>
        private static ComponentInstanceGraphicsFactory mInstance;

        public static ComponentInstanceGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ComponentInstanceGraphicsFactory();
                }
                return mInstance;
            }
        }

        public ComponentInstanceGraphicsFactory()
        {
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Display nodes whose object is not a ComponentInstance get no group, and
            // request.Result is left unset.
            ComponentInstance instance = request.DisplayNode.Object as ComponentInstance;
            if (instance != null)
            {
                // The group is built with the instance's storage provider and points back to the
                // instance through UserData.
                Group graphic = new Group(instance._StorageProvider);
                graphic.UserData = instance;
                // The visibility trait is read once and drives both selectability and visibility;
                // the cast throws if the trait does not return a bool.
                bool traitValue = (bool) instance.GetTraitValue(ComponentInstanceTraitName.VisibleTrait, request.DisplayNode);
                // Selectable only when visible and not positioning: visible true with
                // IsPositioning true gives false, and visible false always gives false.
                graphic.Attributes.SetSelectability(!instance.IsPositioning ? traitValue : false, View3DClientId);
                Matrix3d transform = (Matrix3d) instance.GetTraitValue(ComponentInstanceTraitName.TransformationTrait, request.DisplayNode);
                // No override path is passed, so the transform applies to the group itself for
                // every occurrence that shares it.
                graphic.Attributes.SetTransform(transform, View3DClientId, false, null);
                graphic.Attributes.SetVisibility(traitValue, View3DClientId, View3DClientId);
                graphic.Attributes.SetShadowCast(true, View3DClientId);
                graphic.Attributes.SetShadowReceive(true, View3DClientId);
                float opacity = (float) instance.GetTraitValue(ComponentInstanceTraitName.OpacityTrait, request.DisplayNode);
                graphic.Attributes.SetOpacity(opacity, View3DClientId);
                // A disabled attribute whose constructor argument and ClientId are both 0xa9, a
                // different client id from View3DClientId, is added to every group.
                DisabledAttribute disablingClientAttribute = new DisabledAttribute(0xa9) {
                    ClientId = 0xa9
                };
                graphic.Attributes.Add(disablingClientAttribute);
                // Both material traits are read, but the protein material takes precedence; when
                // both are null the group gets no appearance attribute at all.
                ProteinMaterial proteinMaterial = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, request.DisplayNode) as ProteinMaterial;
                Material m = instance.GetTraitValue(ComponentInstanceTraitName.MaterialTrait, request.DisplayNode) as Material;
                if (proteinMaterial != null)
                {
                    StdProteinMaterial appearance = base.GetProteinMaterial(proteinMaterial);
                    AppearanceAttribute appearanceAttribute = new AppearanceAttribute(appearance) {
                        Priority = 3,
                        ClientId = View3DClientId
                    };
                    graphic.Attributes.Add(appearanceAttribute);
                    // With resolution One a DisabledAttribute for the Appearance type is added
                    // next to the appearance; the Appearance update later finds it through
                    // GetDisabledAttributeByAttribute and removes it together with the appearance.
                    if (instance.ProteinMaterialResolution == ProteinMaterialResolution.One)
                    {
                        DisabledAttribute disablingAttribute = new DisabledAttribute(AttributeTypes.Appearance);
                        graphic.Attributes.Add(disablingAttribute);
                    }
                }
                else if (m != null)
                {
                    StdMaterial material = base.GetMaterial(m);
                    AppearanceAttribute appearanceAttribute = new AppearanceAttribute(material) {
                        Priority = 3,
                        ClientId = View3DClientId
                    };
                    graphic.Attributes.Add(appearanceAttribute);
                    if (instance.MaterialResolution == MaterialResolution.One)
                    {
                        DisabledAttribute disablingAttribute = new DisabledAttribute(AttributeTypes.Appearance);
                        graphic.Attributes.Add(disablingAttribute);
                    }
                }
                // The child's graphics are attached only after all attributes are set, and the
                // group becomes the request result last.
                base.AttachChild(graphic, instance.Child);
                request.Result = graphic;
            }
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath scenePath = null;
            // scenePath is filled by the base class with the full scene path to the group; several
            // branches below use it instead of the relative occurrence path.
            Group displayNode = base.GetNodeAndPathFromRequest(request, out scenePath) as Group;
            ComponentInstance instance = request.DisplayNode.Object as ComponentInstance;
            if ((displayNode == null) || (instance == null))
            {
                return;
            }
            UpdateFlags flags = request.Flags;
            // Each case handles exactly one flag value and returns; a value that equals none of
            // the cases changes nothing.
            switch (flags)
            {
                case UpdateFlags.Transform:
                {
                    Matrix3d traitValue = (Matrix3d) instance.GetTraitValue(ComponentInstanceTraitName.TransformationTrait, request.DisplayNode);
                    ComponentInstanceOccurrence cio = null;
                    // For an occurrence the transform is written as an override on the first node
                    // of its relative path rather than on the shared group.
                    if (ComponentInstanceOccurrence.IsCIO(request.DisplayNode, out cio))
                    {
                        // A suspended occurrence gets no new transform, and the group is left
                        // untouched as well.
                        if (!cio.Suspend)
                        {
                            NodePath path = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(request.DisplayNode);
                            Node node = path.First;
                            // When the occurrence and its instance use different storage
                            // providers, the full scene path becomes the override path, while the
                            // node written to is still the first node of the relative path.
                            if (cio._StorageProvider != cio.ComponentInstance._StorageProvider)
                            {
                                path = scenePath;
                            }
                            Attribute attribute = node.Attributes.SetTransform(traitValue, View3DClientId, true, path);
                            // Deeper paths get higher priority, counting three path entries per
                            // level: a count of 3 gives depth 1 and priority 3, 6 gives priority
                            // 5, 9 gives priority 6.
                            int depth = path.Count / 3;
                            attribute.Priority = (depth > 1) ? ((byte) (depth + 3)) : ((byte) 3);
                        }
                        return;
                    }
                    displayNode.Attributes.SetTransform(traitValue, View3DClientId, false, null);
                    return;
                }
                case UpdateFlags.Selectability:
                {
                    // Here selectability depends only on IsPositioning; the visibility trait is
                    // not consulted.
                    displayNode.Attributes.SetSelectability(!instance.IsPositioning, View3DClientId);
                    return;
                }
                case UpdateFlags.Visibility:
                {
                    // A visibility change also refreshes selectability, in the same way as the
                    // Selectability case.
                    displayNode.Attributes.SetSelectability(!instance.IsPositioning, View3DClientId);
                    bool visible = (bool) instance.GetTraitValue(ComponentInstanceTraitName.VisibleTrait, request.DisplayNode);
                    ComponentInstanceOccurrence occurrence = null;
                    if (ComponentInstanceOccurrence.IsCIO(request.DisplayNode, out occurrence))
                    {
                        NodePath nodePath = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(request.DisplayNode);
                        AttributeTypes visibility = AttributeTypes.Visibility;
                        // If the occurrence has no visibility override of its own, the override
                        // held one level up is looked for and removed, so it no longer applies
                        // over the one set below.
                        VisibilityAttribute visibilityAttribute = nodePath.First.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(visibility, View3DClientId, nodePath) as VisibilityAttribute;
                        if (visibilityAttribute == null)
                        {
                            // The copy drops three leading entries, the same
                            // three-entries-per-level step used in the depth calculations; the
                            // original nodePath is kept for the write below.
                            NodePath parentPath = new NodePath(nodePath);
                            parentPath.PopFirst();
                            parentPath.PopFirst();
                            parentPath.PopFirst();
                            visibilityAttribute = parentPath.First.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(visibility, View3DClientId, parentPath) as VisibilityAttribute;
                            if (visibilityAttribute != null)
                            {
                                parentPath.First.Attributes.Remove(visibilityAttribute);
                            }
                        }
                        // A suspended occurrence still loses the parent-level override found
                        // above, but no new visibility override is written.
                        if (!occurrence.Suspend)
                        {
                            nodePath.First.Attributes.SetVisibility(visible, View3DClientId, View3DClientId, 0xfffc, nodePath);
                        }
                        return;
                    }
                    // Non-occurrence nodes set visibility directly on the group with no override
                    // path.
                    displayNode.Attributes.SetVisibility(visible, View3DClientId, View3DClientId);
                    return;
                }
                case UpdateFlags.Appearance:
                {
                    ComponentInstanceOccurrence occurrence = null;
                    bool isCio = ComponentInstanceOccurrence.IsCIO(request.DisplayNode, out occurrence);
                    Material m = instance.GetTraitValue(ComponentInstanceTraitName.MaterialTrait, request.DisplayNode) as Material;
                    ProteinMaterial proteinMaterial = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, request.DisplayNode) as ProteinMaterial;
                    // Protein materials are applied with the instance's protein resolution and
                    // then given a priority; plain materials below get no explicit priority.
                    if (proteinMaterial != null)
                    {
                        StdProteinMaterial material = base.GetProteinMaterial(proteinMaterial);
                        AppearanceAttribute appearanceAttribute = null;
                        if (isCio)
                        {
                            NodePath path = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(request.DisplayNode);
                            appearanceAttribute = path.First.Attributes.SetAppearanceAttribute(material, instance.ProteinMaterialResolution, path);
                        }
                        else
                        {
                            appearanceAttribute = displayNode.Attributes.SetAppearanceAttribute(material, instance.ProteinMaterialResolution, null);
                        }
                        // Depth-based priority uses the full scenePath even when the attribute
                        // sits on the relative path: a count of 15 gives 5, while 9 or less gives
                        // the floor of 3.
                        if (ApplicationInstance.ServiceManager.ApplicationService.UseDepthBasedCIApearanceAttributePriority)
                        {
                            byte depth = (byte) (scenePath.Count / 3);
                            appearanceAttribute.Priority = (depth > 3) ? depth : ((byte) 3);
                        }
                        else
                        {
                            appearanceAttribute.Priority = ApplicationInstance.ServiceManager.ApplicationService.DefaultCIAppearanceAttributePriority;
                        }
                    }
                    else if (m != null)
                    {
                        StdMaterial material = base.GetMaterial(m);
                        if (isCio)
                        {
                            // For occurrences the plain-material case writes to the first node of
                            // the full scenePath, with scenePath as the override path, not the
                            // relative occurrence path.
                            scenePath.First.Attributes.SetAppearanceAttribute(material, instance.MaterialResolution, scenePath, View3DClientId);
                        }
                        else
                        {
                            displayNode.Attributes.SetAppearanceAttribute(material, instance.MaterialResolution, null, View3DClientId);
                        }
                    }
                    // With neither material set, the appearance written for View3DClientId is
                    // removed, and so is any disabled attribute paired with it, such as the one
                    // added for resolution One.
                    if ((m == null) && (proteinMaterial == null))
                    {
                        if (isCio)
                        {
                            NodePath path = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(request.DisplayNode);
                            Attribute appearance = path.First.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Appearance, View3DClientId, path);
                            if (appearance != null)
                            {
                                // The paired disabled attribute is looked up through the
                                // appearance itself, so it is found and removed before the
                                // appearance is removed.
                                DisabledAttribute disablingAttribute = path.First.Attributes.GetDisabledAttributeByAttribute(appearance);
                                if (disablingAttribute != null)
                                {
                                    path.First.Attributes.Remove(disablingAttribute);
                                }
                                path.First.Attributes.Remove(appearance);
                            }
                        }
                        else
                        {
                            Attribute appearance = displayNode.Attributes.GetAttributeByAttributeTypeAndClientId(AttributeTypes.Appearance, View3DClientId);
                            if (appearance != null)
                            {
                                DisabledAttribute disablingAttribute = displayNode.Attributes.GetDisabledAttributeByAttribute(appearance);
                                if (disablingAttribute != null)
                                {
                                    displayNode.Attributes.Remove(disablingAttribute);
                                }
                                displayNode.Attributes.Remove(appearance);
                            }
                        }
                    }
                    return;
                }
                case UpdateFlags.AppearanceAsset:
                {
                    ProteinMaterial proteinMaterial = instance.GetTraitValue(ComponentInstanceTraitName.ProteinMaterialTrait, request.DisplayNode) as ProteinMaterial;
                    ComponentInstanceOccurrence occurrence = null;
                    bool isCio = ComponentInstanceOccurrence.IsCIO(request.DisplayNode, out occurrence);
                    // For a protein material the attributes collection is chosen first: the first
                    // node of the full scene path for occurrences, the group otherwise.
                    if (proteinMaterial != null)
                    {
                        Attributes attributes = null;
                        if (isCio)
                        {
                            attributes = scenePath.First.Attributes;
                        }
                        else
                        {
                            attributes = displayNode.Attributes;
                        }
                        bool found = false;
                        // Every existing protein appearance is visited; when several share the
                        // library name, the last match's AssetInstance is the one copied into the
                        // trait's material.
                        foreach (AppearanceAttribute existingAttribute in attributes.AppearanceAttributes)
                        {
                            if (existingAttribute.Appearance is StdProteinMaterial)
                            {
                                StdProteinMaterial existingMaterial = existingAttribute.Appearance as StdProteinMaterial;
                                if (existingMaterial.LibraryName == proteinMaterial.LibraryName)
                                {
                                    proteinMaterial.AssetInstance = existingMaterial.AssetInstance;
                                    found = true;
                                }
                            }
                        }
                        // A matching library name only reuses the existing asset instance; no
                        // appearance attribute is created or changed.
                        if (found)
                        {
                            return;
                        }
                        StdProteinMaterial material = base.GetProteinMaterial(proteinMaterial);
                        AppearanceAttribute appearanceAttribute = null;
                        if (isCio)
                        {
                            NodePath path = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(request.DisplayNode);
                            // The attribute goes into the collection taken from scenePath, while
                            // the override path given is the relative occurrence path.
                            appearanceAttribute = attributes.SetAppearanceAttribute(material, instance.ProteinMaterialResolution, path);
                        }
                        else
                        {
                            appearanceAttribute = attributes.SetAppearanceAttribute(material, instance.ProteinMaterialResolution, null);
                        }
                        // Unlike the Appearance case, this priority is always depth-based and does
                        // not check the application setting: a scenePath count of 12 gives 4, and
                        // 9 or less gives 3.
                        byte depth = (byte) (scenePath.Count / 3);
                        appearanceAttribute.Priority = (depth > 3) ? depth : ((byte) 3);
                        return;
                    }
                    // Without a protein material, the group's View3DClientId appearance is
                    // removed, looked up with the scene path as the override for occurrences.
                    Attribute appearance = displayNode.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Appearance, View3DClientId, isCio ? scenePath : null);
                    if (appearance != null)
                    {
                        displayNode.Attributes.Remove(appearance);
                    }
                    return;
                }
                case UpdateFlags.Bodies:
                {
                    // Bodies are resolved against the occurrence form of the display node and
                    // shown through ComponentInstanceOccurrence; the group's attributes are not
                    // touched.
                    PathedObject objectPath = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(request.DisplayNode);
                    Bodies bodies = (Bodies) instance.GetTraitValue(ComponentInstanceTraitName.BodiesTrait, objectPath);
                    ComponentInstanceOccurrence.ShowBodies(bodies, objectPath);
                    return;
                }
                case UpdateFlags.Child:
                {
                    // A child change arrives as two requests: Prior removes the node cached for
                    // the child present at that time, and After attaches whatever child is present
                    // then.
                    if (request.Timing == UpdateTiming.Prior)
                    {
                        if (displayNode != null)
                        {
                            displayNode.RemoveNode(instance.Child.GraphicsCache as Node);
                        }
                    }
                    else if (request.Timing == UpdateTiming.After)
                    {
                        base.AttachChild(displayNode, instance.Child);
                    }
                    return;
                }
            }
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        /// <summary>
        /// Detach handling is left entirely to the base factory.
        /// </summary>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        /// <summary>
        /// Dirty handling is left entirely to the base factory.
        /// </summary>
        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }

        /// <summary>
        /// Removes, for one flag, the View3DClientId attribute on the scene-pathed object's group
        /// or occurrence node. Transform, Visibility and Appearance are handled; any other flag, or
        /// a missing group or instance, does nothing. Nothing is put in its place, and a later
        /// OnUpdate for the same flag can write it again.
        /// </summary>
        public void Suspend(TypedPathedObject<IDisplayNode, IDisplayNode> scenePathedObj, UpdateFlags flag)
        {
            NodePath path = null;
            Group displayNode = base.GetNodeAndPathForPathedObject(scenePathedObj, out path) as Group;
            ComponentInstance instance = scenePathedObj.Object as ComponentInstance;
            if ((displayNode != null) && (instance != null))
            {
                ComponentInstanceOccurrence cio = null;
                bool isCio = ComponentInstanceOccurrence.IsCIO(scenePathedObj, out cio);
                switch (flag)
                {
                    case UpdateFlags.Transform:
                        if (isCio)
                        {
                            NodePath nodePath = null;
                            Node node = null;
                            // With a shared storage provider the override sits on the relative
                            // path's first node; otherwise the full path is used and the node is
                            // its third entry, so a path shorter than three returns without
                            // change.
                            if (cio._StorageProvider == cio.ComponentInstance._StorageProvider)
                            {
                                nodePath = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(scenePathedObj);
                                node = nodePath.First;
                            }
                            else
                            {
                                nodePath = path;
                                if (path.Count < 3)
                                {
                                    return;
                                }
                                node = nodePath.ToArray()[2];
                            }
                            // The lookup must use the same node and override path that OnUpdate
                            // used when it wrote the transform, or the attribute is not found and
                            // stays in place.
                            Attribute attribute = node.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Transform, View3DClientId, nodePath) as TransformAttribute;
                            if (attribute != null)
                            {
                                node.Attributes.Remove(attribute);
                            }
                        }
                        else
                        {
                            // For a non-occurrence the transform was written with no override
                            // path, so it is looked up the same way.
                            TransformAttribute attribute = displayNode.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Transform, View3DClientId, null) as TransformAttribute;
                            if (attribute != null)
                            {
                                displayNode.Attributes.Remove(attribute);
                            }
                        }
                        return;

                    case UpdateFlags.Visibility:
                        if (isCio)
                        {
                            // Occurrence visibility is removed only at the occurrence's own level;
                            // the parent-level override that OnUpdate may clear is not touched
                            // here.
                            NodePath nodePath = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(scenePathedObj);
                            Attribute attribute = nodePath.First.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Visibility, View3DClientId, nodePath) as VisibilityAttribute;
                            if (attribute != null)
                            {
                                nodePath.First.Attributes.Remove(attribute);
                            }
                        }
                        else
                        {
                            Attribute attribute = displayNode.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Visibility, View3DClientId, null) as VisibilityAttribute;
                            if (attribute != null)
                            {
                                displayNode.Attributes.Remove(attribute);
                            }
                        }
                        return;

                    case UpdateFlags.Appearance:
                        if (isCio)
                        {
                            // Only the appearance attribute is removed here; any disabled
                            // attribute paired with it stays in place.
                            NodePath nodePath = ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(scenePathedObj);
                            Attribute attribute = nodePath.First.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Appearance, View3DClientId, nodePath) as AppearanceAttribute;
                            if (attribute != null)
                            {
                                nodePath.First.Attributes.Remove(attribute);
                            }
                        }
                        else
                        {
                            Attribute attribute = displayNode.Attributes.GetAttributeByAttributeTypeAndClientIdAndOverridePath(AttributeTypes.Appearance, View3DClientId, null) as AppearanceAttribute;
                            if (attribute != null)
                            {
                                displayNode.Attributes.Remove(attribute);
                            }
                        }
                        return;
                }
            }
        }
    }
}
