/*
 * Implements a HUD step control: decrease and increase buttons, a step image, a slider track with
 * a draggable thumb, and a frame text showing the value. The value lies between MinValue and
 * MaxValue and moves by StepLength. Button clicks and thumb drags go through OnIncrease or
 * OnDecrease, which clamp the value, reposition the thumb via UpdateSliderPosition and fire
 * ExplosionStepChanged on the owning ExplosionHUD. SetLocation lays out every child and has to run
 * before thumb positions mean anything. Begin hooks the button and drag events and End unhooks
 * them; drag state is held in mbIsDraging, mOffset and mSlideLastPosition.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Controls;


namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    public class ExplosionStepBar : TextImage
    {
        /// <summary>
        /// Holds the HUD cast to ExplosionHUD; step change events go through it, so the constructor
        /// must receive an ExplosionHUD.
        /// </summary>
        ExplosionHUD mExplosionHUD;
        ExplosionButton mbtnIncrease;
        ExplosionButton mbtnDecrease;
        ExplosionButton mbtnSlider;
        ImageSprite mSliderbg;
        ImageSprite mImageSprite;
        TextImage mFrameText;
        /// <summary>
        /// This is the pointer's offset from the thumb's top-left corner when a drag begins,
        /// subtracted from later drag positions to get the thumb's left edge.
        /// </summary>
        Size mOffset = new Size(0, 0);

        /// <summary>
        /// This is the thumb's x distance from the track's left edge, so SetLocation can keep the
        /// thumb in place when the whole bar moves.
        /// </summary>
        int mSlideOffset;
        /// <summary>
        /// This is the number of steps the range is split into, not the increment itself;
        /// StepLength derives the increment.
        /// </summary>
        double mStep = 1;
        double mMaxValue = 1;
        bool mbIsDraging = false;
        //current value
        double mValue = 0;
        double mMinValue = 0;
        /// <summary>
        /// Holds the thumb's location after the last UpdateSliderPosition, which serves as the
        /// reference for drag distances.
        /// </summary>
        Point mSlideLastPosition;

        public ExplosionStepBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {               
            mExplosionHUD = headsUpDisplay as ExplosionHUD;
            InitializeComponents();  
        }

        public double Value
        {
            get
            {
                return mValue;
            }           
        }

        public double MinValue
        {
            set
            {
                if (mMinValue == value)
                    return;
                mMinValue = value;
            }
            get
            {
                return mMinValue;
            }
        }

        public double MaxValue
        {
            set
            {
                if(mMaxValue == value)
                    return;
                mMaxValue = value;
            }
            get
            {
                return mMaxValue;
            }
        }

        public double Step
        {
            set
            {
                if (mStep == value)
                    return;
                mStep = value;
            }
            get
            {
                return mStep;
            }
        }

        /// <summary>
        /// Computes the range divided by the step count: min 0, max 10 and Step 4 give 2.5 per
        /// click. An empty or inverted range returns Double.MaxValue, so one increase or decrease
        /// jumps straight to the clamp.
        /// </summary>
        double StepLength
        {
            get
            {
                if (MaxValue <= MinValue)
                    return Double.MaxValue;
                return (mMaxValue - mMinValue) / mStep;
            }
        }

        /// <summary>
        /// Creates the sprites and buttons with their highlight and normal images and tooltip text;
        /// SetLocation positions them later.
        /// </summary>
        void InitializeComponents()
        {   

            mImageSprite = new ImageSprite(GlobalStorageProvider.Instance, Statics.ExplosionStep);
            mbtnIncrease = new ExplosionButton(HeadsUpDisplay);
            mbtnIncrease.SetImages(Statics.SpinnerIncreaseH, Statics.SpinnerIncrease);
            mbtnIncrease.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionStepIncrease;
            mbtnIncrease.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionStepIncreaseContent;


            mbtnDecrease = new ExplosionButton(HeadsUpDisplay);
            mbtnDecrease.SetImages(Statics.SpinnerDecreaseH, Statics.SpinnerDecrease);
            mbtnDecrease.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionStepDecrease;
            mbtnDecrease.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionStepDecreaseContent;

            mbtnSlider = new ExplosionButton(HeadsUpDisplay);
            mbtnSlider.SetImages(Statics.SliderH, Statics.Slider);
            mbtnSlider.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionSlider;
            mbtnSlider.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionSliderContent;

            mSliderbg = new ImageSprite(GlobalStorageProvider.Instance, Statics.SliderBackground);

            mFrameText = new TextImage(HeadsUpDisplay);
            mFrameText.SetImages(Statics.ExplosionStepFrame, Statics.ExplosionStepFrame);
            mFrameText.TextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Left;
         
        }

        /// <summary>
        /// Places the thumb from the value's place in the range and redraws. Travel is the track width
        /// minus the thumb width. Example: value 2 in the range 0 to 4, track 100 px and thumb 20 px
        /// put the thumb 40 px right of the track's left edge.
        /// </summary>
        public void UpdateSliderPosition()
        {
            int y;
            var rect = mbtnSlider.Extents;
            y = rect.Y;
            // At the minimum the thumb sits on the track's left edge, which also skips the
            // division when the range is empty.
            if (Value == MinValue)
                mbtnSlider.SetLocation(new Point(mSliderbg.Extents.X, y));
            else
                mbtnSlider.SetLocation(new Point((int)(mSliderbg.Extents.X + ((mValue - mMinValue) / (mMaxValue - mMinValue)) * (mSliderbg.Extents.Width - mbtnSlider.Extents.Width)), y));

            // Stores the offset and location that SetLocation and drag handling work from.
            mSlideOffset = mbtnSlider.Extents.X - mSliderbg.Extents.X;
            mSlideLastPosition = mbtnSlider.Extents.Location;
            HeadsUpDisplay.Document.Draw();
        }


        void OnIncrease()
        {          
            // Steps up once and clamps at MaxValue: with StepLength 2.5 and max 10, 7.5 goes to
            // 10, and 10 stays 10. The event fires even when the value did not change.
            mValue += StepLength;
            if (mValue >= mMaxValue)
            {
                mValue = mMaxValue;  
            }
            UpdateSliderPosition();
            mExplosionHUD.ExplosionEvents.FireExplosionStepChanged(this, new ValueChangedEventsAgrs(Autodesk.Catalyst.Novastar.UI.Explode.ChangedState.Increase, mValue));
        }

        void OnDecrease()
        {           
            // Steps down once and clamps at MinValue; like the increase, it fires the event even
            // at the minimum.
            mValue -= StepLength;
            if (mValue < mMinValue)
            {
                mValue = mMinValue;
            }
            UpdateSliderPosition();
            mExplosionHUD.ExplosionEvents.FireExplosionStepChanged(this, new ValueChangedEventsAgrs(Autodesk.Catalyst.Novastar.UI.Explode.ChangedState.Decrease, mValue));
        }

        /// <summary>
        /// Counts up from 0 rather than MinValue in StepLength increments until reaching step times
        /// StepLength or MaxValue, so a fractional step rounds up to the next increment. With
        /// StepLength 2.5, step 1.2 gives a target of 3 and ends at 5. A zero or negative step
        /// leaves the value at 0. No change event fires.
        /// </summary>
        public void GoToStep(double step)
        {
            mValue = 0;
            double v = step * StepLength;
            while ((mValue < v) && (mValue < mMaxValue))
            {
                mValue += StepLength;
                if (mValue >= mMaxValue)
                {
                    mValue = mMaxValue;
                }
            }
            UpdateSliderPosition();
        }

        /// <summary>
        /// Draws only with a model draw context. While the mouse is over the bar, it shows both
        /// buttons and the frame text with the current value; otherwise it shows the step image in
        /// their place. The track and thumb are always drawn, and each interactive child is drawn
        /// between PushHitTestItem and PopHitTestItem.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            var modelctx = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;
            if (modelctx != null)
            {

                base.Draw(context);
                if (IsMouseInRegion)
                {
                    
                    modelctx.PushHitTestItem(mbtnIncrease);
                    mbtnIncrease.Draw(context);
                    modelctx.PopHitTestItem();
                    modelctx.PushHitTestItem(mbtnDecrease);
                    mbtnDecrease.Draw(context);
                    modelctx.PopHitTestItem();

                    mFrameText.Text = Autodesk.Catalyst.Novastar.UI.Explode.Properties.Resources.HUDExplosionStepFrame + mValue.ToString();
                    mFrameText.Draw(context);
                }
                else
                {
                    modelctx.Draw(mImageSprite);                    
                }
                modelctx.Draw(mSliderbg);
                modelctx.PushHitTestItem(mbtnSlider);
                mbtnSlider.Draw(context);
                modelctx.PopHitTestItem();
            }
        }

        /// <summary>
        /// Lays out children left to right: decrease button, a 2 px gap, increase button, track
        /// with thumb, then frame text. The buttons are centered vertically in the bar, and the
        /// step image is centered over the span of the two buttons it replaces when not hovered.
        /// </summary>
        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            Point loc = location;
            loc.Y = loc.Y + (this.Extents.Height - mbtnIncrease.Extents.Height) / 2;
            loc.X += ExplosionHUD.BOARDOFFSET;
            mbtnDecrease.SetLocation(loc);

            loc.X = loc.X + mbtnDecrease.Extents.Width + 2;
            mbtnIncrease.SetLocation(loc);

            // From here loc.Y is the bar's vertical center, which is used to center the image,
            // track, thumb and text.
            loc.Y = location.Y + (this.Extents.Height / 2);
            mImageSprite.Extents = new Rectangle(
                (mbtnDecrease.Extents.Left + mbtnIncrease.Extents.Right) / 2 - mImageSprite.Extents.Width / 2,
                loc.Y - mImageSprite.Extents.Height / 2,
                mImageSprite.Extents.Width,
                mImageSprite.Extents.Height);
            loc.X = loc.X + mbtnIncrease.Extents.Width + ExplosionHUD.BOARDOFFSET;
            mSliderbg.Extents = new Rectangle(loc.X, loc.Y - mSliderbg.Extents.Height / 2, mSliderbg.Extents.Width, mSliderbg.Extents.Height);
            mbtnSlider.SetLocation(new Point(loc.X + mSlideOffset, loc.Y - mbtnSlider.Extents.Height / 2));

            loc.X = loc.X + mSliderbg.Extents.Width + ExplosionHUD.BOARDOFFSET;
            loc.Y = loc.Y - mFrameText.Extents.Height / 2;
            mFrameText.SetLocation(loc);
            // The hover region is reset to the new extents, and UpdateSliderPosition then
            // recomputes the thumb from the value.
            Region = this.Extents;
            UpdateSliderPosition();           
        }

        /// <summary>
        /// Each subscription here is matched by a removal in End, which must run to detach the
        /// handlers from the application's selection events.
        /// </summary>
        public override void Begin()
        {
            base.Begin();
            mbtnIncrease.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnIncrease_OnButtonClick);
            mbtnDecrease.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnDecrease_OnButtonClick);
            SelectionEvents selectonEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectonEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(selectonEvents_OnSelectionEventDragPermitted);
            selectonEvents.OnSelectionEventDragBegin += new DragEventContextHandler(selectonEvents_OnSelectionEventDragBegin);
            selectonEvents.OnSelectionEventDragMove += new DragEventContextHandler(selectonEvents_OnSelectionEventDragMove);
            selectonEvents.OnSelectionEventDragEnd += new DragEventEndContextHandler(selectonEvents_OnSelectionEventDragEnd);
        }

        public override void End()
        {

            // A new delegate for the same method and target compares equal, so these removals
            // detach the handlers added in Begin.
            mbtnIncrease.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnIncrease_OnButtonClick);
            mbtnDecrease.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnDecrease_OnButtonClick);
            SelectionEvents selectonEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectonEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(selectonEvents_OnSelectionEventDragPermitted);
            selectonEvents.OnSelectionEventDragBegin -= new DragEventContextHandler(selectonEvents_OnSelectionEventDragBegin);
            selectonEvents.OnSelectionEventDragMove -= new DragEventContextHandler(selectonEvents_OnSelectionEventDragMove);
            selectonEvents.OnSelectionEventDragEnd -= new DragEventEndContextHandler(selectonEvents_OnSelectionEventDragEnd);
            base.End();
        }

        /// <summary>
        /// Skips the base mouse move handling while this bar is dragging its thumb.
        /// </summary>
        public override void OnMouseEventMove(MouseEventContext context)
        {
            if (mbIsDraging)
                return;
            base.OnMouseEventMove(context);
        }

        private void mbtnDecrease_OnButtonClick(object sender, EventArgs e)
        {
            OnDecrease();
        }

        private void mbtnIncrease_OnButtonClick(object sender, EventArgs e)
        {
            OnIncrease();
        }

        void selectonEvents_OnSelectionEventDragEnd(DragEventEndContext context)
        {
            // The flag is only cleared and ClearAfterDrag only set for drags that this bar
            // started.
            if (mbIsDraging)
            {
                mbIsDraging = false;
                context.ClearAfterDrag = false;
            }
        }

        /// <summary>
        /// Converts pointer travel since the last thumb position into value units and moves at most
        /// one step per event, once travel passes half a step. With a 100 px track, a 20 px thumb,
        /// range 0 to 10 and StepLength 2.5, moving 12 px gives 12 / 80 × 10 = 1.5, which is above
        /// 1.25, so the value increases; the reference point then moves with the thumb.
        /// </summary>
        void selectonEvents_OnSelectionEventDragMove(DragEventContext context)
        {
            Point location = context.MouseEventContext.MouseEventArgs.Location;
            if (!mbIsDraging)
                return;
            location -= mOffset;
            Rectangle rect = Extents;
            location.Y = rect.Y;
            double step = location.X - mSlideLastPosition.X;
            step = step / (mSliderbg.Extents.Width - mbtnSlider.Extents.Width) * (mMaxValue - mMinValue);
            if (step > StepLength / 2)
            {
                OnIncrease();                
            }
            else if (step < -StepLength / 2)
            {
                OnDecrease();
            }
        }

        /// <summary>
        /// A drag starts only if the press hits the thumb, and the grab offset is recorded for
        /// later moves.
        /// </summary>
        void selectonEvents_OnSelectionEventDragBegin(DragEventContext context)
        {
            Point point = context.MouseEventContext.MouseEventArgs.Location;
            if (mbtnSlider.ItemHitTest(point))
            {
                mOffset.Width = point.X - mbtnSlider.Extents.X;
                mOffset.Height = point.Y - mbtnSlider.Extents.Y;
                mbIsDraging = true;
            }
        }
       
        /// <summary>
        /// Any left-button press permits a drag on the thumb object; DragBegin then checks whether
        /// the press actually hit the thumb.
        /// </summary>
        void selectonEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (context.MouseEventContext.MouseEventArgs.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            var pathObj = new PathedObject(mbtnSlider);
            context.Permit(pathObj);
            
        }
    }
}
