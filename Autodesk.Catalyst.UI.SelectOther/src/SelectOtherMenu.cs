using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using FrameworkWindow = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.UI.SelectOther.Controls
{
    /// <summary>
    /// The menu that lists the objects under a pick to choose another one: its button rows draw as
    /// highlighted the one that stands for the object selected now.
    /// </summary>
    public class SelectOtherMenu : MenuWindow
    {
        private RibbonControlButton mSelectedButton;

        public SelectOtherMenu(Point location, FrameworkWindow window)
            : base(location, window)
        {
        }

        /// <summary>
        /// The button of the object selected now, or null.
        /// </summary>
        public RibbonControlButton SelectedButton
        {
            get { return mSelectedButton; }
            set
            {
                mSelectedButton = value;
                Invalidate();
            }
        }

        protected override ContextMenuItem CreateMenuItem(RibbonControl ribbonControl, HeadsUpDisplay headsUpDisplay)
        {
            RibbonControlButton button = ribbonControl as RibbonControlButton;
            if (button == null || button is RibbonControlCheckBox || button is RibbonControlListButton)
            {
                return base.CreateMenuItem(ribbonControl, headsUpDisplay);
            }
            ContextMenuItem menuItem = new SelectOtherContextMenuItemButton(headsUpDisplay, button);
            Items.Add(menuItem);
            return menuItem;
        }
    }
}
