/*
 * Holds per-object notifications for leaders and arrows. Arrow creates its own ArrowEvents and
 * raises the transform notification when its transform trait changes. Handlers are kept in private
 * delegate fields updated through the base class's listener counting. A Fire call invokes them
 * synchronously, and only when at least one handler is attached and the object is Enabled. Neither
 * class does any work of its own when it is enabled or disabled.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// The events of one leader: its start point moved.
    /// </summary>
    public class LeaderEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Combined start-position handlers; FireStartPositionUpdated skips the call while this is
        /// null.
        /// </summary>
        LeaderEventContextHandler mOnStartPositionUpdated = null;

        public LeaderEvents(Application application) : base(application) { }

        public event LeaderEventContextHandler OnStartPositionUpdated
        {
            add
            {
                // The base method returns the combined delegate as a base type, hence the cast
                // back to the handler type.
                mOnStartPositionUpdated = (LeaderEventContextHandler)this.IncrementListeners(mOnStartPositionUpdated, value);
            }
            remove
            {
                mOnStartPositionUpdated = (LeaderEventContextHandler)this.DecrementListeners(mOnStartPositionUpdated, value);
            }
        }

        internal void FireStartPositionUpdated(LeaderEventContext context)
        {
            if (null != mOnStartPositionUpdated && this.Enabled)
            {
                mOnStartPositionUpdated(context);
            }
        }

        /// <summary>
        /// Nothing to set up or tear down here; the Enabled test in the Fire methods is what gates
        /// the notifications.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return string.Empty; }
        }
    }

    /// <summary>
    /// The events of one arrow: its shape or its transform changed.
    /// </summary>
    public class ArrowEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        ArrowEventContextHandler mOnPositionUpdated = null;
        ArrowEventContextHandler mOnTransformUpdated = null;

        public ArrowEvents(Application application) : base(application) { }

        public event ArrowEventContextHandler OnPositionUpdated
        {
            add
            {
                mOnPositionUpdated = (ArrowEventContextHandler)this.IncrementListeners(mOnPositionUpdated, value);
            }
            remove
            {
                mOnPositionUpdated = (ArrowEventContextHandler)this.DecrementListeners(mOnPositionUpdated, value);
            }
        }

        public event ArrowEventContextHandler OnTransformUpdated
        {
            add
            {
                mOnTransformUpdated = (ArrowEventContextHandler)this.IncrementListeners(mOnTransformUpdated, value);
            }
            remove
            {
                mOnTransformUpdated = (ArrowEventContextHandler)this.DecrementListeners(mOnTransformUpdated, value);
            }
        }

        internal void FirePositionUpdated(ArrowEventContext context)
        {
            if (null != mOnPositionUpdated && this.Enabled)
            {
                mOnPositionUpdated(context);
            }
        }

        /// <summary>
        /// Raised by Arrow.OnTraitChanged after its transform trait has taken a new value, before
        /// the arrow's graphics are updated.
        /// </summary>
        internal void FireTransformUpdated(ArrowEventContext context)
        {
            if (null != mOnTransformUpdated && this.Enabled)
            {
                mOnTransformUpdated(context);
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
            get { return string.Empty; }
        }
    }
}
