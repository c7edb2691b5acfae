/*
 * Turns right mouse presses into marking-menu requests and raises the marking-menu notifications
 * that other components subscribe to. Advise hooks a mouse-down handler on the application's mouse
 * events and UnAdvise unhooks it, so the two belong in pairs. On each press the handler first asks
 * listeners whether a menu is already showing, then whether one is permitted at the click, and
 * only then raises the invoke event and ends any drag or area selection in progress. Each event
 * keeps its delegate through the base class's IncrementListeners and DecrementListeners, and each
 * Fire method raises only when a delegate is present and Enabled is true.
 */
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core;

namespace Autodesk.Catalyst.Components.OverlayControls.Events
{
    public class AirMenuEvents : Framework.Events.Events
    {
        public AirMenuEvents(Framework.Objects.Application application)
            : base(application)
        {

        }

        /// <summary>
        /// The identifier under which the event manager holds these events.
        /// </summary>
        public static readonly string StaticName = PlugIn.Globals.RegisteredEvents.AirMenuEvents.UniqueId;

        /// <summary>
        /// Subscribes the mouse-down handler; if the event manager has no mouse events object,
        /// nothing is hooked and right clicks never reach this class.
        /// </summary>
        public void Advise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;

            if (mouseEvents != null)
            {
                mouseEvents.OnMouseEventDown +=
                   new MouseEventContextHandler(mouseEvents_OnMouseEventDown);
            }
        }

        public void UnAdvise()
        {
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            if (mouseEvents != null)
            {
                // A new delegate built from the same instance method compares equal to the one
                // added in Advise, which is what lets this removal match it.
                mouseEvents.OnMouseEventDown -=
                    new MouseEventContextHandler(mouseEvents_OnMouseEventDown);
            }
        }

        #region Events
        /// <summary>
        /// Backing delegate for OnQueryMarkingMenuPermitted; it is declared apart from that event's
        /// accessors further down.
        /// </summary>
        private MarkingMenuQueryContextHandler mOnQueryMarkingMenuPermitted;
        public event MarkingMenuUpdateOverflowEventHandler OnUpdateOverflow
        {
            add
            {
                // The base class returns the combined listener list as a general delegate, so it
                // is cast back to the handler type before being stored.
                mOnUpdateOverflowItems = (MarkingMenuUpdateOverflowEventHandler)IncrementListeners(mOnUpdateOverflowItems, value);
            }
            remove
            {
                mOnUpdateOverflowItems = (MarkingMenuUpdateOverflowEventHandler)DecrementListeners(mOnUpdateOverflowItems, value);
            }
        }
        private MarkingMenuUpdateOverflowEventHandler mOnUpdateOverflowItems;

        public event MarkingMenuEventHandler OnShowMarkingMenu
        {
            add
            {
                mOnShow = (MarkingMenuEventHandler)IncrementListeners(mOnShow, value);
            }
            remove
            {
                mOnShow = (MarkingMenuEventHandler)DecrementListeners(mOnShow, value);
            }
        }
        private MarkingMenuEventHandler mOnShow;

        public event MarkingMenuEventHandler OnHideMarkingMenu
        {
            add
            {
                mOnHide = (MarkingMenuEventHandler)IncrementListeners(mOnHide, value);
            }
            remove
            {
                mOnHide = (MarkingMenuEventHandler)DecrementListeners(mOnHide, value);
            }
        }
        private MarkingMenuEventHandler mOnHide;

        public event MarkingMenuItemSelectEventHandler OnItemSelected
        {
            add
            {
                mOnItemSelected = (MarkingMenuItemSelectEventHandler)IncrementListeners(mOnItemSelected, value);
            }
            remove
            {
                mOnItemSelected = (MarkingMenuItemSelectEventHandler)DecrementListeners(mOnItemSelected, value);
            }
        }
        private MarkingMenuItemSelectEventHandler mOnItemSelected;

        public event MarkingMenuQueryContextHandler OnQueryMarkingMenuPermitted
        {
            add
            {
                mOnQueryMarkingMenuPermitted = (MarkingMenuQueryContextHandler)IncrementListeners(mOnQueryMarkingMenuPermitted, value);
            }
            remove
            {
                mOnQueryMarkingMenuPermitted = (MarkingMenuQueryContextHandler)DecrementListeners(mOnQueryMarkingMenuPermitted, value);
            }
        }

