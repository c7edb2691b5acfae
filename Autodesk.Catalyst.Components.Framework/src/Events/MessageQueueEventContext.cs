/*
 * Pairs a Message with the Window it belongs to, for message-queue events. The window goes to the
 * base context; the message is fixed at construction.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Messages;
    using System.Security.Permissions;
    public class MessageQueueEventContext : WindowEventContext
    {
        private Message mMessage;
        public MessageQueueEventContext(Window window, Message message) : base(window)
        {
            mMessage = message;
        }
        public Message Message
        {
            get
            {
                return mMessage;
            }
        }
        /// <summary>
        /// Declared inside the context class, so code outside it names it
        /// MessageQueueEventContext.MessageQueueEventContextHandler.
        /// </summary>
        public delegate void MessageQueueEventContextHandler(MessageQueueEventContext context);
    }
}
