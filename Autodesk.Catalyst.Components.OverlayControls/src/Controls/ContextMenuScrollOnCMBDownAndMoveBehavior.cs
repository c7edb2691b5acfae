using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Cursor = System.Windows.Forms.Cursor;
using Region = System.Drawing.Region;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Middle-click inside a menu whose content overflows turns on drag scrolling. While it is on,
    /// the cursor's vertical offset from the click point sets the scroll speed, applied on every
    /// timer and idle event. The next button press or Escape turns it off.
    /// </summary>
    public class ContextMenuScrollOnCMBDownAndMoveBehavior : HeadsUpDisplayBehavior
    {
        #region Constructors and Destructors

        public ContextMenuScrollOnCMBDownAndMoveBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }
        #endregion

        /// <summary>
        /// True only when the menu is showing and its content is taller than its visible extents.
        /// </summary>
        public bool EnableScroll
        {
            get
            {
                MenuWindow menu = HeadsUpDisplay as MenuWindow;
                if (menu == null || !menu.IsShowing())
                    return false;
                ControlView control = menu.ControlView;
                return control != null ? (control.TotalHeight > control.Extents.Height) : false;
            }
        }

        #region HeadsUpDisplayBehavior Overrides
        /// <summary>
        /// Nothing is hooked when the application disables this scroll style. End repeats the check
        /// so that it mirrors Begin.
        /// </summary>
        public override void Begin()
        {
            //We are disabled, do not even allow ourselves to be used
            if (false ==
                 HeadsUpDisplay.Application.ServiceManager.ApplicationService.EnableContextMenuStyleScroll())
            {
                return;
            }
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            
            ApplicationEvents applicationEvents = HeadsUpDisplay.Application.ApplicationEvents;
            applicationEvents.OnApplicationTimer += ApplicationEvents_OnApplicationTimer;
            applicationEvents.OnApplicationIdle += ApplicationEvents_OnApplicationIdle;
            
            KeyboardEvents keyboardEvents = HeadsUpDisplay.Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyDown += keyboardEvents_OnKeyboardEventKeyDown;
            
        }

        public override void End()
        {
            //We are disabled, do not even allow ourselves to be used
            if (false ==
                 HeadsUpDisplay.Application.ServiceManager.ApplicationService.EnableContextMenuStyleScroll())
            {
                return;
            }

            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;

            ApplicationEvents applicationEvents = HeadsUpDisplay.Application.ApplicationEvents;
            applicationEvents.OnApplicationTimer -= ApplicationEvents_OnApplicationTimer;
            applicationEvents.OnApplicationIdle -= ApplicationEvents_OnApplicationIdle;

            KeyboardEvents keyboardEvents = HeadsUpDisplay.Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyDown -= keyboardEvents_OnKeyboardEventKeyDown;
        }     
    
        /// <summary>
        /// Each tick scrolls half the current offset. For example, a cursor 40 px below the click
        /// point gives 20 per tick, and above it gives negative values. An offset of ±1 truncates
        /// to 0.
        /// </summary>
        private void ApplicationEvents_OnApplicationTimer(ApplicationEventContext context)
        {
            if(mCMBDown)
                ProcessScroll(mAutoScrollPixels / 2);
        }

        private void ApplicationEvents_OnApplicationIdle(ApplicationEventContext context)
        {
            if (mCMBDown)
                ProcessScroll(mAutoScrollPixels / 2);
        }

        /// <summary>
        /// Highest priority so that Escape is consumed before other key handlers.
        /// </summary>
        [EventHandlerPriority(byte.MaxValue)] // Priority over everything else
        private void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            //Check for the escape key--bail out of click drag mode in the event the user has clicked once accidentaly
            if (mCMBDown && context.KeyEventArgs.KeyCode == Keys.Escape && EnableScroll)
            {
                // The display's behavior was suspended on entry and is resumed here. The cursor
                // saved on entry is restored.
                HeadsUpDisplay.Behavior.Resume();
                mCMBDown = false;
                HeadsUpDisplay.Document.MDIChild.Cursor = mBackupCursor;
                HeadsUpDisplay.Behavior.Resume();
                context.Handled = true;
            }
        }

        /// <summary>
        /// Loaded once and shared by every instance.
        /// </summary>
        private static Cursor mScrollMoveCursor = ResourceUtilities.LoadCursor(Autodesk.Catalyst.Components.OverlayControls.Properties.Resources.ContextMenuScrollMove);
        private Point mCMBDownPoint = Point.Empty;
        /// <summary>
        /// Replaced with the window's cursor on each entry.
        /// </summary>
        private Cursor mBackupCursor = System.Windows.Forms.Cursor.Current;
        private int mAutoScrollPixels = 0; //pixel distance to scroll while the middle button is held down

        [EventHandlerPriority(byte.MaxValue)] // Priority over everything else
        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Only moves made while the mode is on, with the menu still overflowing, update the
            // offset and are consumed. Both positions are in screen coordinates.
            if(mCMBDown && EnableScroll)
            {
                if(HeadsUpDisplay.Document.MDIChild.Cursor != mScrollMoveCursor)
                    HeadsUpDisplay.Document.MDIChild.Cursor = mScrollMoveCursor;
                mAutoScrollPixels = context.ScreenCursorPosition.Y - mCMBDownPoint.Y;
                context.Handled = true;
            }
        }

        //Turn on scroll supression with a middle click down
        bool mCMBDown = false;
        
        /// <summary>
        /// Highest priority so that the middle press is consumed before it reaches the scene.
        /// </summary>
        [EventHandlerPriority(byte.MaxValue)] // Priority over everything else
        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            //Turn off the middle click down suppression
            if(mCMBDown)
            {
                // Any button press ends the mode. That press is not marked handled, so later
                // handlers still receive it.
                mCMBDown = false;
                HeadsUpDisplay.Document.MDIChild.Cursor = mBackupCursor;

                HeadsUpDisplay.Behavior.Resume();

                return;
            }

            //early out if we're not moving or middle down
            if(!EnableScroll || context.MouseEventArgs.Button != MouseButtons.Middle)
                return;

            // The display's behavior stays suspended until the mode ends, and is resumed below if the mode is not entered.
            HeadsUpDisplay.Behavior.Suspend();

            //Check if the menu window exists and is showing (showing could switch to false while processing--odd, but OK)
            MenuWindow menu = HeadsUpDisplay as MenuWindow;
            if(menu != null && menu.IsShowing())
            {
                //check if we are occupying before we capture the mouse--as we need to supress middle click
                //from propagating outside the window as a surface click
                Point screenCursor = System.Windows.Forms.Cursor.Position;
                Point windowCursor = HeadsUpDisplay.Application.ActiveDocument.MDIChild.PointToClientWindow(screenCursor);
               
                if(menu.Occupies(windowCursor, out screenCursor))
                {
                    //remember where we are
                    mCMBDownPoint = context.ScreenCursorPosition;

                    //capture the cursor and switch to the custom move
                    mBackupCursor = HeadsUpDisplay.Document.MDIChild.Cursor;
                    HeadsUpDisplay.Document.MDIChild.Cursor = mScrollMoveCursor;

                    //signal that we've captured the mouse so we can suppress relevent events
                    mCMBDown = true;

                    //suppress any further "other" options in the handler chain
                    context.Handled = true;
                }
            }    

            if(!mCMBDown)
                HeadsUpDisplay.Behavior.Resume();
        }

        /// <summary>
        /// Does nothing unless the menu is showing. It uses the same content or scroll bar fallback
        /// as the wheel.
        /// </summary>
        private void ProcessScroll(int scrollPixels)
        {
            MenuWindow menu = HeadsUpDisplay as MenuWindow;
            if (menu != null && menu.IsShowing())
            {
                //Scroll the content directly, otherwise fall back to the vertical scroll bar.
                if (menu.ControlView.LayoutForVScrollBar == ControlView.ScrollBarLayout.Content)
                {
                    menu.ControlView.ProcessScrollUnit(scrollPixels);
                }
                else if (menu.ControlView.VScrollBar != null)
                {
                    menu.ControlView.VScrollBar.UnitScroll(scrollPixels);
                }

            }
        }
        #endregion
    }
}