        private MarkingMenuInvokeEventHandler mOnInvokeMarkingMenu;
        public event MarkingMenuInvokeEventHandler OnInvokeMarkingMenu
        {
            add
            {
                mOnInvokeMarkingMenu = (MarkingMenuInvokeEventHandler)IncrementListeners(mOnInvokeMarkingMenu, value);
            }
            remove
            {
                mOnInvokeMarkingMenu = (MarkingMenuInvokeEventHandler)DecrementListeners(mOnInvokeMarkingMenu, value);
            }
        }

        private MarkingMenuItemSelectEventHandler mOnBeginItemSelectOp;
        public event MarkingMenuItemSelectEventHandler OnBeginItemSelectOp
        {
            add
            {
                mOnBeginItemSelectOp = (MarkingMenuItemSelectEventHandler)IncrementListeners(mOnBeginItemSelectOp, value);
            }
            remove
            {
                mOnBeginItemSelectOp = (MarkingMenuItemSelectEventHandler)DecrementListeners(mOnBeginItemSelectOp, value);
            }
        }

        private MarkingMenuItemSelectEventHandler mOnEndItemSelectOp;
        public event MarkingMenuItemSelectEventHandler OnEndItemSelectOp
        {
            add
            {
                mOnEndItemSelectOp = (MarkingMenuItemSelectEventHandler)IncrementListeners(mOnEndItemSelectOp, value);
            }
            remove
            {
                mOnEndItemSelectOp = (MarkingMenuItemSelectEventHandler)DecrementListeners(mOnEndItemSelectOp, value);
            }
        }
        private MarkingMenuQueryIsshowingEventHandler mOnQueryIsshowing;
        public event MarkingMenuQueryIsshowingEventHandler OnQueryIsshowing
        {
            add
            {
                mOnQueryIsshowing = (MarkingMenuQueryIsshowingEventHandler)IncrementListeners(mOnQueryIsshowing, value);
            }
            remove
            {
                mOnQueryIsshowing = (MarkingMenuQueryIsshowingEventHandler)DecrementListeners(mOnQueryIsshowing, value);
            }
        }

        #endregion Events

        #region Private and Internal Methods
        /// <summary>
        /// Every Fire method in this region follows the same rule: do nothing when no listener is
        /// attached or when Enabled is false.
        /// </summary>
        internal void FireShow(object sender)
        {
            if (mOnShow != null && Enabled)
                mOnShow(sender);
        }
        internal void FireHide(object sender)
        {
            if (mOnHide != null && Enabled)
                mOnHide(sender);
        }
        /// <summary>
        /// Unlike the other Fire methods this one is public, so code outside the assembly can ask
        /// listeners to refresh overflow items.
        /// </summary>
        public void FireUpdateOverflowItems(object sender)
        {
            if (mOnUpdateOverflowItems != null && Enabled)
                mOnUpdateOverflowItems(sender);
        }
        /// <summary>
        /// Begin and end notifications are tied to OnItemSelected: with no item-selected listener,
        /// OnBeginItemSelectOp and OnEndItemSelectOp listeners are not called either. When it is
        /// present the order is always begin, select, end.
        /// </summary>
        internal void FireItemSelected(object sender)
        {
            if (mOnItemSelected != null && Enabled)
            {
                FireBeginItemSelectOp(sender);
                mOnItemSelected(sender);
                FireEndItemSelectOp(sender);
            }
        }
        void FireEndItemSelectOp(object sender)
        {
            if (mOnEndItemSelectOp != null && Enabled)
                mOnEndItemSelectOp(sender);
        }

        void FireBeginItemSelectOp(object sender)
        {
            if (mOnBeginItemSelectOp != null && Enabled)
                mOnBeginItemSelectOp(sender);
        }
        void FireQueryPermitted(MarkingMenuQueryContext context)
        {
            if (mOnQueryMarkingMenuPermitted != null && Enabled)
                mOnQueryMarkingMenuPermitted(context);
        }
        /// <summary>
        /// The sender is passed on as a Window; a sender of any other type reaches listeners as
        /// null.
        /// </summary>
        void FireInvoke(Document document, Point location, object sender)
        {
            if( mOnInvokeMarkingMenu != null && Enabled)
                mOnInvokeMarkingMenu(document, location, sender as Window);
        }

        void FireQueryIsshowing(MarkingMenuQueryIsshowingContext context)
        {
            if( mOnQueryIsshowing != null && Enabled)
                mOnQueryIsshowing(context);
        }

