/*
 * Closes a heads-up display when the left mouse button is clicked anywhere outside both its own
 * bounds and its parent's bounds. Begin subscribes to the application's mouse click event and End
 * unsubscribes, so the two calls must be paired on the same display. Closing hides the display,
 * removes it from its window's list and redraws the whole document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Contains close on left mouse button click behavior.
    /// </summary>
    public class ContextMenuCloseOnLMBCBehavior : HeadsUpDisplayBehavior
    {
        #region Constructors and Destructors

        public ContextMenuCloseOnLMBCBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        #endregion

        #region HeadsUpDisplayBehavior Overrides

        public override void Begin()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventClick += mouseEvents_OnMouseEventClick;
        }

        public override void End()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventClick -= mouseEvents_OnMouseEventClick;
        }

        private void mouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            // Clicks from any other button are ignored, so they never close the display.
            if (context.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }

            // The display starts marked for closing, and each containment test that succeeds
            // clears the mark.
            bool leaveUp = true;

            Rectangle bounds = HeadsUpDisplay.Bounds;
            if (bounds.Contains(context.MouseEventArgs.Location))
            {
                leaveUp = false;
            }

            // A click on the parent display also keeps this one open; a display without a parent
            // is judged by its own bounds alone.
            if (HeadsUpDisplay.Parent != null)
            {
                if (HeadsUpDisplay.Parent.Bounds.Contains(context.MouseEventArgs.Location))
                {
                    leaveUp = false;
                }
            }

            if (leaveUp)
            {
                // The document is read before the display is hidden and removed, so the full
                // redraw below targets the document the display was shown in.
                Document doc = HeadsUpDisplay.Document;

                // Prevent further events.
                HeadsUpDisplay.Hide();
                // Remove it from the window.
                HeadsUpDisplay.Window.HeadsUpDisplays.Remove(HeadsUpDisplay);
                // Draw all since the heads up display is not in a layer.
                doc.Draw();
            }
        }
        #endregion
    }
}
