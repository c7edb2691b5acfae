/*
 * Builds and maintains the scene graphics for a Label. OnCreate wraps the label's shape in a Group
 * that carries visibility, disabled and optional depth-layer attributes, and OnUpdate keeps that
 * Group in step with later changes. Most update kinds are not handled here: they are re-sent as a
 * fresh update request to the graphics factory of node.Shape, so the Group owns only the
 * label-level attributes while the shape draws itself. Attach, detach and dirty requests go
 * straight to the base class helpers, and one shared instance is handed out through Instance.
 */
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class LabelGraphicsFactory : AnnotationGraphicsFactory
    {
        #region Static members

        /// <summary>
        /// Holds the shared factory; it is null until Instance is first read, then reused for every
        /// later read.
        /// </summary>
        private static LabelGraphicsFactory mInstance;

        public static LabelGraphicsFactory Instance { 
            get {
                if (mInstance == null)
                {
                    mInstance = new LabelGraphicsFactory();
                }
                return mInstance; 
            } 
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Protected so outside code goes through Instance, while derived factories can still call
        /// it.
        /// </summary>
        protected LabelGraphicsFactory()
        {
        }

        #endregion

        #region DisplayNodeGraphicsFactory Members

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Requests for objects that are not Labels leave request.Result unset and produce no
            // graphics.
            var node = request.DisplayNode.Object as Label;
            if (node == null)
            {
                return;
            }

            var rValue = new Group(node._StorageProvider);

            // The same byte.MaxValue - 108 value reappears as the second depth-layer argument
            // below and in OnUpdate, so keep every copy identical when changing one.
            rValue.Attributes.SetVisibility(node.Visibility, byte.MaxValue - 108);
            rValue.Attributes.Add(new DisabledAttribute(byte.MaxValue - 86));

            if (node.AlwaysOnTop)
            {
                // Only labels that are on top at creation get a depth layer here; later toggles
                // are handled by the OnTop, OnTopOff and Visibility cases of OnUpdate.
                rValue.Attributes.SetDepthLayer(byte.MaxValue - 123, byte.MaxValue - 108);
            }

            // UserData links the Group back to its Label, and AttachChild places the shape's
            // graphics under the Group before the result is published on the request.
            rValue.UserData = node;
            AttachChild(rValue, node.Shape);
            request.Result = rValue;
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath pathToNode;
            // Both the existing Group and the Label are needed; if either is missing the method
            // returns early and base.OnUpdate is not reached.
            var n = GetNodeAndPathFromRequest(request, out pathToNode) as Group;
            var node = request.DisplayNode.Object as Label;
            if (n == null || node == null)
            {
                return;
            }

            TypedPathedObject<IDisplayNode, IDisplayNode> childIteration;
            DisplayNodeGraphicsFactoryUpdateRequest newRequest;
            // The switch compares the whole Flags value, so a value equal to none of these cases
            // forwards nothing to the shape and only reaches base.OnUpdate.
            switch (request.Flags)
            {
                case UpdateFlags.LineWeight:
                    {
                        // Wraps the shape in its own path so that the shape's factory receives a
                        // request addressed to the shape, not to the label.
                        childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                        newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, UpdateFlags.LineWeight);
                        childIteration.Object.GraphicsFactory.Update(newRequest);

                    }
                    break;
                case UpdateFlags.StyleAppearance:
                    {
                        childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                        newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, UpdateFlags.StyleAppearance);
                        childIteration.Object.GraphicsFactory.Update(newRequest);
                    }
                    break;
                case UpdateFlags.Vertices:
                    {
                        childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                        newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, UpdateFlags.Vertices);
                        childIteration.Object.GraphicsFactory.Update(newRequest);
                    }
                    break;
                case UpdateFlags.OnTop:
                    {
                        // Sets the depth layer without checking node.AlwaysOnTop, then asks the
                        // shape to refresh its style appearance rather than passing OnTop on.
                        n.Attributes.SetDepthLayer(byte.MaxValue - 123, byte.MaxValue - 108);
                        childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                        newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, UpdateFlags.StyleAppearance);
                        childIteration.Object.GraphicsFactory.Update(newRequest);
                    }
                    break;
                case UpdateFlags.OnTopOff:
                    {
                        // Does nothing while the label still reports AlwaysOnTop, so an OnTopOff
                        // that arrives before the property has changed leaves the depth layer in
                        // place.
                        if (!node.AlwaysOnTop)
                        {
                            var vertexAlert = n.Attributes.DepthLayerAttribute;
                            // The Group may have no depth layer, for example when the label was
                            // created without AlwaysOnTop, so removal is guarded.
                            if (vertexAlert != null)
                            {
                                n.Attributes.Remove(vertexAlert);
                            }
                            childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                            newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, UpdateFlags.StyleAppearance);
                            childIteration.Object.GraphicsFactory.Update(newRequest);
                        }
                    }
                    break;
                case UpdateFlags.Visibility:
                    {
                        // Reconciles the depth layer with the current AlwaysOnTop value before
                        // forwarding the original Visibility flag to the shape.
                        if (node.AlwaysOnTop)
                        {
                            n.Attributes.SetDepthLayer(byte.MaxValue - 123, byte.MaxValue - 108);
                        }
                        else
                        {
                            var labelDepthAlert = n.Attributes.DepthLayerAttribute;
                            if (labelDepthAlert != null)
                            {
                                n.Attributes.Remove(labelDepthAlert);
                            }
                        }
                        childIteration = new TypedPathedObject<IDisplayNode, IDisplayNode>(node.Shape);
                        newRequest = new DisplayNodeGraphicsFactoryUpdateRequest(childIteration, request.Flags);
                        childIteration.Object.GraphicsFactory.Update(newRequest);
                    }
                    break;
            }

            base.OnUpdate(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            ProcessDirty(request);
        }

        #endregion
    }
}
