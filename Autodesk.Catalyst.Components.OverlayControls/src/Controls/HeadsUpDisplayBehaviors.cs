/*
 * Behaviors that tie a heads-up display to application events: each subscribes a handler in Begin
 * and removes it in End, so the two calls must be paired or the handler keeps running. One turns
 * the mouse's distance from the display's bounds into a 0–1 value for subclasses. One moves the
 * display to where a world point lands in its model window on every draw. One closes an overflow
 * menu when one of its rows is selected, by posting a CloseHeadsUpDisplay message on the window's
 * queue; that message's Process hides the display, removes it from its window and redraws the
 * document.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Tells how near the mouse is to the display: 1 over it, falling to 0 at the proximity
    /// distance (pixels) away from its bounds.
    /// </summary>
    public abstract class HeadsUpDisplayProximityBehavior : HeadsUpDisplayBehavior
    {
        /// <summary>
        /// The falloff distance in pixels; never below 1, because OnProximity's value divides by
        /// it.
        /// </summary>
        private uint mProximity;

        protected HeadsUpDisplayProximityBehavior(HeadsUpDisplay headsUpDisplay, uint proximity)
            : base(headsUpDisplay)
        {
            // A proximity of 0 becomes 1, so the mouse one pixel outside the bounds already reads
            // 0.
            mProximity = Math.Max(1u, proximity);
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
        }

        protected abstract void OnProximity(float proximity);

        /// <summary>
        /// Measures the gap to the bounds along each axis (0 while the mouse is within that axis's
        /// span) and takes the larger gap, so the falloff zone is a square-cornered band around the
        /// display. Example: bounds Left 100 and Right 200, proximity 50, mouse at x 230 and inside
        /// the vertical span: dx 30, dy 0, distance 30, value (50 − 30) / 50 = 0.4. At x 260 or
        /// farther the distance caps at 50 and the value is 0.
        /// </summary>
        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            Rectangle bounds = HeadsUpDisplay.Bounds;
            Point location = context.MouseEventArgs.Location;
            int dx = Math.Max(0, Math.Max(bounds.Left - location.X, location.X - bounds.Right));
            int dy = Math.Max(0, Math.Max(bounds.Top - location.Y, location.Y - bounds.Bottom));
            // Both gaps are at least 0, so the cast to uint cannot wrap.
            int distance = (int)Math.Min(mProximity, (uint)Math.Max(dx, dy));
            OnProximity((float)(mProximity - distance) / mProximity);
        }
    }

    /// <summary>
    /// Keeps the display at the window point where a world position shows, moved by Offset, each
    /// time the window draws.
    /// </summary>
    public class HeadsUpDisplayPositionInWorldBehavior : HeadsUpDisplayBehavior
    {
        private Point3d mWorldPosition = Point3d.kOrigin;
        /// <summary>
        /// Offset is added in window pixels after projection; setting it does not move the display
        /// until the next draw or a WorldPosition change.
        /// </summary>
        private Point mOffset = Point.Empty;

        public HeadsUpDisplayPositionInWorldBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public Point Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }

        public Point3d WorldPosition
        {
            get { return mWorldPosition; }
            set
            {
                mWorldPosition = value;
                // Moves the display at once rather than waiting for the window to draw.
                UpdatePosition();
            }
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventDrawBegin += windowEvents_OnWindowEventDrawBegin;
            // Places the display immediately instead of at the window's next draw.
            UpdatePosition();
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.WindowEvents.OnWindowEventDrawBegin -= windowEvents_OnWindowEventDrawBegin;
        }

        private void windowEvents_OnWindowEventDrawBegin(WindowEventContext context)
        {
            // The draw event is raised for every window; only this display's own window
            // repositions it.
            if (context.Window == HeadsUpDisplay.Window)
            {
                UpdatePosition();
            }
        }

        /// <summary>
        /// Projects the world point to device pixels, truncates it to integers and adds Offset. For
        /// example, a point landing at (310.7, 95.2) with Offset (8, −20) puts the bounds' corner
        /// at (318, 75). The size is unchanged, and displays in windows that are not ModelWindows
        /// are left where they are.
        /// </summary>
        private void UpdatePosition()
        {
            ModelWindow window = HeadsUpDisplay.Window as ModelWindow;
            if (window == null)
            {
                return;
            }
            Point2d device = window.WorldToDevice(mWorldPosition);
            Rectangle bounds = HeadsUpDisplay.Bounds;
            bounds.Location = new Point((int)device.x + mOffset.X, (int)device.y + mOffset.Y);
            // Rectangle is a struct, so the edited copy has to be assigned back for the move to
            // take effect.
            HeadsUpDisplay.Bounds = bounds;
        }
    }

    /// <summary>
    /// Closes an overflow menu once one of its rows is selected.
    /// </summary>
    public class OverflowMenuCloseOnSelectBehavior : HeadsUpDisplayBehavior
    {
        public OverflowMenuCloseOnSelectBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public override void Begin()
        {
            HeadsUpDisplay.Application.EventManager.SelectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
        }

        public override void End()
        {
            HeadsUpDisplay.Application.EventManager.SelectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // An empty selection, or one without a pathed object, cannot be a menu row.
            if (context.Selection.Empty || context.Selection.PathedObject == null)
            {
                return;
            }
            ContextMenuItem item = context.Selection.PathedObject.Object as ContextMenuItem;
            // Rows of other heads-up displays are ignored, so each behavior closes only its own
            // menu.
            if (item != null && item.HeadsUpDisplay == HeadsUpDisplay)
            {
                // Closing is queued instead of done inside the selection event; the display is
                // hidden and removed when the window's queue processes the message.
                HeadsUpDisplay.Window.MessageQueue.Add(new CloseHeadsUpDisplay(HeadsUpDisplay));
            }
        }
    }

    /// <summary>
    /// A queued message that closes a heads-up display: hides it and takes it out of its window.
    /// </summary>
    public class CloseHeadsUpDisplay : Message
    {
        private HeadsUpDisplay mHeadsUpDisplay;

        public CloseHeadsUpDisplay(HeadsUpDisplay headsUpDisplay)
        {
            mHeadsUpDisplay = headsUpDisplay;
        }

        public override bool Process()
        {
            // Window and document are read before hiding and removal, so the same ones are used
            // for the removal and the redraw; either may be null, and then that step is skipped.
            Framework.Objects.Window window = mHeadsUpDisplay.Window;
            Document document = mHeadsUpDisplay.Document;
            mHeadsUpDisplay.Hide();
            if (window != null)
            {
                window.HeadsUpDisplays.Remove(mHeadsUpDisplay);
            }
            if (document != null)
            {
                document.Draw();
            }
            return true;
        }
    }
}
