/*
 * Builds and maintains the scene-graph Group that draws an Arrow annotation, through one shared
 * factory instance. OnCreate wraps the arrow's Shape in a new Group that carries the arrow's
 * visibility, a disabled attribute, its transform and, when AlwaysOnTop is set, a depth layer.
 * OnUpdate either re-applies a group-level attribute or forwards the change to the Shape's own
 * graphics factory, depending on the request flag, and then defers to the base class. Attach,
 * detach and dirty requests go to the base processing, and delete does nothing here. Requests
 * whose display node is not an Arrow are ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Node = Autodesk.Catalyst.Components.Display.Scene.Node;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    internal class ArrowGraphicsFactory : AnnotationGraphicsFactory
    {
        /// <summary>
        /// Shared instance, created lazily on the first read of Instance and reused after that.
        /// </summary>
        private static ArrowGraphicsFactory mInstance = null;

        public static ArrowGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ArrowGraphicsFactory();
                }

                return mInstance;
            }
        }
        /// <summary>
        /// Protected, so callers outside derived classes obtain the factory through Instance.
        /// </summary>
        protected ArrowGraphicsFactory()
        {
        }
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Arrow arrow = request.DisplayNode.Object as Arrow;
            // A node that is not an Arrow returns without setting request.Result, so no graphics
            // are produced for it.
            if (arrow == null)
            {
                return;
            }

            // The group is created in the arrow's storage provider, and UserData links the scene
            // node back to the arrow it draws.
            Group group = new Group(arrow._StorageProvider);
            group.UserData = arrow;
            group.Attributes.SetVisibility(arrow.Visibility, 147);
            group.Attributes.Add(new DisabledAttribute(169));
            group.Attributes.SetTransform(arrow.Transform, 147, false);

            // A depth layer is added only for AlwaysOnTop arrows; otherwise the group has no
            // depth-layer attribute at creation.
            if (arrow.AlwaysOnTop)
            {
                group.Attributes.SetDepthLayer(132, 147);
            }

            // The Shape is attached as a child of the group, so its graphics sit under the group's
            // visibility and transform attributes.
            AttachChild(group, arrow.Shape);

            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            Arrow arrow = request.DisplayNode.Object as Arrow;
            // If either the scene node or the arrow cannot be resolved, the method returns before
            // base.OnUpdate runs.
            if (group == null || arrow == null)
            {
                return;
            }

            // The flags are compared by equality, so a value that matches none of the cases skips
            // all branches and only base.OnUpdate runs.
            switch (request.Flags)
            {
                // Besides resetting the group transform, a Transform update is also sent to the
                // Shape's factory.
                case UpdateFlags.Transform:
                    group.Attributes.SetTransform(arrow.Transform, 147, false);
                    DisplayNodeGraphicsFactoryUpdateRequest updateRequestForShape = new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(arrow.Shape), UpdateFlags.Transform);
                    arrow.Shape.GraphicsFactory.Update(updateRequestForShape);
                    break;
                case UpdateFlags.Visual:
                    // Visual updates toggle the depth layer: it is set when AlwaysOnTop is true
                    // and an existing one is removed when it is false, with the null check
                    // covering groups that never had one.
                    if (arrow.AlwaysOnTop)
                    {
                        group.Attributes.SetDepthLayer(132, 147);
                    }
                    else
                    {
                        DepthLayerAttribute depthLayerAttribute = group.Attributes.DepthLayerAttribute;
                        if (depthLayerAttribute != null)
                        {
                            group.Attributes.Remove(depthLayerAttribute);
                        }
                    }
                    break;
                // Style and Visibility are forwarded to the Shape's factory with the same flag;
                // the group's own attributes are not changed here.
                case UpdateFlags.Style:
                    DisplayNodeGraphicsFactoryUpdateRequest updateRequestForShapeStyle = new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(arrow.Shape), UpdateFlags.Style);
                    arrow.Shape.GraphicsFactory.Update(updateRequestForShapeStyle);
                    break;
                case UpdateFlags.Visibility:
                    DisplayNodeGraphicsFactoryUpdateRequest updateRequestForShapeVisibility = new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(arrow.Shape), UpdateFlags.Visibility);
                    arrow.Shape.GraphicsFactory.Update(updateRequestForShapeVisibility);
                    break;
                // A Vertices change is passed to the Shape's factory as a Transform update.
                case UpdateFlags.Vertices:
                    DisplayNodeGraphicsFactoryUpdateRequest updateRequestForShapeVertices = new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(arrow.Shape), UpdateFlags.Transform);
                    arrow.Shape.GraphicsFactory.Update(updateRequestForShapeVertices);
                    break;
                // Geometry needs no work at group level.
                case UpdateFlags.Geometry:
                    break;
            }

            // The base update runs after the case handling.
            base.OnUpdate(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }
    }
}
