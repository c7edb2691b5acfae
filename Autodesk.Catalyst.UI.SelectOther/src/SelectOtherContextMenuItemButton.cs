/*
 * Marks this context menu button as highlighted when its ribbon button is the one currently
 * selected in a SelectOtherMenu, then lets the base class set the background images.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.SelectOther.Controls
{
    class SelectOtherContextMenuItemButton : ContextMenuItemButton
    {
        public SelectOtherContextMenuItemButton(HeadsUpDisplay headsUpDisplay, RibbonControlButton ribbonControlButton) : base(headsUpDisplay, ribbonControlButton) { }

        protected override void SetBackGroundImages()
        {
            SelectOtherMenu displayPanel = HeadsUpDisplay as SelectOtherMenu;
            // For any other display type, neither Highlighted nor the base background images are
            // set.
            if (displayPanel != null)
            {
                // Highlighted is assigned before the base call.
                Highlighted = (displayPanel.SelectedButton == RibbonControlButton);
                base.SetBackGroundImages();
            }
        }
    }
}
