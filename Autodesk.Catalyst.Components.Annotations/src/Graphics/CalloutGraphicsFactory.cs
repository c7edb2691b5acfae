/*
 * Builds and maintains the scene-graph node for a callout through a single lazily created shared
 * factory. OnCreate wraps the callout in a Group and attaches its leaders and shape beneath it.
 * OnUpdate reacts to one update flag at a time. Depending on the flag, it adjusts the group's
 * depth layer, forwards a new update request to the shape's and each leader's own graphics
 * factory, or both, and then hands the request to the base class. Attach, detach and dirty
 * requests go to the base class's Process helpers, and delete requests are ignored.
 */
namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Graphics;

    /// <summary>
    /// This class handles the geometry generation and the maintnance of the scene graph
    /// for a callouts.  This class is a singleton.
    /// </summary>
    internal class CalloutGraphicsFactory : AnnotationGraphicsFactory
    {
        /// <summary>
        /// The singleton pattern used to provide visitor access to the ablitlty to
        /// build and display graphics.
        /// </summary>
        private static CalloutGraphicsFactory mInstance;

        /// <summary>
        /// Gets an instance of the CalloutGraphicsFactory.
        /// </summary>
        public static CalloutGraphicsFactory Instance
        {
            // The first read creates the instance, and every later read returns that same object.
            get
            {
                if (mInstance == null)
                {
                    mInstance = new CalloutGraphicsFactory();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Prevent outside code from constructing a visitor.
        /// </summary>
        protected CalloutGraphicsFactory()
        {
        }

        /// <summary>
        /// Called when the Callout is attached.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            // Attaching is handled entirely by the inherited ProcessAttach, using the request as
            // given.
            this.ProcessAttach(request);
        }

        /// <summary>
        /// Called when the object is to be displayed.
        /// </summary>
        /// <param name="request">Builds the node.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // When the display node's object is not a Callout, request.Result is left unset, so no
            // node is produced.
            Callout callout = request.DisplayNode.Object as Callout;

            if (callout == null)
            {
                return;
            }

            // The group is created with the callout's own storage provider, so the node belongs to
            // the same storage as the callout.
            Group group = new Group(callout._StorageProvider);

            // The callout itself is stored as the group's user data, and the group starts with the
            // callout's current visibility.
            group.UserData = callout;
            group.Attributes.SetVisibility(callout.Visibility);
            // Every callout group carries a DisabledAttribute from the moment it is created; it
            // turns off only the attributes of client 169, as the arrow's and the label's do.
            group.Attributes.Add(new DisabledAttribute(169));

            // Overlay0 is set only when AlwaysOnTop is true; otherwise no depth layer is set here
            // at all.
            if (callout.AlwaysOnTop == true)
            {
                group.Attributes.SetDepthLayer(DepthLayer.Overlay0); 
            }

            // Leaders are attached first and the shape second, both as children of the same group.
            this.AttachChild(group, callout.Leaders);
            this.AttachChild(group, callout.Shape);

            request.Result = group;
        }

        /// <summary>
        /// Called when a node needs updating.
        /// </summary>
        /// <param name="request">Updates the node.</param>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            // The path is filled by the out parameter but not used afterwards; only the node, cast
            // to Group, matters here.
            NodePath nodePath = null;
            Group group = this.GetNodeAndPathFromRequest(request, out nodePath) as Group;

            Callout callout = request.DisplayNode.Object as Callout;

            // If either cast fails, the method returns before base.OnUpdate, so the base class
            // never sees the request either.
            if ((group == null) || (callout == null))
            {
                return;
            }

            // request.Flags must equal one of the listed values exactly. Any other value, such as
            // Visibility, matches no case and only reaches base.OnUpdate.
            switch (request.Flags)
            {
                // A Dependent update is forwarded with the same flag to the shape first and then
                // to every leader. Each forwarded request uses a path rooted at that child node
                // alone.
                case UpdateFlags.Dependent:
                    TypedPathedObject<IDisplayNode, IDisplayNode> shapePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var shapeUrequest = new DisplayNodeGraphicsFactoryUpdateRequest(shapePath, UpdateFlags.Dependent);
                    shapePath.Object.GraphicsFactory.Update(shapeUrequest);
                     
                    foreach (Leader leader in callout.Leaders)
                    {
                        TypedPathedObject<IDisplayNode, IDisplayNode> leaderPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        var updateLeaderRequest = new DisplayNodeGraphicsFactoryUpdateRequest(leaderPath, UpdateFlags.Dependent);
                        leaderPath.Object.GraphicsFactory.Update(updateLeaderRequest);
                    }

                    break;
                // Overlay keeps the depth layer in step with AlwaysOnTop: it sets Overlay0 when
                // the flag is true and removes any existing depth-layer attribute when it is
                // false. Only the shape is then updated; leaders are not.
                case UpdateFlags.Overlay:
                    if (callout.AlwaysOnTop == true)
                    {
                        group.Attributes.SetDepthLayer(DepthLayer.Overlay0);
                    }
                    else
                    {
                        DepthLayerAttribute layerAttribute = group.Attributes.DepthLayerAttribute;

                        if (layerAttribute != null)
                        {
                            group.Attributes.Remove(layerAttribute);
                        }
                    }

                    // shapePath and shapeUrequest were declared in the Dependent case and are
                    // reused here, since all cases share the switch's scope.
                    shapePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    shapeUrequest = new DisplayNodeGraphicsFactoryUpdateRequest(shapePath, request.Flags);
                    shapePath.Object.GraphicsFactory.Update(shapeUrequest);

                    break;
                // Geometry follows the same pattern as Dependent: the shape first, then each
                // leader, all with the Geometry flag.
                case UpdateFlags.Geometry:
                    shapePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape );
                    shapeUrequest = new DisplayNodeGraphicsFactoryUpdateRequest(shapePath, UpdateFlags.Geometry);
                    shapePath.Object.GraphicsFactory.Update(shapeUrequest); 
                     
                    foreach (Leader leader in callout.Leaders)
                    {
                        TypedPathedObject<IDisplayNode, IDisplayNode> leaderPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        var updateLeaderRequest = new DisplayNodeGraphicsFactoryUpdateRequest(leaderPath, UpdateFlags.Geometry);
                        leaderPath.Object.GraphicsFactory.Update(updateLeaderRequest);
                    }

                    break;
                // LineType is forwarded to the shape and to every leader in the same order as
                // Geometry.
                case UpdateFlags.LineType:
                    shapePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    shapeUrequest = new DisplayNodeGraphicsFactoryUpdateRequest(shapePath, UpdateFlags.LineType);
                    shapePath.Object.GraphicsFactory.Update(shapeUrequest);

                    foreach (Leader leader in callout.Leaders)
                    {
                        TypedPathedObject<IDisplayNode, IDisplayNode> leaderPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        var updateLeaderRequest = new DisplayNodeGraphicsFactoryUpdateRequest(leaderPath, UpdateFlags.LineType);
                        leaderPath.Object.GraphicsFactory.Update(updateLeaderRequest);
                    }

                    break;
                // FillColor sets MainPage1 whatever the value of AlwaysOnTop, and nothing is
                // forwarded to the shape or leaders.
                case UpdateFlags.FillColor:
                    group.Attributes.SetDepthLayer(DepthLayer.MainPage1);
                    break;

                // OverlayFillColor applies the same depth-layer rule as Overlay, with the branches
                // tested in reverse order. The original flag is then passed on to the shape only.
                case UpdateFlags.OverlayFillColor:
                    if (callout.AlwaysOnTop == false)
                    {
                        DepthLayerAttribute layerAttribute = group.Attributes.DepthLayerAttribute;
                        if (layerAttribute != null)
                        {
                            group.Attributes.Remove(layerAttribute);
                        }
                    }
                    else
                    {
                        group.Attributes.SetDepthLayer(DepthLayer.Overlay0);
                    }

                    shapePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    shapeUrequest = new DisplayNodeGraphicsFactoryUpdateRequest(shapePath, request.Flags);
                    shapePath.Object.GraphicsFactory.Update(shapeUrequest);

                    break;
            }

            // Runs after every matched case and after unmatched flags too, as long as both the
            // group and the callout were found.
            base.OnUpdate(request);
        }

        /// <summary>
        /// Not implemeted.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        /// <summary>
        /// Called when the callout is detached.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            // Detaching is delegated to the inherited ProcessDetach.
            this.ProcessDetach(request);
        }

        /// <summary>
        /// Invalidates the callout.
        /// </summary>
        /// <param name="request">Request to update the node.</param>
        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            // Invalidation is delegated to the inherited ProcessDirty.
            this.ProcessDirty(request);
        }
    }
}
