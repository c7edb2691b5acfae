/*
 * Flyout menu for a glyph, built from the glyph structure's flyout items. Compose rebuilds the
 * item list from the enabled item structures. PlaceItems then stacks the items vertically, sizes
 * Bounds and sets the stacked bitmap as the images, and the draw override adds each item to a
 * display list. Show attaches the menu to the active document's default window and starts its
 * behavior, and Hide reverses both steps. Hit testing and lookup by identifier both scan the items
 * in list order. IsCursorInsideRegion tests the cursor against the menu rectangle grown by a
 * dismiss buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using Cursor = System.Windows.Forms.Cursor;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;
using MouseButtons = System.Windows.Forms.MouseButtons;
using Pens = System.Drawing.Pens;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Autodesk.Catalyst.Components.OverlayControls.Glyph
{
    public class GlyphFlyoutMenu : OverlayCacheControl
    {
        #region Members

        // the struct for this glyph
        private GlyphStruct mGlyphStruct;

        // visible in scene attribute
        private bool mIsUp;

        // menu items
        protected List<GlyphFlyoutMenuItem> mGlyphMenuItems = new List<GlyphFlyoutMenuItem>();

        // position
        private Point mGlyphFlyoutMenuPosition = new Point();

        // unique identifier
        private string mParentGlyphID = string.Empty;
        /// <summary>
        /// Reset to Double.MinValue before every scan, so the first enabled item's width always
        /// replaces it.
        /// </summary>
        private double mMaxMenuTextLength = Double.MinValue;
        
        //in screen pixel units, buffer distance to dismiss the drop down when the cursor is past the buffer region
        private int DismissBuffer = 0x24;

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Compose calls the virtual CreateMenuItem from this constructor, so a subclass override
        /// runs before the subclass's own constructor body.
        /// </summary>
        public GlyphFlyoutMenu(Autodesk.Catalyst.Components.Framework.Objects.Application applicaion, Point location, GlyphStruct glyphStruct)
            : base(applicaion)
        {
            // use the given glyph struct.
            mGlyphStruct = glyphStruct;

            // glyph flyout position
            mGlyphFlyoutMenuPosition = location;

            // parent glyph ID
            mParentGlyphID = mGlyphStruct.UniqueIdentifier;

            Compose();
        }
        #endregion

        #region Properties
        public int MaxMenuTextLength
        {
            // The value set here is replaced the next time PlaceItems recomputes the widest text.
            get { return (int)mMaxMenuTextLength; }
            set { mMaxMenuTextLength = value; }
        }

        public string ParentGlyphID
        {
            get { return mParentGlyphID; }
        }

        // position
        public Point GlyphFlyoutMenuPosition
        {

            get { return mGlyphFlyoutMenuPosition; }
            set
            {
                mGlyphFlyoutMenuPosition = value;
                // The new Bounds take their size from the default-state image, and each item's
                // screen rectangle is then stacked down from the top. At position (100,50) with
                // 20-pixel items, the first item spans y 50 to 70 and the second starts at 70.
                Bounds = new Rectangle(mGlyphFlyoutMenuPosition.X, mGlyphFlyoutMenuPosition.Y, ImageForDefaultState.Width, ImageForDefaultState.Height);

                Rectangle r = Bounds;
                r.Height = 0;

                foreach (GlyphFlyoutMenuItem item in mGlyphMenuItems)
                {
                    // do it this way.. leave room for size change in the future
                    r.Height = item.ImageDefault.Height;
                    item.GlyphMenuItemScreenPos = r;
                    r.Y += r.Height;
                }

                Invalidate();
            }
        }

        // number of menu items
        public int FlyoutMenuCount
        {
            get
            {
                // A null list counts as zero items.
                if (mGlyphMenuItems != null)
                    return mGlyphMenuItems.Count;
                return 0;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// reconstruct the drop down
        /// </summary>
        public void ReConstruct()
        {
            Compose();
        }

        // compose all the glyphflymenu items
        protected override void Compose()
        {
            // Items from the previous composition are dropped, so each call rebuilds the list
            // entirely from the glyph structure.
            mGlyphMenuItems.Clear();

            foreach (GlyphFlyoutMenuItemStruct itemStruct in mGlyphStruct.FlyoutItems)
            {
                if (itemStruct.mEnabled)
                {
                    // The glyph's text padding is written onto each enabled item structure before
                    // its item is created.
                    itemStruct.mTextPercentOffsetX = mGlyphStruct.TextPaddingPercent;
                    GlyphFlyoutMenuItem menuItem = CreateMenuItem(itemStruct);
                    // A null from CreateMenuItem skips that structure, so an override can filter
                    // items out.
                    if (menuItem != null)
                    {
                        mGlyphMenuItems.Add(menuItem);
                    }
                }
            }

            PlaceItems();

            Invalidate();

        }

        /// <summary>
        /// Returns the widest TextWidth among enabled items, truncated to int, and also stores it
        /// in the field behind MaxMenuTextLength.
        /// </summary>
        private int GetMaxMenuTextLength()
        {
            mMaxMenuTextLength = Double.MinValue;

            foreach (GlyphFlyoutMenuItem item in mGlyphMenuItems)
            {
                if (item.Enabled)
                {
                    mMaxMenuTextLength = (item.TextWidth > mMaxMenuTextLength) ? item.TextWidth : mMaxMenuTextLength;
                }
            }

            return (int)mMaxMenuTextLength;
        }

        protected virtual GlyphFlyoutMenuItem CreateMenuItem(GlyphFlyoutMenuItemStruct menuItemStruct)
        {
            GlyphFlyoutMenuItem glyphFlyMenuItem = new GlyphFlyoutMenuItem(this, menuItemStruct);

            return glyphFlyMenuItem;
        }

        public void PlaceItems()
        {
            int numItems = mGlyphMenuItems.Count;
            // With no items, Bounds and the images are left as they were.
            if (numItems == 0)
            {
                return;
            }

            // the area needed to draw the text has to be added to the width of the bitmap
            int nTextWidth = GetMaxMenuTextLength() + 10;

            int n;
            GlyphFlyoutMenuItem item;

            for (n = 0; n < numItems; n++)
            {
                item = mGlyphMenuItems[n];
                // Item n is placed at y = n times its own image height, relative to the menu
                // origin, so rows meet without gaps only when every item's image has the same
                // height.
                item.SetGlyphMenuItemRegion(new Point(0, n * item.ImageDefault.Height), nTextWidth);
            }

            Bitmap b;
            // The stacked bitmap takes its width from the first item's region and its height from
            // that region's height times the item count: three 120x24 regions give a 120x72
            // bitmap, which is used for both images.
            Rectangle r = mGlyphMenuItems[0].GlyphMenuItemRegion;
            // size the regions and default images to stack up all the menu items. just use the first for this
            b = new Bitmap(r.Width, mGlyphMenuItems[0].GlyphMenuItemRegion.Height * numItems);

            //specify the size of the resulting menubitmaps
            Bounds = new Rectangle(mGlyphFlyoutMenuPosition, b.Size);
            SetImages(b, b);
        }

        // decorate the draw display list
        protected override DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext modelDrawContext)
        {
            DisplayList displayList = null;
            // A null context draws nothing and returns null; otherwise each item adds itself to a
            // display list on the active model sheet's scene.
            if (modelDrawContext != null)
            {
                displayList = new DisplayList(modelDrawContext.ModelWindow.ModelDocument.ActiveModelSheet.Scene);
                foreach (GlyphFlyoutMenuItem item in mGlyphMenuItems)
                {
                    item.AddMenuDisplayItem(ref displayList);
                }

                modelDrawContext.Draw(displayList);
            }

            return displayList;
        }
#endregion

        #region IMenu Method Members

        public override bool IsShowing()
        {
            return mIsUp;
        }

        public override void Show()
        {
            // Showing twice is a no-op, so the behavior is not started a second time and the menu
            // is not added to the window again.
            if (mIsUp)
            {
                return;
            }
            // The window is set before Behavior.Begin and before the menu is added to that window,
            // so both use the same window that Hide later removes the menu from.
            mWindow = mApplication.ActiveDocument.DefaultWindow;
            if (Behavior != null)
            {
                Behavior.Begin();
            }
            Window.HeadsUpDisplays.Add(this);
            mIsUp = true;
            Window.Draw();
        }

        public override void Hide()
        {
            // Hiding a menu that is not up, or that has no window, does nothing.
            if (!mIsUp || Window == null)
            {
                return;
            }

            if (Behavior != null)
            {
                Behavior.End();
            }
            Window.HeadsUpDisplays.Remove(this);
            mIsUp = false;
            // The redraw is deferred rather than immediate, and the window is cleared afterwards,
            // so IsCursorInsideRegion returns false until the menu is shown again.
            Window.Application.ActiveDocument.DrawLater();
            mWindow = null;
        }

        /// <summary>
        /// hit test
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            HeadsUpDisplayItem hitMenuItem = null;
            int numItems = mGlyphMenuItems.Count;
            int i;
            for (i = 0; i < numItems; i++)
            {
                // The point must be in the same coordinates as the item regions set by PlaceItems,
                // which start at the menu origin; the first match in list order wins, and null
                // means nothing was hit.
                if (mGlyphMenuItems[i].GlyphMenuItemRegion.Contains(point))
                {
                    hitMenuItem = mGlyphMenuItems[i];
                    break;
                }
            }

            return hitMenuItem;
        }

        #endregion


        public GlyphFlyoutMenuItem SelectFOutItem(string selID)
        {
            GlyphFlyoutMenuItem glyphFMenuItem = null;

            for (int i = 0; i < mGlyphMenuItems.Count; i++)
            {
                // String equality here is ordinal and case-sensitive; the first match is returned,
                // or null when no item matches.
                if (mGlyphMenuItems[i].UniqueIdentifier == selID)
                {
                    glyphFMenuItem = mGlyphMenuItems[i];
                    break;
                }
            }

            return glyphFMenuItem;
        }

        public void Clear()
        {
            // Only the items are removed; Bounds and the images from the last PlaceItems stay as
            // they were.
            mGlyphMenuItems.Clear();
            Invalidate();
        }

        public virtual bool IsCursorInsideRegion()
        {
            if (Window == null)
            {
                return false;
            }

            bool isCursorInside = false;

            Point flyoutPos = GlyphFlyoutMenuPosition;
            Rectangle buffer = new Rectangle(flyoutPos, ImageForRegions.Size);
            // The 36-pixel buffer is added on every side, so a 120x72 menu at (100,50) becomes a
            // 192x144 rectangle at (64,14).
            buffer.Inflate(DismissBuffer, DismissBuffer);

            Point cursorPos = Cursor.Position;
            // The screen cursor is converted to this window's client coordinates, the same space
            // as the flyout position.
            Point cursorWindowPos = Window.MDIChild.PointToClientWindow(cursorPos);

            if (buffer.Contains(cursorWindowPos))
            {
                isCursorInside = true;
            }

            return isCursorInside;
        }
    }
}
