using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// The part of a content that is shown: VisibleRange units from VisibleBegin, of TotalRange.
    /// </summary>
    public class ScrollLocation
    {
        public int VisibleBegin { get; set; }

        public int VisibleRange { get; set; }

        public int TotalRange { get; set; }

        /// <summary>
        /// Keeps the shown part inside the content: no longer than the content, from 0 to the
        /// last full view.
        /// </summary>
        public void Fit()
        {
            VisibleRange = Math.Max(0, Math.Min(VisibleRange, TotalRange));
            VisibleBegin = Math.Max(0, Math.Min(VisibleBegin, TotalRange - VisibleRange));
        }

        /// <summary>
        /// The same location over a track of totalRange pixels with a slider of sliderRange
        /// pixels: the slider's offset along its free travel follows the shown part's offset.
        /// </summary>
        public ScrollLocation MapToTotalRange(int totalRange, int sliderRange)
        {
            ScrollLocation mapped = new ScrollLocation();
            mapped.TotalRange = totalRange;
            mapped.VisibleRange = sliderRange;
            int freeContent = TotalRange - VisibleRange;
            mapped.VisibleBegin = freeContent > 0 ? (int)((long)VisibleBegin * (totalRange - sliderRange) / freeContent) : 0;
            return mapped;
        }
    }

    /// <summary>
    /// A control that only shows its image.
    /// </summary>
    public class StaticImage : Control
    {
        public StaticImage(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }
    }

    /// <summary>
    /// The slider of a scroll bar.
    /// </summary>
    public class ScrollSlider : StaticImage
    {
        private ScrollBar mScrollBar;

        public ScrollSlider(HeadsUpDisplay headsUpDisplay, ScrollBar scrollBar)
            : base(headsUpDisplay)
        {
            mScrollBar = scrollBar;
        }

        public ScrollBar ScrollBar
        {
            get { return mScrollBar; }
        }
    }

    /// <summary>
    /// A scroll bar: a bar with a slider between two gutters. Dragging the slider (the selection's
    /// drag moves while the button is down on it) scrolls by the pixels it moves, a press on a gutter pages toward the press, and unit scrolls move by
    /// ScrollUnitPixel content units.
    /// </summary>
    public abstract class ScrollBar : Control
    {
        public const string DEFAULT_KEY_FOR_SLIDER_TOOLTIP = "Autodesk.Catalyst.Components.OverlayControls.ScrollBar.Slider";
        public const string DEFAULT_KEY_FOR_GUTTER_TOOLTIP = "Autodesk.Catalyst.Components.OverlayControls.ScrollBar.Gutter";

        protected ScrollLocation mScrollLocation = new ScrollLocation();
        protected Rectangle mControlExtents;
        protected Point mSliderPosition;

        private int mScrollUnitPixel = 10;

        protected ScrollBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public StaticImage FullScrollBar { get; protected set; }

        public ScrollSlider Slider { get; protected set; }

        public StaticImage FirstGutter { get; protected set; }

        public StaticImage SecondGutter { get; protected set; }

        public Bitmap DefaultImageForSlider { get; set; }
        public Bitmap DefaultImageForFirstGutter { get; set; }
        public Bitmap DefaultImageForSecondGutter { get; set; }
        public Bitmap HighligtImageForSlider { get; set; }
        public Bitmap HighligtImageForFirstGutter { get; set; }
        public Bitmap HighligtImageForSecondGutter { get; set; }
        public Bitmap ActiveImageForSlider { get; set; }
        public Bitmap ActiveImageForFirstGutter { get; set; }
        public Bitmap ActiveImageForSecondGutter { get; set; }

        /// <summary>
        /// The extents of the content the bar scrolls, the part shown.
        /// </summary>
        public Rectangle ControlExtents
        {
            get { return mControlExtents; }
            set
            {
                mControlExtents = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// How far the content is scrolled, in content units.
        /// </summary>
        public int ScrollDelta
        {
            get { return mScrollLocation.VisibleBegin; }
        }

        public int ScrollUnitPixel
        {
            get { return mScrollUnitPixel; }
            set { mScrollUnitPixel = value; }
        }

        public bool IsDragging { get; protected set; }

        public Point LastMouseDownPosition { get; protected set; }

        public Point LastMousePosition { get; set; }

        public Point SliderDragBeginPosition { get; protected set; }

        /// <summary>
        /// Whether the last press was on the first gutter (before the slider).
        /// </summary>
        public bool ShowFirstGutter { get; protected set; }

        /// <summary>
        /// Moves the slider by the pixels given.
        /// </summary>
        public void Scroll(int delta)
        {
            OnScroll(delta);
        }

        /// <summary>
        /// Moves the content by the units given.
        /// </summary>
        public void UnitScroll(int delta)
        {
            OnUnitScroll(delta);
        }

        /// <summary>
        /// The slider shows its active image.
        /// </summary>
        protected void ActiveSlider()
        {
            if (ActiveImageForSlider != null)
            {
                Slider.SetImages(ActiveImageForSlider, ActiveImageForSlider, true);
            }
        }

        protected void RestoreSliderToDragBeginPosition()
        {
            Scroll(GetDeltaForRestoreSliderToDragBegionPostion());
        }

        /// <summary>
        /// A press on the slider starts a drag; a press on a gutter pages toward it until the
        /// slider reaches the press.
        /// </summary>
        public override void OnMouseEventDown(MouseEventContext context)
        {
            base.OnMouseEventDown(context);
            Point location = context.MouseEventArgs.Location;
            LastMouseDownPosition = location;
            LastMousePosition = location;
            if (Slider.Extents.Contains(location))
            {
                IsDragging = true;
                SliderDragBeginPosition = Slider.Extents.Location;
                ActiveSlider();
                SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
                selectionEvents.OnSelectionEventDragPermitted += OnSelectionEventDragPermitted;
                selectionEvents.OnSelectionEventDragMove += OnSelectionEventDragMove;
                selectionEvents.OnSelectionEventDragEnd += OnSelectionEventDragEnd;
                return;
            }
            ShowFirstGutter = FirstGutter.Extents.Contains(location);
            if (ShowFirstGutter || SecondGutter.Extents.Contains(location))
            {
                for (int step = 0; step < 1000 && !NeedStopPaging(); step++)
                {
                    Point before = Slider.Extents.Location;
                    Scroll(GetDeltaForPaggingStep());
                    if (Slider.Extents.Location == before)
                    {
                        break;
                    }
                }
            }
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);
            if (IsDragging)
            {
                IsDragging = false;
                // A drag under way ends after this release, and its end drops what the bar
                // listens to.
                if (!HeadsUpDisplay.Application.EventManager.SelectionEvents.IsDragActive)
                {
                    Unsubscribe();
                }
                Slider.SetImages(HighligtImageForSlider, DefaultImageForSlider, true);
            }
        }

        /// <summary>
        /// The press on the slider asks whether it may be dragged: it may.
        /// </summary>
        private void OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (IsDragging)
            {
                context.IsPermitted = true;
            }
        }

        /// <summary>
        /// The slider's drag ends keeping the document's selection.
        /// </summary>
        private void OnSelectionEventDragEnd(DragEventEndContext context)
        {
            context.ClearAfterDrag = false;
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted -= OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventDragMove -= OnSelectionEventDragMove;
            selectionEvents.OnSelectionEventDragEnd -= OnSelectionEventDragEnd;
        }

        /// <summary>
        /// Drops what the scroll bar listens to (the mouse of a drag under way), when its display
        /// goes away.
        /// </summary>
        public void UnAdvise()
        {
            if (IsDragging)
            {
                IsDragging = false;
                Unsubscribe();
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            modelContext.PushHitTestItem(this);
            FullScrollBar.Draw(context);
            FirstGutter.Draw(context);
            SecondGutter.Draw(context);
            Slider.Draw(context);
            modelContext.PopHitTestItem();
        }

        protected abstract void PerformLayout();

        protected abstract void OnScroll(int delta);

        protected abstract void OnUnitScroll(int delta);

        protected abstract void CalculateGuttersExtents();

        protected abstract bool NeedStopPaging();

        protected abstract int GetDeltaForPaggingStep();

        protected abstract int GetDeltaForRestoreSliderToDragBegionPostion();
    }
}

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

    /// <summary>
    /// A scroll bar standing beside a content taller than its room: the slider's share of the bar
    /// is the share of the content shown, and its offset along the bar is the content's scroll.
    /// </summary>
    public class VerticalScrollBar : ScrollBar
    {
        /// <summary>
        /// The bar is as wide as its bitmap.
        /// </summary>
        public static readonly int WIDTH = Statics.VerticalBar.Width;

        private const int MIN_SLIDER_HEIGHT = 16;

        private int mContentHeight;

        public VerticalScrollBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            FullScrollBar = new StaticImage(headsUpDisplay);
            Slider = new ScrollSlider(headsUpDisplay, this);
            FirstGutter = new StaticImage(headsUpDisplay);
            SecondGutter = new StaticImage(headsUpDisplay);
            DefaultImageForSlider = Statics.VerticalSliderNormal;
            HighligtImageForSlider = Statics.VerticalSliderHover;
            ActiveImageForSlider = Statics.VerticalSliderActive;
            FullScrollBar.SetImages(Statics.VerticalBar, Statics.VerticalBar, true);
            Slider.SetImages(HighligtImageForSlider, DefaultImageForSlider, true);
        }

        /// <summary>
        /// The height of the whole content.
        /// </summary>
        public int ScrollContentHeight
        {
            get { return mContentHeight; }
            set { mContentHeight = value; }
        }

        public override Rectangle Extents
        {
            get { return base.Extents; }
            set
            {
                base.Extents = value;
                PerformLayout();
            }
        }

        protected override void PerformLayout()
        {
            mScrollLocation.TotalRange = mContentHeight;
            mScrollLocation.VisibleRange = mControlExtents.Height;
            mScrollLocation.Fit();
            FullScrollBar.Extents = Extents;
            PlaceSlider();
        }

        protected override void OnScroll(int delta)
        {
            ScrollLocation track = SliderTrack();
            int free = track.TotalRange - track.VisibleRange;
            if (free <= 0)
            {
                return;
            }
            int sliderOffset = Math.Max(0, Math.Min(free, track.VisibleBegin + delta));
            int freeContent = mScrollLocation.TotalRange - mScrollLocation.VisibleRange;
            mScrollLocation.VisibleBegin = (int)((long)sliderOffset * freeContent / free);
            mScrollLocation.Fit();
            PlaceSlider();
            HeadsUpDisplay.Invalidate();
        }

        protected override void OnUnitScroll(int delta)
        {
            mScrollLocation.VisibleBegin += delta * ScrollUnitPixel;
            mScrollLocation.Fit();
            PlaceSlider();
            HeadsUpDisplay.Invalidate();
        }

        protected override void CalculateGuttersExtents()
        {
            FirstGutter.Extents = new Rectangle(Extents.X, Extents.Y, Extents.Width, Slider.Extents.Top - Extents.Top);
            SecondGutter.Extents = new Rectangle(Extents.X, Slider.Extents.Bottom, Extents.Width, Extents.Bottom - Slider.Extents.Bottom);
        }

        protected override bool NeedStopPaging()
        {
            return LastMouseDownPosition.Y >= Slider.Extents.Top && LastMouseDownPosition.Y <= Slider.Extents.Bottom;
        }

        protected override int GetDeltaForPaggingStep()
        {
            return ShowFirstGutter ? -Slider.Extents.Height : Slider.Extents.Height;
        }

        protected override int GetDeltaForRestoreSliderToDragBegionPostion()
        {
            return SliderDragBeginPosition.Y - Slider.Extents.Y;
        }

        public override void OnSelectionEventDragMove(DragEventContext context)
        {
            base.OnSelectionEventDragMove(context);
            if (IsDragging)
            {
                Point cursor = context.MouseEventContext.MouseEventArgs.Location;
                int delta = cursor.Y - LastMousePosition.Y;
                LastMousePosition = cursor;
                Scroll(delta);
            }
        }

        /// <summary>
        /// The slider's place along the bar, in pixels: its offset, its height and the bar's.
        /// </summary>
        private ScrollLocation SliderTrack()
        {
            int bar = Math.Max(0, Extents.Height - 2);
            int slider = mScrollLocation.TotalRange > 0
                ? Math.Max(MIN_SLIDER_HEIGHT, (int)((long)bar * mScrollLocation.VisibleRange / mScrollLocation.TotalRange))
                : bar;
            ScrollLocation track = mScrollLocation.MapToTotalRange(bar, Math.Min(slider, bar));
            track.Fit();
            return track;
        }

        private void PlaceSlider()
        {
            ScrollLocation track = SliderTrack();
            Slider.Extents = new Rectangle(Extents.X, Extents.Y + 1 + track.VisibleBegin, Extents.Width, track.VisibleRange);
            mSliderPosition = Slider.Extents.Location;
            CalculateGuttersExtents();
        }
    }
}
