/*
 * Presents a framed pop-up menu of ContextMenuItem controls inside a window, built either from
 * ribbon controls or from a combo box's items. The constructor turns a parent rectangle and an
 * anchor into a start point, mLocation, 2 units clear of a non-empty rectangle. SetRibbonControls
 * then creates the items, gives each a MenuItemPosition and calls LayoutRibbonControls, which
 * sizes the frame and bounds and shifts them by CalcaluteOffset so the menu stays in the window.
 * Show attaches the input behaviors, adds the menu to the window's heads-up displays, redraws and
 * queues an animation message. Draw clips the menu to VisiblePortion of its width, and the menu
 * counts as showing only once that portion reaches 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

namespace Autodesk.Catalyst.Components.OverlayControls.Windows
{
    public class MenuWindow : FrameWindow
    {
        /// <summary>
        /// Set only by the VisiblePortion setter (true at 1 or more) and cleared by Hide; Show
        /// never sets it.
        /// </summary>
        private bool mShowing;
        private ControlView mCellView;
        /// <summary>
        /// Top-left where the menu opens before CalcaluteOffset's shift; fixed in the constructor
        /// from mRectangle and mAnchor.
        /// </summary>
        protected Point mLocation;
        /// <summary>
        /// A zero size marks a bare point: the constructor then adds no padding and CalcaluteOffset
        /// uses point placement.
        /// </summary>
        private Rectangle mRectangle;
        /// <summary>
        /// Starts at 0; Draw clips the menu to this fraction of its width unless it is exactly 1.
        /// </summary>
        private float mVisiblePortion;
        private object mCommandContext;
        private RibbonControls mRibbonControls;
        private ContextMenuItem mParentMenuItem;
        private ContextMenuItem mSelectedItem;
        private HeadsUpDisplay mHudTrigger;
        private MenuWindowLocationAnchor mAnchor = MenuWindowLocationAnchor.Underneath;
        /// <summary>
        /// Filled by CreateMenuItem in creation order and read by MakeItemVisible; the combo-box
        /// SetRibbonControls does not add to it.
        /// </summary>
        private List<Control> mItems = new List<Control>();

        /// <summary>
        /// Builds a zero-size rectangle at the point, so no padding is added and the menu is later
        /// placed around the point.
        /// </summary>
        public MenuWindow(Point location, Autodesk.Catalyst.Components.Framework.Objects.Window window)
            : this(new Rectangle(location.X, location.Y, 0, 0), window, MenuWindowLocationAnchor.Underneath)
        {
        }

        public MenuWindow(Rectangle rectangle, Autodesk.Catalyst.Components.Framework.Objects.Window window, MenuWindowLocationAnchor anchor) : base(window.Application)
        {
            this.mAnchor = anchor;
            this.mRectangle = rectangle;
            switch (this.mAnchor)
            {
                // Against the parent rectangle the menu opens as underneath it: below it, or above
                // it where it does not fit below.
                case MenuWindowLocationAnchor.ParentRectangle:
                case MenuWindowLocationAnchor.Underneath:
                    this.mLocation = new Point(this.mRectangle.Left, this.mRectangle.Bottom);
                    // A zero-size rectangle is a bare point, so the 2-unit gap from it is left
                    // out; the same test appears in the other padded cases.
                    if (this.mRectangle.Size != Size.Empty)
                    {
                        this.mLocation.Offset(0, MenuWindow.PADDING.Bottom);
                    }
                    break;
                case MenuWindowLocationAnchor.Above:
                    this.mLocation = new Point(this.mRectangle.Left, this.mRectangle.Top);
                    if (this.mRectangle.Size != Size.Empty)
                    {
                        this.mLocation.Offset(0, -MenuWindow.PADDING.Top);
                    }
                    break;
                case MenuWindowLocationAnchor.Left:
                    this.mLocation = new Point(this.mRectangle.Left, this.mRectangle.Top);
                    if (this.mRectangle.Size != Size.Empty)
                    {
                        this.mLocation.Offset(-MenuWindow.PADDING.Left, 0);
                    }
                    break;
                // Against the top right corner the menu opens as on the right: beside it.
                case MenuWindowLocationAnchor.TopRight:
                case MenuWindowLocationAnchor.Right:
                    this.mLocation = new Point(this.mRectangle.Right, this.mRectangle.Top);
                    if (this.mRectangle.Size != System.Drawing.Size.Empty)
                    {
                        this.mLocation.Offset(MenuWindow.PADDING.Right, 0);
                    }
                    break;
                // At the cursor the menu opens as at a bare point: around the cursor.
                case MenuWindowLocationAnchor.Cursor:
                    // Cursor.Position is in screen coordinates; mRectangle plays no part in the
                    // location here.
                    this.mLocation = window.PointToClientWindow(System.Windows.Forms.Cursor.Position);
                    break;
            }
            this.mCellView = new ControlView(this);
            this.Window = window;
            this.Document = window.Document;
            this.KnockOut = true;
            this.Frame.Layout = FrameLayout.BannerBottomLeft;
            this.Banner = new FrameBannerNone(this.Frame);
            FrameBackgroundContextMenu frameBackgroundContextMenu = new FrameBackgroundContextMenu(this.Frame);
            frameBackgroundContextMenu.UseDefaultWidth = false;
            this.Background = frameBackgroundContextMenu;
        }

        /// <summary>
        /// Empty override, so the base Compose is not run for menus; sizing and placement happen in
        /// LayoutRibbonControls.
        /// </summary>
        protected override void Compose()
        {
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return this.HitTest(point);
        }

        /// <summary>
        /// Draws only for a ModelHeadsUpDisplayDrawContext; any other context draws nothing.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelDrawContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelDrawContext != null)
            {
                this.PushDefaultAttributes(context);
                ClippingRectangleAttribute attribute = null;
                // Example: portion 0.25 with bounds 200 wide gives a clip rectangle over the
                // leftmost 50. At the initial 0 the clip rectangle is 0 wide.
                if (1.0 != this.mVisiblePortion)
                {
                    Rectangle bounds = this.Bounds;
                    bounds.Width = (int)(this.mVisiblePortion * bounds.Width);
                    attribute = new ClippingRectangleAttribute(bounds);
                    modelDrawContext.PushAttribute(attribute);
                }
                base.Draw(context);
                this.mCellView.Draw(context);
                // Attributes are popped in reverse order of pushing: the clip first, then the
                // defaults.
                if (attribute != null)
                {
                    modelDrawContext.PopAttribute();
                }
                this.PopDefaultAttributes(modelDrawContext);
            }
        }

        /// <summary>
        /// False until VisiblePortion has been set to 1 or more, even after Show.
        /// </summary>
        public override bool IsShowing()
        {
            return this.mShowing;
        }

        /// <summary>
        /// Shows with no extra safe area for the dismiss behavior.
        /// </summary>
        public override void Show()
        {
            this.Show(Rectangle.Empty);
        }

        /// <summary>
        /// Hides the menu.
        /// </summary>
        public override void Hide()
        {
            // Only a menu whose VisiblePortion reached 1 is removed from the window and triggers a
            // redraw; either way it ends up not showing.
            if (this.mShowing == true)
            {
                //if we are closing a sub menu, make sure that we unhighlight the parent
                if (this.ParentMenuItem != null)
                {
                    this.ParentMenuItem.Highlighted = false;
                    this.ParentMenuItem = null;
                }

                this.Window.HeadsUpDisplays.Remove(this);
                this.Document.Draw(true);
            }

            this.mShowing = false;
        }

        /// <summary>
        /// Setting it also sets the showing state: values of 1 or more mark the menu as shown,
        /// lower values as not shown.
        /// </summary>
        public float VisiblePortion
        {
            get
            {
                return this.mVisiblePortion;
            }
            set
            {
                this.mVisiblePortion = value;
                this.mShowing = (this.mVisiblePortion >= 1.0f);
            }
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it affect MakeItemVisible.
        /// </summary>
        public List<Control> Items
        {
            get
            {
                return this.mItems;
            }
        }

        /// <summary>
        /// When non-null at Show, a command-context behavior is added with it and the ribbon
        /// controls.
        /// </summary>
        public object CommandContext
        {
            get
            {
                return this.mCommandContext;
            }
            set
            {
                this.mCommandContext = value;
            }
        }

        public ControlView ControlView
        {
            get
            {
                return this.mCellView;
            }
        }

        /// <summary>
        /// Set by SetRibbonControls(RibbonControls) and cleared to null by the combo-box overload.
        /// </summary>
        public RibbonControls RibbonControls
        {
            get
            {
                return this.mRibbonControls;
            }
        }

        /// <summary>
        /// The item that opened this menu as a submenu; Hide unhighlights it and clears it.
        /// </summary>
        public ContextMenuItem ParentMenuItem
        {
            get
            {
                return this.mParentMenuItem;
            }
            set
            {
                this.mParentMenuItem = value;
            }
        }

        public ContextMenuItem SelectedItem
        {
            get
            {
                return this.mSelectedItem;
            }
            set
            {
                this.mSelectedItem = value;
            }
        }

        /// <summary>
        /// The rectangle passed to the constructor, or a zero-size one at the point for the point
        /// constructor.
        /// </summary>
        public Rectangle ParentRectangle
        {
            get
            {
                return this.mRectangle;
            }
        }

        public HeadsUpDisplay HudTrigger
        {
            get
            {
                return this.mHudTrigger;
            }
            set
            {
                this.mHudTrigger = value;
            }
        }

        public MenuWindowLocationAnchor Anchor
        {
            get
            {
                return this.mAnchor;
            }
        }

        /// <summary>
        /// Builds the menu from the controls: strips an invisible separator at either end, creates
        /// one item per control through CreateMenuItem, labels each with a MenuItemPosition, then
        /// lays out. Items are added to the cell view as it stands.
        /// </summary>
        public void SetRibbonControls(RibbonControls ribbonControls)
        {
            this.mRibbonControls = ribbonControls;

            this.mCellView.Layout = ControlViewLayout.Menu;
            int count = 0;

            //check the first and last controls, and we don't want separators
            if (ribbonControls.Count > 0)
            {
                RibbonControlSeperator separator = ribbonControls[0] as RibbonControlSeperator;

                if (separator != null && separator.SeparatorStyle == RibbonControlSeparatorStyle.Invisible)
                {
                    ribbonControls.Remove(separator);
                }
            }

            // Checked again because the first removal can empty the collection, for example when
            // the only control is an invisible separator.
            if (ribbonControls.Count > 0)
            {
                RibbonControlSeperator separator = ribbonControls[ribbonControls.Count - 1] as RibbonControlSeperator;

                if (separator != null && separator.SeparatorStyle == RibbonControlSeparatorStyle.Invisible)
                {
                    ribbonControls.Remove(separator);
                }
            }


            foreach (RibbonControl ribbonControl in ribbonControls)
            {
                ContextMenuItem menuItem = this.CreateMenuItem(ribbonControl, this);

                if (menuItem != null)
                {
                    this.mCellView.Add(menuItem);

                    // Tests the control count, not the created items: a lone control gets Single
                    // and the loop stops.
                    if (ribbonControls.Count == 1)
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Single;
                        break;
                    }

                    // count only advances for controls that produced an item.
                    count++;
                    if (ribbonControl is RibbonControlSeperator)
                    {
                        ContextMenuItemSeparator contextMenuItemSeparator = menuItem as ContextMenuItemSeparator;

                        if (contextMenuItemSeparator != null)
                        {
                            if (contextMenuItemSeparator.HasTitle)
                            {
                                // if it's the first element
                                menuItem.MenuItemPosition = ((count == 1) ? MenuItemLocation.SeparatorWithTitleTop : MenuItemLocation.SeparatorWithTitle);
                            }
                            else
                            {
                                menuItem.MenuItemPosition = MenuItemLocation.SeparatorWithoutTitle;
                            }
                        }
                    }
                    else if (count == 1)
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Top;
                    }
                    else if (count == ribbonControls.Count)
                    {
                        // Bottom needs count to equal the control count, which holds only when
                        // every control produced an item. Example: three buttons get Top, Middle,
                        // Bottom.
                        menuItem.MenuItemPosition = MenuItemLocation.Bottom;
                    }
                    else
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Middle;
                    }
                }
            }

            // Runs after all items are in the cell view, since layout measures them.
            this.LayoutRibbonControls();
        }

        /// <summary>
        /// Lists the combo box's items as menu entries; with no ribbon controls, the
        /// command-context behavior in Show receives null. Positions follow the same Single, Top,
        /// Middle and Bottom rules as the other overload, without separators.
        /// </summary>
        public void SetRibbonControls(RibbonControlComboBox comboBox)
        {
            this.mRibbonControls = null;

            this.mCellView.Layout = ControlViewLayout.Menu;
            int count = 0;

            foreach (RibbonControlComboBoxItem item in comboBox.Items)
            {
                ContextMenuItemComboBoxItem menuItem = new ContextMenuItemComboBoxItem(this, comboBox, item);

                if (menuItem != null)
                {
                    // Only the cell view gets these items; Items stays as it was.
                    this.mCellView.Add(menuItem);

                    if (comboBox.Items.Count == 1)
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Single;
                        break;
                    }

                    count++;
                    if (count == 1)
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Top;
                    }
                    else if (count == comboBox.Items.Count)
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Bottom;
                    }
                    else
                    {
                        menuItem.MenuItemPosition = MenuItemLocation.Middle;
                    }
                }
            }

            this.LayoutRibbonControls();
        }

        /// <summary>
        /// additionalSafeArea is handed only to the dismiss behavior.
        /// </summary>
        public virtual void Show(Rectangle additionalSafeArea)
        {
            // Since mShowing turns true only at a VisiblePortion of 1, this returns early only for
            // a fully shown menu.
            if (this.IsShowing() == true)
            {
                return;
            }

            // Behaviors are added in this order into one composite, which Begin starts.
            HeadsUpDisplayCompositeBehavior behavior = new HeadsUpDisplayCompositeBehavior(this);            
            behavior.AddBehavior(new ContextMenuFadeBehavior(this, (uint)Dispatch.Event.MOUSE_MOVE));
            behavior.AddBehavior(new HeadsUpDisplayCloseOnEscapeBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnSelectBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnRMBDBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnLMBCBehavior(this));
            behavior.AddBehavior(new ContextMenuDismissBehavior(this, (uint)Dispatch.Event.MOUSE_MOVE, additionalSafeArea));
            behavior.AddBehavior(new ContextMenuScrollOnMouseWheelBehavior(this));
            behavior.AddBehavior(new ContextMenuScrollOnCMBDownAndMoveBehavior(this));
            behavior.AddBehavior(new ContextMenuNavigateItemBehavior(this));

            if (this.CommandContext != null)
            {
                behavior.AddBehavior(new HeadsUpDisplayCommandContextBehavior(this, this.CommandContext, this.mRibbonControls));
            }

            this.Behavior = behavior;
            this.Behavior.Begin();
            
            // The menu joins the window's heads-up displays after its behavior has begun, then the
            // document redraws.
            this.Window.HeadsUpDisplays.Add(this);
            this.Document.Draw();

            // The animation is queued on the window's message queue rather than run here.
            AnimateMenuMessage message = new AnimateMenuMessage(this);
            this.Window.MessageQueue.Add(message);
        }

        /// <summary>
        /// Scrolls the cell view so the active item sits inside the visible height with half an
        /// item's margin. height ends as the summed heights of Items up to and including the active
        /// item, which is its bottom in content coordinates; if the item is absent, it is the
        /// total.
        /// </summary>
        public void MakeItemVisible(HeadsUpDisplayItem activeItem)
        {
            int height = 0;
            int i = 0;
            for (i = 0; i < this.Items.Count; i++)
            {
                height += this.Items[i].Extents.Height;

                if (this.Items[i] == activeItem)
                    break;
            }


            int itemHeight = (activeItem as Control).Extents.Height;

            // Example: items 20 high, the fifth active, height 100, offset 0, visible height 80:
            // 100 + 10 + 0 = 110 > 80, so ChangeVisibleOffset gets 80 - 100 - 10 - 0 = -30. The
            // second test uses height - itemHeight, the item's top, minus half an item, and passes
            // the mirror amount.
            if (height + itemHeight / 2 + this.ControlView.VisibleOffset.Y> this.ControlView.VisibleHeight)
            {
                //scroll
                this.ControlView.ChangeVisibleOffset(this.ControlView.VisibleHeight - height - itemHeight / 2 - this.ControlView.VisibleOffset.Y);
            }
            else if (height - itemHeight - itemHeight / 2 + this.ControlView.VisibleOffset.Y < 0)
            {
                //scroll the other way
                this.ControlView.ChangeVisibleOffset(-height + itemHeight + itemHeight / 2 - this.ControlView.VisibleOffset.Y);
            }
        }

        /// <summary>
        /// Maps a ribbon control to its menu item by type; the first matching test wins, and an
        /// unmatched type yields null. When the theme has no context-menu scroll,
        /// MaximumVisibleRows is recomputed on each call; from SetRibbonControls, the new item is
        /// not yet in the cell view when Count() is taken.
        /// </summary>
        protected virtual ContextMenuItem CreateMenuItem(RibbonControl ribbonControl, HeadsUpDisplay headsUpDisplay)
        {
            ContextMenuItem menuItem = null;

            if (ribbonControl is RibbonControlCheckBox)
            {
                menuItem = new ContextMenuItemCheckBox(headsUpDisplay, ribbonControl as RibbonControlCheckBox);
            }
            else if (ribbonControl is RibbonControlListButton)
            {
                menuItem = new ContextMenuItemListButton(headsUpDisplay, ribbonControl as RibbonControlListButton);
            }
            else if (ribbonControl is RibbonControlButton)
            {
                menuItem = new ContextMenuItemButton(headsUpDisplay, ribbonControl as RibbonControlButton);
            }
            else if (ribbonControl is RibbonControlComboBox)
            {
                menuItem = new ContextMenuItemComboBox(headsUpDisplay, ribbonControl as RibbonControlComboBox);
            }
            else if (ribbonControl is RibbonControlSeperator)
            {
                menuItem = new ContextMenuItemSeparator(headsUpDisplay, ribbonControl as RibbonControlSeperator);
            }
            else if (ribbonControl is RibbonControlMenuItem)
            {
                menuItem = new ContextMenuItemRibbonMenuItem(headsUpDisplay, ribbonControl as RibbonControlMenuItem);
            }


            // If popup menus do NOT have a scroll bar (i.e., EnableContextMenuStyleScroll returns false on
            // the current UX theme, then set the MaximumVisibleRows to show all rows.
            if(!(this.Application.ServiceManager.ApplicationService.EnableContextMenuStyleScroll()))
              this.ControlView.MaximumVisibleRows = this.ControlView.Count() + 1; // Set MaximumVisibleRows to the count of rows + PLUS one extra row. This ensures the extra padding will draw AFTER the last row.

            // Appended in creation order; MakeItemVisible sums heights in this order.
            this.Items.Add(menuItem);

            return menuItem;
        }

        /// <summary>
        /// PerformLayout must run first because every extent below, and CalcaluteOffset, read the
        /// cell view's measured size.
        /// </summary>
        protected void LayoutRibbonControls()
        {
            this.mCellView.PerformLayout();
            // The frame is placed at mLocation and is not shifted by the offset below; only Bounds
            // and the cell view are.
            this.Frame.Extents = new Rectangle(this.mLocation, this.mCellView.Extents.Size);
            // The banner keeps its location and height and takes the cell view's width.
            this.Frame.Banner.Extents = new Rectangle(this.Frame.Banner.Extents.Location, new Size(this.mCellView.Extents.Width, this.Frame.Banner.Extents.Height));
            

            this.Bounds = new Rectangle(this.mLocation, this.mCellView.Extents.Size);
            // The cell view is moved to the point Accomodate returns for its size and control
            // spacing.
            Point point = this.Accomodate(this.mCellView.Extents.Size, this.mCellView.ControlSpacingForLayout);

            this.mCellView.Extents = new Rectangle(point, this.mCellView.Extents.Size);

            //find by how much we need to move the cell view so that it falls on the screen
            Point offset = Point.Empty;

            offset = this.CalcaluteOffset();

            Rectangle bounds = this.Bounds;
            // Rectangle is a struct, so the copy is offset and then assigned back to Bounds.
            bounds.Offset(offset);
            this.Bounds = bounds;

            this.mCellView.Offset(offset);
        }

        /// <summary>
        /// Returns the shift that keeps the menu in the window, worked out from mLocation and the
        /// cell view's size. A bare point or a cursor anchor tries right, then left, and below,
        /// then above; otherwise each anchor has its own fallback to the opposite side, and an
        /// anchor without a case gets no shift.
        /// </summary>
        protected virtual Point CalcaluteOffset()
        {
            Point offset = Point.Empty;

            // A zero-size parent rectangle means the menu was opened at a bare point, so it is
            // placed around that point and the anchor is ignored; so is one opened at the cursor.
            if (this.mRectangle.Size == System.Drawing.Size.Empty || this.mAnchor == MenuWindowLocationAnchor.Cursor)
            {
                int parentWidth = 0;
                // For a submenu, parentWidth is the width of the parent menu's active item, so
                // flipping left can clear that item.
                if (this.Parent != null && this.Parent is MenuWindow)
                {
                    ContextMenuItem contextMenuItem = this.Parent.ActiveItem as ContextMenuItem;
                    parentWidth = contextMenuItem.Extents.Width;
                }

                // Runs past the right edge. Example: window 1000 wide, X 900, menu 200 wide: 1000
                // - 900 - 200 = -100; with parentWidth 150, the room on the left is 900 - 150 -
                // 200 = 550 > -100, so the menu flips left.
                if ((-this.mLocation.X - this.mCellView.Extents.Width + this.Window.Size.Width) < 0)
                {
                    if (this.mLocation.X - parentWidth - this.mCellView.Extents.Width > (-this.mLocation.X - this.mCellView.Extents.Width + this.Window.Size.Width))
                    {
                        int x = 0;
                        int y = 0;

                        // Not enough room left of the parent item: the menu's right edge goes to X
                        // + 1 instead. Otherwise x = -200 - 150 + 1 = -349 in the example,
                        // starting the menu at 551.
                        if (this.mLocation.X - parentWidth - this.mCellView.Extents.Width < 0)
                        {
                            x = -this.mCellView.Extents.Width + 1;
                        }
                        else
                        {
                            x = -this.mCellView.Extents.Width - parentWidth + 1;
                        }

                        // Kept level if it fits below; moved up by its height less 1 if it fits
                        // above; otherwise y stays 0.
                        if (this.mLocation.Y + this.mCellView.Extents.Height <= this.Window.Size.Height)
                        {
                            y = 0;
                        }
                        else if (this.mLocation.Y - this.mCellView.Extents.Height >= 0)
                        {
                            y = -this.mCellView.Extents.Height + 1;
                        }

                        offset = new Point(x, y);
                        return offset;
                    }
                }
                // Reached when no left flip happened; x stays 0 here, and the upward move happens
                // only if the menu fits above.
                if (this.mLocation.Y + this.mCellView.Extents.Height > this.Window.Size.Height)
                {
                    int x = 0;

                    if (this.mLocation.Y - this.mCellView.Extents.Height >= 0)
                    {
                        offset = new Point(x, -this.mCellView.Extents.Height + 1);
                    }
                }
            }
            else
            {
                switch (this.mAnchor)
                {
                    case MenuWindowLocationAnchor.ParentRectangle:
                    case MenuWindowLocationAnchor.Underneath:
                        // mLocation is 2 below the rectangle. x pulls the menu back from the right
                        // edge or in from the left edge; the right-edge test is made first.
                        int x = 0;
                        int y = 0;
                        if (this.mLocation.X + this.mCellView.Extents.Width > this.Window.Size.Width)
                        {
                            x = this.Window.Size.Width - this.mCellView.Extents.Width - this.mLocation.X;
                        }
                        else if (this.mLocation.X < 0)
                        {
                            x = -this.mLocation.X;
                        }


                        if (this.mLocation.Y + this.mCellView.Extents.Height <= this.Window.Size.Height)
                        {
                            y = 0;
                        }
                        else if (this.mRectangle.Top - MenuWindow.PADDING.Top - this.mCellView.Extents.Height >= 0)
                        {
                            // Opens above with a 2-unit gap. Example: rectangle top 500, height
                            // 20, menu 100 high, window 560 high: location Y 522 overflows (622),
                            // and 398 >= 0, so y = -2 - 100 - 2 - 20 = -124, giving top 398 and
                            // bottom 498. If neither side fits, y stays 0.
                            y = -MenuWindow.PADDING.Bottom - this.mCellView.Extents.Height - MenuWindow.PADDING.Bottom - this.mRectangle.Height;
                        }

                        offset = new Point(x, y);
                        return offset;
                    // mLocation is 2 left of the rectangle's left edge, and the menu normally goes
                    // to the left of it. The right-side shift, 2 + width + 2, moves it to 2 past
                    // the rectangle's right edge. No vertical shift is made.
                    case MenuWindowLocationAnchor.Left:
                        {
                            // If the popup does not fit on the left-hand side, attempt to move it to the other side
                            if ((this.mLocation.X - this.mCellView.Extents.Width) < 0)
                            {
                                // First calculate the right-hand side location
                                int xPopupToRightSideOffset = MenuWindow.PADDING.Left + this.mRectangle.Width;
                                // Now, check if the right edge fits in the available width
                                if ((this.mLocation.X + xPopupToRightSideOffset + MenuWindow.PADDING.Right + this.mCellView.Extents.Width) < this.Window.Size.Width)
                                {
                                    // It fits, so apply the right-hand side offset
                                    offset = new Point(xPopupToRightSideOffset + MenuWindow.PADDING.Right, 0);
                                    return offset;
                                }
                            }
                            // Otherwise place the menu to the left of the location
                            offset = new Point(-this.mCellView.Extents.Width, 0);
                            return offset;
                        }
                    // mLocation is 2 above the rectangle; x is clamped as for Underneath.
                    case MenuWindowLocationAnchor.Above:
                        int x2 = 0;
                        int y2 = 0;
                        if (this.mLocation.X + this.mCellView.Extents.Width > this.Window.Size.Width)
                        {
                            x2 = this.Window.Size.Width - this.mCellView.Extents.Width - this.mLocation.X;
                        }
                        else if (this.mLocation.X < 0)
                        {
                            x2 = -this.mLocation.X;
                        }
                        if(this.mLocation.Y - this.mCellView.Extents.Height < 0)
                        {
                            // 2 + height + 2 moves the location from 2 above the rectangle's top
                            // to 2 below its bottom.
                            int yPopupToBelowOffset = MenuWindow.PADDING.Top + this.mRectangle.Height + MenuWindow.PADDING.Bottom;
                            if (this.mLocation.Y + yPopupToBelowOffset + this.mCellView.Extents.Height < this.Window.Size.Height)
                            {
                                y2 = yPopupToBelowOffset;
                            }
                            else
                            {
                                // When it fits neither way it is still placed above, as in the
                                // branch below.
                                y2 = -this.mCellView.Extents.Height;
                            }
                              
                        }
                        else
                        {
                            y2 = -this.mCellView.Extents.Height;
                        }
                        offset = new Point(x2, y2);
                        return offset;
                    // mLocation is 2 right of the rectangle. The menu flips to the left side only
                    // when it overflows the right edge and fits left of the rectangle; otherwise x
                    // stays 0.
                    case MenuWindowLocationAnchor.TopRight:
                    case MenuWindowLocationAnchor.Right:
                        if (this.mLocation.X + this.mCellView.Extents.Width > this.Window.Size.Width)
                        {
                            if (this.mRectangle.Left - MenuWindow.PADDING.Left - this.mCellView.Extents.Width >= 0)
                            {
                                // Puts the menu's right edge 2 left of the rectangle: rect.Right +
                                // 2 - 2 - W - 2 - width = rect.Left - W - 2.
                                offset = new Point(-MenuWindow.PADDING.Right - this.mCellView.Extents.Width - MenuWindow.PADDING.Left - this.mRectangle.Width, 0);
                            }
                        }
                        // Against the top right corner the menu goes up by as much as it runs past
                        // the window's bottom, but not past its top.
                        if (this.mAnchor == MenuWindowLocationAnchor.TopRight && this.mLocation.Y + this.mCellView.Extents.Height > this.Window.Size.Height)
                        {
                            // Example: Y 500, menu 200 high, window 600: max(-500, -100) = -100,
                            // ending at the bottom. A 700-high menu gives max(-500, -600) = -500,
                            // with its top at 0.
                            offset.Y = Math.Max(-this.mLocation.Y, this.Window.Size.Height - this.mCellView.Extents.Height - this.mLocation.Y);
                        }
                        break;
                }
            }
            return offset;
        }

        /// <summary>
        /// Each of the four sides is 2 units, the gap kept between a menu and its parent rectangle.
        /// </summary>
        private static readonly Margins PADDING = new Margins(2, 2, 2, 2);

        /// <summary>
        /// Hides the submenu of each ContextMenuItem in the cell view that has one; other controls
        /// are skipped.
        /// </summary>
        private void HideAll()
        {
            foreach (Control control in this.ControlView)
            {
                ContextMenuItem cmi = control as ContextMenuItem;

                if (cmi != null)
                {
                    if (cmi.SubMenu != null)
                    {
                        cmi.SubMenu.Hide();
                    }
                }
            }
        }
    }

}
