/*
 * Wraps a native marking menu obtained from a controller and acts as that menu's observer. Compose
 * asks the controller for a menu built from GetOptions, and items are then placed by Position.
 * Each item's value holds a command id, which is used to look up text, icon, tooltip and enabled
 * state in the application's command and ribbon control registries. Show refreshes the overflow
 * menu, registers this object as observer, fires the show event and calls the controller. After
 * that call returns, it marks the menu down, fires the hide event and clears the overflow items.
 * Choices and tooltip requests come back through the observer methods, which raise item-selected
 * events or show ribbon-control tooltips.
 */
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Settings;
using ToolTip = Autodesk.Catalyst.Components.Controls.Objects.ToolTip;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    public class AirMarkingMenu : IMarkingMenuObserver
    {
        /// <summary>
        /// True only while Show is inside the controller's show call; Show returns early while it
        /// is set.
        /// </summary>
        protected bool mIsUp = false;
        private Application mApplication = null;
        /// <summary>
        /// Obtained from MarkingMenuCtrlMgd.GetInstance when each instance is created.
        /// </summary>
        private MarkingMenuCtrlMgd mController = MarkingMenuCtrlMgd.GetInstance();
        /// <summary>
        /// Null until Compose runs. Both AddItem overloads, RemoveItem, EnableItem and DisableItem
        /// do nothing while it is null.
        /// </summary>
        protected MarkingMenuMgd mMarkingMenu = null;
        /// <summary>
        /// Set only by AddOverflowMenu and cleared only by RemoveOverflowMenu.
        /// </summary>
        private AirMenu mOverflowMenu = null;
        protected string mUniqueIdentifier = "";
        /// <summary>
        /// Tooltips currently shown for an item. hideToolTip closes them and drops the reference.
        /// </summary>
        protected ToolTips mTooltips = null;

        #region Constructor/Destructor
        public AirMarkingMenu(Application application)
        {
            mApplication = application;
            UseLongTextForCtxMenu = false;
        }

        ~AirMarkingMenu()
        {
            mMarkingMenu = null;
            mController = null;
        }
        #endregion

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public bool HasOverflowMenu
        {
            get
            {
                // False before Compose; otherwise reports what the native menu says.
                return ((mMarkingMenu != null) && mMarkingMenu.HasOverflowMenu());
            }
        }

        protected AirMenu OverflowMenu
        {
            get
            {
                return mOverflowMenu;
            }
        }

        /// <summary>
        /// Write-only. The value is forwarded to an existing overflow menu, and is not stored for
        /// one added later.
        /// </summary>
        protected bool UseLongTextForCtxMenu
        {
            set
            {
                if (mOverflowMenu != null)
                    mOverflowMenu.UseLongTextForCtxMenu = value;
            }
        }

        #region Protected Methods
        /// <summary>
        /// Creates the item at the slot, or relabels the one already there. No command, icon or
        /// tooltip is attached.
        /// </summary>
        protected virtual void AddItem(Position position, string text)
        {
            if (mMarkingMenu != null)
            {
                if (mMarkingMenu.HasItem(position))
                {
                    MarkingMenuItemMgd menuItem = mMarkingMenu.Item(position);
                    menuItem.SetText(text);
                }
                else
                {
                    mMarkingMenu.AddItem(position, text);
                }
            
            }
        }

        /// <summary>
        /// Checks Position values 0 to 7 for an item whose value equals the string, using ordinal
        /// string equality.
        /// </summary>
        protected bool ContainsItem(string value)
        {
            bool hasItem = false;
            for (int i = 0; i < 8; ++i)
            {
                if (mMarkingMenu.HasItem((Position)i) && mMarkingMenu.Item((Position)i).Value() == value)
                {
                    hasItem = true;
                    break;
                }
            }

            return hasItem;
        }

        /// <summary>
        /// Returns the first match in position order 0 to 7, or null.
        /// </summary>
        public MarkingMenuItemMgd GetItem(string value)
        {
            for (int i = 0; i < 8; ++i)
            {
                if (mMarkingMenu.HasItem((Position)i) && mMarkingMenu.Item((Position)i).Value() == value)
                {
                    return mMarkingMenu.Item((Position)i);
                }
            }
            return null;
        }

        /// <summary>
        /// Reuses and relabels an item already at the slot. UpdateItemWithCommand then stores cmdId
        /// as the item's value and fills in the icon and tooltip, leaving the enabled state
        /// unchanged.
        /// </summary>
        protected virtual void AddItem(Position position, string text, Bitmap icon, string cmdId)
        {
            if (mMarkingMenu != null)
            {
                MarkingMenuItemMgd menuItem = null;
                if (mMarkingMenu.HasItem(position))
                {
                    menuItem = mMarkingMenu.Item(position);
                    menuItem.SetText(text);
                }
                else
                {
                    menuItem = mMarkingMenu.AddItem(position, text);
                }

                if (menuItem != null)
                {
                    this.UpdateItemWithCommand(menuItem, cmdId, icon, text, false);
                }
                    

            }
        }

        /// <summary>
        /// Both overloads do nothing when no overflow menu has been added.
        /// </summary>
        public void SetOverflowItems(RibbonControls ribbonItems, int defaultItemIdx)
        {
            if (mOverflowMenu != null)
                mOverflowMenu.SetItems(ribbonItems, defaultItemIdx);
        }

        public void SetOverflowItems(RibbonControls ribbonItems)
        {
            if (mOverflowMenu != null)
                mOverflowMenu.SetItems(ribbonItems);
        }
        #endregion

        #region Public Methods
        public virtual bool IsShowing()
        {
            return mIsUp;
        }

        protected virtual void Compose()
        {
            // Any menu held before is replaced by the one the controller returns.
            if (mController != null)
            {
                MarkingMenuOptionsMgd options = this.GetOptions();
                mMarkingMenu = mController.ComposeMarkingMenu(options);
            }
        }

        protected virtual void AddOverflowMenu()
        {
            if (mMarkingMenu != null)
            {
                // The overflow wrapper is created only when the native menu returns a menu.
                MenuMgd overflowmenu = mMarkingMenu.AddOverflowMenu();
                if (overflowmenu != null)               
                    mOverflowMenu = new AirMenu(Application, overflowmenu);
            }
        }

        protected virtual void RemoveOverflowMenu()
        {
            // All three conditions must hold; otherwise the wrapper reference is kept.
            if (mMarkingMenu != null && mOverflowMenu != null && mMarkingMenu.HasOverflowMenu())
            {
                mMarkingMenu.RemoveOverflowMenu();
                mOverflowMenu = null;
            }
        }

        /// <summary>
        /// Always circular with a scaling factor of 1.0. The theme is dark only when the general
        /// settings report the Dark theme; missing settings give the light theme.
        /// </summary>
        protected virtual MarkingMenuOptionsMgd GetOptions()
        {
            MarkingMenuOptionsMgd options = new MarkingMenuOptionsMgd();
            options.MenuLayout = Layout.CIRCULAR;

            options.MenuTheme = Theme.LIGHT;
            if (mApplication != null && mApplication.GeneralAppSettings != null && mApplication.GeneralAppSettings.mTheme == UITheme.Dark)
                options.MenuTheme = Theme.DARK;

            options.ScalingFactor = 1.0f;

            return options;
        }

        #region MarkingMenu Visibility and Toggling
        public virtual void Show(Window sender)
        {
            // Cursor.Position is in screen coordinates, and Show passes it on unchanged.
            System.Drawing.Point location = System.Windows.Forms.Cursor.Position;
            Show(location, sender);
        }

        public virtual void Show(System.Drawing.Point location, Window sender)
        {
            // Ignored while the menu is already up, or before Compose has produced a menu.
            if (!mIsUp && mController != null && mMarkingMenu != null)
            {
                // The overflow refresh runs before the menu appears, so handlers of the update
                // event can fill it.
                UpdateOverflow();

                // The observer is set on each showing so that choices and tooltip calls reach this
                // object.
                mMarkingMenu.SetObserver(this);

                mIsUp = true;
                AirMenuEvents airActions = mApplication.EventManager[Events.AirMenuEvents.StaticName] as AirMenuEvents;
                if (airActions != null)
                    airActions.FireShow(this);
                // The middle mouse button is passed in both calls. With a sender, its client
                // window handle is passed; otherwise null.
                if (sender != null)
                    mController.ShowMarkingMenu(mMarkingMenu, MouseButton.MIDDLE, location.X, location.Y, sender.ClientWindow.Handle); 
                else
                    mController.ShowMarkingMenu(mMarkingMenu, MouseButton.MIDDLE, location.X, location.Y, null);  


                // Reached once the controller call returns; the hide event follows.
                mIsUp = false;
                if (airActions != null)
                    airActions.FireHide(this);

                // IDSDK-12180 - clear the items in the overflow to prevent marking menu
                // from being cleared
                if (mOverflowMenu != null)
                    mOverflowMenu.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Fires the update-overflow event only when an overflow menu exists, passing this menu to
        /// the handlers.
        /// </summary>
        protected virtual void UpdateOverflow()
        {
            if (mOverflowMenu != null)
            {
                AirMenuEvents airActions = mApplication.EventManager[Events.AirMenuEvents.StaticName] as AirMenuEvents;
                if (airActions != null)
                    airActions.FireUpdateOverflowItems(this);
            }
        }

        #region IMarkingMenuObserver Methods
        public virtual void OnPreShow() { }

        public virtual void OnPostShow() { }
        #endregion

        protected void RemoveItem(Position itemPosition)
        {
            if (mMarkingMenu != null)
                mMarkingMenu.RemoveItem(itemPosition);
        }

        /// <summary>
        /// Checkable items flip their checked state first. The event fires even for a null item,
        /// wrapped in an AirMenuItem.
        /// </summary>
        protected void ChooseItem(MarkingMenuItemMgd item)
        {
            if (item != null && item.IsCheckable())
                item.SetChecked(!item.IsChecked());

            AirMenuEvents airActions = mApplication.EventManager[Events.AirMenuEvents.StaticName] as AirMenuEvents;
            if (airActions != null)
            {
                AirMenuItem menuItem = new AirMenuItem(item);
                airActions.FireItemSelected(menuItem);
            }
        }

        public void EnableItem(Position position)
        {
            if (mMarkingMenu != null)
                mMarkingMenu.EnableItem(position);
        }

        public void DisableItem(Position position)
        {
            if (mMarkingMenu != null)
                mMarkingMenu.DisableItem(position);
        }

        /// <summary>
        /// Update the marking menu item representing a command with the desired icon, text and optionally, the 
        /// desired enable/disable state.
        /// </summary>
        /// <param name="item">A marking menu item.</param>
        /// <param name="commandID">The id of a command in the Framework registered with the Framework's ControlManager.</param>
        /// <param name="iconData">Icon to use for the menu item</param>
        /// <param name="label">Text to use for the menu item</param>
        /// <param name="updateEnableState">True to disable the item if the command is disabled/suspended.</param>
        /// <remarks>
        /// When updateEnableState is false the enabled state of the item is left unchanged.
        ///</remarks>
        protected void UpdateItemWithCommand(MarkingMenuItemMgd item, string commandID, Bitmap iconData, string label, bool updateEnableState)
        {
            if (item == null)
                return;

            // The value is set in every case, so the item carries commandID even when no command
            // or control is found.
            item.SetValue(commandID);
            
            // An explicit icon and label take priority; the ribbon control fills only the ones
            // left null.
            if (iconData != null)
                item.SetIconData(iconData);

            if (label != null)
                item.SetText(label);

            // use the command stored in the framework to find RibbonControls
            if (this.Application.CommandManager.Commands.ContainsKey(commandID))
            {
                // A null registry entry stops here, after the value, icon and label have already
                // been applied.
                Framework.Objects.Command command = this.Application.CommandManager.Commands[commandID];
                if (command == null)
                    return;

                RibbonControl ribbonControl = Application.ControlManager.LookUpRibbonControlByCommand(command);
                if (ribbonControl != null)
                {
                    // The control's icon is converted to a 16x16 bitmap, as on the other image
                    // paths.
                    if (iconData == null && ribbonControl.Icon != null)
                        item.SetIconData(ImageCacheManager.GetImageFromIcon(ribbonControl.Icon, new System.Drawing.Size(16, 16)));
                    // Uses the control's Text here, not its ShortText.
                    if (label == null)
                        item.SetText(ribbonControl.Text);
                    if (updateEnableState)
                        item.SetEnabled(ribbonControl.Enabled);
                
                    // Only the first tooltip is used, and only if it is a FullToolTip. For
                    // example, title "Copy" and content "Copies items" give "<b>Copy</b><br>Copies
                    // items"; non-string content adds nothing after the break.
                    if (ribbonControl.ToolTips != null && ribbonControl.ToolTips.Count > 0)
                    {
                        FullToolTip toolTip = ribbonControl.ToolTips.First() as FullToolTip;

                        if (toolTip != null) // could be null for short tooltips
                        {
                            string markingMenuToolTip = @"<b>" + toolTip.Title + @"</b>";
                            markingMenuToolTip += "<br>";
                            markingMenuToolTip += toolTip.Content as string;
                            item.SetToolTip(markingMenuToolTip);
                        }   
                    }
                }
                else
                {
                    // Without a ribbon control, the command itself decides: the item is enabled
                    // only when the command is Enabled and not Suspended.
                    if (updateEnableState)
                        item.SetEnabled(command.Enabled && !command.Suspended);
                }
            }
        }

        /// <summary>
        /// Lets the ribbon control supply the icon and label, and updates the enabled state.
        /// </summary>
        protected void UpdateItemWithCommand(MarkingMenuItemMgd item, string commandID)
        {
            UpdateItemWithCommand(item, commandID, null, null, true);
        }
        #endregion

        #region IMarkingMenuObserver Methods

        public bool updateMarkingMenu()
        {
            return false;
        }

        public void itemOptionBoxChosen()
        {
        }

        public virtual void itemChosen(MarkingMenuItemMgd item)
        {
            // A subclass override keeps the check toggling and the item-selected event only by
            // calling this version.
            ChooseItem(item);
        }

        /// <summary>
        /// Clearing the reference makes a second call do nothing.
        /// </summary>
        public void hideToolTip()
        {
            if (mTooltips != null)
            {
                mTooltips.Close();
                mTooltips = null;
            }
        }

        public virtual bool managesToolTips()
        {
            return true;
        }

        public virtual bool showItemToolTip(MarkingMenuItemMgd item, int x, int y)
        {
            //! tool tip handling by default looks up MarkingMenuItemMgd command and uses that rather as tooltip text,
            //  we want to check RibbonControl.ToolTips instead and if null go with Command.TooltipText...
          
            string cmdId = item.Value();

            // The item's value is looked up as a ribbon control id. Its tooltips are shown as a
            // whole, without building any text.
            RibbonControl btn = mApplication.ControlManager.LookUpRibbonControlById(cmdId);
            if (btn != null && btn.ToolTips!=null)
            {
                mTooltips = btn.ToolTips;                
                mTooltips.Show();
            }
            else
            {
                FullToolTip tt = null;
                // Without such a control, only the undo command gets a tooltip, taken from the
                // quick access toolbar's standard undo item; other commands show none.
                if (this.mApplication.CommandManager.Commands.ContainsKey(cmdId))
                {
                    var cmd = this.mApplication.CommandManager.Commands[cmdId];
                    if ( cmd != null && cmd.UniqueIdentifier == Interfaces.Names.Commands.CommandUndo)
                    {
                        tt = this.Application.QuickAccessToolBar.GetStandardItemTooltip(QuickAccessStandardCommands.Undo) as FullToolTip;
                    }
                }

                if (tt != null)
                {
                    // A new collection holds the single tooltip, so hideToolTip can close it just
                    // as it closes ribbon tooltips.
                    mTooltips = new ToolTips("Marking Menu Tooltips");
                    mTooltips.Add(tt);
                    mTooltips.Show();
                }
            }

            // Returns true whether or not a tooltip was shown.
            return true;
        }
        #endregion
    }
}
