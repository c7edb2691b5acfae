namespace Autodesk.Catalyst.Components.Annotations.Events
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;

    /// <summary>
    /// The CalloutEvents used to notify subscribers of changes to the callout
    /// </summary>
    public class CalloutEvents : Events
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CalloutEvents class
        /// </summary>
        /// <param name="application">
        /// The application which is used cache frequently used events
        /// </param>
        public CalloutEvents(Application application)
            : base(application)
        {
        }
        #endregion

        #region Events
        /// <summary>
        /// The event handler for the notification that the bounding box of the callout has been updated
        /// </summary>
        private CalloutEventContextHandler mOnCircumscribedBoundingBoxUpdated = null;

        /// <summary>
        /// The event handler for the notification that the position of the callout has been updated
        /// </summary>
        private CalloutEventContextHandler mOnPositionUpdated = null;

        /// <summary>
        /// The event handler for the notification that the primary leader has been changed
        /// </summary>
        private CalloutEventContextHandler mOnPrimaryLeaderChanged = null;
        #endregion

        #region Subscription
        /// <summary>
        /// Subscribes to the OnCircumscribedBoundingBoxUpdated event
        /// </summary>
        public event CalloutEventContextHandler OnCircumscribedBoundingBoxUpdated
        {
            add
            {
                // Listener counting is done by the base class, which may track whether this event
                // has any subscribers.
                this.mOnCircumscribedBoundingBoxUpdated =
                    (CalloutEventContextHandler)IncrementListeners(
                    this.mOnCircumscribedBoundingBoxUpdated,
                    value);
            }

            remove
            {
                this.mOnCircumscribedBoundingBoxUpdated =
                    (CalloutEventContextHandler)DecrementListeners(
                    this.mOnCircumscribedBoundingBoxUpdated,
                    value);
            }
        }

        /// <summary>
        /// Subscribes to the OnPositionUpdated event
        /// </summary>
        public event CalloutEventContextHandler OnPositionUpdated
        {
            add
            {
                this.mOnPositionUpdated =
                    (CalloutEventContextHandler)IncrementListeners(
                    this.mOnPositionUpdated,
                    value);
            }

            remove
            {
                this.mOnPositionUpdated =
                    (CalloutEventContextHandler)DecrementListeners(
                    this.mOnPositionUpdated,
                    value);
            }
        }

        /// <summary>
        /// Subscribes to the OnPrimaryLeaderChanged event
        /// </summary>
        public event CalloutEventContextHandler OnPrimaryLeaderChanged
        {
            add
            {
                this.mOnPrimaryLeaderChanged =
                    (CalloutEventContextHandler)IncrementListeners(
                    this.mOnPrimaryLeaderChanged,
                    value);
            }

            remove
            {
                this.mOnPrimaryLeaderChanged =
                    (CalloutEventContextHandler)DecrementListeners(
                    this.mOnPrimaryLeaderChanged,
                    value);
            }
        }
        #endregion

        #region Firing
        /// <summary>
        /// Fires the OnCircumscribedBoundingBoxUpdated event
        /// </summary>
        internal void FireCircumscribedBoundingBoxUpdated(CalloutEventContext context)
        {
            // Nothing fires while the events are disabled, and firing with no subscribers does
            // nothing.
            if (this.mOnCircumscribedBoundingBoxUpdated != null &&
                this.Enabled)
            {
                this.mOnCircumscribedBoundingBoxUpdated(context);
            }
        }

        /// <summary>
        /// Fires the OnPositionUpdated event
        /// </summary>
        internal void FirePositionUpdated(CalloutEventContext context)
        {
            if (this.mOnPositionUpdated != null &&
                this.Enabled)
            {
                this.mOnPositionUpdated(context);
            }
        }

        /// <summary>
        /// Fires the OnPrimaryLeaderChanged event.
        /// </summary>
        internal void FirePrimaryLeaderChanged(PrimaryLeaderChangedEventContext context)
        {
            if (this.mOnPrimaryLeaderChanged != null &&
                this.Enabled)
            {
                this.mOnPrimaryLeaderChanged(context);
            }
        }
        #endregion

        #region Enabling
        /// <summary>
        /// Handles the OnEnabled events
        /// </summary>
        protected override void OnEnabled()
        {
            // no derived enabled functionality
        }

        /// <summary>
        /// Handles the OnDisabled events
        /// </summary>
        protected override void OnDisabled()
        {
            // no derived enabled functionality
        }
        #endregion

        #region Unique Identifiers
        /// <summary>
        /// Gets the unique identifier of the callout event origin
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // Always an empty string, so callout event sources are not told apart by this
                // identifier.
                return string.Empty;
            }
        }
        #endregion
    }
}
