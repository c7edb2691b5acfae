/*
 * Keeps the listeners for snapshot activation and deactivation and raises them on request.
 * Subscribing and unsubscribing go through the base class's IncrementListeners and
 * DecrementListeners, and the delegate they return replaces the stored one. The Fire methods call
 * the stored delegate directly, and only while the group is Enabled.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The SnapshotEvents group of the event manager, looked up by "Catalyst-Events-Snapshot".
    /// </summary>
    public class SnapshotEvents : Events
    {
        #region Members

        /// <summary>
        /// Listener chains; null when nobody listens, which the Fire methods check before invoking.
        /// </summary>
        private SnapshotConfigurationEventHandler mOnSnapshotActivated;
        private SnapshotConfigurationEventHandler mOnSnapshotDeactivated;

        #endregion

        public SnapshotEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            // The event manager looks this group up by this exact string, so changing it breaks
            // those lookups.
            get { return "Catalyst-Events-Snapshot"; }
        }

        public event SnapshotConfigurationEventHandler OnSnapshotActivated
        {
            add
            {
                // The cast is needed because IncrementListeners hands back a general delegate, not
                // this handler type.
                mOnSnapshotActivated = (SnapshotConfigurationEventHandler)IncrementListeners(mOnSnapshotActivated, value);
            }
            remove
            {
                mOnSnapshotActivated = (SnapshotConfigurationEventHandler)DecrementListeners(mOnSnapshotActivated, value);
            }
        }

        public event SnapshotConfigurationEventHandler OnSnapshotDeactivated
        {
            add
            {
                mOnSnapshotDeactivated = (SnapshotConfigurationEventHandler)IncrementListeners(mOnSnapshotDeactivated, value);
            }
            remove
            {
                mOnSnapshotDeactivated = (SnapshotConfigurationEventHandler)DecrementListeners(mOnSnapshotDeactivated, value);
            }
        }

        public void FireSnapshotActivated(SnapshotEventContext context)
        {
            // A fire while disabled or with no listeners is dropped, not queued, so listeners
            // added later never see it.
            if (mOnSnapshotActivated != null && Enabled)
            {
                mOnSnapshotActivated(context);
            }
        }

        public void FireSnapshotDeactivated(SnapshotEventContext context)
        {
            if (mOnSnapshotDeactivated != null && Enabled)
            {
                mOnSnapshotDeactivated(context);
            }
        }

        /// <summary>
        /// Enabling and disabling do no work here; the Enabled check in the Fire methods does all
        /// the gating.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
