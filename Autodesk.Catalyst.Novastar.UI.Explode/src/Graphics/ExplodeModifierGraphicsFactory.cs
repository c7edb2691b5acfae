/*
 * Hands the display node of a pull modifier to the modifier itself. Create makes an empty group
 * and lets the modifier fill it. Update and delete find that group again through the modifier's
 * GraphicsCache, let the modifier refresh or empty it, and only then run the base handling. A
 * modifier with no group in its cache is passed straight to the base.
 */
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Novastar.UI.Explode.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Graphics
{
    /// <summary>
    /// The graphics of the pull modifiers: a group that the modifier fills, refreshes and empties
    /// itself.
    /// </summary>
    internal class ExplodeModifierGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly ExplodeModifierGraphicsFactory Instance = new ExplodeModifierGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            ExplodeModifier modifier = request.DisplayNode.Object as ExplodeModifier;
            if (modifier == null)
                return;
            Group topNode = new Group(GlobalStorageProvider.Instance);
            // The group carries the modifier as UserData, so its nodes lead back to it.
            topNode.UserData = modifier;
            modifier.CreateNode(topNode);
            request.Result = topNode;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            ExplodeModifier modifier = request.DisplayNode.Object as ExplodeModifier;
            Group topNode = null != modifier ? modifier.GraphicsCache as Group : null;
            if (topNode != null)
                modifier.UpdateNode(topNode);
            base.OnUpdate(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            ExplodeModifier modifier = request.DisplayNode.Object as ExplodeModifier;
            Group topNode = null != modifier ? modifier.GraphicsCache as Group : null;
            if (topNode != null)
                modifier.DeleteNode(topNode);
            base.OnDelete(request);
        }
    }
}
