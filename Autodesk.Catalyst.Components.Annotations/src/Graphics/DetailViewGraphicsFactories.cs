/*
 * Builds the scene graphics used while editing a detail view, and the graphics of trail
 * annotations. A mask's group attaches its visible window as a child. Updating the mask also
 * drives an update of the window's own factory, which throws away the old outline and redraws the
 * window's profile. The window's group is translated to its XY position at creation, while trail
 * groups carry only the trail's visibility.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Draws the mask shown while a detail view is edited: its visible window.
    /// </summary>
    public class DetailViewMaskGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly DetailViewMaskGraphicsFactory Instance = new DetailViewMaskGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            DetailViewMask mask = request.DisplayNode.Object as DetailViewMask;
            if (mask == null)
                return;
            Group group = new Group(mask._StorageProvider);
            group.UserData = mask;
            AttachChild(group, mask.DetailViewVisibleWindow);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            DetailViewMask mask = request.DisplayNode.Object as DetailViewMask;
            // The window's graphics are redrawn with the mask (its Update redraws the mask in turn).
            if (mask != null && mask.DetailViewVisibleWindow != null)
            {
                // The window node is wrapped in a typed path object because the update request is
                // built from such a path. Calling the window's own factory rebuilds the window's
                // outline before the mask's base update runs.
                TypedPathedObject<IDisplayNode, IDisplayNode> window = new TypedPathedObject<IDisplayNode, IDisplayNode>(mask.DetailViewVisibleWindow);
                window.Object.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(window));
            }
            base.OnUpdate(request);
        }
    }

    /// <summary>
    /// Draws the window of a detail view mask: the outline of its shape at its place.
    /// </summary>
    public class DetailViewVisibleWindowGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly DetailViewVisibleWindowGraphicsFactory Instance = new DetailViewVisibleWindowGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            DetailViewVisibleWindow window = request.DisplayNode.Object as DetailViewVisibleWindow;
            if (window == null)
                return;
            // The placement keeps the window's x and y and forces z to 0; the outline's vertices
            // are then relative to that point.
            Group group = ProfileGraphics.CreatePlacedGroup(window._StorageProvider, window, new Point3d(window.Position.x, window.Position.y, 0));
            group.AddNode(ProfileGraphics.CreateOutline(window._StorageProvider, window.Profile));
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            DetailViewVisibleWindow window = request.DisplayNode.Object as DetailViewVisibleWindow;
            // If the node's scene group cannot be found, or the object is not a window, the base
            // update is skipped too.
            if (group == null || window == null)
                return;
            // The old outline is cleared first so repeated updates do not stack outlines; the
            // group keeps the translation set in OnCreate.
            group.ClearNodes();
            group.AddNode(ProfileGraphics.CreateOutline(window._StorageProvider, window.Profile));
            base.OnUpdate(request);
        }
    }

    /// <summary>
    /// Draws a trail annotation: a group that is shown while the trail is.
    /// </summary>
    public class TrailAnnotationGraphicsFactory : AnnotationGraphicsFactory
    {
        public static readonly TrailAnnotationGraphicsFactory Instance = new TrailAnnotationGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            TrailAnnotation trail = request.DisplayNode.Object as TrailAnnotation;
            if (trail == null)
                return;
            Group group = new Group(trail._StorageProvider);
            group.UserData = trail;
            // The group starts empty; only the trail's visibility is applied to it.
            group.Attributes.SetVisibility(trail.Visibility);
            request.Result = group;
        }
    }
}
