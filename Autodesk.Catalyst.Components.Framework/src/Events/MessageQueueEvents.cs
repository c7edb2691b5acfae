/*
 * Relays one notification, a message being added, from whoever calls FireMessageAdded to the
 * handlers on OnMessageAdded, and only while the group is Enabled.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The MessageQueueEvents group of the event manager, looked up by "Catalyst-Events-MessageQueue".
    /// </summary>
    public class MessageQueueEvents : Events
    {
        #region Members

        /// <summary>
        /// The handler type is nested in MessageQueueEventContext, so it is spelled with that class
        /// as a prefix everywhere in this file.
        /// </summary>
        private MessageQueueEventContext.MessageQueueEventContextHandler mOnMessageAdded;

        #endregion

        public MessageQueueEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-MessageQueue"; }
        }

        public event MessageQueueEventContext.MessageQueueEventContextHandler OnMessageAdded
        {
            add
            {
                // The field is replaced by the base's result, cast back to the nested handler
                // type.
                mOnMessageAdded = (MessageQueueEventContext.MessageQueueEventContextHandler)IncrementListeners(mOnMessageAdded, value);
            }
            remove
            {
                mOnMessageAdded = (MessageQueueEventContext.MessageQueueEventContextHandler)DecrementListeners(mOnMessageAdded, value);
            }
        }

        public void FireMessageAdded(MessageQueueEventContext context)
        {
            // With no handlers, or while disabled, the context is discarded, and a later enable
            // does not replay it.
            if (mOnMessageAdded != null && Enabled)
            {
                mOnMessageAdded(context);
            }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
