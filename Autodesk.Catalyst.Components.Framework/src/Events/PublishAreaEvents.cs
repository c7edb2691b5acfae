/*
 * Carries two publish-area notifications: a size change and the creation of the default publish
 * area. They share one handler type and one context type. Subscriptions go through the base
 * IncrementListeners and DecrementListeners helpers. Both the constructor and the Fire methods are
 * internal, so only code in this assembly can create the source or raise its events. A
 * notification is delivered only when a handler exists and Enabled is true.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class PublishAreaEvents : Events
    {
        /// <summary>
        /// Internal, so outside assemblies can subscribe to an instance handed to them but cannot
        /// construct one.
        /// </summary>
        internal PublishAreaEvents(Application application)
            : base(application)
        {
        }

        public event PublishAreaEventHandler OnPublishAreaSizeChanged
        {
            add
            {
                mPublishAreaSizeChanged =
                    (PublishAreaEventHandler)IncrementListeners(mPublishAreaSizeChanged, value);
            }

            remove
            {
                mPublishAreaSizeChanged =
                    (PublishAreaEventHandler)DecrementListeners(mPublishAreaSizeChanged, value);
            }
        }

        public event PublishAreaEventHandler OnDefaultPublishAreaCreated
        {
            add
            {
                mDefaultPublishAreaCreated =
                    (PublishAreaEventHandler)IncrementListeners(mDefaultPublishAreaCreated, value);
            }
            remove
            {
                mDefaultPublishAreaCreated =
                    (PublishAreaEventHandler)DecrementListeners(mDefaultPublishAreaCreated, value);
            }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-PublishArea"; }
        }

        /// <summary>
        /// The context is not null-checked and is forwarded as is. While the source is disabled,
        /// the size change is silently skipped.
        /// </summary>
        internal void FireSizeChanged(PublishAreaEventContext context)
        {
            if (mPublishAreaSizeChanged != null && Enabled == true)
            {
                mPublishAreaSizeChanged(context);
            }
        }

        internal void FireDefaultPublishAreaCreated(PublishAreaEventContext context)
        {
            if (mDefaultPublishAreaCreated != null && Enabled == true)
            {
                mDefaultPublishAreaCreated(context);
            }
        }

        #region Private events

        /// <summary>
        /// Both fields hold delegates of the same PublishAreaEventHandler type but are kept
        /// separate, so a handler added to one event does not fire for the other.
        /// </summary>
        private PublishAreaEventHandler mPublishAreaSizeChanged = null;
        private PublishAreaEventHandler mDefaultPublishAreaCreated = null;

        #endregion
    }
}
