using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Menus
{
    /// <summary>
    /// The menu of the move tool, opened by the options button of the move triad, beside it.
    /// </summary>
    public class MoveToolMenu : MenuWindow
    {
        public MoveToolMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.TopRight)
        {
            Frame.Layout = FrameLayout.Auto;
            Banner = new FrameBannerNone(Frame);
        }
    }
}
