/*
 * A horizontal scroll bar drawn on a heads-up display that maps content wider than the control
 * onto a slider position inside a bar image, and maps slider moves back to a visible start in
 * content pixels. Setting Extents insets the rectangle and runs PerformLayout, which rebuilds the
 * stretched bar and slider images and then either recomputes slider size and position through
 * HandlerScrollLocationChanged or re-anchors the slider and gutters. Drags and paging feed pixel
 * deltas to OnScroll, and unit steps go to OnUnitScroll. Both handlers update the shared
 * mScrollLocation, mSliderPosition and slider location, then redraw the display.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using System.Drawing;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    public class HorizontalScrollBar : ScrollBar
    {
        /// <summary>
        /// Fixed height taken from the bar image, so it never follows later resizes.
        /// </summary>
        public static readonly int HEIGHT = Statics.HorizontalBar.Height;

        /// <summary>
        /// Total content width in pixels; PerformLayout compares it with mScrollLocation.TotalRange
        /// to detect a content change.
        /// </summary>
        private int mScrollContentWidth;

        public HorizontalScrollBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            // The full bar is the track the slider moves in; the two gutters are the strips left
            // and right of the slider, sized by CalculateGuttersExtents.
            FullScrollBar = new StaticImage(headsUpDisplay);
            Slider = new ScrollSlider(headsUpDisplay, this);
            FirstGutter = new StaticImage(headsUpDisplay);
            SecondGutter = new StaticImage(headsUpDisplay);

            // SetImages takes the highlight image first and the normal image second, as the slider
            // call below shows; the bar and gutters pass the same image for both.
            FullScrollBar.SetImages(Statics.HorizontalBar, Statics.HorizontalBar);
            Slider.SetImages(Statics.HorizontalSliderHover, Statics.HorizontalSliderNormal);
            FirstGutter.SetImages(Statics.HorizontalLeftGutterHover, Statics.HorizontalLeftGutterHover);
            SecondGutter.SetImages(Statics.HorizontalRightGutterHover, Statics.HorizontalRightGutterHover);

            // The gutters use their hover image as both default and highlight, so they only change
            // look when they are active.
            DefaultImageForSlider = Statics.HorizontalSliderNormal;
            DefaultImageForFirstGutter = Statics.HorizontalLeftGutterHover;
            DefaultImageForSecondGutter = Statics.HorizontalRightGutterHover;
            HighligtImageForSlider = Statics.HorizontalSliderHover;
            HighligtImageForFirstGutter = Statics.HorizontalLeftGutterHover;
            HighligtImageForSecondGutter = Statics.HorizontalRightGutterHover;
            ActiveImageForSlider = Statics.HorizontalSliderActive;
            ActiveImageForFirstGutter = Statics.HorizontalLeftGutterActive;
            ActiveImageForSecondGutter = Statics.HorizontalRightGutterActive;

            Slider.UniqueIdentifier = DEFAULT_KEY_FOR_SLIDER_TOOLTIP;
            FirstGutter.UniqueIdentifier = DEFAULT_KEY_FOR_GUTTER_TOOLTIP;
            SecondGutter.UniqueIdentifier = DEFAULT_KEY_FOR_GUTTER_TOOLTIP;

            // Assigns base.Extents directly so the initial size comes from the bar image without
            // this class's inset-and-layout setter.
            base.Extents = new Rectangle(0, 0, FullScrollBar.Extents.Width, FullScrollBar.Extents.Height);
        }

        /// <summary>
        /// Stores the requested start, the control width and the content width in mScrollLocation,
        /// calls Fit, then puts the slider at the same fraction along the track inside its 1-pixel
        /// inset; for example, a start of 250 in 1000 on a 202-wide bar puts the slider 1 + 50
        /// pixels from the bar's left edge, vertically centred.
        /// </summary>
        public void ScrollTo(int position)
        {
            mScrollLocation.VisibleBegin = position;
            mScrollLocation.VisibleRange = ControlExtents.Width;
            mScrollLocation.TotalRange = mScrollContentWidth;
            mScrollLocation.Fit();

            var percent = (float)mScrollLocation.VisibleBegin / (float)mScrollLocation.TotalRange;
            Slider.SetLocation(new Point(FullScrollBar.Extents.Left + 1 + (int)(percent * (FullScrollBar.Extents.Width - 2)),
                FullScrollBar.Extents.Top + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2));
            
            // Kept in step with the slider so later layout starts from the current position.
            mSliderPosition = Slider.Extents.Location;
        }

        public int ScrollContentWidth
        {
            get { return mScrollContentWidth; }
            // Only stores the width; nothing is recomputed until the next PerformLayout.
            set { mScrollContentWidth = value; }
        }

        public override Rectangle Extents
        {
            get
            {
                return base.Extents;
            }
            set
            {
                // Insets the left and top by 2, shrinks the width by 6 and keeps the current
                // height, so the height never changes here; (10, 20, 300, 50) becomes (12, 22,
                // 294, current height).
                var newExtents = new Rectangle( value.X + 2, value.Y + 2, value.Width - 4 - 2, Extents.Height);

                // Layout runs only when the rectangle really changes, so assigning the same value
                // again does nothing.
                if(Extents != newExtents)
                {
                    base.Extents = newExtents;
                    PerformLayout();
                }
            }
        }

        protected override void PerformLayout()
        {
            // The stretched bar image is fetched from the cache and reassigned only when the bar's
            // width or position no longer matches Extents.
            if(FullScrollBar.Extents.Width != Extents.Width || FullScrollBar.Extents.Location != Extents.Location)
            {
                var fullBarImage = ImageCacheManager.GetBitmap(Statics.HorizontalBar, Extents.Size, new Margins(5, 5, 0, 0));
                FullScrollBar.SetImages(fullBarImage, fullBarImage);
                FullScrollBar.Extents = Extents;
            }

            // Slider width is the control width divided by the content width, times the track
            // width less 2. For example, 400 / 1000 × 300 gives 120. The result is then raised to
            // at least 16, so 100000 pixels of content still gives a 16-pixel slider.
            var sliderWidth = (int)Math.Round((float)mControlExtents.Width
                / (float)ScrollContentWidth
                * (Extents.Width - 2));
            sliderWidth = Math.Max(sliderWidth, 16); // min slider width

            // Stretched slider images are regenerated only when the width differs from the current
            // one.
            if (Slider.Extents.Width != sliderWidth)
            {
                var imageNormal = ImageCacheManager.GetBitmap(Slider.DefaultImage, new Size(sliderWidth, Slider.Extents.Height),
                    new Margins(5, 5, 0, 0));
                var imageHighLight = ImageCacheManager.GetBitmap(Slider.HighlightImage, new Size(sliderWidth, Slider.Extents.Height),
                    new Margins(5, 5, 0, 0));
                Slider.SetImages(imageHighLight, imageNormal);
            }

            // If the content or visible width changed since the stored scroll location, slider
            // size and position are recomputed from scratch. Otherwise the slider stays pinned to
            // whichever end it was at, or keeps its X and is re-centred vertically.
            if (mScrollLocation.TotalRange != ScrollContentWidth
                || mScrollLocation.VisibleRange != ControlExtents.Width
                )
            {
                HandlerScrollLocationChanged();
            }
            else
            {
                if (mScrollLocation.VisibleBegin == 0)
                {
                    GoToLeftMost();
                }
                else if (mScrollLocation.VisibleBegin + mScrollLocation.VisibleRange == mScrollLocation.TotalRange)
                {
                    GoToRightMost();
                }
                else
                {
                    var location = new Point(Slider.Extents.Left, FullScrollBar.Extents.Y + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2);

                    if (Slider.Extents.Location != location)
                    {
                        Slider.SetLocation(location);
                    }
                }

                // Gutters are refreshed here only for this branch; HandlerScrollLocationChanged
                // refreshes them itself.
                CalculateGuttersExtents();
            }
        }

        /// <summary>
        /// Moves the slider by a pixel delta and derives the visible start from its new place; a
        /// move past either end pins the slider 1 pixel inside the bar. A zero delta does nothing.
        /// </summary>
        protected override void OnScroll(int delta)
        {
            if (delta != 0)
            {
                // A fresh ScrollLocation replaces mScrollLocation after Fit, so its ranges always
                // reflect the current widths.
                var scrollLoc = new ScrollLocation();
                scrollLoc.TotalRange = ScrollContentWidth;
                scrollLoc.VisibleRange = ControlExtents.Width;
                Point newSliderPosition = new Point(Slider.Extents.Left + delta, Slider.Extents.Top);

                if (newSliderPosition.X <= FullScrollBar.Extents.X + 1)
                {
                    newSliderPosition = new Point(FullScrollBar.Extents.Location.X + 1, Slider.Extents.Top);
                    scrollLoc.VisibleBegin = 0;
                }
                else if (newSliderPosition.X >= FullScrollBar.Extents.X + FullScrollBar.Extents.Width
                    - 1 - Slider.Extents.Width)
                {
                    // Past the right limit, the slider is pinned with its right edge 1 pixel
                    // inside the bar.
                    newSliderPosition = new Point(FullScrollBar.Extents.X + FullScrollBar.Extents.Width
                        - 1 - Slider.Extents.Width, Slider.Extents.Top);
                    scrollLoc.VisibleBegin = scrollLoc.TotalRange;
                }
                else
                {
                    // Maps the slider's offset within its free travel to a start within the
                    // largest valid start. For a bar at 0 and 302 wide with a 100-wide slider, X =
                    // 101 gives 100 / 200 = 0.5, and with content 1000 and visible 400 the start
                    // is 0.5 × 600 = 300.
                    var offsetPixelX = newSliderPosition.X - FullScrollBar.Extents.Left - 1;
                    var maxSliderPositionOffsetPixel = FullScrollBar.Extents.Width - 2 - Slider.Extents.Width;
                    var rangeMaxBegin = scrollLoc.TotalRange - scrollLoc.VisibleRange;
                    var percentPosition = (float)offsetPixelX / (float)maxSliderPositionOffsetPixel;
                    scrollLoc.VisibleBegin = (int)(percentPosition * rangeMaxBegin);
                }

                scrollLoc.Fit();
                mScrollLocation = scrollLoc;
                mSliderPosition = newSliderPosition;
                Slider.SetLocation(newSliderPosition);

                // Invalidate marks the display dirty and Document.Draw repaints at once, so the
                // scroll shows during the drag.
                HeadsUpDisplay.Invalidate();
                HeadsUpDisplay.Document.Draw();
            }
        }

        /// <summary>
        /// Steps the visible start by delta × ScrollUnitPixel, for example 100 + 2 × 20 = 140. The
        /// start is clamped at both ends, with the end check made first, and the slider is then
        /// placed to match.
        /// </summary>
        protected override void OnUnitScroll(int delta)
        {
            if (delta != 0)
            {
                Point newSliderPosition = new Point(0, Slider.Extents.Top);
                var newBegin = mScrollLocation.VisibleBegin + (delta * ScrollUnitPixel);

                if ((newBegin + mScrollLocation.VisibleRange) > mScrollLocation.TotalRange)
                {
                    newBegin = mScrollLocation.TotalRange - mScrollLocation.VisibleRange;
                    newSliderPosition.X = FullScrollBar.Extents.Right - Slider.Extents.Width - 1;
                }
                else if (newBegin <= 0)
                {
                    newBegin = 0;
                    newSliderPosition.X = FullScrollBar.Extents.Location.X + 1;
                }
                else
                {
                    // Slider X is the bar's left edge + 1, plus the control width scaled by start
                    // / total. For example, 400 × 250 / 1000 adds 100. The result is capped so the
                    // slider never passes the right end.
                    newSliderPosition.X = FullScrollBar.Extents.Location.X + 1
                        + (int)((double)mControlExtents.Width * (double)newBegin / mScrollLocation.TotalRange);

                    if (newSliderPosition.X > FullScrollBar.Extents.Right - Slider.Extents.Width - 1)
                    {
                        newSliderPosition.X = FullScrollBar.Extents.Right - Slider.Extents.Width - 1;
                    }
                }

                // Unlike OnScroll, this changes the start of the existing mScrollLocation in place
                // and does not call Fit.
                mScrollLocation.VisibleBegin = newBegin;
                mSliderPosition = newSliderPosition;
                Slider.SetLocation(newSliderPosition);

                HeadsUpDisplay.Invalidate();
                HeadsUpDisplay.Document.Draw();
            }
        }

        /// <summary>
        /// The first gutter runs from the bar's left edge to the slider's left edge, and the second
        /// from the slider's right edge to 1 pixel short of the bar's right edge. Both are aligned
        /// vertically with the slider and keep their own heights.
        /// </summary>
        protected override void CalculateGuttersExtents()
        {
            Point firstGutterStartLocation = new Point(FullScrollBar.Extents.Location.X,
                FullScrollBar.Extents.Y + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2);
            FirstGutter.Extents = new Rectangle(firstGutterStartLocation,
                new Size(Slider.Extents.Left - FullScrollBar.Extents.Left, FirstGutter.Extents.Height));

            Point SecondGutterStartLocation = new Point(Slider.Extents.Right, firstGutterStartLocation.Y);
            SecondGutter.Extents = new Rectangle(SecondGutterStartLocation,
                new Size(FullScrollBar.Extents.Right - SecondGutterStartLocation.X - 1, SecondGutter.Extents.Height));
        }

        /// <summary>
        /// Paging stops once the slider covers the last mouse-down X, edges included.
        /// </summary>
        protected override bool NeedStopPaging()
        {
            return LastMouseDownPosition.X >= Slider.Extents.Left
                        && LastMouseDownPosition.X <= Slider.Extents.Right;
        }

        /// <summary>
        /// One slider width per page step: positive when ShowFirstGutter is false, negative
        /// otherwise.
        /// </summary>
        protected override int GetDeltaForPaggingStep()
        {
            if (!ShowFirstGutter)
            {
                return Slider.Extents.Width;
            }

            return -Slider.Extents.Width;
        }

        /// <summary>
        /// Positive when the slider now sits left of where the drag began.
        /// </summary>
        protected override int GetDeltaForRestoreSliderToDragBegionPostion()
        {
            return SliderDragBeginPosition.X - Slider.Extents.Location.X;
        }

        /// <summary>
        /// After the base handling, a cursor more than 64 pixels above or below the slider's centre
        /// snaps the slider back to where the drag began. Otherwise, horizontal motion inside
        /// Extents becomes a scroll delta.
        /// </summary>
        public override void OnSelectionEventDragMove(DragEventContext context)
        {
            base.OnSelectionEventDragMove(context);

            Point cursorPosition = context.MouseEventContext.MouseEventArgs.Location;

            if (IsDragging)
            {
                if (NeeRestoreSliderPostion(cursorPosition))
                {
                    RestoreSliderToDragBeginPosition();
                    // Resetting to the slider location makes the next delta count from where the
                    // slider was restored to.
                    LastMousePosition = Slider.Extents.Location;
                }
                else
                {
                    // LastMousePosition only changes inside the bar, so motion outside it is not
                    // counted until the cursor re-enters. The first delta then spans from the last
                    // position inside the bar.
                    if (cursorPosition.X >= Extents.Left && cursorPosition.X <= Extents.Right)
                    {
                        ActiveSlider();
                        var delta = cursorPosition.X - LastMousePosition.X;
                        LastMousePosition = cursorPosition;
                        Scroll(delta);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the visible and total ranges and calls Fit. MapToTotalRange over the track
        /// width less 2, with the old slider width, then supplies a start and range used as the
        /// slider's track offset and width.
        /// </summary>
        private void HandlerScrollLocationChanged()
        {
            var sliderLocation = mSliderPosition;
            var sliderExtents = new Size(Slider.Extents.Width, Slider.Extents.Height);
            var oldSliderWidth = Slider.Extents.Width;

            mScrollLocation.VisibleRange = ControlExtents.Width;
            mScrollLocation.TotalRange = ScrollContentWidth;
            mScrollLocation.Fit();

            var sliderLocationScrollLocation = mScrollLocation.MapToTotalRange((Extents.Width - 2), oldSliderWidth);
            sliderLocationScrollLocation.Fit();

            sliderLocation = new Point(FullScrollBar.Extents.X + 1 + sliderLocationScrollLocation.VisibleBegin,
                FullScrollBar.Extents.Y + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2);

            sliderExtents.Width = sliderLocationScrollLocation.VisibleRange;
            Slider.Extents = new Rectangle(sliderLocation, sliderExtents);
            mSliderPosition = Slider.Extents.Location;
                    
            CalculateGuttersExtents();
            // Only invalidates; unlike the scroll handlers it does not call Document.Draw.
            HeadsUpDisplay.Invalidate();
        }

        /// <summary>
        /// Places the slider 1 pixel inside the bar's left edge, vertically centred, moving it only
        /// when the location differs.
        /// </summary>
        private void GoToLeftMost()
        {
            var location = new Point(FullScrollBar.Extents.Left + 1, FullScrollBar.Extents.Y + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2);

            if (Slider.Extents.Location != location)
            {
                Slider.SetLocation(location);
            }
        }

        /// <summary>
        /// Places the slider's right edge 1 pixel inside the bar's right edge, vertically centred.
        /// </summary>
        private void GoToRightMost()
        {
            var location = new Point(FullScrollBar.Extents.Right - 1 - Slider.Extents.Width, FullScrollBar.Extents.Y + (FullScrollBar.Extents.Height - Slider.Extents.Height) / 2);

            if (Slider.Extents.Location != location)
            {
                Slider.SetLocation(location);
            }
        }

        /// <summary>
        /// True when the point is more than 64 pixels from the slider's vertical centre. For a
        /// slider from 10 to 20 the centre is 15, so Y = 80 gives 65 and true, while Y = 79 gives
        /// false.
        /// </summary>
        private bool NeeRestoreSliderPostion(Point p)
        {
            var yOff = (Slider.Extents.Bottom + Slider.Extents.Top)/2;

            if (Math.Abs(p.Y - yOff) > 64)
            {
                return true;
            }

            return false;
        }
    }
}
