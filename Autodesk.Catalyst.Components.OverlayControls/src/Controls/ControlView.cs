using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// How a control view places its controls.
    /// </summary>
    public enum ControlViewLayout
    {
        /// <summary>
        /// One control a row, top to bottom, all as wide as the widest.
        /// </summary>
        Menu
    }

    /// <summary>
    /// The rows of a menu: it lays its controls out, shows at most MaximumVisibleRows of them and
    /// scrolls the rest into view, with arrow sliders at both ends while some rows are hidden.
    /// </summary>
    public class ControlView : Control, IEnumerable<Control>
    {
        /// <summary>
        /// How a view that holds more rows than it shows is scrolled.
        /// </summary>
        public enum ScrollBarLayout
        {
            /// <summary>
            /// The content itself moves, driven by the arrow sliders, the wheel and the middle
            /// button.
            /// </summary>
            Content,

            /// <summary>
            /// A scroll bar beside the content moves it.
            /// </summary>
            ScrollBar
        }

        /// <summary>
        /// Rows shown before the view scrolls.
        /// </summary>
        public const int DEFAULT_MAXIMUM_VISIBLE_ROWS = 20;

        /// <summary>
        /// Pixels a scroll unit moves the content.
        /// </summary>
        public const int SCROLL_UNIT_IN_PIXELS = 10;

        // Room for an icon before the caption and for the flyout indicator after it.
        private const int ICON_WIDTH = 16;

        private List<Control> mControls = new List<Control>();
        private ControlViewLayout mLayout = ControlViewLayout.Menu;
        private ScrollBarLayout mLayoutForVScrollBar = ScrollBarLayout.Content;
        private ScrollBar mVScrollBar;
        private int mMaximumVisibleRows = DEFAULT_MAXIMUM_VISIBLE_ROWS;
        private Point mVisibleOffset = Point.Empty;
        private int mTotalHeight;
        private int mVisibleHeight;
        private ContextMenuScrollSliderWithArrow mUpSlider;
        private ContextMenuScrollSliderWithArrow mDownSlider;

        public ControlView(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public ControlViewLayout Layout
        {
            get { return mLayout; }
            set { mLayout = value; }
        }

        public ScrollBarLayout LayoutForVScrollBar
        {
            get { return mLayoutForVScrollBar; }
            set { mLayoutForVScrollBar = value; }
        }

        public ScrollBar VScrollBar
        {
            get { return mVScrollBar; }
            set { mVScrollBar = value; }
        }

        public int MaximumVisibleRows
        {
            get { return mMaximumVisibleRows; }
            set { mMaximumVisibleRows = value; }
        }

        /// <summary>
        /// Space between the controls and the frame around the view.
        /// </summary>
        public int ControlSpacingForLayout
        {
            get { return 0; }
        }

        /// <summary>
        /// How far the content is scrolled: 0 at the top, negative below.
        /// </summary>
        public Point VisibleOffset
        {
            get { return mVisibleOffset; }
        }

        /// <summary>
        /// The height of the rows shown at a time.
        /// </summary>
        public int VisibleHeight
        {
            get { return mVisibleHeight; }
        }

        /// <summary>
        /// The height of all rows.
        /// </summary>
        public int TotalHeight
        {
            get { return mTotalHeight; }
        }

        public void Add(Control control)
        {
            mControls.Add(control);
        }

        /// <summary>
        /// Sizes the rows, stacks them from the view's location and sets the view's extents to the
        /// rows shown (and the arrow sliders while some rows are hidden).
        /// </summary>
        public void PerformLayout()
        {
            int width = 0;
            List<int> heights = new List<int>();
            foreach (Control control in mControls)
            {
                Size size = MeasureRow(control);
                width = Math.Max(width, size.Width);
                heights.Add(size.Height);
            }

            mTotalHeight = 0;
            mVisibleHeight = 0;
            for (int i = 0; i < heights.Count; i++)
            {
                mTotalHeight += heights[i];
                if (i < mMaximumVisibleRows)
                {
                    mVisibleHeight += heights[i];
                }
            }

            bool scrolls = mTotalHeight > mVisibleHeight;
            if (scrolls && mUpSlider == null)
            {
                mUpSlider = new ContextMenuScrollSliderWithArrow(HeadsUpDisplay, this, ContextMenuScrollSliderWithArrow.AutoScrollDirection.Up);
                mDownSlider = new ContextMenuScrollSliderWithArrow(HeadsUpDisplay, this, ContextMenuScrollSliderWithArrow.AutoScrollDirection.Down);
            }
            else if (!scrolls)
            {
                mUpSlider = null;
                mDownSlider = null;
                mVisibleOffset = Point.Empty;
            }

            int sliderHeight = scrolls ? mUpSlider.Extents.Height + mDownSlider.Extents.Height : 0;
            base.Extents = new Rectangle(Extents.Location, new Size(width, mVisibleHeight + sliderHeight));

            for (int i = 0; i < mControls.Count; i++)
            {
                mControls[i].Extents = new Rectangle(mControls[i].Extents.Location, new Size(width, heights[i]));
            }
            PlaceRows();
        }

        /// <summary>
        /// Scrolls the content by the pixels given (positive shows rows above), kept between the
        /// first and the last row.
        /// </summary>
        public void ChangeVisibleOffset(int delta)
        {
            int y = Math.Min(0, Math.Max(mVisibleHeight - mTotalHeight, mVisibleOffset.Y + delta));
            if (y != mVisibleOffset.Y)
            {
                mVisibleOffset = new Point(0, y);
                PlaceRows();
                HeadsUpDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Scrolls by units of SCROLL_UNIT_IN_PIXELS; a positive count shows rows below.
        /// </summary>
        public void ProcessScrollUnit(int units)
        {
            ChangeVisibleOffset(-units * SCROLL_UNIT_IN_PIXELS);
        }

        public override Rectangle Extents
        {
            get { return base.Extents; }
            set
            {
                base.Extents = value;
                PlaceRows();
            }
        }

        public override void Offset(Point offset)
        {
            Rectangle extents = Extents;
            extents.Offset(offset);
            Extents = extents;
        }

        /// <summary>
        /// Draws the rows shown, clipped to the view, each as its own hit test item.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }

            Rectangle rows = RowsArea;
            modelContext.PushAttribute(new ClippingRectangleAttribute(rows));
            foreach (Control control in mControls)
            {
                if (control.Extents.IntersectsWith(rows))
                {
                    modelContext.PushHitTestItem(control);
                    control.Draw(context);
                    modelContext.PopHitTestItem();
                }
            }
            modelContext.PopAttribute();

            if (mUpSlider != null)
            {
                mUpSlider.Draw(context);
                mDownSlider.Draw(context);
            }
        }

        public IEnumerator<Control> GetEnumerator()
        {
            return mControls.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private Rectangle RowsArea
        {
            get
            {
                int top = mUpSlider != null ? mUpSlider.Extents.Height : 0;
                return new Rectangle(Extents.X, Extents.Y + top, Extents.Width, mVisibleHeight);
            }
        }

        private void PlaceRows()
        {
            Rectangle rows = RowsArea;
            if (mUpSlider != null)
            {
                mUpSlider.Extents = new Rectangle(Extents.Location, new Size(Extents.Width, mUpSlider.Extents.Height));
                mDownSlider.Extents = new Rectangle(new Point(Extents.X, rows.Bottom), new Size(Extents.Width, mDownSlider.Extents.Height));
            }
            int y = rows.Y + mVisibleOffset.Y;
            foreach (Control control in mControls)
            {
                control.SetLocation(new Point(rows.X, y));
                y += control.Extents.Height;
            }
        }

        /// <summary>
        /// A menu item is as wide as its icon room, caption and flyout room with their padding, and
        /// as tall as its background image; another control keeps its own size.
        /// </summary>
        private static Size MeasureRow(Control control)
        {
            ContextMenuItem item = control as ContextMenuItem;
            if (item == null)
            {
                return control.Extents.Size;
            }
            int width = ContextMenuItem.PADDING.Left + ContextMenuItem.OFFSET_FOR_BOLDER + ICON_WIDTH + ContextMenuItem.PADDING.Left
                - ContextMenuItem.OFFSET_FOR_TEXT + item.CaptionSize.Width + ICON_WIDTH + ContextMenuItem.PADDING.Right
                + ContextMenuItem.OFFSET_FOR_BOLDER;
            int height = item.ImageDefault != null ? item.ImageDefault.Height : item.CaptionSize.Height;
            return new Size(width, height);
        }
    }
}
