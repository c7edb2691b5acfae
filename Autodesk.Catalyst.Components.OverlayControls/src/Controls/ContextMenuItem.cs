/*
 * Draws one row of a heads-up context menu: a background picked from the row's position and state,
 * an optional icon, a one-line caption, and a flyout arrow when the item has child ribbon
 * controls. Each Draw call first runs PerformLayout, which picks the background images and places
 * the icon, caption and indicator inside Extents, shifted by a small vertical offset.
 * OnHighlightBegin subscribes to application-wide mouse events, hides any open sibling submenus
 * and opens this item's submenu through CreateSubMenu. OnHighlightEnd clears the owning menu's
 * selection and unsubscribes. Between those two calls, a mouse down inside Extents marks the item
 * selected and a mouse up clears it, each followed by a redraw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    public class ContextMenuItem : Control
    {
        /// <summary>
        /// Left padding is added twice in PerformLayout, before the icon and again between icon and
        /// caption; right padding is kept before the flyout indicator.
        /// </summary>
        public static readonly Margins PADDING = new Margins(3, 3, 0, 0);
        /// <summary>
        /// Subtracted from the caption's x position, pulling the text two pixels toward the icon.
        /// </summary>
        public static readonly int OFFSET_FOR_TEXT = 2;
        /// <summary>
        /// Serves as the horizontal inset of the icon and indicator from the item edges, and as the
        /// size of the vertical shift returned by ComputeVerticalOffset.
        /// </summary>
        public static readonly int OFFSET_FOR_BOLDER = 2;
        protected ImageSprite mIconSprite;
        protected Text mCaptionText;
        /// <summary>
        /// Filled by the Caption setter from the renderer's measurement; until a caption is set it
        /// stays empty, so caption centering uses a height of zero.
        /// </summary>
        protected Size mTextSize = Size.Empty;
        /// <summary>
        /// Created in the constructor from the default flyout image, so it is non-null unless
        /// FlyoutMenuIndicator is set to a new sprite; it is drawn only when HasSubMenu is true.
        /// </summary>
        private ImageSprite mIconIndicator;

        private MenuItemLocation itemPosition;
        /// <summary>
        /// Set by PopSubMenu and cleared by CloseSubMenu; sibling items read it in OnHighlightBegin
        /// to hide whichever submenu is open.
        /// </summary>
        private MenuWindow mSubMenu;
        /// <summary>
        /// HasSubMenu and CreateSubMenu read child controls through the virtual RibbonControls
        /// property, which returns this field unless overridden.
        /// </summary>
        private RibbonControls mRibbonControls;
        private bool mSelected = false;

        private bool mHighlighted = false;

        /// <summary>
        /// Guards Advise and UnAdvise so the mouse handlers are attached at most once and removed
        /// only when attached.
        /// </summary>
        private bool mHasRegisteredMouseEvents = false;

        /// <summary>
        /// Backs both the ActiveCursor setter and the overridden Cursor getter.
        /// </summary>
        private Cursor mCursor;
        /// <summary>
        /// Selected and Highlighted forward state only when this is a MenuWindow; the Owner setter
        /// accepts any HeadsUpDisplay.
        /// </summary>
        private HeadsUpDisplay mOwner;
        protected RibbonControl mInnerControl;

        public ContextMenuItem(HeadsUpDisplay headsUpDisplay, RibbonControl innerControl) : base(headsUpDisplay)
        {
            mIconIndicator = new ImageSprite(GlobalStorageProvider.Instance,
                Statics.ContextMenuItemFlyoutIndicator);
            // The as cast leaves the owner null when the display is not a MenuWindow, which turns
            // off the owner updates in Selected, Highlighted and OnHighlightEnd.
            mOwner = headsUpDisplay as MenuWindow;
            mInnerControl = innerControl;
        }

        /// <summary>
        /// Without an inner control, UniqueIdentifier falls back to the base identifier.
        /// </summary>
        public ContextMenuItem(HeadsUpDisplay headsUpDisplay) : this(headsUpDisplay, null)
        {
        }

        public MenuItemLocation MenuItemPosition
        {
            get { return itemPosition; }
            // Re-picks the background right away so the frame matches the row's new place in the
            // menu.
            set
            {
                itemPosition = value;

                this.SetBackGroundImages();
            }
        }

        public virtual Bitmap Icon
        {
            get { return (mIconSprite != null) ? mIconSprite.Texture.Bitmap : null; }
            // Each set wraps the bitmap in a new sprite; PerformLayout reads the sprite's bitmap
            // size to place the icon and to shift the caption right.
            set { mIconSprite = new ImageSprite(GlobalStorageProvider.Instance, value); }
        }

        public Bitmap FlyoutMenuIndicator
        {
            get { return (mIconIndicator != null) ? mIconIndicator.Texture.Bitmap : null; }
            set { mIconIndicator = new ImageSprite(GlobalStorageProvider.Instance, value); }
        }

        public virtual bool HasSubMenu
        {
            get
            {
                // True only for a non-null collection with at least one control.
                return ((RibbonControls != null) && (RibbonControls.Count > 0)) ? true : false;
            }
        }

        public MenuWindow SubMenu
        {
            get { return mSubMenu; }
        }

        public HeadsUpDisplay Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        public RibbonControl InnerControl
        {
            get { return mInnerControl; }
        }

        public virtual string Caption
        {
            // Expects the setter to have run first, since mCaptionText is only created there.
            get { return mCaptionText.Message; }
            set
            {
                string tempTextValue = value;

                // Null or empty input becomes a single space, so a Text object is still created
                // and measured.
                if (string.IsNullOrEmpty(tempTextValue))
                {
                    tempTextValue = " ";
                }

                // Keeps the caption on one line: "Open\r\nFile" becomes "Open File", because
                // carriage returns are dropped and line feeds turn into spaces.
                tempTextValue = tempTextValue.Replace("\r", "");
                tempTextValue = tempTextValue.Replace("\n", " ");

                mCaptionText = new Text(GlobalStorageProvider.Instance, tempTextValue);
                mCaptionText.FontSize = 15;
                mCaptionText.Bold = false;
                mCaptionText.Typeface = "Segoe UI";
                mCaptionText.Color = Color.White;
                mCaptionText.Alignment = Text.TextAlignment.Near;
                mCaptionText.VerticalAlignment = Text.VerticalTextAlignment.Near;

                // These asserts only run in debug builds; measuring needs the window's renderer,
                // reached through the ModelWindow cast.
                Debug.Assert(HeadsUpDisplay.Document is ModelDocument);

                ModelWindow modelWindow = HeadsUpDisplay.Window as ModelWindow;

                Debug.Assert(modelWindow != null);

                // Font, weight and typeface are set before this call so the measurement reflects
                // them; PerformLayout uses the stored height for vertical centering.
                mTextSize = modelWindow.Renderer.ComputeSize(mCaptionText).Size;
            }
        }

        public Size CaptionSize
        {
            get { return mTextSize; }
        }

        public virtual RibbonControls RibbonControls
        {
            get { return mRibbonControls; }
        }

        public virtual bool Enabled
        {
            get { return true; }
        }

        public bool Selected
        {
            get { return mSelected; }
            set
            {
                // The owner's SelectedItem is written on every set, even when the value is
                // unchanged: this item for true, null for false.
                if (mSelected != value)
                {
                    mSelected = value;
                }

                if (mOwner is MenuWindow)
                {
                    (mOwner as MenuWindow).SelectedItem = (value == true) ? this : null;
                }
            }
        }

        public bool Highlighted
        {
            get { return mHighlighted; }
            set
            {
                // Only a true value updates the owner's ActiveItem; setting false leaves
                // ActiveItem pointing at this item.
                mHighlighted = value;

                if (mHighlighted && (Owner != null) && (Owner is MenuWindow))
                {
                    (Owner as MenuWindow).ActiveItem = this;
                }
            }
        }

        public Cursor ActiveCursor
        {
            // Reads through the virtual Cursor property, so a subclass overriding Cursor changes
            // what ActiveCursor returns.
            get { return this.Cursor; }
            set { mCursor = value; }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Layout runs on every draw, even for other context types, so positions always follow
            // the current Extents and state.
            this.PerformLayout();

            ModelHeadsUpDisplayDrawContext modelcontext = context as ModelHeadsUpDisplayDrawContext;

            if (modelcontext != null)
            {
                // The base draw comes first so the background lies under the icon, caption and
                // indicator.
                base.Draw(context);

                // Eighty percent opacity applies to all the item's content and is popped at the
                // end; a disabled icon gets an extra ten percent push, popped right after it.
                modelcontext.PushAttribute(OpacityAttribute.AbsoluteEightyPercentage);

                if (mIconSprite != null)
                {
                    if (!this.Enabled)
                    {
                        modelcontext.PushAttribute(OpacityAttribute.AbsoluteTenPercentage);
                    }

                    modelcontext.Draw(mIconSprite);

                    if (!this.Enabled)
                    {
                        modelcontext.PopAttribute();
                    }
                }

                // The color is recomputed each draw: dark gray when disabled, black when selected
                // (over the active background), white otherwise.
                if (mCaptionText != null)
                {
                    if (!Enabled)
                    {
                        mCaptionText.Color = Color.DarkGray;
                    }
                    else
                    {
                        mCaptionText.Color = Selected ? Color.Black : Color.White;
                    }

                    modelcontext.Draw(mCaptionText);
                }

                if (HasSubMenu)
                {
                    modelcontext.Draw(mIconIndicator);
                }

                modelcontext.PopAttribute();
            }
        }

        public override bool IsSelectable
        {
            get { return false; }
        }

        /// <summary>
        /// Disabled items ignore highlighting entirely.
        /// </summary>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            if (!Enabled)
            {
                return;
            }

            base.OnHighlightBegin(pathToObject);

            mHighlighted = true;

            if (!mHasRegisteredMouseEvents)
            {
                // Subscribes to mouse events so clicks can toggle the selected look while the
                // pointer is over this item.
                this.Advise();
            }

            if (HeadsUpDisplay is MenuWindow)
            {
                MenuWindow menuWindow = HeadsUpDisplay as MenuWindow;

                if (menuWindow.ParentMenuItem != null)
                {
                    // Marks the item that opened this menu as highlighted, so the chain of parent
                    // rows stays lit while a submenu is in use.
                    menuWindow.ParentMenuItem.Highlighted = true;
                }

                // Hides every sibling's open submenu, including this item's own earlier one,
                // before a fresh one is popped; hiding does not remove them from the window's
                // display list.
                foreach (Control control in menuWindow.ControlView)
                {
                    ContextMenuItem item = control as ContextMenuItem;

                    if (item != null && item.mSubMenu != null)
                    {
                        item.SubMenu.Hide();
                    }
                }
            }

            if (HasSubMenu)
            {
                // PopSubMenu builds a new MenuWindow on each highlight.
                PopSubMenu();
            }

            mHighlighted = true;
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            // Returns early only when the item is both disabled and not highlighted.
            if (!Enabled && !mHighlighted)
            {
                return;
            }

            base.OnHighlightEnd(pathToObject);

            mHighlighted = false;

            if (mOwner != null && mOwner is MenuWindow)
            {
                MenuWindow owner = mOwner as MenuWindow;

                if (owner.SelectedItem != null)
                {
                    // Goes through the Selected setter, which also writes null back into the
                    // owner's SelectedItem.
                    owner.SelectedItem.Selected = false;
                }
            }

            if (mHasRegisteredMouseEvents)
            {
                this.UnAdvise();
            }
        }

        public override string UniqueIdentifier
        {
            get
            {
                // Prefers the inner control's identifier; the setter always writes the base value,
                // which is only returned while InnerControl is null.
                if (InnerControl != null)
                {
                    return InnerControl.UniqueIdentifier;
                }
                else
                {
                    return base.UniqueIdentifier;
                }
            }

            set
            {
                base.UniqueIdentifier = value;
            }
        }

        public override Cursor Cursor
        {
            get { return mCursor; }
        }

        /// <summary>
        /// Invalidates the display, builds the window through the virtual CreateSubMenu, and shows
        /// it anchored to this item's Extents; the earlier mSubMenu reference is replaced, not
        /// hidden, here.
        /// </summary>
        public void PopSubMenu()
        {
            if (this.HasSubMenu)
            {
                this.HeadsUpDisplay.Invalidate();

                mSubMenu = this.CreateSubMenu();

                if (mSubMenu != null)
                {
                    mSubMenu.Show(this.Extents);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no open submenu; otherwise it hides the submenu, removes it
        /// from the window's display list and forgets it.
        /// </summary>
        public void CloseSubMenu()
        {
            if (this.HasSubMenu && mSubMenu != null)
            {
                mSubMenu.Hide();

                HeadsUpDisplay.Window.HeadsUpDisplays.Remove(mSubMenu);

                mSubMenu = null;
            }
        }

        /// <summary>
        /// Worked example for X=100 and a 16-pixel icon: the icon x is 100+3+2=105 and the caption
        /// x is 100+3+2+16+3-2=122. Each element's y is Y - offset + (H + offset - h)/2. For a Top
        /// row with Y=50, H=24 and h=16 that gives 52+3=55, one pixel lower than plain centering.
        /// </summary>
        private void PerformLayout()
        {
            SetBackGroundImages();

            int yOffset = ComputeVerticalOffset();
            if (mIconSprite != null)
            {
                mIconSprite.Extents = new Rectangle(this.Extents.Location.X + ContextMenuItem.PADDING.Left + ContextMenuItem.OFFSET_FOR_BOLDER,
                                                    this.Extents.Location.Y - yOffset + (this.Extents.Height + yOffset - mIconSprite.Texture.Bitmap.Height) / 2,
                                                    mIconSprite.Texture.Bitmap.Width,
                                                    mIconSprite.Texture.Bitmap.Height);
            }

            if (mCaptionText != null)
            {
                int width = (mIconSprite != null) ? mIconSprite.Texture.Bitmap.Width : 0;

                mCaptionText.Position = new Point3d(this.Extents.Location.X + ContextMenuItem.PADDING.Left + ContextMenuItem.OFFSET_FOR_BOLDER +
                                                    width + ContextMenuItem.PADDING.Left - ContextMenuItem.OFFSET_FOR_TEXT,
                                                    this.Extents.Y - yOffset + (this.Extents.Size.Height + yOffset - mTextSize.Height) / 2,
                                                    0);
            }

            if (HasSubMenu)
            {
                // The indicator's x uses the width already held in its Extents, while the new
                // width and height are taken from its bitmap.
                mIconIndicator.Extents = new Rectangle(this.Extents.Location.X + this.Extents.Width - mIconIndicator.Extents.Width - ContextMenuItem.PADDING.Right -ContextMenuItem.OFFSET_FOR_BOLDER,
                                                       this.Extents.Location.Y - yOffset + (this.Extents.Size.Height + yOffset - mIconIndicator.Extents.Height) / 2,
                                                       mIconIndicator.Texture.Bitmap.Width,
                                                       mIconIndicator.Texture.Bitmap.Height);
            }
        }
    
        /// <summary>
        /// Top and Single rows return -2, which moves content down one pixel after halving; Bottom
        /// returns +2, which moves it up one pixel; Middle, separators and unknown values return 0.
        /// </summary>
        private int ComputeVerticalOffset()
        {
            int offset = 0;
            switch (this.MenuItemPosition)
            {
                case MenuItemLocation.Top:
                case MenuItemLocation.Single:
                    offset = -ContextMenuItem.OFFSET_FOR_BOLDER;
                    break;
                case MenuItemLocation.Middle:
                    offset = 0;
                    break;
                case MenuItemLocation.Bottom:
                    offset = ContextMenuItem.OFFSET_FOR_BOLDER;
                    break;
                default:
                    offset = 0;
                    break;
            }
            return offset;
        }

        /// <summary>
        /// For item rows, Selected wins over Highlighted, which wins over normal. Separator rows
        /// ignore state, and unknown positions fall back to the Middle images.
        /// </summary>
        protected virtual void SetBackGroundImages()
        {
            switch (this.MenuItemPosition)
            {
                case MenuItemLocation.Top:
                    {
                        if (Selected == true)
                        {
                            this.SetImages(Statics.ContextMenuItemTopActive,
                                           Statics.ContextMenuItemTopActive, true);
                        }
                        else if (Highlighted == true)
                        {
                            this.SetImages(Statics.ContextMenuItemTopHL,
                                           Statics.ContextMenuItemTopHL, true);
                        }
                        else
                        {
                            this.SetImages(Statics.ContextMenuItemTopNormal,
                                           Statics.ContextMenuItemTopNormal, true);
                        }
                        break;
                    }
                case MenuItemLocation.Middle:
                    {
                        if (Selected == true)
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleActive,
                                           Statics.ContextMenuItemMiddleActive, true);
                        }
                        else if (Highlighted == true)
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleHL,
                                           Statics.ContextMenuItemMiddleHL, true);
                        }
                        else
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleNormal,
                                           Statics.ContextMenuItemMiddleNormal, true);
                        }
                        break;
                    }
                case MenuItemLocation.Bottom:
                    {
                        if (Selected == true)
                        {
                            this.SetImages(Statics.ContextMenuItemBottomActive,
                                           Statics.ContextMenuItemBottomActive, true);
                        }
                        else if (Highlighted == true)
                        {
                            this.SetImages(Statics.ContextMenuItemBottomHL,
                                           Statics.ContextMenuItemBottomHL, true);
                        }
                        else
                        {
                            this.SetImages(Statics.ContextMenuItemBottomNormal,
                                           Statics.ContextMenuItemBottomNormal, true);
                        }
                        break;
                    }
                case MenuItemLocation.Single:
                    {
                        if (Selected == true)
                        {
                            this.SetImages(Statics.ContextMenuItemSingleActive,
                                           Statics.ContextMenuItemSingleActive, true);
                        }
                        else if (Highlighted == true)
                        {
                            this.SetImages(Statics.ContextMenuItemSingleHL,
                                           Statics.ContextMenuItemSingleHL, true);
                        }
                        else
                        {
                            this.SetImages(Statics.ContextMenuItemSingleNormal,
                                           Statics.ContextMenuItemSingleNormal, true);
                        }
                        break;
                    }
                case MenuItemLocation.SeparatorWithoutTitle:
                    {
                        this.SetImages(Statics.ContextMenuSeparatorWithoutTitle,
                                       Statics.ContextMenuSeparatorWithoutTitle, true);
                        break;
                    }
                case MenuItemLocation.SeparatorWithTitle:
                    {
                        this.SetImages(Statics.ContextMenuSeparatorWithTitle,
                                       Statics.ContextMenuSeparatorWithTitle, true);
                        break;
                    }
                case MenuItemLocation.SeparatorWithTitleTop:
                    {
                        this.SetImages(Statics.ContextMenuSeparatorWithTitleTop,
                                       Statics.ContextMenuSeparatorWithTitleTop, true);

                        break;
                    }
                default:
                    {
                        if (Selected == true)
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleActive,
                                           Statics.ContextMenuItemMiddleActive, true);
                        }
                        else if (Highlighted == true)
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleHL,
                                           Statics.ContextMenuItemMiddleHL, true);
                        }
                        else
                        {
                            this.SetImages(Statics.ContextMenuItemMiddleNormal,
                                           Statics.ContextMenuItemMiddleNormal, true);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The submenu opens at the item's top-right corner: an item at (100, 50) with width 180
        /// gives (280, 50). It is linked back to this display and item and filled from
        /// RibbonControls.
        /// </summary>
        public virtual MenuWindow CreateSubMenu()
        {
            Point nextLocation = this.Extents.Location;
            nextLocation.Offset(this.Extents.Width, 0);

            MenuWindow subMenu = new MenuWindow(nextLocation,
                                                this.HeadsUpDisplay.Window);
            subMenu.Parent = this.HeadsUpDisplay;
            subMenu.ParentMenuItem = this;
            subMenu.KnockOut = true;
            subMenu.Frame.Layout = FrameLayout.BannerTopLeft;
            FrameBanner banner = new FrameBannerNone(subMenu.Frame);
            subMenu.Banner = banner;
            subMenu.SetRibbonControls(RibbonControls);

            return subMenu;
        }

        /// <summary>
        /// The handlers hear every mouse event in the application, so each one filters by this
        /// item's Extents.
        /// </summary>
        private void Advise()
        {
            if (!mHasRegisteredMouseEvents)
            {
                MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;

                mouseEvents.OnMouseEventDown += new MouseEventContextHandler(MouseEvents_OnMouseEventDown);
                mouseEvents.OnMouseEventUp += new MouseEventContextHandler(MouseEvents_OnMouseEventUp);
                mHasRegisteredMouseEvents = true;
            }
        }

        private void UnAdvise()
        {
            if (mHasRegisteredMouseEvents)
            {
                MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;

                // Removing with new delegate instances works because delegates compare equal by
                // target and method.
                mouseEvents.OnMouseEventDown -= new MouseEventContextHandler(MouseEvents_OnMouseEventDown);
                mouseEvents.OnMouseEventUp -= new MouseEventContextHandler(MouseEvents_OnMouseEventUp);
                mHasRegisteredMouseEvents = false;
            }
        }

        /// <summary>
        /// Sets mSelected directly, bypassing the Selected setter, so the owner's SelectedItem is
        /// not changed; the document redraw shows the active background.
        /// </summary>
        private void MouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            if (Extents.Contains(context.MouseEventArgs.Location))
            {
                if (!mSelected)
                {
                    mSelected = true;
                    if (HeadsUpDisplay != null && HeadsUpDisplay.Document != null)
                    {
                        HeadsUpDisplay.Invalidate();
                        HeadsUpDisplay.Document.Draw();
                    }
                }

                if (!mHasRegisteredMouseEvents)
                {
                    this.Advise();
                }
            }
        }

        private void MouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            // Clears the selected look wherever the button is released.
            if (mSelected)
            {
                mSelected = false;
                if (HeadsUpDisplay != null && HeadsUpDisplay.Document != null)
                {
                    HeadsUpDisplay.Invalidate();
                    HeadsUpDisplay.Document.Draw();
                }
            }

            if (mHasRegisteredMouseEvents)
            {
                // Unsubscribes only when the release happens outside the item; a release inside
                // keeps the handlers for the next click while the item stays highlighted.
                if (!Extents.Contains(context.MouseEventArgs.Location))
                {
                    this.UnAdvise();
                }
            }
        }
    }
}
