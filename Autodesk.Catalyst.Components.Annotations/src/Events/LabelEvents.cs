using System.Linq;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Defines the delegate type for the Label events.
    /// </summary>
    /// <param name="context">The event context which contains data for the event parameters.</param>
    public delegate void LabelEventContextHandler(LabelEventContext context);

    /// <summary>
    /// Label event class.
    /// </summary>
    public class LabelEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Handlers are added and removed through the base counting methods, which also track
        /// listeners.
        /// </summary>
        LabelEventContextHandler mOnCircumscribedBoundingBoxUpdated = null;
        LabelEventContextHandler mOnPositionUpdated = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">The Application in which to rasie events for</param>
        public LabelEvents(Application application) : base(application) { }

        /// <summary>
        /// Raised when the circumscribed bounding box is about to be or has been updated, depending on the timestamp.
        /// </summary>
        /// <remarks>
        /// There is a rounding issue where the circumscribed bounding box can be different due to
        /// floating point arithmetic rounding.  In particular, the 
        /// width in before update will be odd for an auto-sized 'Midpoint Marker'.
        /// (This was a regression from annotations 3.3.)
        /// </remarks>
        public event LabelEventContextHandler OnCircumscribedBoundingBoxUpdated
        {
            add
            {
                // The base returns the combined delegate, which is cast back to this delegate
                // type.
                mOnCircumscribedBoundingBoxUpdated = (LabelEventContextHandler)this.IncrementListeners(mOnCircumscribedBoundingBoxUpdated, value);
            }
            remove
            {
                mOnCircumscribedBoundingBoxUpdated = (LabelEventContextHandler)this.DecrementListeners(mOnCircumscribedBoundingBoxUpdated, value);
            }
        }

        /// <summary>
        /// Raised when the position is about to be or has been updated, depending on the timestamp.
        /// </summary>
        public event LabelEventContextHandler OnPositionUpdated
        {
            add
            {
                mOnPositionUpdated = (LabelEventContextHandler)this.IncrementListeners(mOnPositionUpdated, value);
            }
            remove
            {
                mOnPositionUpdated = (LabelEventContextHandler)this.DecrementListeners(mOnPositionUpdated, value);
            }
        }

        /// <summary>
        /// Raise the OnCircumscribedBoundingBoxUpdated event.
        /// </summary>
        /// <param name="context">The circumscribed bounding box updated event context.</param>
        public void FireCircumscribedBoundingBoxUpdated(LabelEventContext context)
        {
            // Nothing is raised while the events are disabled, even when handlers exist.
            if (null != mOnCircumscribedBoundingBoxUpdated && this.Enabled)
            {
                mOnCircumscribedBoundingBoxUpdated(context);
            }
        }

        /// <summary>
        /// Raise the OnPositionUpdated event.
        /// </summary>
        /// <param name="context">The position updated event context.</param>
        public void FirePositionUpdated(LabelEventContext context)
        {
            if (null != mOnPositionUpdated && this.Enabled)
            {
                mOnPositionUpdated(context);
            }
        }

        /// <summary>
        /// Handles the <see cref="Events.OnEnabled" /> event to register for events as required.
        /// </summary>
        protected override void OnEnabled()
        {
            // do nothing
        }

        /// <summary>
        /// Handles the <see cref="Events.OnDisabled" /> event to unregister from events as approriate.
        /// </summary>
        protected override void OnDisabled()
        {
            // do nothing
        }

        /// <summary>
        /// Gets a unique identifier for the Events.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // We want this class to be operational for all document types.  Thus, we just return an empty
                // string so the Application will treat it as if it applies to any type of document.
                return string.Empty;
            }
        }
    }
}
