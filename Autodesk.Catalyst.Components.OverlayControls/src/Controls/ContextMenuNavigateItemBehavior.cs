/*
 * Drives keyboard navigation of a context menu shown as a heads-up display. While the top menu of
 * a chain is up, Enter and the arrow keys are caught from the application's keyboard events and
 * turned into selection moves, submenu opens and closes, or a click. Begin and End must be called
 * in pairs: Begin suspends the hot-key manager and subscribes the key handler, and End resumes it
 * and unsubscribes. The handler finds the deepest open submenu by following each menu's
 * ActiveItem, and each change ends in a redraw of the document.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Utils;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
	public class ContextMenuNavigateItemBehavior : HeadsUpDisplayBehavior
	{
		public ContextMenuNavigateItemBehavior(HeadsUpDisplay headsUpDisplay): base(headsUpDisplay)
		{
		}

		public override void Begin()
		{
			// Only the top menu of a chain (no parent, or a parent that is not a MenuWindow) takes
			// over the keyboard, so nested submenus neither subscribe a second handler nor suspend
			// hot keys again.
			if ((null == this.HeadsUpDisplay.Parent) ||
				(false == (this.HeadsUpDisplay.Parent is MenuWindow)))
			{
				if (this.HeadsUpDisplay is MenuWindow)
				{
					// Hot keys are suspended so Enter and the arrows reach the menu instead of
					// firing application shortcuts.
					this.HeadsUpDisplay.Application.HotKeyManager.Suspend();
					KeyboardEvents keyboardEvents = this.HeadsUpDisplay.Application.EventManager.KeyboardEvents;
					keyboardEvents.OnKeyboardEventKeyDown += new KeyboardEventContextHandler(this.keyboardEvents_OnKeyboardEventKeyDown);
				}
			}
		}

		public override void End()
		{
			// Mirrors the test in Begin, so only the behavior that subscribed unsubscribes and
			// resumes hot keys.
			if ((null == this.HeadsUpDisplay.Parent) ||
				(false == (this.HeadsUpDisplay.Parent is MenuWindow)))
			{
				if (this.HeadsUpDisplay is MenuWindow)
				{
					this.HeadsUpDisplay.Application.HotKeyManager.Resume();
					KeyboardEvents keyboardEvents = this.HeadsUpDisplay.Application.EventManager.KeyboardEvents;
					// Removal works with a new delegate because delegates on the same target and
					// method compare equal.
					keyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(this.keyboardEvents_OnKeyboardEventKeyDown);
				}
			}
		}

		[EventHandlerPriority(byte.MaxValue)]
		private void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
		{
			// KeyValue 13 is Enter and 37 to 40 are Left, Up, Right and Down in the Windows Forms
			// key codes; every other key is ignored.
			if ((13 == context.KeyEventArgs.KeyValue) ||
				((context.KeyEventArgs.KeyValue >= 37) && (context.KeyEventArgs.KeyValue <= 40)))
			{
				MenuWindow menuWindow = this.HeadsUpDisplay as MenuWindow;
				// Keys pressed while the menu is hidden, or while it has no items, change nothing.
				if ((null != menuWindow) && (true == menuWindow.IsShowing()))
				{
					Point point = Cursor.Position;
					this.HeadsUpDisplay.Application.ActiveDocument.MDIChild.PointToClientWindow(point);

					if (menuWindow.Items.Count > 0)
					{
						ContextMenuItem activeItem = menuWindow.ActiveItem as ContextMenuItem;
						this.NavigateItem(menuWindow, activeItem, context.KeyEventArgs.KeyValue);
					}
				}
			}
		}

		private void NavigateItem(MenuWindow menuWindow, ContextMenuItem activeItem, int keyValue)
		{
			int index = 0;

			if (null == menuWindow)
			{
				return;
			}

			// With nothing active yet, the first key press only selects the first item, whichever
			// key it was.
			if (null == activeItem)
			{
				ContextMenuItem tempItem = menuWindow.Items[0] as ContextMenuItem;
				if (null != tempItem)
				{
					tempItem.Selected = true;
					menuWindow.ActiveItem = tempItem;
					menuWindow.Document.Draw(true);
					return;
				}
			}

			// Follows the active item's submenu down while one exists, so the key acts on the
			// innermost open menu; e.g. with an item active in the top menu and its submenu open,
			// activeMenu becomes that submenu.
			MenuWindow activeMenu = menuWindow;
			while ((null != activeMenu) && (null != activeMenu.ActiveItem) &&
				(null != (activeMenu.ActiveItem as ContextMenuItem).SubMenu))
			{
				if (false == (activeMenu.ActiveItem as ContextMenuItem).HasSubMenu)
				{
					break;
				}
				activeMenu = (activeMenu.ActiveItem as ContextMenuItem).SubMenu;
			}

			if (null == activeMenu)
			{
				return;
			}

			ContextMenuItem itemSelected = null;
			if (null != activeMenu)
			{
				itemSelected = activeMenu.SelectedItem;
			}

			// Falls back from the selected item to the active item, then to the first item, which
			// gets selected and consumes the key.
			if (null == itemSelected)
			{
				itemSelected = activeMenu.ActiveItem as ContextMenuItem;
			}

			if (null == itemSelected)
			{
				itemSelected = activeMenu.Items[0] as ContextMenuItem;
				if (null != itemSelected)
				{
					itemSelected.Selected = true;
					activeMenu.ActiveItem = itemSelected;
					menuWindow.Document.Draw(true);
					return;
				}
			}

			if ((keyValue == 39) || (keyValue == 37) || (keyValue == 13))
			{
				// Right opens the submenu if it is not showing; if that submenu's active item has
				// its own submenu, that one opens too, otherwise the submenu's first item is
				// selected.
				if ((keyValue == 39) && (true == itemSelected.HasSubMenu))
				{
					if ((null == itemSelected.SubMenu) || (itemSelected.SubMenu.IsShowing() == false))
					{
						itemSelected.PopSubMenu();
					}
					ContextMenuItem tempMenuItem = itemSelected.SubMenu.ActiveItem as ContextMenuItem;
					if ((null != tempMenuItem) && (true == tempMenuItem.HasSubMenu))
					{
						tempMenuItem.Selected = true;
						tempMenuItem.PopSubMenu();
						itemSelected.SubMenu.ActiveItem = tempMenuItem;
					}
					else
					{
						tempMenuItem = itemSelected.SubMenu.Items[0] as ContextMenuItem;
						if (null != tempMenuItem)
						{
							tempMenuItem.Selected = true;
							itemSelected.SubMenu.ActiveItem = tempMenuItem;
							menuWindow.Document.Draw(true);
							return;
						}
					}
					menuWindow.Document.Draw(true);
				}
				else if (keyValue == 37)
				{
					// Left selects the parent item in its owning menu and closes the submenu under
					// it; on the top menu there is no parent, so only a redraw happens.
					if ((null != activeMenu) && (null != activeMenu.ParentMenuItem))
					{
						activeMenu.ParentMenuItem.Selected = true;
						(activeMenu.ParentMenuItem.Owner as MenuWindow).ActiveItem = activeMenu.ParentMenuItem;
						activeMenu.ParentMenuItem.CloseSubMenu();
					}
					menuWindow.Document.Draw(true);
				}
				else if (keyValue == 13)
				{
					// Enter toggles an item's submenu open or closed, or clicks a leaf item and
					// then closes the whole menu chain.
					if (itemSelected.HasSubMenu)
					{
						if ((null != itemSelected.SubMenu) && (itemSelected.SubMenu.IsShowing() == true))
						{
							itemSelected.CloseSubMenu();
						}
						else
						{
							itemSelected.Selected = true;
							itemSelected.PopSubMenu();
						}
					}
					else
					{
						itemSelected.OnClick(null);
						this.CloseMenu(itemSelected.HeadsUpDisplay);
					}
				}
			}
			else if ((keyValue == 38) || (keyValue == 40))
			{
				// Up and Down step past separators and null entries; e.g. with items [A,
				// separator, B] and B selected, Up tries index 1, skips the separator and stops on
				// A at 0. At the first or last item the index stays where it is.
				index = activeMenu.Items.IndexOf(itemSelected);
				if (-1 != index)
				{
					if (keyValue == 38)
					{
						while (index > 0)
						{
							index--;
							if ((null != activeMenu.Items[index]) && (false == (activeMenu.Items[index] is ContextMenuItemSeparator)))
							{
								break;
							}
						}
					}
					else if (keyValue == 40)
					{
						while (index < (activeMenu.Items.Count - 1))
						{
							index++;
							if ((null != activeMenu.Items[index]) && (false == (activeMenu.Items[index] is ContextMenuItemSeparator)))
							{
								break;
							}
						}
					}

					if (index < 0)
					{
						index = activeMenu.Items.Count - 1;
					}
					if ((index > (activeMenu.Items.Count - 1)))
					{
						index = 0;
					}

					// The old item is unselected before the new one is made active, so only one
					// item draws as selected.
					itemSelected.Selected = false;
					activeMenu.ActiveItem = activeMenu.Items[index];
					if (activeMenu.ActiveItem is ContextMenuItem)
					{
						(activeMenu.ActiveItem as ContextMenuItem).Selected = true;
						activeMenu.MakeItemVisible(activeMenu.ActiveItem);
					}
					menuWindow.Document.Draw(true);
				}
			}
		}

		private void CloseMenu(HeadsUpDisplay hud)
		{
			// Hides this display and drops it from its window's list, then recurses up through
			// parent MenuWindows, so a click in a submenu closes every menu above it.
			hud.Hide();
			if (null != hud.Window)
			{
				hud.Window.HeadsUpDisplays.Remove(hud);
			}

			if (null != hud.Parent)
			{
				if (hud.Parent is MenuWindow)
				{
					this.CloseMenu(hud.Parent);
				}
			}
		}
	}
}
