using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A context menu row for a ribbon combo box: its items open as a submenu.
    /// </summary>
    public class ContextMenuItemComboBox : ContextMenuItem
    {
        private RibbonControlComboBox mComboBox;

        public ContextMenuItemComboBox(HeadsUpDisplay headsUpDisplay, RibbonControlComboBox comboBox)
            : base(headsUpDisplay, comboBox)
        {
            mComboBox = comboBox;
            UniqueIdentifier = comboBox.UniqueIdentifier;
            Caption = comboBox.Text;
        }

        public RibbonControlComboBox ComboBox
        {
            get { return mComboBox; }
        }

        public override bool Enabled
        {
            get { return mComboBox.Enabled; }
        }

        public override bool HasSubMenu
        {
            get { return mComboBox.Items.Count > 0; }
        }

        /// <summary>
        /// The submenu lists the combo box's items, flush against this row's right edge.
        /// </summary>
        public override MenuWindow CreateSubMenu()
        {
            System.Drawing.Point nextLocation = Extents.Location;
            nextLocation.Offset(Extents.Width, 0);

            MenuWindow subMenu = new MenuWindow(nextLocation, HeadsUpDisplay.Window);
            subMenu.Parent = HeadsUpDisplay;
            subMenu.ParentMenuItem = this;
            subMenu.SetRibbonControls(mComboBox);
            return subMenu;
        }
    }

    /// <summary>
    /// A context menu row for an item of a ribbon combo box: a click selects the item.
    /// </summary>
    public class ContextMenuItemComboBoxItem : ContextMenuItem
    {
        private RibbonControlComboBox mComboBox;
        private RibbonControlComboBoxItem mItem;

        public ContextMenuItemComboBoxItem(HeadsUpDisplay headsUpDisplay, RibbonControlComboBox comboBox, RibbonControlComboBoxItem item)
            : base(headsUpDisplay, item)
        {
            mComboBox = comboBox;
            mItem = item;
            UniqueIdentifier = item.UniqueIdentifier;
            Caption = item.Text;
        }

        public override bool Enabled
        {
            get { return mComboBox.Enabled && mItem.Enabled; }
        }

        /// <summary>
        /// The item becomes the combo box's selected item, and the combo box's handler is told.
        /// </summary>
        public override void OnClick(PathedObject pathToObject)
        {
            mComboBox.SelectedItem = mItem;
            if (mComboBox.Handler != null)
            {
                mComboBox.Handler.OnSelectedValueChanged(mComboBox, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A context menu row for a ribbon menu item: its items open as a submenu, and a click runs its
    /// handler.
    /// </summary>
    public class ContextMenuItemRibbonMenuItem : ContextMenuItem
    {
        private RibbonControlMenuItem mMenuItem;

        public ContextMenuItemRibbonMenuItem(HeadsUpDisplay headsUpDisplay, RibbonControlMenuItem menuItem)
            : base(headsUpDisplay, menuItem)
        {
            mMenuItem = menuItem;
            UniqueIdentifier = menuItem.UniqueIdentifier;
            if (menuItem.Image != null)
            {
                Icon = menuItem.Image;
            }
            Caption = menuItem.Text;
        }

        public override bool Enabled
        {
            get { return mMenuItem.Enabled; }
        }

        public override RibbonControls RibbonControls
        {
            get { return mMenuItem.Items; }
        }

        public override void OnClick(PathedObject pathToObject)
        {
            Command command = mMenuItem.Handler as Command;
            if (command != null)
            {
                command.InvocationMethod = "Context Menu";
                command.Execute(mMenuItem);
                command.InvocationMethod = String.Empty;
            }
            else if (mMenuItem.Handler != null)
            {
                mMenuItem.Handler.OnClick(mMenuItem);
            }
        }
    }
}
