/*
 * A slider in the explosion HUD: an icon, a track and a draggable button placed left to right
 * along the middle of its extents. Value stays within MinValue and MaxValue and moves in steps of
 * (MaxValue − MinValue) / Step. Begin subscribes to the application's selection drag events and
 * End unsubscribes from them. A drag that starts on the button moves the value by single steps,
 * fires ExplosionScaleChanged on the HUD's events and redraws the document. GoToStep sets the
 * value silently, without firing any event.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    /// <summary>
    /// The spacing bar of the explosion panel: a slider over MinValue to MaxValue in Step steps,
    /// which tells the panel's events the new value at every step it is dragged by.
    /// </summary>
    public class ExplosionScaleBar : TextImage
    {
        ExplosionHUD mExplosionHUD;
        ExplosionButton mbtnSlider;
        ImageSprite mSliderbg;
        ImageSprite mImageSprite;
        double mStep = 1;
        double mMinValue = 0;
        double mMaxValue = 1;
        double mValue = 0;
        bool mbIsDraging = false;
        /// <summary>
        /// The pointer's distance from the button's left edge when the drag began, so the button
        /// does not jump to the pointer.
        /// </summary>
        int mGrabOffset;

        public ExplosionScaleBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mExplosionHUD = headsUpDisplay as ExplosionHUD;
            mImageSprite = new ImageSprite(GlobalStorageProvider.Instance, Statics.ExplosionScale);
            mbtnSlider = new ExplosionButton(headsUpDisplay);
            mbtnSlider.SetImages(Statics.SliderH, Statics.Slider);
            mSliderbg = new ImageSprite(GlobalStorageProvider.Instance, Statics.SliderBackground);
        }

        public double Value
        {
            get { return mValue; }
        }

        public double MinValue
        {
            get { return mMinValue; }
            set { mMinValue = value; }
        }

        public double MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; }
        }

        public double Step
        {
            get { return mStep; }
            set { mStep = value; }
        }

        double StepLength
        {
            // Step is the number of steps across the range. For example, range 0 to 1 with Step 4
            // gives 0.25. An empty or inverted range gives Double.MaxValue, so any step lands on
            // an end.
            get { return MaxValue <= MinValue ? Double.MaxValue : (mMaxValue - mMinValue) / mStep; }
        }

        /// <summary>
        /// Puts the slider on the given step from MinValue, held to the bar.
        /// </summary>
        public void GoToStep(double step)
        {
            // The step is rounded with Math.Round's default, which rounds halves to even. With a
            // step length of 0.25, 2.6 gives 0.75, 2.5 gives 0.5, and values past the end are held
            // at MaxValue.
            mValue = Math.Max(mMinValue, Math.Min(mMaxValue, mMinValue + Math.Round(step) * StepLength));
            UpdateSliderPosition();
        }

        void UpdateSliderPosition()
        {
            double fraction = mMaxValue <= mMinValue ? 0.0 : (mValue - mMinValue) / (mMaxValue - mMinValue);
            // The button's left edge moves over the track width minus its own width. With fraction
            // 0.75, a track of 200 and a button of 20, it sits 135 pixels from the track's left
            // edge.
            mbtnSlider.SetLocation(new Point((int)(mSliderbg.Extents.X + fraction * (mSliderbg.Extents.Width - mbtnSlider.Extents.Width)), mbtnSlider.Extents.Y));
        }

        void StepBy(int steps)
        {
            double value = Math.Max(mMinValue, Math.Min(mMaxValue, mValue + steps * StepLength));
            // No event or redraw fires when clamping leaves the value where it was, so dragging
            // past either end is silent.
            if (value == mValue)
                return;
            // The event carries the direction of the change and the new value.
            ChangedState state = value > mValue ? ChangedState.Increase : ChangedState.Decrease;
            mValue = value;
            UpdateSliderPosition();
            mExplosionHUD.ExplosionEvents.FireExplosionScaleChanged(this, new ValueChangedEventsAgrs(state, mValue));
            HeadsUpDisplay.Document.Draw();
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            var modelctx = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;
            if (modelctx != null)
            {
                base.Draw(context);
                modelctx.Draw(mImageSprite);
                modelctx.Draw(mSliderbg);
                modelctx.PushHitTestItem(mbtnSlider);
                mbtnSlider.Draw(context);
                modelctx.PopHitTestItem();
            }
        }

        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            // All three pieces are centred on this y; the track starts BOARDOFFSET to the right of
            // the icon.
            int middle = location.Y + Extents.Height / 2;
            mImageSprite.Extents = new Rectangle(location.X + ExplosionHUD.BOARDOFFSET, middle - mImageSprite.Extents.Height / 2, mImageSprite.Extents.Width, mImageSprite.Extents.Height);
            int x = mImageSprite.Extents.Right + ExplosionHUD.BOARDOFFSET;
            mSliderbg.Extents = new Rectangle(x, middle - mSliderbg.Extents.Height / 2, mSliderbg.Extents.Width, mSliderbg.Extents.Height);
            mbtnSlider.SetLocation(new Point(x, middle - mbtnSlider.Extents.Height / 2));
            // The hit region follows the new extents, and the button is then moved from the
            // track's start to the current value.
            Region = Extents;
            UpdateSliderPosition();
        }

        public override void Begin()
        {
            base.Begin();
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            // Without End these handlers stay attached, so Begin and End must be called in pairs.
            selectionEvents.OnSelectionEventDragPermitted += selectionEvents_OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventDragBegin += selectionEvents_OnSelectionEventDragBegin;
            selectionEvents.OnSelectionEventDragMove += selectionEvents_OnSelectionEventDragMove;
            selectionEvents.OnSelectionEventDragEnd += selectionEvents_OnSelectionEventDragEnd;
        }

        public override void End()
        {
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted -= selectionEvents_OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventDragBegin -= selectionEvents_OnSelectionEventDragBegin;
            selectionEvents.OnSelectionEventDragMove -= selectionEvents_OnSelectionEventDragMove;
            selectionEvents.OnSelectionEventDragEnd -= selectionEvents_OnSelectionEventDragEnd;
            base.End();
        }

        void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (context.MouseEventContext.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                context.Permit(new PathedObject(mbtnSlider));
        }

        void selectionEvents_OnSelectionEventDragBegin(DragEventContext context)
        {
            Point point = context.MouseEventContext.MouseEventArgs.Location;
            if (mbtnSlider.ItemHitTest(point))
            {
                // If the drag began off the button, the flag stays false and moves are ignored.
                mGrabOffset = point.X - mbtnSlider.Extents.X;
                mbIsDraging = true;
            }
        }

        /// <summary>
        /// The slider steps towards the pointer, one step for each half step it is away.
        /// </summary>
        void selectionEvents_OnSelectionEventDragMove(DragEventContext context)
        {
            if (!mbIsDraging)
                return;
            int x = context.MouseEventContext.MouseEventArgs.Location.X - mGrabOffset;
            // The pointer's pixel offset from the button is scaled to value units over the usable
            // track width, held to at least 1. With a usable width of 180 and a range of 1, 30
            // pixels gives about 0.167.
            double moved = (double)(x - mbtnSlider.Extents.X) / Math.Max(1, mSliderbg.Extents.Width - mbtnSlider.Extents.Width) * (mMaxValue - mMinValue);
            // A move past half a step moves one step only. Further steps need further move events,
            // each measured from the button's new position.
            if (moved > StepLength / 2)
                StepBy(1);
            else if (moved < -StepLength / 2)
                StepBy(-1);
        }

        void selectionEvents_OnSelectionEventDragEnd(DragEventEndContext context)
        {
            if (mbIsDraging)
            {
                mbIsDraging = false;
                // The drag's selection is kept when a slider drag ends.
                context.ClearAfterDrag = false;
            }
        }
    }
}
