using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Contains proximity behavior.
    /// </summary>
    /// <remarks>Subclass or compose to implement specific behavior.</remarks>
    public class ContextMenuDismissBehavior : HeadsUpDisplayBehavior
    {
        #region Members

        /// <summary>
        /// While set, move events are ignored, so the display cannot be dismissed by distance.
        /// </summary>
        private bool mSuspended;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Default fall-off distance is 32 pixels.
        /// </summary>
        public ContextMenuDismissBehavior(HeadsUpDisplay headsUpDisplay)
            : this(headsUpDisplay,
                   32)
        {
        }

        public ContextMenuDismissBehavior(HeadsUpDisplay headsUpDisplay, uint proximity)
            : this(headsUpDisplay,
                   proximity,
                   Rectangle.Empty)
        {
        }

        public ContextMenuDismissBehavior(HeadsUpDisplay headsUpDisplay, Rectangle additionalSafeArea)
            : this(headsUpDisplay,
                   32,
                   additionalSafeArea)
        {
        }

        #endregion

        private uint mProximity = 32;
        /// <summary>
        /// Set on the first move when there is no additional area. It is the union of the bounds
        /// and the cursor, so a display opened away from the cursor is not dismissed at once. It is
        /// never recomputed afterwards.
        /// </summary>
        private Rectangle mBoundsIncludingInitialCursor = Rectangle.Empty;
        private Rectangle mAdditionalArea = Rectangle.Empty;

        public ContextMenuDismissBehavior(HeadsUpDisplay headsUpDisplay, uint proximity, Rectangle additionalSafeArea)
            : base(headsUpDisplay)
        {
            mProximity = proximity;
            mAdditionalArea = additionalSafeArea;
        }

        #region Methods

        /// <summary>
        /// Only an exact 0 dismisses. The document is read before the display is removed from its
        /// window.
        /// </summary>
        protected void OnProximity(float proximity)
        {
            // If the cursor moves far enough away from the heads up display, dismiss it.
            if (0d == proximity)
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
        #endregion

        #region HeadsUpDisplayBehavior Overrides

        /// <summary>
        /// Enables the proximity behavior by registering for mouse events.
        /// </summary>
        public override void Begin()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            OnProximity(0);
        }

        /// <summary>
        /// Disables the proximity behavior by unregistering for mouse events.
        /// </summary>
        public override void End()
        {
            MouseEvents mouseEvents = HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
        }

        public override void Suspend()
        {
            mSuspended = true;
        }

        public override void Resume()
        {
            mSuspended = false;
        }

        /// <summary>
        /// Moves from a document other than the active one are ignored.
        /// </summary>
        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            if (mSuspended)
            {
                return;
            }
            
            //Docs do not match, don't do anything
            if (context.Application.ActiveDocument != context.Document)
            {
                return;
            }

            // 1 means fully inside. Displays that have children keep 1, so only the innermost
            // display of a cascade is measured.
            float proximity = 1f;

            // Only compute proximity for 'leaf' heads up displays
            if (!HeadsUpDisplay.HasChildren())
            {
                Rectangle bounds = HeadsUpDisplay.Bounds;

                // if the heads-up is falling down check to see if xy of
                // mouse is within mAdditionalArea, if it is then just keep displaying
                if (mAdditionalArea.IsEmpty)
                {
                    // If the bounds are empty, initialize with cursor since it's within the proximity.
                    if (mBoundsIncludingInitialCursor.IsEmpty)
                    {
                        mBoundsIncludingInitialCursor = Rectangle.Union(bounds, new Rectangle(context.MouseEventArgs.Location, new Size(1, 1)));
                    }
                    bounds = mBoundsIncludingInitialCursor;
                }
                
                // Only compute proximity if the cursor is not inside bounds.
                if (false == bounds.Contains(context.MouseEventArgs.Location))
                {
                    int yDelta = 0;
                    int xDelta = 0;

                    // Determine vertical distance from bounds.
                    if (context.MouseEventArgs.Location.Y < bounds.Top)
                    {
                        yDelta = bounds.Top - context.MouseEventArgs.Location.Y;
                    }
                    else
                    {
                        yDelta = context.MouseEventArgs.Location.Y - bounds.Bottom;
                    }

                    // Determine horizontal distance from bounds.
                    if (context.MouseEventArgs.Location.X < bounds.Left)
                    {
                        xDelta = bounds.Left - context.MouseEventArgs.Location.X;
                    }
                    else
                    {
                        xDelta = context.MouseEventArgs.Location.X - bounds.Right;
                    }

                    // The distance is the larger of the outside gaps; the axis the cursor lies
                    // within gives a negative gap. For example, with proximity 32 and the cursor 8
                    // px to the right, (32 - 8) / 32 = 0.75. At 32 px or more the result is 0 and
                    // the display is dismissed.
                    int delta = Math.Max(yDelta, xDelta);
                    delta = Math.Min(delta, (int)mProximity);
                    delta = (int)mProximity - delta;
                    proximity = (float)delta / mProximity;
                }

                // This allows showing the menu if the popup moves
                // if the heads-up is falling down check to see if xy of
                // mouse is within mAdditionalArea, if it is then just keep displaying
                if (!mAdditionalArea.IsEmpty)
                {
                    // With an additional area, the cursor inside the bounds or that area forces
                    // full proximity.
                    if (bounds.Contains(context.MouseEventArgs.Location) || mAdditionalArea.Contains(context.MouseEventArgs.Location))
                    {
                        proximity = 1;
                    }
                }
            }

            OnProximity(proximity);
        }
        #endregion

    }
}
