using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Signature shared by the added, removed and updated action events.
    /// </summary>
    public delegate void ActionEventHandler(ActionEventContext context);

    /// <summary>
    /// Provider for events relating to Actions.
    /// </summary>
    public class ActionEvents : Events
    {
        /// <summary>
        /// These fields are changed only through the base IncrementListeners and DecrementListeners
        /// helpers, not the default event storage.
        /// </summary>
        private ActionEventHandler mActionAdded;
        private ActionEventHandler mActionRemoved;
        private ActionEventHandler mActionUpdated;


        /// <summary>
        /// Constructor for the Action Events.
        /// </summary>
        ///
        /// <param name="application">The Application.</param>
        public ActionEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Event fired when an Action is added to a Transition.
        /// </summary>
        public event ActionEventHandler OnActionAdded
        {
            // The helper returns the combined delegate, which replaces the field; the cast must
            // stay ActionEventHandler.
            add { mActionAdded = (ActionEventHandler)IncrementListeners(mActionAdded, value); }
            remove { mActionAdded = (ActionEventHandler)DecrementListeners(mActionAdded, value); }
        }

        /// <summary>
        /// Event fired when an Action is removed from a Transition.
        /// </summary>
        public event ActionEventHandler OnActionRemoved
        {
            add { mActionRemoved = (ActionEventHandler)IncrementListeners(mActionRemoved, value); }
            remove { mActionRemoved = (ActionEventHandler)DecrementListeners(mActionRemoved, value); }
        }

        /// <summary>
        /// Event fired when an Action is updated in a Transition.
        /// </summary>
        public event ActionEventHandler OnActionUpdated
        {
            add { mActionUpdated = (ActionEventHandler)IncrementListeners(mActionUpdated, value); }
            remove { mActionUpdated = (ActionEventHandler)DecrementListeners(mActionUpdated, value); }
        }

        /// <summary>
        /// Fires the ActionAdded event.
        /// </summary>
        ///
        /// <param name="context">The Event context.</param>
        public void FireActionAdded(ActionEventContext context)
        {
            // Do not mutate context class or dependent components in any way
            if (context != null && Enabled)
            {
                // Runs synchronously on the caller's thread; an exception from a listener
                // propagates to the caller.
                mActionAdded?.Invoke(context);
            }
        }

        /// <summary>
        /// Fires the ActionRemoved event.
        /// </summary>
        ///
        /// <param name="context">The Event context.</param>
        public void FireActionRemoved(ActionEventContext context)
        {
            // Do not mutate context class or dependent components in any way
            if (context != null && Enabled)
            {
                // Reached only with a non-null context while events are enabled.
                mActionRemoved?.Invoke(context);
            }
        }

        /// <summary>
        /// Fires the ActionUpdated event.
        /// </summary>
        ///
        /// <param name="context">The Event context.</param>
        public void FireActionUpdated(ActionEventContext context)
        {
            // Do not mutate context class or dependent components in any way
            if (context != null && Enabled)
            {
                // Reached only with a non-null context while events are enabled.
                mActionUpdated?.Invoke(context);
            }
        }

        /// <summary>
        /// Called when events begin to fire.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Called when events stop firing.
        /// </summary>
        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Returns a unique identifier for this object type.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // Fixed identifier returned for every instance of this provider type; keep it
                // unchanged.
                return "Catalyst-Events-Action";
            }
        }
    }
}
