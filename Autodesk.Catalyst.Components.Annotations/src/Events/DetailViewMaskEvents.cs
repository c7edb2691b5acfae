using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Defines the delegate type for the DetailViewMask events.
    /// </summary>
    /// <param name="context">The event context which contains data for the event parameters.</param>
    public delegate void DetailViewMaskEventContextHandler(DetailViewMaskEventContext context);

    /// <summary>
    /// DetailViewMask event class.
    /// </summary>
    public class DetailViewMaskEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Each event keeps its own delegate list, which is changed only through the base add and
        /// remove methods.
        /// </summary>
        DetailViewMaskEventContextHandler mOnCircumscribedBoundingBoxUpdated = null;
        DetailViewMaskEventContextHandler mOnPositionUpdated = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">The Application in which to rasie events for</param>
        public DetailViewMaskEvents(Application application) : base(application) { }

        /// <summary>
        /// Raised when the circumscribed bounding box is about to be or has been updated, depending on the timestamp.
        /// </summary>
        /// <remarks>
        /// There is a rounding issue where the circumscribed bounding box can be different due to
        /// floating point arithmetic rounding.  In particular, the 
        /// width in before update will be odd for an auto-sized 'Midpoint Marker'.
        /// (This was a regression from annotations 3.3.)
        /// </remarks>
        public event DetailViewMaskEventContextHandler OnCircumscribedBoundingBoxUpdated
        {
            add
            {
                // The counting base call returns the new combined delegate, which must be cast
                // back to this handler type.
                mOnCircumscribedBoundingBoxUpdated = (DetailViewMaskEventContextHandler)this.IncrementListeners(mOnCircumscribedBoundingBoxUpdated, value);
            }
            remove
            {
                mOnCircumscribedBoundingBoxUpdated = (DetailViewMaskEventContextHandler)this.DecrementListeners(mOnCircumscribedBoundingBoxUpdated, value);
            }
        }

        /// <summary>
        /// Raised when the position is about to be or has been updated, depending on the timestamp.
        /// </summary>
        public event DetailViewMaskEventContextHandler OnPositionUpdated
        {
            add
            {
                mOnPositionUpdated = (DetailViewMaskEventContextHandler)this.IncrementListeners(mOnPositionUpdated, value);
            }
            remove
            {
                mOnPositionUpdated = (DetailViewMaskEventContextHandler)this.DecrementListeners(mOnPositionUpdated, value);
            }
        }

        /// <summary>
        /// Raise the OnCircumscribedBoundingBoxUpdated event.
        /// </summary>
        /// <param name="context">The circumscribed bounding box updated event context.</param>
        internal void FireCircumscribedBoundingBoxUpdated(DetailViewMaskEventContext context)
        {
            // Raised only when there are handlers and the events are enabled; the method is
            // internal, so only this assembly can raise it.
            if (null != mOnCircumscribedBoundingBoxUpdated && this.Enabled)
            {
                mOnCircumscribedBoundingBoxUpdated(context);
            }
        }

        /// <summary>
        /// Raise the OnPositionUpdated event.
        /// </summary>
        /// <param name="context">The position updated event context.</param>
        internal void FirePositionUpdated(DetailViewMaskEventContext context)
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
