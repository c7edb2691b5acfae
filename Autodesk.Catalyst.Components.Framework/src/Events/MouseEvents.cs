/*
 * Carries pointer notifications (down, up, move, click, double click, wheel, hover begin and end,
 * enter and leave) to subscribed listeners. It also keeps the context of the latest pointer event.
 * Each notification has a private delegate field changed through the base IncrementListeners and
 * DecrementListeners. Its Fire method calls the field only when it holds a delegate and Enabled is
 * true. The eight Fire methods that take a MouseEventContext first store that context as the
 * active one, and they store it whether or not anyone is listening. Enter and leave take a plain
 * EventContext and leave the active context untouched.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Delegate type for Mouse Events
    /// </summary>
    /// 
    /// <param name="context">The event context.</param>
    public delegate void MouseEventContextHandler(MouseEventContext context);

    /// <summary>
    /// The MouseEvents group of the event manager, looked up by "Catalyst-Events-Mouse".
    /// </summary>
    public class MouseEvents : Events
    {
        #region Members

        /// <summary>
        /// These fields are null until a listener is added through the matching event; a null field
        /// makes its Fire method skip the call.
        /// </summary>
        private MouseEventContextHandler mOnMouseEventDown;
        private MouseEventContextHandler mOnMouseEventUp;
        private MouseEventContextHandler mOnMouseEventMove;
        private MouseEventContextHandler mOnMouseEventClick;
        private MouseEventContextHandler mOnMouseEventDoubleClick;
        private MouseEventContextHandler mOnMouseEventWheel;
        private MouseEventContextHandler mOnMouseEventHoverBegin;
        private MouseEventContextHandler mOnMouseEventHoverEnd;
        /// <summary>
        /// Enter and leave use EventContextHandler rather than MouseEventContextHandler, so their
        /// listeners get no MouseEventContext.
        /// </summary>
        private EventContextHandler mOnMouseEventEnter;
        private EventContextHandler mOnMouseEventLeave;
        /// <summary>
        /// Holds the context passed to the latest of the eight MouseEventContext Fire methods. It
        /// is null until one of them runs, and it becomes null again if one is called with null.
        /// </summary>
        private MouseEventContext mActiveMouseEventContext;

        #endregion

        /// <summary>
        /// Only passes the application to the base class; no listeners and no active context exist
        /// yet.
        /// </summary>
        public MouseEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Mouse"; }
        }

        /// <summary>
        /// The context of the last mouse event fired.
        /// </summary>
        public MouseEventContext ActiveMouseEventContext
        {
            // Because each Fire method assigns this before calling listeners, a listener that
            // reads this property sees the context it was just handed.
            get { return mActiveMouseEventContext; }
        }

        public event MouseEventContextHandler OnMouseEventDown
        {
            add
            {
                // The combined delegate returned by the base helper replaces the field, and the
                // cast must match the field's delegate type.
                mOnMouseEventDown = (MouseEventContextHandler)IncrementListeners(mOnMouseEventDown, value);
            }
            remove
            {
                mOnMouseEventDown = (MouseEventContextHandler)DecrementListeners(mOnMouseEventDown, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventUp
        {
            add
            {
                mOnMouseEventUp = (MouseEventContextHandler)IncrementListeners(mOnMouseEventUp, value);
            }
            remove
            {
                mOnMouseEventUp = (MouseEventContextHandler)DecrementListeners(mOnMouseEventUp, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventMove
        {
            add
            {
                mOnMouseEventMove = (MouseEventContextHandler)IncrementListeners(mOnMouseEventMove, value);
            }
            remove
            {
                mOnMouseEventMove = (MouseEventContextHandler)DecrementListeners(mOnMouseEventMove, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventClick
        {
            add
            {
                mOnMouseEventClick = (MouseEventContextHandler)IncrementListeners(mOnMouseEventClick, value);
            }
            remove
            {
                mOnMouseEventClick = (MouseEventContextHandler)DecrementListeners(mOnMouseEventClick, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventDoubleClick
        {
            add
            {
                mOnMouseEventDoubleClick = (MouseEventContextHandler)IncrementListeners(mOnMouseEventDoubleClick, value);
            }
            remove
            {
                mOnMouseEventDoubleClick = (MouseEventContextHandler)DecrementListeners(mOnMouseEventDoubleClick, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventWheel
        {
            add
            {
                mOnMouseEventWheel = (MouseEventContextHandler)IncrementListeners(mOnMouseEventWheel, value);
            }
            remove
            {
                mOnMouseEventWheel = (MouseEventContextHandler)DecrementListeners(mOnMouseEventWheel, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventHoverBegin
        {
            add
            {
                mOnMouseEventHoverBegin = (MouseEventContextHandler)IncrementListeners(mOnMouseEventHoverBegin, value);
            }
            remove
            {
                mOnMouseEventHoverBegin = (MouseEventContextHandler)DecrementListeners(mOnMouseEventHoverBegin, value);
            }
        }

        public event MouseEventContextHandler OnMouseEventHoverEnd
        {
            add
            {
                mOnMouseEventHoverEnd = (MouseEventContextHandler)IncrementListeners(mOnMouseEventHoverEnd, value);
            }
            remove
            {
                mOnMouseEventHoverEnd = (MouseEventContextHandler)DecrementListeners(mOnMouseEventHoverEnd, value);
            }
        }

        public event EventContextHandler OnMouseEventEnter
        {
            add
            {
                // Enter listeners are stored apart from the mouse-context listeners and are called
                // only by FireMouseEnter.
                mOnMouseEventEnter = (EventContextHandler)IncrementListeners(mOnMouseEventEnter, value);
            }
            remove
            {
                mOnMouseEventEnter = (EventContextHandler)DecrementListeners(mOnMouseEventEnter, value);
            }
        }

        public event EventContextHandler OnMouseEventLeave
        {
            add
            {
                mOnMouseEventLeave = (EventContextHandler)IncrementListeners(mOnMouseEventLeave, value);
            }
            remove
            {
                mOnMouseEventLeave = (EventContextHandler)DecrementListeners(mOnMouseEventLeave, value);
            }
        }

        public void FireMouseDown(MouseEventContext context)
        {
            // The assignment comes before the Enabled and listener test. The active context
            // therefore tracks every down event, even while events are disabled or nobody listens.
            mActiveMouseEventContext = context;
            if (mOnMouseEventDown != null && Enabled)
            {
                // Called synchronously on the caller's thread. An exception from a listener stops
                // the rest and propagates to the caller, and the active context has already been
                // replaced by then.
                mOnMouseEventDown(context);
            }
        }

        public void FireMouseUp(MouseEventContext context)
        {
            mActiveMouseEventContext = context;
            if (mOnMouseEventUp != null && Enabled)
            {
                mOnMouseEventUp(context);
            }
        }

        public void FireMouseMove(MouseEventContext context)
        {
            mActiveMouseEventContext = context;
            // Move events also overwrite the active context, so after a click followed by moves
            // the property reports the latest move.
            if (mOnMouseEventMove != null && Enabled)
            {
                mOnMouseEventMove(context);
            }
        }

        public void FireMouseClick(MouseEventContext context)
        {
            mActiveMouseEventContext = context;
            if (mOnMouseEventClick != null && Enabled)
            {
                mOnMouseEventClick(context);
            }
        }

        public void FireMouseDoubleClick(MouseEventContext context)
        {
            mActiveMouseEventContext = context;
            if (mOnMouseEventDoubleClick != null && Enabled)
            {
                mOnMouseEventDoubleClick(context);
            }
        }

        public void FireMouseWheel(MouseEventContext context)
        {
            // A wheel event also replaces the active context, like every other MouseEventContext
            // event.
            mActiveMouseEventContext = context;
            if (mOnMouseEventWheel != null && Enabled)
            {
                mOnMouseEventWheel(context);
            }
        }

        public void FireMouseHoverBegin(MouseEventContext context)
        {
            // Hover begin and hover end both overwrite the same single active context; no history
            // is kept.
            mActiveMouseEventContext = context;
            if (mOnMouseEventHoverBegin != null && Enabled)
            {
                mOnMouseEventHoverBegin(context);
            }
        }

        public void FireMouseHoverEnd(MouseEventContext context)
        {
            mActiveMouseEventContext = context;
            if (mOnMouseEventHoverEnd != null && Enabled)
            {
                mOnMouseEventHoverEnd(context);
            }
        }

        /// <summary>
        /// Does not touch mActiveMouseEventContext, so ActiveMouseEventContext still reports the
        /// last MouseEventContext after an enter.
        /// </summary>
        public void FireMouseEnter(EventContext context)
        {
            if (mOnMouseEventEnter != null && Enabled)
            {
                mOnMouseEventEnter(context);
            }
        }

        /// <summary>
        /// Like FireMouseEnter, leaves the active context as it was and passes a null context on
        /// unchecked.
        /// </summary>
        public void FireMouseLeave(EventContext context)
        {
            if (mOnMouseEventLeave != null && Enabled)
            {
                mOnMouseEventLeave(context);
            }
        }

        /// <summary>
        /// Empty, so enabling changes only the Fire methods' check; the active context keeps its
        /// value.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Disabling neither clears the active context nor detaches listeners.
        /// </summary>
        protected override void OnDisabled()
        {
        }
    }
}
