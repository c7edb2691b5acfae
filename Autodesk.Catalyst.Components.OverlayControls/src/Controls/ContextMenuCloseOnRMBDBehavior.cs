/*
 * Closes a heads-up display when the right mouse button is pressed outside both its own bounds and
 * its parent's bounds. It reacts to the button going down rather than to a completed click. Begin
 * subscribes to the application's mouse-down event and End unsubscribes. Closing hides the
 * display, removes it from its window and redraws the whole document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Contains close on right mouse button down behavior.
    /// </summary>
    public class ContextMenuCloseOnRMBDBehavior : HeadsUpDisplayBehavior
    {
        #region Constructors and Destructors

        public ContextMenuCloseOnRMBDBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        #endregion

        #region HeadsUpDisplayBehavior Overrides

        public override void Begin()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
        }

        public override void End()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;
        }

        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // Only a right-button press is tested; presses from any other button fall through and
            // leave the display as it is.
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                bool leaveUp = true;

                // A press inside the display's own rectangle keeps it open.
                Rectangle bounds = HeadsUpDisplay.Bounds;
                if (bounds.Contains(context.MouseEventArgs.Location))
                {
                    leaveUp = false;
                }

                // The parent check is skipped when there is no parent, so only the display's own
                // bounds decide.
                if (HeadsUpDisplay.Parent != null)
                {
                    if (HeadsUpDisplay.Parent.Bounds.Contains(context.MouseEventArgs.Location))
                    {
                        leaveUp = false;
                    }
                }

                if (leaveUp)
                {
                    Document doc = HeadsUpDisplay.Document;

                    // Prevent further events.
                    HeadsUpDisplay.Hide();
                    // Remove it from the window.
                    HeadsUpDisplay.Window.HeadsUpDisplays.Remove(HeadsUpDisplay);
                    // Draw all since the heads up display is not in a layer.
                    doc.Draw();
                }
            }
        }
        #endregion
    }
}
