/*
 * Scrolls a showing MenuWindow by mouse wheel while the cursor is over it, and consumes the wheel
 * event so nothing else reacts to it. Begin subscribes to the wheel event and End unsubscribes.
 * Content-laid-out menus scroll through the control view directly; other menus scroll through the
 * vertical scroll bar when one exists.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    public class ContextMenuScrollOnMouseWheelBehavior : HeadsUpDisplayBehavior
    {
        #region Constructors and Destructors

        public ContextMenuScrollOnMouseWheelBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }
        #endregion

        #region HeadsUpDisplayBehavior Overrides
        public override void Begin()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventWheel += MouseEvents_OnMouseEventWheel;
        }

        public override void End()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventWheel -= MouseEvents_OnMouseEventWheel;
        }

        [EventHandlerPriority(byte.MaxValue)] // Priority over everything else
        protected virtual void MouseEvents_OnMouseEventWheel(MouseEventContext context)
        {
            // When the display is not a MenuWindow or is hidden, the event is left unhandled and
            // passes on to other handlers.
            MenuWindow menu = HeadsUpDisplay as MenuWindow;
            if (menu != null && menu.IsShowing())
            {
                // Check screen bounds.
                Point screenCursor = Cursor.Position;
                // Cursor.Position is in screen coordinates and is converted to the active
                // document's client window before the occupancy test, which then overwrites
                // screenCursor through its out parameter.
                Point windowCursor = HeadsUpDisplay.Application.ActiveDocument.MDIChild.PointToClientWindow(screenCursor);

                // A wheel turned outside the menu is not consumed, so the view behind the menu
                // still receives it.
                if (menu.Occupies(windowCursor, out screenCursor))
                {
                    // Scroll the content directly, otherwise fall back to the vertical scroll bar.
                    if (menu.ControlView.LayoutForVScrollBar == ControlView.ScrollBarLayout.Content)
                    {
                        // Multiplying before dividing keeps partial notches. One notch up (Delta
                        // 120) with 3 scroll lines gives -120*3/120 = -3 units, so wheel up
                        // scrolls by negative units. A Delta of 30 gives -90/120, which truncates
                        // to 0.
                        menu.ControlView.ProcessScrollUnit(-context.MouseEventArgs.Delta * SystemInformation.MouseWheelScrollLines / 120);
                    }
                    else if (menu.ControlView.VScrollBar != null)
                    {
                        menu.ControlView.VScrollBar.UnitScroll(-context.MouseEventArgs.Delta * SystemInformation.MouseWheelScrollLines / 120);
                    }

                    // the wheel event is consumed here
                    context.Handled = true;
                }
            }
        }
        #endregion

    }
}
