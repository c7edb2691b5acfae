/*
 * Holds the listeners for three heads-up display notifications (added, removed, invalidated) and
 * hands each one a HeadsUpDisplayEventContext when the matching Fire method is called. Each event
 * has its own private delegate field, written only by that event's custom add and remove accessors
 * and read only by its Fire method. The accessors pass the field through the base class's
 * IncrementListeners or DecrementListeners and keep the result. Firing depends on the base Enabled
 * flag, and a fire made while disabled is dropped, not queued.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The HeadsUpDisplayEvents group of the event manager, looked up by "Catalyst-Events-HeadsUpDisplay".
    /// </summary>
    public class HeadsUpDisplayEvents : Events
    {
        #region Members

        /// <summary>
        /// Each field stays null until a handler is added, and the Fire methods test for that null
        /// before they invoke.
        /// </summary>
        private HeadsUpDisplayEventContextHandler mOnHeadsUpDisplayAdded;
        private HeadsUpDisplayEventContextHandler mOnHeadsUpDisplayRemoved;
        private HeadsUpDisplayEventContextHandler mOnHeadsUpDisplayInvalidated;

        #endregion

        public HeadsUpDisplayEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            // The value is a constant, so every instance reports the same key, and editing the
            // text changes the key the group is found by.
            get { return "Catalyst-Events-HeadsUpDisplay"; }
        }

        public event HeadsUpDisplayEventContextHandler OnHeadsUpDisplayAdded
        {
            add
            {
                // The cast runs before the assignment, so if the base returned a delegate of
                // another type, the cast would throw and the field would keep its previous
                // handlers.
                mOnHeadsUpDisplayAdded = (HeadsUpDisplayEventContextHandler)IncrementListeners(mOnHeadsUpDisplayAdded, value);
            }
            remove
            {
                mOnHeadsUpDisplayAdded = (HeadsUpDisplayEventContextHandler)DecrementListeners(mOnHeadsUpDisplayAdded, value);
            }
        }

        public event HeadsUpDisplayEventContextHandler OnHeadsUpDisplayRemoved
        {
            add
            {
                mOnHeadsUpDisplayRemoved = (HeadsUpDisplayEventContextHandler)IncrementListeners(mOnHeadsUpDisplayRemoved, value);
            }
            remove
            {
                mOnHeadsUpDisplayRemoved = (HeadsUpDisplayEventContextHandler)DecrementListeners(mOnHeadsUpDisplayRemoved, value);
            }
        }

        public event HeadsUpDisplayEventContextHandler OnHeadsUpDisplayInvalidated
        {
            add
            {
                mOnHeadsUpDisplayInvalidated = (HeadsUpDisplayEventContextHandler)IncrementListeners(mOnHeadsUpDisplayInvalidated, value);
            }
            remove
            {
                mOnHeadsUpDisplayInvalidated = (HeadsUpDisplayEventContextHandler)DecrementListeners(mOnHeadsUpDisplayInvalidated, value);
            }
        }

        public void FireHeadsUpDisplayAdded(HeadsUpDisplayEventContext context)
        {
            // The handlers run synchronously on the caller's thread, so an exception from one of
            // them reaches the caller of this method, and handlers after it in the invocation list
            // do not run.
            if (mOnHeadsUpDisplayAdded != null && Enabled)
            {
                mOnHeadsUpDisplayAdded(context);
            }
        }

        public void FireHeadsUpDisplayRemoved(HeadsUpDisplayEventContext context)
        {
            if (mOnHeadsUpDisplayRemoved != null && Enabled)
            {
                mOnHeadsUpDisplayRemoved(context);
            }
        }

        public void FireHeadsUpDisplayInvalidated(HeadsUpDisplayEventContext context)
        {
            if (mOnHeadsUpDisplayInvalidated != null && Enabled)
            {
                mOnHeadsUpDisplayInvalidated(context);
            }
        }

        /// <summary>
        /// The class keeps no state to set up or tear down, and subscriptions survive a disable,
        /// because each Fire method checks Enabled on every call.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
