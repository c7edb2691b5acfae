using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// EventContext for Annotation
    /// </summary>
    public class AnnotationEventContexts : DocumentEventContext
    {
        /// <summary>
        /// Corresponding Annotation instance.
        /// </summary>
        private Annotation mAnnotation;
        /// <summary>
        /// Corresponding UI tag instance.
        /// </summary>
        private object mTag;

        /// <summary>
        /// Corresponding Annotation instance.
        /// </summary>
        public Annotation Annotation { get { return mAnnotation; } }
        /// <summary>
        /// Corresponding UI tag instance.
        /// </summary>
        public object Tag { get { return mTag; } }

        /// <summary>
        /// Constructor for AnnotationEventContexts.
        /// </summary>
        /// <param name="application">Corresponding Application.</param>
        /// <param name="sender">Sender of the Event.</param>
        /// <param name="document">Current Document.</param>
        /// <param name="annotation">Corresponding Annotation instance.</param>
        public AnnotationEventContexts(Application application, object sender, Document document, Annotation annotation)
            : base(application, sender, document)
        {
            mAnnotation = annotation;
        }

        /// <summary>
        /// Constructor for AnnotationEventContexts.
        /// </summary>
        /// <param name="application">Corresponding Application.</param>
        /// <param name="sender">Sender of the Event.</param>
        /// <param name="document">Corresponding Document.</param>
        /// <param name="annotation">Corresponding Annotation instance.</param>
        /// <param name="tag">Corresponding UI tag instance.</param>
        public AnnotationEventContexts(Application application, object sender, Document document, Annotation annotation, object tag)
            : base(application, sender, document)
        {
            // The tag is passed through as an opaque object and is never inspected here.
            mAnnotation = annotation;
            mTag = tag;
        }
    }
}
