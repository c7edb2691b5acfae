/*
 * Makes and refreshes the display node of a snap point modifier. On create, it builds a group
 * tagged with the modifier, transformed to the modifier's position, that holds one instance per
 * geometry in the modifier's graphics list. On update, it resets only that transform, so a moved
 * point follows without a rebuild.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Modifiers
{
    /// <summary>
    /// The graphics of a snap point: its marker geometry placed at the point.
    /// </summary>
    public class SnapPointModifierGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly SnapPointModifierGraphicsFactory Instance = new SnapPointModifierGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            SnapPointModifier modifier = request.DisplayNode.Object as SnapPointModifier;
            // For any object that is not a snap point modifier, no result is set.
            if (modifier == null)
                return;
            Group group = new Group(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance);
            group.UserData = modifier;
            // The matrix built from the position places all the instances at the snap point
            // together.
            group.Attributes.SetTransform(new Matrix3d(modifier.Position), Clients.Catalyst, false);
            foreach (Geometry geometry in modifier.SnapPointModifierGraphics.GeometryList)
            {
                group.AddNode(new Instance(geometry));
            }
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            // Only the transform is refreshed; the instances made at create stay as they are, and
            // base.OnUpdate runs even when either cast fails.
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            SnapPointModifier modifier = request.DisplayNode.Object as SnapPointModifier;
            if (group != null && modifier != null)
            {
                group.Attributes.SetTransform(new Matrix3d(modifier.Position), Clients.Catalyst, false);
            }
            base.OnUpdate(request);
        }
    }
}
