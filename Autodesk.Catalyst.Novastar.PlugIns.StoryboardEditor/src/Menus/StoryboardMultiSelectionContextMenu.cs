/*
 * Menu window for a selection of several entries, anchored bottom-left on the parent rectangle.
 * The show context's source becomes its command context.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus
{
    public class StoryboardMultiSelectionContextMenu : MenuWindow
    {
        public StoryboardMultiSelectionContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.BottomLeft)
        {
            base.CommandContext = context.Source;
        }
    }
}
