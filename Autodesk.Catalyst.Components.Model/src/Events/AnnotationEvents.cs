using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// This class is a base class for annotation items.
    /// </summary>
	/// <typeparam name="EventContext">
	/// This is a specialized EventContext parameter used for each notification.
	/// </typeparam>
    public abstract class AnnotationBaseEvents<EventContext> : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        #region Private Members

        /// <summary>
        /// Each field holds the combined handlers for one notice. A field is only changed through
        /// IncrementListeners or DecrementListeners, and their result is cast back to the handler
        /// type and stored.
        /// </summary>
        private BaseEventContextHandler<EventContext> mOnAdded;
        private BaseEventContextHandler<EventContext> mOnRemoved;
        private BaseEventContextHandler<EventContext> mOnVisibilityChanged;
		private BaseEventContextHandler<EventContext> mOnSourceUpdate;
		
        #endregion Private Members

        #region Constructor Methods

        /// <summary>
        /// Initializes a new instance of the AnnotationEvents class.
        /// </summary>
        /// <param name="application">The Application instance.</param>
        public AnnotationBaseEvents(Application application)
            : base(application)
        {
        }

        #endregion Constructor Methods

        #region Notifications

        /// <summary>
        /// Notification that an Annotation has been added to the Scene.
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnAdded
        {
            add
            {
                // Subscribing goes through the base class rather than plain delegate combining.
                // The returned delegate replaces the field, so it must be of this EventContext's
                // handler type or the cast throws.
                mOnAdded = (BaseEventContextHandler<EventContext>)IncrementListeners(mOnAdded, value);
            }
            remove
            {
                // Unsubscribing follows the same rule: the base class's result replaces the field.
                mOnAdded = (BaseEventContextHandler<EventContext>)DecrementListeners(mOnAdded, value);
            }
        }

        /// <summary>
        /// Notification that an Annotation has been removed from the Scene.
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnRemoved
        {
            add
            {
                mOnRemoved = (BaseEventContextHandler<EventContext>)IncrementListeners(mOnRemoved, value);
            }
            remove
            {
                mOnRemoved = (BaseEventContextHandler<EventContext>)DecrementListeners(mOnRemoved, value);
            }
        }

        /// <summary>
        /// Notification that an Annotation Visibility Change.
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnVisibilityChanged
        {
            add
            {
                mOnVisibilityChanged = (BaseEventContextHandler<EventContext>)IncrementListeners(mOnVisibilityChanged, value);
            }
            remove
            {
                mOnVisibilityChanged = (BaseEventContextHandler<EventContext>)DecrementListeners(mOnVisibilityChanged, value);
            }
        }

		/// <summary>
        /// Notification that an Annotation has been updated.
        /// </summary>
        public event BaseEventContextHandler<EventContext> OnSourceUpdate
        {
            add
            {
                mOnSourceUpdate = (BaseEventContextHandler<EventContext>)IncrementListeners(mOnSourceUpdate, value);
            }
            remove
            {
                mOnSourceUpdate = (BaseEventContextHandler<EventContext>)DecrementListeners(mOnSourceUpdate, value);
            }
        }

        #endregion Notifications

        #region Methods / Properties

        #region Firing

        /// <summary>
        /// Fires the OnAdded event.  This method is called by any manipulators
        /// that add an AnnotationSet to a ModelDocument.  
        /// </summary>
        public void FireAnnotationAdded(EventContext context)
        {
            // A notice is delivered only when someone listens and the events are Enabled. While
            // disabled the call does nothing, and the notice is not kept for later.
            if ((mOnAdded != null) && Enabled)
            {
                // Handlers run in order on the caller's thread. An exception from one handler
                // stops the remaining handlers and reaches the caller.
                mOnAdded(context);
            }
        }

        /// <summary>
        /// Fires the OnRemoved event.  This method is called by any manipulators
        /// that remove an AnnotationSet from a ModelDocument.  
        /// </summary>
        public void FireAnnotationRemoved(EventContext context)
        {
            // Same rule as FireAnnotationAdded: with no listeners or disabled events the call does
            // nothing.
            if ((mOnRemoved != null) && Enabled)
            {
              mOnRemoved(context);
            }
        }

        /// <summary>
        /// Fires the OnVisibilityChanged event.  This method is called by any 
        /// events that change the visibility of an AnnotationSet in a ModelDocument.  
        /// </summary>
        public void FireAnnotationVisibilityChanged(EventContext context)
        {
            // Same rule as FireAnnotationAdded: with no listeners or disabled events the call does
            // nothing.
            if ((mOnVisibilityChanged != null) && Enabled)
            {
                mOnVisibilityChanged(context);
            }
        }

		/// <summary>
        /// Fires the OnSourceUpdate event.  This method is called by any 
        /// events that Annotation Source updates to the ModelDocument.  
        /// </summary>
        public void FireOnSourceUpdated(EventContext context)
        {
            // Same rule as FireAnnotationAdded, for the OnSourceUpdate listeners.
            if ((mOnSourceUpdate != null) && Enabled)
            {
                mOnSourceUpdate(context);
            }
        }

        #endregion Firing

        #region Base Class Method Overrides

        /// <summary>
        /// Called when enabling.  Intended for derived classes.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Called when disabling.  Intended for derived classes.
        /// </summary>
        protected override void OnDisabled()
        {
        }

        #endregion Base Class Method Overrides

        #endregion Methods / Properties
    }

	/// <summary>
    /// This class defines an Annotation event interface for hooking and firing notification events.
    /// </summary>
    public class AnnotationEvents : AnnotationBaseEvents<AnnotationEventContexts>
    {
        #region Properties
        /// <summary>
        /// Gets a unique name for the application, store, or class.  Ideally, each application must define and use an
        /// globally unique string name when registering or executing commands.  This globally unique string name
        /// helps ensure deeper integration with Catalyst's UI systems.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // This string is what tells annotation events apart from dimension events, which
                // share the same base class. It must stay distinct from
                // "Catalyst-Events-Dimension".
                return "Catalyst-Events-Annotation";
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the AnnotationEvents class.
        /// </summary>
        /// <param name="application">The Application instance.</param>
        public AnnotationEvents(Application application)
            : base(application)
        {
        }
    }

    /// <summary>
    /// This class defines an Dimension event interface for hooking and firing notification events.
    /// </summary>
    public class DimensionEvents : AnnotationBaseEvents<DimensionEventContexts>
    {
        #region Properties
        /// <summary>
        /// Gets a unique name for the application, store, or class.  Ideally, each application must define and use an
        /// globally unique string name when registering or executing commands.  This globally unique string name
        /// helps ensure deeper integration with Catalyst's UI systems.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // Must stay distinct from "Catalyst-Events-Annotation". The two classes differ
                // only in their context type and this identifier.
                return "Catalyst-Events-Dimension";
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the DimensionEvents class.
        /// </summary>
        /// <param name="application">The Application instance.</param>
        public DimensionEvents(Application application)
            : base(application)
        {
        }
    }
}
