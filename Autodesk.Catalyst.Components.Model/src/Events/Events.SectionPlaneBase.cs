using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Properties;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// base class of SectionPlaneEvents and SectionGroupEvents
    /// </summary>
    /// <typeparam name="EventContext"></typeparam>
    public abstract class SectionPlaneBaseEvents<EventContext> : Framework.Events.Events
    {
        /// <summary>
        /// Callback to inform a callback receiver of an OnInstancesChanged event.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnInstancesChanged;
        /// <summary>
        /// Callback to inform a callback receiver of an OnAdded event.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnAdded;
        /// <summary>
        /// Callback to inform a callback receiver of an OnRemoved event.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnRemoved;
        /// <summary>
        /// Callback to inform a callback receiver of an OnVisibilityChanged event.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnVisibilityChanged;
        /// <summary>
        /// Callback to inform a callback receiver of an OnFlippedChanged event.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnFlippedChanged;

        /// <summary>
        /// Constructor for the events class.
        /// </summary>
        /// <param name="application"></param>
        public SectionPlaneBaseEvents(Application application) : base(application) { }

        #region Raw Event Handlers
        /// <summary>
        /// Event indicating when SectionPlaneEvents or SectionGroupEvents OnInstancesChanged event fires.
        /// <remarks>
        /// See also <see cref="FireSectionGroupInstancesChanged"/>
        /// </remarks>
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnInstancesChanged
        {
            // Listeners are tracked through the base class rather than a plain delegate add, so
            // the base can count subscribers for each event.
            add { mOnInstancesChanged = (BaseEventContextHandler<EventContext>)base.IncrementListeners(mOnInstancesChanged, value); }
            // Removal goes through the base so the subscriber count stays matched with the
            // additions.
            remove { mOnInstancesChanged = (BaseEventContextHandler<EventContext>)base.DecrementListeners(mOnInstancesChanged, value); }
        }
        /// <summary>
        /// Event indicating when SectionPlaneEvents or SectionGroupEvents OnAdded event fires.
        /// <remarks>
        /// See also <see cref="FireSectionPlaneAdded"/>
        /// </remarks>
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnAdded
        {
            // Same listener bookkeeping as OnInstancesChanged; every event in this class follows
            // the same add and remove pattern.
            add { mOnAdded = (BaseEventContextHandler<EventContext>)base.IncrementListeners(mOnAdded, value); }
            remove { mOnAdded = (BaseEventContextHandler<EventContext>)base.DecrementListeners(mOnAdded, value); }
        }
        /// <summary>
        /// Event indicating when SectionPlaneEvents or SectionGroupEvents OnRemoved event fires.
        /// <remarks>
        /// See also <see cref="FireSectionPlaneRemoved"/>
        /// </remarks>
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnRemoved
        {
            add { mOnRemoved = (BaseEventContextHandler<EventContext>)base.IncrementListeners(mOnRemoved, value); }
            remove { mOnRemoved = (BaseEventContextHandler<EventContext>)base.DecrementListeners(mOnRemoved, value); }
        }
        /// <summary>
        /// Event indicating when SectionPlaneEvents or SectionGroupEvents OnVisibilityChanged event fires.
        /// <remarks>
        /// See also <see cref="FireSectionPlaneVisibilityChanged"/>
        /// </remarks>
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnVisibilityChanged
        {
            add { mOnVisibilityChanged = (BaseEventContextHandler<EventContext>)base.IncrementListeners(mOnVisibilityChanged, value); }
            remove { mOnVisibilityChanged = (BaseEventContextHandler<EventContext>)base.DecrementListeners(mOnVisibilityChanged, value); }
        }
        /// <summary>
        /// Event indicating when SectionPlaneEvents or SectionGroupEvents OnFlippedChanged event fires.
        /// <remarks>
        /// See also <see cref="FireSectionPlaneFlippedChanged"/>
        /// </remarks>
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnFlippedChanged
        {
            add { mOnFlippedChanged = (BaseEventContextHandler<EventContext>)base.IncrementListeners(mOnFlippedChanged, value); }
            remove { mOnFlippedChanged = (BaseEventContextHandler<EventContext>)base.DecrementListeners(mOnFlippedChanged, value); }
        }
        #endregion

        #region Event Firing
        /// <summary>
        /// Method to fire OnInstancesChanged event.
        /// </summary>
        /// <param name="context">The <see cref="EventContext"/>.</param>
        public void FireSectionGroupInstancesChanged(EventContext context)
        {
            // Nothing is raised while the events object is disabled, even when subscribers exist,
            // so disabled notifications are dropped, not queued.
            if (mOnInstancesChanged != null && this.Enabled)
            {
                // Handlers run synchronously on the caller's thread, so an exception in a handler
                // propagates to whoever fired the event.
                mOnInstancesChanged(context);
            }
        }
        /// <summary>
        /// Method to fire OnAdded event.
        /// </summary>
        /// <param name="context">The <see cref="EventContext"/>.</param>
        public void FireSectionPlaneAdded(EventContext context)
        {
            // Same gate as the other Fire methods: a null delegate means no subscribers, and a
            // disabled events object suppresses the call.
            if (mOnAdded != null && this.Enabled)
            {
                mOnAdded(context);
            }
        }
        /// <summary>
        /// Method to fire OnRemoved event.
        /// </summary>
        /// <param name="context">The <see cref="EventContext"/>.</param>
        public void FireSectionPlaneRemoved(EventContext context)
        {
            // Same gate as the other Fire methods; no subscribers or a disabled events object
            // means the notification is skipped.
            if (mOnRemoved != null && this.Enabled)
            {
                mOnRemoved(context);
            }
        }
        /// <summary>
        /// Method to fire OnVisibilityChanged event.
        /// </summary>
        /// <param name="context">The <see cref="EventContext"/>.</param>
        public void FireSectionPlaneVisibilityChanged(EventContext context)
        {
            // Same gate as the other Fire methods; no subscribers or a disabled events object
            // means the notification is skipped.
            if (mOnVisibilityChanged != null && this.Enabled)
            {
                mOnVisibilityChanged(context);
            }
        }
        /// <summary>
        /// Method to fire OnFlippedChanged event.
        /// </summary>
        /// <param name="context">The <see cref="EventContext"/>.</param>
        public void FireSectionPlaneFlippedChanged(EventContext context)
        {
            // Same gate as the other Fire methods; no subscribers or a disabled events object
            // means the notification is skipped.
            if (mOnFlippedChanged != null && this.Enabled)
            {
                mOnFlippedChanged(context);
            }
        }
        #endregion

        #region Event Callbacks
        /// <summary>
        /// Default implementation.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Default implementation.
        /// </summary>
        protected override void OnDisabled()
        {
        }
        #endregion
    }

    /// <summary>
    /// Class contains events, hooks and callback methods for SectionGroup.
    /// </summary>
    public class SectionGroupEvents : SectionPlaneBaseEvents<SectionGroupEventContexts>
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="application"></param>
        public SectionGroupEvents(Application application) : base(application) { }

        /// <summary>
        /// UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier { get { return "Catalyst-Events-SectionGroup"; } }
    }

    /// <summary>
    /// Class contains events, hooks and callback methods for SectionPlane.
    /// </summary>
    public class SectionPlaneEvents : SectionPlaneBaseEvents<SectionPlaneEventContexts>
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="application"></param>
        public SectionPlaneEvents(Application application) : base(application) { }

        /// <summary>
        /// UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier { get { return "Catalyst-Events-SectionPlane"; } }
    }

    /// <summary>
    /// Class contains events, hooks and callback methods for IncludedSectionGroup.
    /// </summary>
    public class SectionGroupIncludedInstanceEvents : SectionPlaneBaseEvents<SectionGroupIncludedInstanceContext>
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="application"></param>
        public SectionGroupIncludedInstanceEvents(Application application) : base(application) { }

        /// <summary>
        /// UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier { get { return "Catalyst-Events-SectionGroupIncludedInstance"; } }
    }
}
