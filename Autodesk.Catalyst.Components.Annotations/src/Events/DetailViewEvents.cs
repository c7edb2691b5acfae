/*
 * Carries the notifications for detail view snapshots being created and deleted. Listeners
 * subscribe through the two events, which keep their handlers in private delegate fields through
 * the base class's listener counting. Code that makes or removes a snapshot calls the matching
 * Fire method. A Fire call runs the handlers synchronously, and only when the events object is
 * Enabled and has at least one handler; otherwise the notification is dropped, not queued.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// The events of detail views: a detail view snapshot was made or deleted.
    /// </summary>
    public class DetailViewEvents : AnnotationBaseEvents<DetailViewEventContexts>
    {
        /// <summary>
        /// Combined handler list for snapshot creation; the Fire method skips the call while it is
        /// null.
        /// </summary>
        private BaseEventContextHandler<DetailViewEventContexts> mDetailViewSnapshotCreated;
        private BaseEventContextHandler<DetailViewEventContexts> mDetailViewSnapshotDeleted;

        public DetailViewEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-DetailViewEvents"; }
        }

        public event BaseEventContextHandler<DetailViewEventContexts> DetailViewSnapshotCreated
        {
            // IncrementListeners returns the new combined delegate as a base delegate type, so it
            // is cast back before being stored.
            add { mDetailViewSnapshotCreated = (BaseEventContextHandler<DetailViewEventContexts>)IncrementListeners(mDetailViewSnapshotCreated, value); }
            remove { mDetailViewSnapshotCreated = (BaseEventContextHandler<DetailViewEventContexts>)DecrementListeners(mDetailViewSnapshotCreated, value); }
        }

        public event BaseEventContextHandler<DetailViewEventContexts> DetailViewSnapshotDeleted
        {
            add { mDetailViewSnapshotDeleted = (BaseEventContextHandler<DetailViewEventContexts>)IncrementListeners(mDetailViewSnapshotDeleted, value); }
            remove { mDetailViewSnapshotDeleted = (BaseEventContextHandler<DetailViewEventContexts>)DecrementListeners(mDetailViewSnapshotDeleted, value); }
        }

        public void FireDetailViewSnapshotCreated(DetailViewEventContexts context)
        {
            if (null != mDetailViewSnapshotCreated && Enabled)
            {
                mDetailViewSnapshotCreated(context);
            }
        }

        public void FireDetailViewSnapshotDeleted(DetailViewEventContexts context)
        {
            if (null != mDetailViewSnapshotDeleted && Enabled)
            {
                mDetailViewSnapshotDeleted(context);
            }
        }
    }
}
