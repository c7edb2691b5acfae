/*
 * Carries four manipulator notifications (added, removed, suspended, resumed) from the code that
 * calls the Fire methods to the handlers subscribed to the matching events. All four use one
 * handler type and one context type, so a single method can listen to any of them. Each event
 * keeps its handlers in its own field, which the custom accessors update through the base's
 * IncrementListeners and DecrementListeners. Each Fire method invokes that field only while the
 * group is Enabled.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The ManipulatorEvents group of the event manager, looked up by "Catalyst-Events-Manipulator".
    /// </summary>
    public class ManipulatorEvents : Events
    {
        #region Members

        private ManipulatorEventContextHandler mOnManipulatorAdded;
        private ManipulatorEventContextHandler mOnManipulatorRemoved;
        /// <summary>
        /// Suspended and resumed are separate fields with separate handler lists. Subscribing to
        /// one does not subscribe to the other.
        /// </summary>
        private ManipulatorEventContextHandler mOnManipulatorSuspended;
        private ManipulatorEventContextHandler mOnManipulatorResumed;

        #endregion

        public ManipulatorEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Manipulator"; }
        }

        public event ManipulatorEventContextHandler OnManipulatorAdded
        {
            add
            {
                // The same accessor pattern is used for all four events. The base receives the
                // current delegate and the handler, and its result, cast to
                // ManipulatorEventContextHandler, replaces the field.
                mOnManipulatorAdded = (ManipulatorEventContextHandler)IncrementListeners(mOnManipulatorAdded, value);
            }
            remove
            {
                mOnManipulatorAdded = (ManipulatorEventContextHandler)DecrementListeners(mOnManipulatorAdded, value);
            }
        }

        public event ManipulatorEventContextHandler OnManipulatorRemoved
        {
            add
            {
                mOnManipulatorRemoved = (ManipulatorEventContextHandler)IncrementListeners(mOnManipulatorRemoved, value);
            }
            remove
            {
                mOnManipulatorRemoved = (ManipulatorEventContextHandler)DecrementListeners(mOnManipulatorRemoved, value);
            }
        }

        public event ManipulatorEventContextHandler OnManipulatorSuspended
        {
            add
            {
                mOnManipulatorSuspended = (ManipulatorEventContextHandler)IncrementListeners(mOnManipulatorSuspended, value);
            }
            remove
            {
                mOnManipulatorSuspended = (ManipulatorEventContextHandler)DecrementListeners(mOnManipulatorSuspended, value);
            }
        }

        public event ManipulatorEventContextHandler OnManipulatorResumed
        {
            add
            {
                mOnManipulatorResumed = (ManipulatorEventContextHandler)IncrementListeners(mOnManipulatorResumed, value);
            }
            remove
            {
                mOnManipulatorResumed = (ManipulatorEventContextHandler)DecrementListeners(mOnManipulatorResumed, value);
            }
        }

        /// <summary>
        /// The null test means a fire with no subscribers costs only the check. Handlers run
        /// synchronously, so an exception from one propagates to this caller.
        /// </summary>
        public void FireManipulatorAdded(ManipulatorEventContext context)
        {
            if (mOnManipulatorAdded != null && Enabled)
            {
                mOnManipulatorAdded(context);
            }
        }

        public void FireManipulatorRemoved(ManipulatorEventContext context)
        {
            if (mOnManipulatorRemoved != null && Enabled)
            {
                mOnManipulatorRemoved(context);
            }
        }

        public void FireManipulatorSuspended(ManipulatorEventContext context)
        {
            if (mOnManipulatorSuspended != null && Enabled)
            {
                mOnManipulatorSuspended(context);
            }
        }

        /// <summary>
        /// The class keeps no record of which manipulators are suspended, so a resume is passed on
        /// even when no suspend was fired before it.
        /// </summary>
        public void FireManipulatorResumed(ManipulatorEventContext context)
        {
            if (mOnManipulatorResumed != null && Enabled)
            {
                mOnManipulatorResumed(context);
            }
        }

        /// <summary>
        /// There is no per-manipulator state to reset, and disabling only stops the Fire methods
        /// from calling out.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
