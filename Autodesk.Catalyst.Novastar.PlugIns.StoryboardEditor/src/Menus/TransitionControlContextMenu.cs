/*
 * Menu window anchored at the bottom-left of the context's parent rectangle inside the context's
 * window, which carries the event's source as its command context.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus
{
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.OverlayControls.Windows;

    public class TransitionControlContextMenu : MenuWindow
    {
        public TransitionControlContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.BottomLeft)
        {
            CommandContext = context.Source;
        }
    }
}
