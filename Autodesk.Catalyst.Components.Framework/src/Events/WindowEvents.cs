/*
 * Carries window notifications to subscribed listeners: size change, window state change, position
 * change, paint, draw begin, draw overlay, draw complete and close. Each notification has a
 * private delegate field changed through the base IncrementListeners and DecrementListeners by its
 * event accessors. Its Fire method calls that field only when it holds a delegate and Enabled is
 * true. All but the position-change notification use WindowEventContextHandler with a
 * WindowEventContext. This class does not enforce the order of the three draw notifications.
 */
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The delegate type used with Win32 Window Events
    /// </summary>
    /// 
    /// <param name="ctx">The window event context.</param>
    public delegate void WindowEventContextHandler(WindowEventContext ctx);

    /// <summary>
    /// The WindowEvents group of the event manager, looked up by "Catalyst-Events-Window".
    /// </summary>
    public class WindowEvents : Events
    {
        #region Members

        /// <summary>
        /// Each field is null until its event gains a listener, and its Fire method tests that null
        /// before calling.
        /// </summary>
        private WindowEventContextHandler mOnWindowEventSizeChanged;
        private WindowEventContextHandler mOnWindowEventWindowStateChanged;
        /// <summary>
        /// The only field of a different type: position changes go through
        /// WindowPosEventContextHandler and carry a WindowPosEventContext.
        /// </summary>
        private WindowPosEventContextHandler mOnWindowEventWindowPosChanged;
        private WindowEventContextHandler mOnWindowEventPaint;
        private WindowEventContextHandler mOnWindowEventDrawBegin;
        private WindowEventContextHandler mOnWindowEventDrawOverlay;
        private WindowEventContextHandler mOnWindowEventDrawComplete;
        private WindowEventContextHandler mOnWindowEventClosed;

        #endregion

        /// <summary>
        /// Only passes the application to the base class; all eight events start empty.
        /// </summary>
        public WindowEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            // A fixed string for this type, different from the other event groups' identifiers.
            get { return "Catalyst-Events-Window"; }
        }

        public event WindowEventContextHandler OnWindowEventSizeChanged
        {
            add
            {
                // The base helper's combined delegate replaces the field, and the cast must match
                // the field's type.
                mOnWindowEventSizeChanged = (WindowEventContextHandler)IncrementListeners(mOnWindowEventSizeChanged, value);
            }
            remove
            {
                mOnWindowEventSizeChanged = (WindowEventContextHandler)DecrementListeners(mOnWindowEventSizeChanged, value);
            }
        }

        public event WindowEventContextHandler OnWindowEventWindowStateChanged
        {
            add
            {
                mOnWindowEventWindowStateChanged = (WindowEventContextHandler)IncrementListeners(mOnWindowEventWindowStateChanged, value);
            }
            remove
            {
                mOnWindowEventWindowStateChanged = (WindowEventContextHandler)DecrementListeners(mOnWindowEventWindowStateChanged, value);
            }
        }

        public event WindowPosEventContextHandler OnWindowEventWindowPosChanged
        {
            add
            {
                // Casts to WindowPosEventContextHandler, the type of this one field, unlike the
                // other seven accessors.
                mOnWindowEventWindowPosChanged = (WindowPosEventContextHandler)IncrementListeners(mOnWindowEventWindowPosChanged, value);
            }
            remove
            {
                mOnWindowEventWindowPosChanged = (WindowPosEventContextHandler)DecrementListeners(mOnWindowEventWindowPosChanged, value);
            }
        }

        public event WindowEventContextHandler OnWindowEventPaint
        {
            add
            {
                mOnWindowEventPaint = (WindowEventContextHandler)IncrementListeners(mOnWindowEventPaint, value);
            }
            remove
            {
                mOnWindowEventPaint = (WindowEventContextHandler)DecrementListeners(mOnWindowEventPaint, value);
            }
        }

        /// <summary>
        /// Draw begin, overlay and complete are three independent events, each with its own field
        /// and listeners.
        /// </summary>
        public event WindowEventContextHandler OnWindowEventDrawBegin
        {
            add
            {
                mOnWindowEventDrawBegin = (WindowEventContextHandler)IncrementListeners(mOnWindowEventDrawBegin, value);
            }
            remove
            {
                mOnWindowEventDrawBegin = (WindowEventContextHandler)DecrementListeners(mOnWindowEventDrawBegin, value);
            }
        }

        public event WindowEventContextHandler OnWindowEventDrawOverlay
        {
            add
            {
                mOnWindowEventDrawOverlay = (WindowEventContextHandler)IncrementListeners(mOnWindowEventDrawOverlay, value);
            }
            remove
            {
                mOnWindowEventDrawOverlay = (WindowEventContextHandler)DecrementListeners(mOnWindowEventDrawOverlay, value);
            }
        }

        public event WindowEventContextHandler OnWindowEventDrawComplete
        {
            add
            {
                mOnWindowEventDrawComplete = (WindowEventContextHandler)IncrementListeners(mOnWindowEventDrawComplete, value);
            }
            remove
            {
                mOnWindowEventDrawComplete = (WindowEventContextHandler)DecrementListeners(mOnWindowEventDrawComplete, value);
            }
        }

        public event WindowEventContextHandler OnWindowEventClosed
        {
            add
            {
                mOnWindowEventClosed = (WindowEventContextHandler)IncrementListeners(mOnWindowEventClosed, value);
            }
            remove
            {
                mOnWindowEventClosed = (WindowEventContextHandler)DecrementListeners(mOnWindowEventClosed, value);
            }
        }

        public void FireSizeChanged(WindowEventContext context)
        {
            // Both the listener field and Enabled must hold. The context itself is not checked, so
            // a null is handed to listeners.
            if (mOnWindowEventSizeChanged != null && Enabled)
            {
                // Listeners run synchronously on the caller's thread, and an exception from one
                // propagates to the caller and skips the rest.
                mOnWindowEventSizeChanged(context);
            }
        }

        public void FireWindowStateChanged(WindowEventContext context)
        {
            if (mOnWindowEventWindowStateChanged != null && Enabled)
            {
                mOnWindowEventWindowStateChanged(context);
            }
        }

        /// <summary>
        /// Takes a WindowPosEventContext, matching the handler type of its field.
        /// </summary>
        public void FireWindowPosChanged(WindowPosEventContext context)
        {
            if (mOnWindowEventWindowPosChanged != null && Enabled)
            {
                mOnWindowEventWindowPosChanged(context);
            }
        }

        /// <summary>
        /// Paint and the draw notifications have separate listeners. Firing paint does not fire any
        /// draw event.
        /// </summary>
        public void FirePaint(WindowEventContext context)
        {
            if (mOnWindowEventPaint != null && Enabled)
            {
                mOnWindowEventPaint(context);
            }
        }

        /// <summary>
        /// Firing draw begin calls only its own listeners. Overlay and complete must be fired by
        /// separate calls.
        /// </summary>
        public void FireDrawBegin(WindowEventContext context)
        {
            if (mOnWindowEventDrawBegin != null && Enabled)
            {
                mOnWindowEventDrawBegin(context);
            }
        }

        public void FireDrawOverlay(WindowEventContext context)
        {
            if (mOnWindowEventDrawOverlay != null && Enabled)
            {
                mOnWindowEventDrawOverlay(context);
            }
        }

        public void FireDrawComplete(WindowEventContext context)
        {
            if (mOnWindowEventDrawComplete != null && Enabled)
            {
                mOnWindowEventDrawComplete(context);
            }
        }

        /// <summary>
        /// Runs only this group's close listeners. The document close notifications belong to
        /// DocumentEvents.
        /// </summary>
        public void FireClosed(WindowEventContext context)
        {
            if (mOnWindowEventClosed != null && Enabled)
            {
                mOnWindowEventClosed(context);
            }
        }

        /// <summary>
        /// Empty, so Enabled only gates the eight Fire methods. Listeners added while disabled are
        /// kept and run once events are enabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Disabling does not detach any listener.
        /// </summary>
        protected override void OnDisabled()
        {
        }
    }
}
