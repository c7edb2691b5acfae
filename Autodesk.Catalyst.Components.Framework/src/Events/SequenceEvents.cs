/*
 * Reports additions, removals and updates of sequence entries through three events of the same
 * SequenceEventHandler type. Subscriptions go through the base IncrementListeners and
 * DecrementListeners helpers, which store their result back into each event's private field. Each
 * Fire method calls its handlers only when the context is non-null, Enabled is true and at least
 * one handler is stored. If any condition fails, the notification is discarded.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class SequenceEvents : Events
    {
        public SequenceEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The helper's return value is cast back to SequenceEventHandler and overwrites the field,
        /// so the field always reflects the latest add.
        /// </summary>
        public event SequenceEventHandler OnSequenceEntryAdded
        {
            add
            {
                mSequenceEntryAdded =
                    (SequenceEventHandler)IncrementListeners(mSequenceEntryAdded, value);
            }
            remove
            {
                mSequenceEntryAdded =
                    (SequenceEventHandler)DecrementListeners(mSequenceEntryAdded, value);
            }
        }

        public event SequenceEventHandler OnSequenceEntryRemoved
        {
            add
            {
                mSequenceEntryRemoved =
                    (SequenceEventHandler)IncrementListeners(mSequenceEntryRemoved, value);
            }
            remove
            {
                mSequenceEntryRemoved =
                    (SequenceEventHandler)DecrementListeners(mSequenceEntryRemoved, value);
            }
        }

        public event SequenceEventHandler OnSequenceEntryUpdated
        {
            add
            {
                mSequenceEntryUpdated =
                    (SequenceEventHandler)IncrementListeners(mSequenceEntryUpdated, value);
            }
            remove
            {
                mSequenceEntryUpdated =
                    (SequenceEventHandler)DecrementListeners(mSequenceEntryUpdated, value);
            }
        }

        /// <summary>
        /// Nothing to set up or tear down; enabling only affects the Enabled check in the Fire
        /// methods.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// The three checks are evaluated left to right with short-circuiting. A null context or a
        /// disabled source stops the call before the handler field is even read.
        /// </summary>
        public void FireSequenceEntryAdded(SequenceEventContext context)
        {
            if (context != null && Enabled == true && mSequenceEntryAdded != null)
            {
                mSequenceEntryAdded(context);
            }
        }

        public void FireSequenceEntryRemoved(SequenceEventContext context)
        {
            if (context != null && Enabled == true && mSequenceEntryRemoved != null)
            {
                mSequenceEntryRemoved(context);
            }
        }

        public void FireSequenceEntryUpdated(SequenceEventContext context)
        {
            if (context != null && Enabled == true && mSequenceEntryUpdated != null)
            {
                mSequenceEntryUpdated(context);
            }
        }

        /// <summary>
        /// Fixed string that identifies this event set among the framework's Events subclasses.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Sequence"; }
        }

        #region Private fields

        /// <summary>
        /// Each field starts null and stays null until something subscribes to the matching event.
        /// </summary>
        private SequenceEventHandler mSequenceEntryAdded = null;
        private SequenceEventHandler mSequenceEntryRemoved = null;
        private SequenceEventHandler mSequenceEntryUpdated = null;

        #endregion
    }
}
