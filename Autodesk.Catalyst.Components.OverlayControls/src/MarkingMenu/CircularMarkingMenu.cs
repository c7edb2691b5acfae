/*
 * Builds a circular marking menu from an iterator over menu definition entries and runs the
 * command behind the chosen item. The constructor composes the underlying menu and walks the
 * iterator, adding one item for each leaf entry at the position stored with it. When the entry's
 * name is a registered command that has a ribbon control, the control's short text and image
 * replace the raw name. Each time the menu is shown, the overflow refresh places the overflow
 * menu's default item, if there is one, in the slot held by mContextMenuPosition. When an item is
 * chosen, highlighted objects are copied into an empty selection set before the command executes.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Linq;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    public class CircularMarkingMenu : AirMarkingMenu
    {
        /// <summary>
        /// Slot that UpdateOverflow clears and refills with the overflow menu's default item;
        /// starts as Position.S.
        /// </summary>
        protected Position mContextMenuPosition = Position.S;

        #region Constructor/Destructor

        /// <summary>
        /// The identifier is assigned before BuildItems. Because BuildItems is virtual and runs
        /// from this constructor, an override in a subclass runs before that subclass's own
        /// constructor body.
        /// </summary>
        public CircularMarkingMenu(Application application, string id, MarkingMenuIterator menuItr)
            : base(application)
        {
            mUniqueIdentifier = id;
            BuildItems(menuItr);
        }
        #endregion

        #region Protected Methods
        protected virtual void BuildItems(MarkingMenuIterator menuItr)
        {
            // Compose must come first: it creates mMarkingMenu, and the base AddItem does nothing
            // while that field is null.
            Compose();
            // The iterator is positioned with the "MenuItem" argument once. The loop then advances
            // with the argumentless Next until IsDone reports "MenuItems".
            menuItr.Next("MenuItem");

            while (!menuItr.IsDone("MenuItems"))
            {
                // BuildItem returns null for entries that have children, so those entries add
                // nothing.
                MarkingMenuStructItemInfo buildInfo = this.BuildItem(menuItr);
                if (buildInfo != null)
                {
                    System.Drawing.Bitmap image = null;
                    // The entry name is the label unless a ribbon control is found, and it is
                    // always the item's command id.
                    string text = buildInfo.Name;
                    // handle building ribbit items or more complicated custom items
                    if (Application.CommandManager.Commands.ContainsKey(buildInfo.Name))
                    {
                        Framework.Objects.Command cmd = Application.CommandManager.Commands[buildInfo.Name];
                        RibbonControl ribbonItem = Application.ControlManager.LookUpRibbonControlByCommand(cmd);
                        if (ribbonItem != null)
                        {
                            text = ribbonItem.ShortText;
                            image = ribbonItem.Image;
                            if (image == null && ribbonItem.Icon != null)
                            {
                                // A control without a bitmap gets a 16x16 bitmap made from its
                                // icon; with neither, image stays null.
                                image = ImageCacheManager.GetImageFromIcon(ribbonItem.Icon, new System.Drawing.Size(16, 16));
                            }
                        }
                    }
                    // The entry's Type is passed too. This class's AddItem drops it, and the base
                    // then attaches the command's tooltip without changing the enabled state.
                    this.AddItem(buildInfo.Position, text, buildInfo.Name, image, buildInfo.Type);
                }
                // Advancing outside the null check keeps the loop moving past skipped entries.
                menuItr.Next();
            }
        }

        /// <summary>
        /// The as cast also yields null when the current info is not a MarkingMenuStructItemInfo.
        /// </summary>
        protected MarkingMenuStructItemInfo BuildItem(MarkingMenuIterator itemItr)
        {
            if (!itemItr.HasChildren())
            {
                MarkingMenuStructItemInfo itemInfo = itemItr.CurrentItemInfo() as MarkingMenuStructItemInfo;
                return itemInfo;
            }
            return null;
        }

        /// <summary>
        /// Hook for subclasses that need the item type; the default ignores itemType.
        /// </summary>
        protected virtual void AddItem(Position position, string text, string cmdId, System.Drawing.Bitmap icon, string itemType)
        {
            base.AddItem(position, text, icon, cmdId);
        }

        /// <summary>
        /// Called from Show before the menu appears. The base fires the overflow-update event
        /// first, so DefaultItem is read only after handlers have filled the overflow menu.
        /// </summary>
        protected override void UpdateOverflow()
        {
            if (OverflowMenu != null)
            {                
                base.UpdateOverflow();

                RibbonControl defaultItem = OverflowMenu.DefaultItem;
                if (defaultItem != null)
                {
                    // Clearing the slot first means nothing is left from the previous item there,
                    // such as an icon the new default item lacks.
                    RemoveItem(mContextMenuPosition);

                    string cmdId = defaultItem.UniqueIdentifier;
                    string text = defaultItem.ShortText;
                    // Same image choice as in BuildItems: the bitmap, else a 16x16 bitmap from the
                    // icon, else no image.
                    if (defaultItem.Image != null)
                    {
                        AddItem(mContextMenuPosition, text, defaultItem.Image, cmdId);
                    }
                    else if (defaultItem.Image == null && defaultItem.Icon != null)
                    {
                        System.Drawing.Bitmap overridePreviewIcon = ImageCacheManager.GetImageFromIcon(defaultItem.Icon, new System.Drawing.Size(16, 16));
                        AddItem(mContextMenuPosition, text, overridePreviewIcon, cmdId);
                    }
                    else
                    {
                        AddItem(mContextMenuPosition, text, null, cmdId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without an active document. Otherwise the base fires the item-selected
        /// event, toggling checkable items, before the command runs.
        /// </summary>
        public override void itemChosen(MarkingMenuItemMgd item)
        {
            var doc = Application.ActiveDocument;
            if (doc == null)
                return;

            base.itemChosen(item);

            if (item != null)
            {
                // The selection is filled before Execute so the command sees the preselected
                // objects.
                PerformPreselect();
                
                string cmdId = item.Value();
                // The item's value is the command id set when it was added. Ids not registered
                // with the command manager are ignored.
                if (cmdId != null && doc!=null && !doc.IsClosing && this.Application.CommandManager.Commands.ContainsKey(cmdId))
                {
                    Framework.Objects.Command cmd = this.Application.CommandManager.Commands[cmdId];
                    if (cmd != null)
                    {
                        // The invocation method is "Marking Menu" only around Execute and is set
                        // back to empty afterwards.
                        cmd.InvocationMethod = "Marking Menu";
                        cmd.Execute();
                        cmd.InvocationMethod = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the selection set is empty; an existing selection is left as it is.
        /// </summary>
        protected void PerformPreselect()
        {
            //! when user preselects and then chooses a command, the command will not start immeediately
            //  as we need for selection to complete, so when user chooses a comamnd, grab the selection 
            //  with priority -- if there's no selection, copy the highlight set and make a selection


            if (Application!=null && Application.ActiveDocument != null && Application.ActiveDocument.SelectionSet!=null)
            {
                SelectionSet selectionSet = this.Application.ActiveDocument.SelectionSet;
                if (selectionSet.Count == 0)
                {
                    // The loop runs over a list built by ToList rather than over the highlight set
                    // itself.
                    var highlights = Application.ActiveDocument.HighlightSet.ToList();
                    if (highlights != null && highlights.Count != 0)
                    {
                        foreach (PathedObject po in highlights)
                        {
                            //! special cases to skip even if selectable
                            if (po.Object is HeadsUpDisplay)
                                continue;
                            if (po.Object is HeadsUpDisplayItem)
                                continue;

                            // Each remaining highlighted path is added unchanged.
                            Application.ActiveDocument.SelectionSet.Add(po);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
