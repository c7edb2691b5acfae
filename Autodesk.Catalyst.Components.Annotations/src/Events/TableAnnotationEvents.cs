using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using System;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Event to notify management of changes. This event is not persistently stored.
    /// </summary>
    public class TableAnnotationEvents : AnnotationEvents
    {
        // listeners of the publish off canvas event
        private BaseEventContextHandler<AnnotationEventContexts> mOnPublishOffCanvas;

        // listeners of the layout change event
        private BaseEventContextHandler<AnnotationEventContexts> mOnLayOutChange;

        /// <summary>
        /// Constructor that initializes event handlers for Annotation ObjectEvents utilities. It will only
        /// initialize the handlers once and shared them through out your application.
        /// </summary>
        /// <param name="application">This parameter is passed NOT ignored.</param>
        public TableAnnotationEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the instance of the string representing name of this instance.
        /// </summary>
        public override String UniqueIdentifier { get { return "Catalyst-Events-TableAnnotationEvents"; } }

        /// <summary>
        /// Event fired when a table annotation is published off canvas.
        /// </summary>
        public event BaseEventContextHandler<AnnotationEventContexts> OnPublishOffCanvas
        {
            // The add accessor stores the combined delegate returned by IncrementListeners, so the
            // field holds all subscribers; the cast is needed because that helper returns a
            // general delegate type.
            add { mOnPublishOffCanvas = (BaseEventContextHandler<AnnotationEventContexts>)IncrementListeners(mOnPublishOffCanvas, value); }
            remove { mOnPublishOffCanvas = (BaseEventContextHandler<AnnotationEventContexts>)DecrementListeners(mOnPublishOffCanvas, value); }
        }

        /// <summary>
        /// Event fired when the layout of a table annotation changes.
        /// </summary>
        public event BaseEventContextHandler<AnnotationEventContexts> OnLayOutChange
        {
            // Same pattern as the publish event; removal below goes through DecrementListeners so
            // the field becomes null again once the last listener leaves.
            add { mOnLayOutChange = (BaseEventContextHandler<AnnotationEventContexts>)IncrementListeners(mOnLayOutChange, value); }
            remove { mOnLayOutChange = (BaseEventContextHandler<AnnotationEventContexts>)DecrementListeners(mOnLayOutChange, value); }
        }

        /// <summary>
        /// Notifies listeners that a table annotation is published off canvas.
        /// </summary>
        /// <param name="context">The event context</param>
        public void FireTableAnnotationPublishOffCanvas(AnnotationEventContexts context)
        {
            // Nothing is raised when no listener is attached or when this event group is disabled,
            // so callers may fire unconditionally.
            if (null != mOnPublishOffCanvas && Enabled)
            {
                mOnPublishOffCanvas(context);
            }
        }

        /// <summary>
        /// Notifies listeners that the layout of a table annotation changed.
        /// </summary>
        /// <param name="context">The event context</param>
        public void FireTableAnnotatiOnLayOutChange(AnnotationEventContexts context)
        {
            // Checked in the same order as the publish event: a null field means no listeners, and
            // Enabled being false suppresses the notification.
            if (null != mOnLayOutChange && Enabled)
            {
                mOnLayOutChange(context);
            }
        }
    }
}
