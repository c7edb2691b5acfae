/*
 * Storyboard menu window opened bottom-left against the show context's parent rectangle. The
 * context menu's source is set as its command context.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus
{
    public class StoryboardContextMenu : MenuWindow
    {
        public StoryboardContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.BottomLeft)
        {
            base.CommandContext = context.Source;
        }
    }
}
