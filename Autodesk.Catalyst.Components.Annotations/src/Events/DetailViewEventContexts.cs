using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Model.Events;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// A container class for events context relating to DetailViews.
    /// This contains additional details to what AnnotationEventContexts base classes contains
    /// </summary>
    public class DetailViewEventContexts : AnnotationEventContexts
    {
        /// <summary>
        /// The snapshot is set once in the constructor and never changed after.
        /// </summary>
        private Autodesk.Catalyst.Components.Annotations.Objects.DetailViewSnapshot mDetailViewSnapshot;

        /// <summary>
        /// Gets the after value of the Detail View snapshot.
        /// </summary>
        public Autodesk.Catalyst.Components.Annotations.Objects.DetailViewSnapshot DetailViewSnapshot
        {
            get { return mDetailViewSnapshot; }
        }

        /// <summary>
        /// Initializes a new instance of DetailViewEventContexts.
        /// </summary>
        /// <param name="application">The Application containing the event.</param>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="document">The Document containing the event.</param>
        /// <param name="detailView">The Detail View involved in the event.</param>
        /// <param name="detailViewSnapshot">The Detail View snapshot involved in the event.</param>
        public DetailViewEventContexts(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, Autodesk.Catalyst.Components.Framework.Objects.Document document, DetailView detailView, Autodesk.Catalyst.Components.Annotations.Objects.DetailViewSnapshot detailViewSnapshot)
            : base(application, sender, document, detailView)
        {
            // The snapshot is stored as given; it may be null if the caller passes null.
            mDetailViewSnapshot = detailViewSnapshot;
        }
    }
}
