using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// @brief Event manager for all background events that happen in the application.
    /// </summary>
    public class BackgroundEvents : Events
    {
        #region Construction

        /// <summary>
        /// @brief Constructor for this manager.
        /// </summary>
        /// <param name="application">The application that controls this event manager.</param>
         public BackgroundEvents(Application application)
            : base(application)
        {}

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the background image being displayed is changed
        /// </summary>
        public event EventContextHandler OnBackgroundChanged
        {
            add
            {
                // Listeners are added through the base class helper rather than by plain delegate
                // combination, so the base can track the listener count.
                mOnBackgroundChanged = (EventContextHandler)IncrementListeners(mOnBackgroundChanged, value);
            }
            remove
            {
                mOnBackgroundChanged = (EventContextHandler)DecrementListeners( mOnBackgroundChanged, value );
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// @brief Method to fire off the BackgroundChanged event.
        /// </summary>
        /// <param name="context"></param>
         public void FireBackgroundChanged(EventContext context)
         {
             // Nothing fires while these events are disabled, and it does not fire when there are
             // no listeners. The event is not queued for later.
             if (mOnBackgroundChanged != null && Enabled)
             {
                 mOnBackgroundChanged(context);
             }
         }

        /// <summary>
        /// @brief Called whenever these events become enabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// @brief Called whenever these events become disabled.
        /// </summary>
        protected override void OnDisabled()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// @brief A name that is used when reporting errors to the user.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // This name must differ from those of other event managers so that error reports
                // can tell them apart.
                return "Catalyst-Events-Background";
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// @brief Listeners of the background changed event.
        /// </summary>
        private EventContextHandler mOnBackgroundChanged;

        #endregion
    }
}
