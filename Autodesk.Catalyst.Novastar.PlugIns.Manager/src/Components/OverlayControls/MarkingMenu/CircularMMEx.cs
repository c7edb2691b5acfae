/*
 * A circular marking menu whose items stand for command IDs from the application's command
 * manager. BuildItems reads item definitions from the iterator and labels each item from its
 * ribbon control. It also records which command IDs sit at EAST and WEST. OnPreShow runs before
 * each display: it enables or disables items from command state and resolves the repeat-last
 * placeholder. It also swaps EAST and WEST to Done and Cancel while the active interactor supports
 * them, and restores the recorded IDs otherwise. itemChosen passes Done and Cancel to that
 * interactor and executes every other command with a marking-menu invocation tag.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.OverlayControls.Events;

using Autodesk.Catalyst.Components.Interfaces.Names;
using Commands = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    /// <summary>
    /// Item values are command IDs, the repeat-last placeholder, or ribbon control IDs; every
    /// lookup below keys off the string returned by Value().
    /// </summary>
    public class CircularMMEx : CircularMarkingMenu
    {
        /// <summary>
        /// Placeholder item value with no registered command behind it; it stands for
        /// CommandManager.LastCommandID, resolved when the menu is shown, chosen or hovered.
        /// </summary>
        private const string REPEAT_LASTCOMMAND_ID = "Autodesk.Catalyst.Novastar.RepeatLast";

        /// <summary>
        /// Held here as well as passed to the base class; UpdateOverflow and the repeat-last
        /// tooltip read it.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        /// <summary>
        /// Set only by the constructor; it gates AddDefaultOverFlowMenu and
        /// RemoveDefaultOverFlowMenu.
        /// </summary>
        private bool mHasOFMenu = false;

        /// <summary>
        /// Command ID that BuildItems found at EAST; OnPreShow puts it back when no modal
        /// Done/Cancel override applies.
        /// </summary>
        private string mDefaultEastCommandID;

        /// <summary>
        /// Command ID that BuildItems found at WEST; when it is the undo command, OnPreShow
        /// restores it with the undo icon and label.
        /// </summary>
        private string mDefaultWestCommandID;

        public CircularMMEx(Autodesk.Catalyst.Components.Framework.Objects.Application application, string id, MarkingMenuIterator menuItr, bool hasOFMenu): base(application, id, menuItr)
        {
            mApplication = application;
            mHasOFMenu = hasOFMenu;
        }

        public override void OnPreShow()
        {
            // Walks every Position enum value, so positions with no item come back null from Item
            // and are skipped.
            Array lOptions = Enum.GetValues(typeof(Position));

            foreach (Position lPosition in lOptions)
            {
                MarkingMenuItemMgd lItem = mMarkingMenu.Item(lPosition);

                if (lItem != null)
                {
                    string lItemValue = lItem.Value();

                    if (lItemValue != null)
                    {
                        // A value that is not a registered command is either the repeat-last
                        // placeholder or an ID that gets disabled further down.
                        if (base.Application.CommandManager.Commands.ContainsKey(lItemValue) == false)
                        {
                            if (lItemValue == REPEAT_LASTCOMMAND_ID)
                            {
                                // Resolves the placeholder to a real ID so the enabled check below
                                // tests the last command. For example, a placeholder resolving to
                                // a registered command X takes X's Enabled and Suspended state.
                                lItemValue = base.Application.CommandManager.LastCommandID;

                                // Nothing has run yet, so there is nothing to repeat.
                                if (string.IsNullOrEmpty(lItemValue) == true)
                                {
                                    lItem.SetEnabled(false);
                                    continue;
                                }

                                // Repeating the command that the active interactor is already
                                // running is blocked by disabling the item.
                                if (base.Application.ActiveDocument != null && base.Application.ActiveDocument.Interactors != null && base.Application.ActiveDocument.Interactors.ActiveInteractor != null && base.Application.ActiveDocument.Interactors.ActiveInteractor.Command != null && base.Application.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier == lItemValue)
                                {
                                    lItem.SetEnabled(false);
                                    continue;
                                }
                            }
                        }

                        // Uses the resolved ID, so a placeholder whose last command is now
                        // unregistered falls to the else branch and is disabled.
                        if (base.Application.CommandManager.Commands.ContainsKey(lItemValue) == true)
                        {
                            Autodesk.Catalyst.Components.Framework.Objects.Command lCommand = base.Application.CommandManager.Commands[lItemValue];

                            if (lCommand != null)
                            {
                                // Enabled only when the command is enabled and not suspended.
                                lItem.SetEnabled(lCommand.Enabled && !lCommand.Suspended);
                            }
                        }
                        else
                        {
                            lItem.SetEnabled(false);
                        }
                    }
                }
            }

            // With no document or active interactor, EAST and WEST are left as they already are.
            if (base.Application.ActiveDocument == null || base.Application.ActiveDocument.Interactors.ActiveInteractor == null)
            {
                return;
            }

            CommandForModelInteractor lCommandWithModalInteractions = base.Application.ActiveDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

            // Any CancelAndDone flag bit in the interactor's UIInteract turns on the override.
            if (lCommandWithModalInteractions != null && (lCommandWithModalInteractions.UIInteract & Interactor.SupportUIInteract.CancelAndDone) != 0)
            {
                // Note, if we are in an active modal command, override the MM Done and Cancel buttons.
                UpdateItemWithCommand(mMarkingMenu.Item(MarkingMenuLink.Position.EAST), Commands.CommandDone);
                UpdateItemWithCommand(mMarkingMenu.Item(MarkingMenuLink.Position.WEST), Commands.CommandCancel);
            }
            else
            {
                // Undoes an earlier Done/Cancel override by reinstating the IDs recorded in
                // BuildItems.
                UpdateItemWithCommand(mMarkingMenu.Item(MarkingMenuLink.Position.EAST), mDefaultEastCommandID);

                if (mDefaultWestCommandID == Commands.CommandUndo)
                {
                    // The undo item gets its icon and label here directly, matching the fallback
                    // BuildItems uses when undo has no ribbon control.
                    UpdateItemWithCommand(mMarkingMenu.Item(MarkingMenuLink.Position.WEST), mDefaultWestCommandID, Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.Undo_16.ToBitmap(), Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.ContextMenuLabel_Undo, true);
                }
                else
                {
                    UpdateItemWithCommand(mMarkingMenu.Item(MarkingMenuLink.Position.WEST), mDefaultWestCommandID);
                }
            }
        }

        protected override void BuildItems(MarkingMenuIterator menuItr)
        {
            // Compose runs before any item is read from the iterator.
            this.Compose();

            // Moves the iterator onto the first item entry; the loop then steps with Next() until
            // the item list is exhausted.
            menuItr.Next("MenuItem");

            while (menuItr.IsDone("MenuItems") == false)
            {
                // The base class reads position, name and type for the current entry and returns
                // null when no item can be built.
                MarkingMenuStructItemInfo lItemInfo = base.BuildItem(menuItr);

                if (lItemInfo != null)
                {
                    Bitmap lImage = null;

                    // Defaults to the command ID, which is the label used if no ribbon control is
                    // found and the command is not undo.
                    string lItemValue = lItemInfo.Name;

                    if (base.Application.CommandManager.Commands.ContainsKey(lItemInfo.Name))
                    {
                        Autodesk.Catalyst.Components.Framework.Objects.Command lCommand = base.Application.CommandManager.Commands[lItemInfo.Name];

                        // The ribbon control bound to the command provides the label and image, so
                        // the menu matches the ribbon.
                        RibbonControl lRibbonControl = base.Application.ControlManager.LookUpRibbonControlByCommand(lCommand);
                        if (lRibbonControl != null)
                        {
                            lItemValue = lRibbonControl.ShortText;
                            if (lImage == null)
                            {
                                lImage = lRibbonControl.Image;
                            }

                            // A control with only an icon gets it rendered at 16x16 through the
                            // image cache.
                            if (lImage == null && lRibbonControl.Icon != null)
                            {
                                lImage = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.ImageCacheManager.GetImageFromIcon(lRibbonControl.Icon, new Size(16, 16));
                            }
                        }
                        else
                        {
                            // Undo with no ribbon control falls back to resource label and icon.
                            if (lItemValue == Commands.CommandUndo)
                            {
                                lItemValue = Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.ContextMenuLabel_Undo;
                                lImage = Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.Undo_16.ToBitmap();
                            }
                        }

                        // The item's value stays the command ID, and the label is only display
                        // text; OnPreShow and itemChosen key off the value.
                        this.AddItem(lItemInfo.Position, lItemValue, lItemInfo.Name, lImage, lItemInfo.Type);
                    }
                    else
                    {
                        // Names that are neither registered commands nor the placeholder are not
                        // added to the menu.
                        if (lItemInfo.Name == REPEAT_LASTCOMMAND_ID)
                        {
                            this.AddItem(lItemInfo.Position, Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.MarkingMenuLabel_RepeatLast, lItemInfo.Name, lImage, lItemInfo.Type);
                        }
                    }
     
                    // Runs whether or not an item was added; if several entries share EAST or
                    // WEST, the last one read wins.
                    if (lItemInfo.Position == Position.EAST)
                    {
                        mDefaultEastCommandID = lItemInfo.Name;
                    }
                    else if (lItemInfo.Position == Position.WEST)
                    {
                        mDefaultWestCommandID = lItemInfo.Name;
                    }
                }

                menuItr.Next();
            }
        }

        protected override void UpdateOverflow()
        {
            // Looks up the named event group and lets its handlers fill the overflow items for
            // this menu; if that group is missing or of another type, nothing happens.
            AirMenuEvents eventArgs = mApplication.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            if (eventArgs != null)
            {
                eventArgs.FireUpdateOverflowItems(this);
            }
        }

        public override void itemChosen(MarkingMenuItemMgd item)
        {
            // With no active document the choice is ignored entirely, including the base
            // ChooseItem call.
            Document lDocument = base.Application.ActiveDocument;
            if(lDocument != null)
            {
                // A document that is closing ignores menu choices.
                if (lDocument.IsClosing == true)
                {
                    return;
                }

                // The base class sees every choice before any command runs.
                base.ChooseItem(item);

                if (item != null)
                {
                    CommandForModelInteractor lCommandWithModalInteractions = lDocument.Interactors.ActiveInteractor as CommandForModelInteractor;

                    // Same check as in OnPreShow, so Done and Cancel reach the modal interactor
                    // only while OnPreShow would have placed them.
                    if (lCommandWithModalInteractions != null && (lCommandWithModalInteractions.UIInteract & Interactor.SupportUIInteract.CancelAndDone) != 0)
                    {
                        if (item.Value() == Commands.CommandDone)
                        {
                            // Note, this will trigger the modal command to do its active job (i.e execute the create command) and then finish.
                            lCommandWithModalInteractions.OnDone();
                            return;
                        }
                        else if(item.Value() == Commands.CommandCancel)
                        {
                            // Note, this will trigger the modal command to cancel itself. E.g return to left over tool.
                            lCommandWithModalInteractions.OnCancel();
                            return;
                        }
                    }

                    // Preselect runs only for items that reach normal command execution; Done and
                    // Cancel returned above.
                    base.PerformPreselect();

                    RibbonControl lControl = null;

                    Autodesk.Catalyst.Components.Framework.Objects.Command lCommand = null;

                    switch (item.Value())
                    {
                        case null:
                        break;

                        case REPEAT_LASTCOMMAND_ID:
                        {
                            // The placeholder runs whatever LastCommandID names at the moment of
                            // choosing, paired with that command's ribbon control.
                            lCommand = base.Application.CommandManager.Commands[base.Application.CommandManager.LastCommandID];
                            if (lCommand != null)
                            {
                                lControl = base.Application.ControlManager.LookUpRibbonControlByCommand(lCommand);
                                ExecuteCommand(lCommand, lControl);
                            }
                        }
                        break;

                        default:
                        {
                            if (base.Application.CommandManager.Commands.ContainsKey(item.Value()))
                            {
                                lCommand = base.Application.CommandManager.Commands[item.Value()];

                                if (lCommand != null)
                                {
                                    lControl = base.Application.ControlManager.LookUpRibbonControlByCommand(lCommand);
                                    ExecuteCommand(lCommand, lControl);
                                }
                            }
                            else
                            {
                                // A value that is not a command ID is treated as a ribbon control
                                // ID, and the command comes from that control's handler.
                                lControl = base.Application.ControlManager.LookUpRibbonControlById(item.Value(), true);
                                if (lControl != null)
                                {
                                    if (lControl is RibbonControlButton)
                                    {
                                        // Only button and menu-item controls produce a command;
                                        // for any other control type lCommand stays null and
                                        // ExecuteCommand does nothing.
                                        lCommand = (lControl as RibbonControlButton).Handler as Autodesk.Catalyst.Components.Framework.Objects.Command;
                                    }
                                    else if (lControl is RibbonControlMenuItem)
                                    {
                                        lCommand = (lControl as RibbonControlMenuItem).Handler as Autodesk.Catalyst.Components.Framework.Objects.Command;
                                    }

                                    ExecuteCommand(lCommand, lControl);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        public override bool showItemToolTip(MarkingMenuItemMgd item, int x, int y)
        {
            // Only the repeat-last placeholder gets a custom tooltip; all other items use the base
            // behaviour.
            string lCommandID = item.Value();

            if (lCommandID == REPEAT_LASTCOMMAND_ID)
            {
                // A disabled repeat item shows no tooltip, and returning true keeps the base
                // tooltip from appearing.
                if (item.IsEnabled() == false)
                {
                    return true;
                }

                // The tooltip describes the last command, found through its ribbon control.
                lCommandID = base.Application.CommandManager.LastCommandID;
                if (base.Application.CommandManager.Commands.ContainsKey(lCommandID))
                {
                    Autodesk.Catalyst.Components.Framework.Objects.Command lCommand = base.Application.CommandManager.Commands[lCommandID];

                    RibbonControl lControl = mApplication.ControlManager.LookUpRibbonControlByCommand(lCommand);

                    if (lControl != null)
                    {
                        FullToolTip lToolTip = new FullToolTip();

                        // Content prefers the title of the control's first tooltip when that is a
                        // FullToolTip, and falls back to the control's Text.
                        string lToolTipText = lControl.Text;
                        if (lControl.ToolTips != null && lControl.ToolTips.Count > 0)
                        {
                            FullToolTip lTooltip = lControl.ToolTips.First() as FullToolTip;
                            if (lTooltip != null)
                            {
                                lToolTipText = lTooltip.Title;
                            }
                        }

                        lToolTip.Title = Autodesk.Catalyst.Novastar.PlugIns.Manager.Properties.Resources.MarkingMenuTooltip_RepeatLast;
                        lToolTip.Content = lToolTipText;
                        lToolTip.IsHelpEnabled = true;
                        // Links the tooltip's help to a fixed help topic ID.
                        lToolTip.HelpTopic = "LINK_ID_REPEAT";

                        // Replaces the current tooltip collection with one that holds only this
                        // tooltip.
                        mTooltips = new ToolTips("Marking Menu Tooltips");
                        mTooltips.Add(lToolTip);

                        mTooltips.Show();                       
                    }
                }
            }
            else
            {
                return base.showItemToolTip(item, x, y);
            }

            // Also reached when the last command is unregistered or has no ribbon control, so the
            // repeat item then shows no tooltip at all.
            return true;
        }

        /// <summary>
        /// Adds the overflow menu only when the constructor flag allows it.
        /// </summary>
        public void AddDefaultOverFlowMenu()
        {
            if (mHasOFMenu == true)
            {
                AddOverflowMenu();
            }
        }

        /// <summary>
        /// Removes the overflow menu only when the constructor flag allows it, mirroring
        /// AddDefaultOverFlowMenu.
        /// </summary>
        public void RemoveDefaultOverFlowMenu()
        {
            if (mHasOFMenu == true)
            {
                RemoveOverflowMenu();
            }
        }

        private void ExecuteCommand(Autodesk.Catalyst.Components.Framework.Objects.Command command, RibbonControl control)
        {
            // Null commands come from unresolved control handlers and are skipped.
            if (command != null)
            {
                // The tag is set only for the span of Execute, so code running inside it sees the
                // marking menu as the caller; afterwards it is reset to empty.
                command.InvocationMethod = "Marking Menu";
                command.Execute(control);
                command.InvocationMethod = string.Empty;
            }
        }
    }
}
