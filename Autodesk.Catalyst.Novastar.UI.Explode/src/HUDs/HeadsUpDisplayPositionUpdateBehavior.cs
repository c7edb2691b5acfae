/*
 * Keeps a heads-up display inside the document window and lets the user drag it by its dragging
 * component. The HUD's position is stored as a layout, meaning the window corner it is anchored
 * to, plus an offset from that corner. UpdateHUDPosition rebuilds the position from these after
 * window or ribbon changes. During a drag, mOffset temporarily holds the grab point inside the
 * HUD; on drop, ReCalculateOffset picks the nearest corner and stores the distance from it. Begin
 * subscribes to window, selection and ribbon events and End removes the same handlers, so each
 * Begin needs a matching End.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands;
using Autodesk.Catalyst.Novastar.UI.Explode.HUDs;
using Autodesk.Catalyst.Components.Controls.Events;


namespace Autodesk.Catalyst.Novastar.UI.Explode.HUDs
{
    public class HeadsUpDisplayPositionUpdateBehavior : HeadsUpDisplayBehavior
    {
        /// <summary>
        /// Set only when a drag began on the dragging component, so drag moves and drag ends for
        /// other objects are ignored.
        /// </summary>
        private bool mbIsDraging;
        private Autodesk.Catalyst.Components.OverlayControls.Controls.Control mDraggingComponent;
        private System.Windows.Forms.Cursor mDefaultCursor;
        private System.Windows.Forms.Cursor mActiveCursor;
        /// <summary>
        /// Holds two meanings: outside a drag, the distance from the anchored corner; during a
        /// drag, the cursor's offset from the HUD's top-left. The default (400, 100) with the Left
        /// layout puts the HUD 400 pixels left of the window's right edge and 100 pixels down.
        /// </summary>
        private Size mOffset = new Size(400, 100);
        /// <summary>
        /// Top anchors to the top-left corner, Bottom to bottom-left, Left to top-right and Right
        /// to bottom-right, matching how ReCalculateOffset assigns them.
        /// </summary>
        private Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout mLayout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Left;

        public HeadsUpDisplayPositionUpdateBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            UpdateHUDPosition();
        }

        private IHeadsUpDisplayPosition HeadsUpDisplayPosition
        {
            get { return HeadsUpDisplay as IHeadsUpDisplayPosition; }
        }

        /// <summary>
        /// Fetched from the HUD on first use and cached; once non-null, it is never looked up
        /// again.
        /// </summary>
        private Autodesk.Catalyst.Components.OverlayControls.Controls.Control DraggingComponent
        {
            get
            {
                if (mDraggingComponent == null)
                {
                    mDraggingComponent = (HeadsUpDisplay as IHeadsUpDisplayPosition).DraggingComponent;
                }
                return mDraggingComponent;
            }
        }

        /// <summary>
        /// Recomputes the top-left from the layout and offset against the current client size. For
        /// example, with Left layout, offset (300, 100) and a client 1200 wide, the result is (900,
        /// 100), keeping the same gap from the right edge after a resize.
        /// </summary>
        private void UpdateHUDPosition()
        {
            Point topleft = HeadsUpDisplay.Bounds.Location;
            Rectangle clientwindow = HeadsUpDisplay.Document.DefaultWindow.ClientWindowRectangle;

            switch (mLayout)
            {
                case Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Top:
                    {
                        topleft.X = mOffset.Width;                        
                        topleft.Y = mOffset.Height;            
                        break;
                    }
                case Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Bottom:
                    {
                        topleft.X = mOffset.Width;
                        topleft.Y = clientwindow.Height - mOffset.Height;           
                        break;
                    }
                case Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Right:
                    {
                        topleft.X = clientwindow.Width - mOffset.Width;
                        topleft.Y = clientwindow.Height - mOffset.Height;                                            
                        break;
                    }
                case Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Left:
                    {
                        topleft.X = clientwindow.Width - mOffset.Width;
                        topleft.Y = mOffset.Height;                       
                        break;
                    }
            }
            SetHUDPosition(topleft);
        }

        /// <summary>
        /// Chooses the corner of the window quadrant that holds the HUD's centre and stores the
        /// distance to that corner. For example, with a 1000x800 client at (0,0) and a 200x100 HUD
        /// at (700,100), the centre (800,150) is right of and above the window centre (500,400),
        /// giving Left with offset (300, 100).
        /// </summary>
        private void ReCalculateOffset()
        {
            Rectangle location = HeadsUpDisplay.Bounds;
            Point locationcenter = location.Location;
            locationcenter.X += HeadsUpDisplay.Bounds.Width / 2;
            locationcenter.Y += HeadsUpDisplay.Bounds.Height / 2;

            Rectangle clientwindow = HeadsUpDisplay.Document.DefaultWindow.ClientWindowRectangle;
            Point windowcenter = clientwindow.Location;
            windowcenter.X += clientwindow.Width / 2;
            windowcenter.Y += clientwindow.Height / 2;

            if (locationcenter.X < windowcenter.X)
            {
                if (locationcenter.Y < windowcenter.Y)
                {
                    mLayout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Top;
                    mOffset.Width = HeadsUpDisplay.Bounds.Location.X;
                    mOffset.Height = HeadsUpDisplay.Bounds.Location.Y;
                    return;
                }
                else
                {
                    mLayout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Bottom;
                    mOffset.Width = HeadsUpDisplay.Bounds.Location.X;
                    mOffset.Height = clientwindow.Height - HeadsUpDisplay.Bounds.Location.Y;
                }
            }
            else
            {
                if (locationcenter.Y < windowcenter.Y)
                {
                    mLayout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Left;
                    mOffset.Width = clientwindow.Width - HeadsUpDisplay.Bounds.X;
                    mOffset.Height = HeadsUpDisplay.Bounds.Y;
                    return;
                }
                else
                {
                    mLayout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Right;
                    mOffset.Width = clientwindow.Width - HeadsUpDisplay.Bounds.Location.X;
                    mOffset.Height = clientwindow.Height - HeadsUpDisplay.Bounds.Location.Y;
                }
            }
        }

        /// <summary>
        /// Clamps the point in order: first to non-negative coordinates, then so the HUD's far edge
        /// stays within the client size, then out of the ribbon's active-tab area. The later rules
        /// can undo the earlier ones.
        /// </summary>
        private void SetHUDPosition(Point pt)
        {
            //rule 1 : the top left points of the HUD should not be out of the window
            if (pt.X < 0)
            {
                pt.X = 0;
            }

            if (pt.Y < 0)
            {
                pt.Y = 0;
            }

            //rule 2 : the bottom right points of the HUD should not be out of the window
            Rectangle clientWindow = HeadsUpDisplay.Document.DefaultWindow.ClientWindowRectangle;
            // Only width and height of the client rectangle are used, so the bounds are measured
            // from (0,0) in window coordinates.
            if (pt.X + HeadsUpDisplay.Bounds.Width > clientWindow.Width)
            {
                pt.X = clientWindow.Width - HeadsUpDisplay.Bounds.Width;
            }

            if (pt.Y + HeadsUpDisplay.Bounds.Height > clientWindow.Height)
            {
                pt.Y = clientWindow.Height - HeadsUpDisplay.Bounds.Height;
            }

            //rule 3; the HUD is not allow to overlap the ribbon, need to consider different window states.
           
            if (HeadsUpDisplay.Document.DefaultWindow.MDIChild.WindowState == FormWindowState.Maximized)
            {
                // The ribbon check applies only when the MDI child is maximized, where the tab
                // area is treated as the rectangle at the origin sized to the active tab.
                int nActiveTabHeight = (int)HeadsUpDisplay.Application.ControlManager.Ribbon.ActiveTabHeight;
                int nActiveTabWidth = (int)HeadsUpDisplay.Application.ControlManager.Ribbon.ActiveTabWidth;

                Rectangle rectInParkingArea = new Rectangle(0, 0, nActiveTabWidth, nActiveTabHeight);
                if (rectInParkingArea.Contains(pt))
                {

                    // Moves the point out along the shorter way. For example, with a tab 800x120
                    // and point (100,50), 700 > 70, so Y becomes 120 and the HUD drops below the
                    // tab.
                    if ((nActiveTabWidth - pt.X) > (nActiveTabHeight - pt.Y))
                    {
                        pt.Y = nActiveTabHeight;
                    }
                    else
                    {
                        pt.X = nActiveTabWidth;
                    }
                }
            }            

            // The location is applied only when the HUD supports IHeadsUpDisplayPosition;
            // otherwise the clamped point is discarded.
            if (HeadsUpDisplayPosition != null)
                HeadsUpDisplayPosition.SetLocation(pt);
        }

        /// <summary>
        /// Subscribes all handlers. The delegates are later removed in End by equal new delegates,
        /// which C# matches by target and method.
        /// </summary>
        public override void Begin()
        {
            WindowEvents windowEvents = HeadsUpDisplay.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged += new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
            windowEvents.OnWindowEventWindowStateChanged += new WindowEventContextHandler(windowEvents_OnWindowEventWindowStateChanged);

            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(selectonEvents_OnSelectionEventDragPermitted);
            selectionEvents.OnSelectionEventDragBegin += new DragEventContextHandler(selectonEvents_OnSelectionEventDragBegin);
            selectionEvents.OnSelectionEventDragMove += new DragEventContextHandler(selectonEvents_OnSelectionEventDragMove);
            selectionEvents.OnSelectionEventDragEnd += new DragEventEndContextHandler(selectonEvents_OnSelectionEventDragEnd);
            selectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectonEvents_OnSelectionEventPreSelect);
            selectionEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectonEvents_OnSelectionEventUnPreSelect);
            // Captures the active interactor's cursor at Begin time so UnPreSelect can restore it
            // after the move cursor was shown.
            mDefaultCursor = HeadsUpDisplay.Application.ActiveDocument.Interactors.ActiveInteractor.ActiveCursor;
            mActiveCursor = ResourceUtilities.LoadCursor(Explode.Properties.Resources.CursormovePanel);

            // When the ribbon event source is not registered under this key, the ribbon handlers
            // are skipped, while window and selection handlers stay attached.
            RibbonEvents ribbonEvent = (RibbonEvents)HeadsUpDisplay.Application.EventManager["Catalyst-Events-Ribbon"];
            
            if (null == ribbonEvent)
            {
                return;
            }
            ribbonEvent.OnRibbonSizeChanged += new RibbonSizeChangedEventContextHandler(ribbonEvents_OnRibbonSizeChanged);
            ribbonEvent.OnRibbonTruncatedChanged += new RibbonTruncatedChangedEventContextHandler(ribbonEvents_OnRibbonTruncatedChanged);
            ribbonEvent.OnRibbonActiveTabChanged+=new RibbonActiveTabChangedEventContextHandler(ribbonEvents_OnRibbonActiveTabChanged);
        }        

        public override void End()
        {
            WindowEvents windowEvents = HeadsUpDisplay.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged -= new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
            windowEvents.OnWindowEventWindowStateChanged -= new WindowEventContextHandler(windowEvents_OnWindowEventWindowStateChanged);
        
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(selectonEvents_OnSelectionEventDragPermitted);
            selectionEvents.OnSelectionEventDragBegin -= new DragEventContextHandler(selectonEvents_OnSelectionEventDragBegin);
            selectionEvents.OnSelectionEventDragMove -= new DragEventContextHandler(selectonEvents_OnSelectionEventDragMove);
            selectionEvents.OnSelectionEventDragEnd -= new DragEventEndContextHandler(selectonEvents_OnSelectionEventDragEnd);
            selectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectonEvents_OnSelectionEventPreSelect);
            selectionEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectonEvents_OnSelectionEventUnPreSelect);
            // Clearing the cursors stops PreSelect and UnPreSelect from changing the cursor.
            mDefaultCursor = null;
            mActiveCursor = null;

            RibbonEvents ribbonEvent = (RibbonEvents)HeadsUpDisplay.Application.EventManager["Catalyst-Events-Ribbon"];

            if (null == ribbonEvent)
            {
                return;
            }
            ribbonEvent.OnRibbonSizeChanged -= new RibbonSizeChangedEventContextHandler(ribbonEvents_OnRibbonSizeChanged);
            ribbonEvent.OnRibbonTruncatedChanged -= new RibbonTruncatedChangedEventContextHandler(ribbonEvents_OnRibbonTruncatedChanged);
            ribbonEvent.OnRibbonActiveTabChanged -= new RibbonActiveTabChangedEventContextHandler(ribbonEvents_OnRibbonActiveTabChanged);
        }
        #region WindowEvents

        void windowEvents_OnWindowEventWindowStateChanged(WindowEventContext ctx)
        {
            UpdateHUDPosition();
        }

        /// <summary>
        /// event handler of windows event
        /// </summary>
        void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            UpdateHUDPosition();
        }
                
        #endregion
        #region SelectionEvents

        /// <summary>
        /// On a drop, ReCalculateOffset turns the grab-point offset back into a corner offset, so
        /// later window resizes keep the dropped position.
        /// </summary>
        void selectonEvents_OnSelectionEventDragEnd(DragEventEndContext ctx)
        {
            if (!mbIsDraging)
            {
                return;
            }

            mbIsDraging = false;

            ctx.ClearAfterDrag = false;

            ReCalculateOffset();
        }

        void selectonEvents_OnSelectionEventDragMove(DragEventContext ctx)
        {
            if (null == ctx.MouseEventContext)
            {
                return;
            }

            // The position is read before the drag flag is checked, but it is only used when a
            // drag of the HUD is in progress.
            Point currentPos = ctx.MouseEventContext.MouseEventArgs.Location;

            if (!mbIsDraging)
            {
                return;
            }

            // Point minus Size subtracts the grab offset, so the HUD's top-left follows the cursor
            // while the grab point stays fixed under it.
            SetHUDPosition(currentPos - mOffset);

        }

        /// <summary>
        /// A drag counts as a HUD drag only when it starts over the dragging component. The grab
        /// point relative to the HUD's top-left then replaces mOffset until DragEnd.
        /// </summary>
        void selectonEvents_OnSelectionEventDragBegin(DragEventContext ctx)
        {
            if (null == DraggingComponent || null == ctx.MouseEventContext)
            {
                return;
            }
            Point currentPos = ctx.MouseEventContext.MouseEventArgs.Location;
            if (DraggingComponent.ItemHitTest(currentPos))
            {
                mOffset.Width = currentPos.X - HeadsUpDisplay.Bounds.Location.X;
                mOffset.Height = currentPos.Y - HeadsUpDisplay.Bounds.Location.Y;
                mbIsDraging = true;
            }
        }

        /// <summary>
        /// Allows a drag only for the left mouse button, and names the dragging component as the
        /// dragged object whenever it exists.
        /// </summary>
        void selectonEvents_OnSelectionEventDragPermitted(DragEventQueryContext ctx)
        {
            if (null == ctx.MouseEventContext || ctx.MouseEventContext.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }
            if (null != DraggingComponent)
            {
                PathedObject pathedObj = new PathedObject(DraggingComponent);
                ctx.Permit(pathedObj);

            }

        }

        /// <summary>
        /// Restores the captured default cursor when pre-selection ends while the cursor is still
        /// over the dragging component.
        /// </summary>
        void selectonEvents_OnSelectionEventUnPreSelect(SelectionEventContext ctx)
        {
            if (null == DraggingComponent || null == ctx.MouseEventContext)
            {
                return;
            }

            Point currentPos = ctx.MouseEventContext.MouseEventArgs.Location;
            if (DraggingComponent.ItemHitTest(currentPos))
            {
                if (null != mDefaultCursor)
                {
                    HeadsUpDisplay.Application.ActiveDocument.Interactors.ActiveInteractor.ActiveCursor = mDefaultCursor;
                }
            }
        }

        /// <summary>
        /// Shows the move-panel cursor while the pointer hovers over the dragging component, which
        /// signals that the HUD can be dragged.
        /// </summary>
        void selectonEvents_OnSelectionEventPreSelect(SelectionEventContext ctx)
        {

            if (null == DraggingComponent || null == ctx.MouseEventContext)
            {
                return;
            }

            Point currentPos = ctx.MouseEventContext.MouseEventArgs.Location;
            if (DraggingComponent.ItemHitTest(currentPos))
            {
                if (null != mActiveCursor)
                {
                    HeadsUpDisplay.Application.ActiveDocument.Interactors.ActiveInteractor.ActiveCursor = mActiveCursor;
                }
            }
        }
        #endregion
        #region Ribbon Events

        /// <summary>
        /// A tab change can alter the active-tab size that SetHUDPosition avoids, so the position
        /// is rebuilt from the stored layout.
        /// </summary>
        void ribbonEvents_OnRibbonActiveTabChanged(RibbonActiveTabChangedEventContext ctx)
        {
            UpdateHUDPosition();
        }

        void ribbonEvents_OnRibbonTruncatedChanged(RibbonTruncatedChangedEventContext ctx)
        {
        }

        void ribbonEvents_OnRibbonSizeChanged(RibbonSizeChangedEventContext ctx)
        {
        }        
        #endregion Ribbon Events
    }
}