        [EventHandlerPriority(255)]
        void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // A null context ends processing at once, before any query event is raised.
            if (context == null)
            {
                return;
            }
            // While a menu is showing, a press of any button is marked handled with a capture
            // release requested, and no permission or invoke event follows.
            if (IsMarkingMenuShowing(context.Application, context.Document))
            {
                context.Handled = true;
                context.ForceReleaseCapture = true;
                return;
            }
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                // Capture release is requested for every right press, whether or not the menu ends
                // up permitted.
                context.ForceReleaseCapture = true;
                //First, query for permission
                MarkingMenuQueryContext queryContext =
                    new MarkingMenuQueryContext(context.Application, context.Document, context.MouseEventArgs.Location);
                // Listeners decide by writing IsPermitted on the context; with no listener, or
                // when disabled, the outcome is whatever value the context starts with.
                FireQueryPermitted(queryContext);

                // The permission query used the client location from the mouse arguments, while
                // the invoke below passes the screen cursor position.
                if (queryContext.IsPermitted)
                {
                    //Now actually show the menu
                    FireInvoke(context.Document, context.ScreenCursorPosition, context.Sender);
                    // The press is marked handled once permission is given, even if no
                    // OnInvokeMarkingMenu listener exists.
                    context.Handled = true;

                    //need to unsuppress mouse operations- 
                    if (context.Application.EventManager.SelectionEvents.IsDragActive)
                    {
                        // The drag-end context carries the current active selection and drag
                        // targets, captured before drag is disabled below.
                        DragEventEndContext dragEventContext = new DragEventEndContext(this.Application, 
                            context.Sender,
                            context.Application.EventManager.SelectionEvents.ActiveSelection,
                            context.Application.EventManager.SelectionEvents.DragTargets,
                            context);
                        context.Application.EventManager.SelectionEvents.FireDragEnd(dragEventContext);
                        // A drag-end listener can set ClearAfterDrag to have both the highlight
                        // set and the selection set of the document emptied.
                        if (dragEventContext.ClearAfterDrag)
                        {
                            context.Document.HighlightSet.Clear();
                            context.Document.SelectionSet.Clear();
                        }
                        // Both drag and area selection are disabled after a drag, not only drag.
                        context.Application.EventManager.SelectionEvents.DisableDrag();
                        context.Application.EventManager.SelectionEvents.DisableSelectArea();
                    }
                    else if (context.Application.EventManager.SelectionEvents.IsSelectAreaActive)
                    {
                        // The area-selection branch runs only when no drag is active, so at most
                        // one of the two end events is raised per press.
                        SelectAreaEventContext selectAreaEventContext = new SelectAreaEventContext(this.Application, context.Sender, context);
                        // Area selection is deactivated before its end event is raised, so
                        // listeners see it as no longer active.
                        context.Application.EventManager.SelectionEvents.DeactivateSelectArea();
                        context.Application.EventManager.SelectionEvents.FireSelectAreaEnd(selectAreaEventContext);
                        // As in the drag branch, both modes are disabled afterwards.
                        context.Application.EventManager.SelectionEvents.DisableDrag();
                        context.Application.EventManager.SelectionEvents.DisableSelectArea();
                    }
                }
            }
        }
        #endregion Private and Internal Methods

        /// <summary>
        /// The unique identifier for this class is needed by the
        /// EventManager to locate and instantitate the class.
        /// This method needs get accessor only.
        /// </summary>
        public override string UniqueIdentifier
        {
            // Returns a fixed string, separate from StaticName, which is read from the plug-in's
            // registered-events globals.
            get { return "Catalyst-Events-AirMenu"; }
        }

        /// <summary>
        /// Occurs when Events is disabled.  Place code that
        /// needs to be executed when the class is disabled here.
        /// </summary>
        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Occurs when Events is enabled.  Place code that
        /// needs to be executed when the class is enabled here.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// The answer comes only from OnQueryIsshowing listeners setting IsShowing on a fresh
        /// context. When no listener is attached or Enabled is false, the result is the context's
        /// initial value and every press goes on to the right-button check.
        /// </summary>
        private bool IsMarkingMenuShowing(Framework.Objects.Application application, Document document)
        {
            MarkingMenuQueryIsshowingContext context = new MarkingMenuQueryIsshowingContext(application, document);
            FireQueryIsshowing(context);
            return context.IsShowing;

        }
    }

}
