/*
 * Relays key down, key up and key press notifications to the handlers subscribed to the matching
 * events, each through its own private delegate field. Subscribing goes through custom accessors
 * that pass the field and the new handler to the base's IncrementListeners or DecrementListeners
 * and store the cast result. A Fire method calls its handlers only when at least one is stored and
 * the group is Enabled. Otherwise it does nothing, and the event is lost rather than delayed.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The KeyboardEvents group of the event manager, looked up by "Catalyst-Events-Keyboard".
    /// </summary>
    public class KeyboardEvents : Events
    {
        #region Members

        private KeyboardEventContextHandler mOnKeyboardEventKeyDown;
        private KeyboardEventContextHandler mOnKeyboardEventKeyUp;
        /// <summary>
        /// Key press has its own handler and context types, so a method written for down or up
        /// cannot be attached here, and FireKeyPress needs a KeyboardPressEventContext.
        /// </summary>
        private KeyboardPressEventContextHandler mOnKeyboardEventKeyPress;

        #endregion

        public KeyboardEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Keyboard"; }
        }

        public event KeyboardEventContextHandler OnKeyboardEventKeyDown
        {
            add
            {
                // The same add pattern is used for all three events. The field is replaced by
                // whatever the base returns, cast back to this event's handler type.
                mOnKeyboardEventKeyDown = (KeyboardEventContextHandler)IncrementListeners(mOnKeyboardEventKeyDown, value);
            }
            remove
            {
                mOnKeyboardEventKeyDown = (KeyboardEventContextHandler)DecrementListeners(mOnKeyboardEventKeyDown, value);
            }
        }

        public event KeyboardEventContextHandler OnKeyboardEventKeyUp
        {
            add
            {
                mOnKeyboardEventKeyUp = (KeyboardEventContextHandler)IncrementListeners(mOnKeyboardEventKeyUp, value);
            }
            remove
            {
                mOnKeyboardEventKeyUp = (KeyboardEventContextHandler)DecrementListeners(mOnKeyboardEventKeyUp, value);
            }
        }

        public event KeyboardPressEventContextHandler OnKeyboardEventKeyPress
        {
            add
            {
                mOnKeyboardEventKeyPress = (KeyboardPressEventContextHandler)IncrementListeners(mOnKeyboardEventKeyPress, value);
            }
            remove
            {
                mOnKeyboardEventKeyPress = (KeyboardPressEventContextHandler)DecrementListeners(mOnKeyboardEventKeyPress, value);
            }
        }

        /// <summary>
        /// Firing down and firing up are independent. Nothing here pairs a down with an up or
        /// tracks which keys are held.
        /// </summary>
        public void FireKeyDown(KeyboardEventContext context)
        {
            if (mOnKeyboardEventKeyDown != null && Enabled)
            {
                mOnKeyboardEventKeyDown(context);
            }
        }

        public void FireKeyUp(KeyboardEventContext context)
        {
            if (mOnKeyboardEventKeyUp != null && Enabled)
            {
                mOnKeyboardEventKeyUp(context);
            }
        }

        public void FireKeyPress(KeyboardPressEventContext context)
        {
            if (mOnKeyboardEventKeyPress != null && Enabled)
            {
                mOnKeyboardEventKeyPress(context);
            }
        }

        /// <summary>
        /// Nothing is released on disable, so handlers stay attached and resume receiving calls as
        /// soon as Enabled is true again.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
