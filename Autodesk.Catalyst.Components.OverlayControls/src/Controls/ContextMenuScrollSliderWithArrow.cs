/*
 * Provides a clickable arrow control at one end of a scrollable context menu, and a separator item
 * for that menu. While the pointer highlights the arrow, the control subscribes to the
 * application's timer and idle events. Each of those events then shifts the parent ControlView's
 * visible offset by a fixed step in the arrow's direction, and ending the highlight unsubscribes.
 * Highlighting also swaps the arrow sprite for its highlight variant, and Draw centres whichever
 * sprite is current across the control's width. The separator takes its identifier from the ribbon
 * separator it wraps, and takes its caption only when that separator has the title-and-line style.
 */
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    public class ContextMenuScrollSliderWithArrow : Control
    {
        public ContextMenuScrollSliderWithArrow(HeadsUpDisplay headsUpDisplay, ControlView parentView, AutoScrollDirection scrollDirection)
            : base(headsUpDisplay)
        {
            mControlView = parentView;

            // Up and Left share the up-arrow images, and Down and Right share the down-arrow ones.
            // None matches no case, so mArrowIcon stays null and Draw paints no arrow.
            mScrollDirection = scrollDirection;
            switch (mScrollDirection)
            {
                case AutoScrollDirection.Up:
                case AutoScrollDirection.Left:
                    SetImages(Statics.ContextMenuScrollSliderArrowUpActive, Statics.ContextMenuScrollSliderArrowUpNormal);
                    mArrowIcon = UpArrowIcon;
                    break;
                case AutoScrollDirection.Down:
                case AutoScrollDirection.Right:
                    SetImages(Statics.ContextMenuScrollSliderArrowDownActive, Statics.ContextMenuScrollSliderArrowDownNormal);
                    mArrowIcon = DownArrowIcon;
                    break;
            }
            EnableTooltip = false; 
        }

        public override Cursor Cursor
        {
            get { return Cursors.Hand; }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelDrawContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelDrawContext != null)
            {
                // all clickable items must be drawn above everything else in the HUD hotkey plane
                modelDrawContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                // The opacity and hit-test pushes are popped in reverse order at the end of this
                // block, which leaves both stacks as they were found. Returning early between them
                // would leave this control's state applied to later drawing.
                modelDrawContext.PushHitTestItem(this);

                base.Draw(context);

                if (mArrowIcon != null)
                {
                    // Up lowers the arrow by 3 px and Down by 1 px. Left, Right and None keep the
                    // control's top edge.
                    int arrowTop = Extents.Location.Y;
                    switch (mScrollDirection)
                    {
                        case AutoScrollDirection.Up:
                            arrowTop = Extents.Location.Y + 3;
                            break;
                        case AutoScrollDirection.Down:
                            arrowTop = Extents.Location.Y + 1;
                            break;
                    }

                    // This is the arrow's top-left corner, using integer division. For example,
                    // extents at X=100 with width 40 and an icon 12 wide give 100 + 20 - 6 = 114.
                    Point center = new Point(Extents.Location.X + Extents.Width / 2 - mArrowIcon.Extents.Width / 2, arrowTop);
                    // The extents are reassigned on every draw because the highlight handlers can
                    // switch which sprite mArrowIcon refers to.
                    mArrowIcon.Extents = new Rectangle(center, mArrowIcon.Extents.Size);
                    modelDrawContext.Draw(mArrowIcon);
                }

                // this is off the hit test list
                modelDrawContext.PopHitTestItem();
                modelDrawContext.PopAttribute();
            }
        }

        protected override Margins ControlMargins
        {
            get
            {
                // Up and Down each get 4 px on three sides and 0 on one side, a different side for
                // each. None, Left and Right get no margins.
                Margins rMargins = new Margins(0,0,0,0);
                switch (mScrollDirection)
                {
                    case AutoScrollDirection.Up:
                        rMargins = new Margins(4,4,4,0);
                        break;
                    case AutoScrollDirection.Down:
                        rMargins = new Margins(4,4,0,4);
                        break;
                }

                return rMargins;
            }
        }


        /// <summary>
        /// Up and Left scroll and draw alike, as do Down and Right. None disables scrolling and the
        /// arrow.
        /// </summary>
        public enum AutoScrollDirection
        {
            None,
            Up,
            Down,
            Left,
            Right
        }

        /// <summary>
        /// The timer subscription starts only after the base highlight handling.
        /// AdviseApplicationTimerEvents checks a flag, so a repeated highlight begin does not
        /// subscribe twice.
        /// </summary>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
            AdviseApplicationTimerEvents();
            switch (mScrollDirection)
            {
                case AutoScrollDirection.Up:
                case AutoScrollDirection.Left:
                    mArrowIcon = UpArrowIconHL;
                    break;
                case AutoScrollDirection.Down:
                case AutoScrollDirection.Right:
                    mArrowIcon = DownArrowIconHL;
                    break;
            }
        }
        /// <summary>
        /// Scrolling stops first, then the normal, non-highlighted sprite for the direction is
        /// restored.
        /// </summary>
        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            UnAdviseApplicationTimerEvents();
            base.OnHighlightEnd(pathToObject);
            switch (mScrollDirection)
            {
                case AutoScrollDirection.Up:
                case AutoScrollDirection.Left:
                    mArrowIcon = UpArrowIcon;
                    break;
                case AutoScrollDirection.Down:
                case AutoScrollDirection.Right:
                    mArrowIcon = DownArrowIcon;
                    break;
            }
        }

        /// <summary>
        /// Changing the direction takes effect at once for scrolling, margins and arrow offset. The
        /// current sprite and the background images chosen in the constructor stay as they are
        /// until the next highlight change.
        /// </summary>
        public AutoScrollDirection ScrollDirection
        {
            get { return mScrollDirection; }
            set { mScrollDirection = value; } 
        }

        /// <summary>
        /// Up and Left pass +10 to ChangeVisibleOffset, and Down and Right pass -10. None does
        /// nothing, and a control without a parent view returns at once.
        /// </summary>
        public void ProcessScroll()
        {
            if (mControlView == null)
            {
                return;
            }
            switch(mScrollDirection)
            {
                case AutoScrollDirection.Up:
                case AutoScrollDirection.Left:
                    mControlView.ChangeVisibleOffset(SCROLL_UNIT_IN_PIXELS);
                    break;
                case AutoScrollDirection.Down:
                case AutoScrollDirection.Right:
                    mControlView.ChangeVisibleOffset(-SCROLL_UNIT_IN_PIXELS);
                    break;
            }
        }

        /// <summary>
        /// mTimerRegistered keeps each handler attached at most once.
        /// UnAdviseApplicationTimerEvents removes both handlers only when they were added.
        /// </summary>
        private void AdviseApplicationTimerEvents()
        {
            if (!mTimerRegistered)
            {
                mTimerRegistered = true;
                ApplicationEvents applicationEvents = this.HeadsUpDisplay.Application.ApplicationEvents;
                applicationEvents.OnApplicationTimer += ApplicationEvents_OnApplicationTimer;
                applicationEvents.OnApplicationIdle += ApplicationEvents_OnApplicationIdle;
            }
        }

        private void UnAdviseApplicationTimerEvents()
        {
            if (mTimerRegistered)
            {
                mTimerRegistered = false;
                ApplicationEvents applicationEvents = this.HeadsUpDisplay.Application.ApplicationEvents;
                applicationEvents.OnApplicationTimer -= ApplicationEvents_OnApplicationTimer;
                applicationEvents.OnApplicationIdle -= ApplicationEvents_OnApplicationIdle;
            }
        }

        /// <summary>
        /// The timer and idle events both call ProcessScroll. The scroll speed therefore depends on
        /// how often the application raises either event during the highlight.
        /// </summary>
        private void ApplicationEvents_OnApplicationTimer(ApplicationEventContext context)
        {
            ProcessScroll();
        }

        private void ApplicationEvents_OnApplicationIdle(ApplicationEventContext context)
        {
            ProcessScroll();
        }


        private ControlView mControlView;
        private ImageSprite mArrowIcon;

        private AutoScrollDirection mScrollDirection;
        
        /// <summary>
        /// Each instance loads its own four arrow sprites from global storage: normal and highlight
        /// versions for each direction.
        /// </summary>
        private readonly ImageSprite UpArrowIcon = new ImageSprite(GlobalStorageProvider.Instance, Statics.ContextMenuScrollArrowUpside);
        private readonly ImageSprite UpArrowIconHL = new ImageSprite(GlobalStorageProvider.Instance, Statics.ContextMenuScrollArrowUpsideHighlight);

        private readonly ImageSprite DownArrowIcon = new ImageSprite(GlobalStorageProvider.Instance, Statics.ContextMenuScrollArrowDownside);
        private readonly ImageSprite DownArrowIconHL = new ImageSprite(GlobalStorageProvider.Instance, Statics.ContextMenuScrollArrowDownsideHighlight);

        /// <summary>
        /// This is the number of pixels the view moves per timer or idle event.
        /// </summary>
        private const int SCROLL_UNIT_IN_PIXELS = 10;

        /// <summary>
        /// This is true while both application event handlers are attached.
        /// </summary>
        private bool mTimerRegistered;

    }

    public class ContextMenuItemSeparator : ContextMenuItem
    {
        public ContextMenuItemSeparator(HeadsUpDisplay headsUpDisplay, RibbonControlSeperator ribbonControlSeparator)
            : base(headsUpDisplay, ribbonControlSeparator)
        {
            // Only the TitleAndLine style counts as having a title. For any other style, Caption
            // is never set from the separator's text.
            bhasTitle = (ribbonControlSeparator.SeparatorStyle == RibbonControlSeparatorStyle.TitleAndLine);
            this.UniqueIdentifier = ribbonControlSeparator.UniqueIdentifier;

            if (HasTitle)
            {
                this.Caption = ribbonControlSeparator.Text;
            }

        }

        public bool HasTitle
        {
            get { return bhasTitle; }
        }

        // The following methods will be no-op methods.
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            // Do nothing.
        }
        /// <summary>
        /// Both highlight handlers skip the base calls, so separators do not take part in
        /// highlighting.
        /// </summary>
        public override void OnHighlightEnd(PathedObject pathToObject) 
        {
            // Do nothing.
        }
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            base.Draw(context);  
        }

        protected override Margins ControlMargins
        {
            get
            {
                // The separator always uses 2 px on two sides and 0 on the other two, whatever its
                // style.
                return new Margins(2, 2, 0, 0);
            }

        }
        private bool bhasTitle;
    }

}
