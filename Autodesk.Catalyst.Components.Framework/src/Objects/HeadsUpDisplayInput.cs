/*
 * Routes mouse events from the application's event manager to heads-up display items. Every
 * handler first finds the item under the pointer with Pick. Moves update which item is
 * highlighted. A down and the following up form a press, and the pressed item and path fields
 * carry that press from one call to the next.
 */
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Hands the windows' mouse events on to the heads-up display items under the mouse: the
    /// item the mouse is over is its display's active item (highlighted); a button going down on
    /// an item presses it (OnSelectionBegin) and coming up ends that (OnSelectionEnd), a click
    /// when it comes up on the same item (OnClick, OnSelect).
    /// </summary>
    internal class HeadsUpDisplayInput
    {
        private Application mApplication;
        /// <summary>
        /// The display whose active item was last set, so that moving onto another display, or
        /// leaving, can clear it.
        /// </summary>
        private HeadsUpDisplay mHighlightedDisplay;
        /// <summary>
        /// Set by a down on an item and cleared by the next up. The path is kept so that
        /// OnSelectionEnd and OnClick get the same object OnSelectionBegin got.
        /// </summary>
        private HeadsUpDisplayItem mPressedItem;
        private PathedObject mPressedPath;

        public HeadsUpDisplayInput(Application application)
        {
            mApplication = application;
            MouseEvents mouseEvents = application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += OnMouseEventMove;
            mouseEvents.OnMouseEventDown += OnMouseEventDown;
            mouseEvents.OnMouseEventUp += OnMouseEventUp;
            mouseEvents.OnMouseEventClick += OnMouseEventClick;
            mouseEvents.OnMouseEventDoubleClick += OnMouseEventDoubleClick;
            mouseEvents.OnMouseEventLeave += OnMouseEventLeave;
        }

        /// <summary>
        /// The item at the mouse in the window the event came from, searched from the display
        /// shown last; its display comes back in headsUpDisplay.
        /// </summary>
        private HeadsUpDisplayItem Pick(MouseEventContext context, out HeadsUpDisplay headsUpDisplay)
        {
            headsUpDisplay = null;
            // When the sender is not a window, the active document's default window is used
            // instead.
            Window window = context.Sender as Window;
            if (window == null && mApplication.ActiveDocument != null)
            {
                window = mApplication.ActiveDocument.DefaultWindow;
            }
            if (window == null || context.MouseEventArgs == null || window.HeadsUpDisplays.Count == 0)
            {
                return null;
            }
            // A display that is visible and contains the point but has no item there does not end
            // the search; the loop goes on to earlier displays.
            HeadsUpDisplay[] displays = new System.Collections.Generic.List<HeadsUpDisplay>(window.HeadsUpDisplays).ToArray();
            for (int i = displays.Length - 1; i >= 0; i--)
            {
                Point relative;
                if (displays[i].Visible && displays[i].Occupies(context.MouseEventArgs.Location, out relative))
                {
                    HeadsUpDisplayItem item = displays[i].GetHitItem(relative);
                    if (item != null)
                    {
                        headsUpDisplay = displays[i];
                        return item;
                    }
                }
            }
            return null;
        }

        private void Highlight(HeadsUpDisplay headsUpDisplay, HeadsUpDisplayItem item)
        {
            // Moving from one display to another first clears the old display's active item and
            // repaints it.
            if (mHighlightedDisplay != null && mHighlightedDisplay != headsUpDisplay)
            {
                mHighlightedDisplay.SetActiveItem(null, null);
                mHighlightedDisplay.Invalidate();
            }
            mHighlightedDisplay = headsUpDisplay;
            // Pick returns a display only together with an item, so a move off every item passes
            // null here and only the clearing above runs. Moving within one item changes nothing
            // and repaints nothing.
            if (headsUpDisplay != null && headsUpDisplay.ActiveItem != item)
            {
                headsUpDisplay.SetActiveItem(item, new PathedObject(item));
                headsUpDisplay.Invalidate();
            }
        }

        private void OnMouseEventMove(MouseEventContext context)
        {
            HeadsUpDisplay headsUpDisplay;
            HeadsUpDisplayItem item = Pick(context, out headsUpDisplay);
            Highlight(headsUpDisplay, item);
            // Only a window sender gets its active display updated; a pick made through the
            // fallback window does not.
            if (context.Sender is Window)
                ((Window)context.Sender).HeadsUpDisplays.ActiveHeadsUpDisplay = headsUpDisplay;
        }

        private void OnMouseEventLeave(EventContext context)
        {
            Highlight(null, null);
        }

        private void OnMouseEventDown(MouseEventContext context)
        {
            HeadsUpDisplay headsUpDisplay;
            HeadsUpDisplayItem item = Pick(context, out headsUpDisplay);
            if (item == null)
            {
                // A down off every item starts no press.
                return;
            }
            mPressedItem = item;
            mPressedPath = new PathedObject(item);
            item.OnSelectionBegin(mPressedPath);
            item.OnMouseEventDown(context);
        }

        private void OnMouseEventUp(MouseEventContext context)
        {
            HeadsUpDisplay headsUpDisplay;
            HeadsUpDisplayItem item = Pick(context, out headsUpDisplay);
            // The press state is taken and cleared before any item callback runs, so a callback
            // that causes further mouse events sees no press in progress.
            HeadsUpDisplayItem pressed = mPressedItem;
            PathedObject pressedPath = mPressedPath;
            mPressedItem = null;
            mPressedPath = null;
            if (pressed == null)
            {
                // Without a press, the up goes only to the item under the pointer, with no
                // selection end and no click.
                if (item != null)
                {
                    item.OnMouseEventUp(context);
                }
                return;
            }
            pressed.OnMouseEventUp(context);
            pressed.OnSelectionEnd(pressedPath);
            // A click needs the up on the very item pressed and the left button. For example,
            // pressing item A and releasing over item B ends A's selection but clicks nothing.
            if (pressed == item && context.MouseEventArgs.Button == MouseButtons.Left)
            {
                pressed.OnClick(pressedPath);
                pressed.OnSelect();
            }
        }

        private void OnMouseEventClick(MouseEventContext context)
        {
            HeadsUpDisplay headsUpDisplay;
            HeadsUpDisplayItem item = Pick(context, out headsUpDisplay);
            if (item != null)
            {
                // Clicks and double-clicks go straight to the item under the pointer, apart from
                // the press tracking.
                item.OnMouseEventClick(context);
            }
        }

        private void OnMouseEventDoubleClick(MouseEventContext context)
        {
            HeadsUpDisplay headsUpDisplay;
            HeadsUpDisplayItem item = Pick(context, out headsUpDisplay);
            if (item != null)
            {
                item.OnMouseEventDoubleClick(context);
            }
        }
    }
}
