using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;

using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Defines a detail view mask event context object.
    /// </summary>
    public class DetailViewMaskEventContext : EventContext
    {
        /// <summary>
        /// Kept alongside the base context so the mask can be returned strongly typed without a
        /// cast.
        /// </summary>
        private DetailViewMask mDetailViewMask;

        /// <summary>
        /// Initializes a new instance of DetailViewMaskEventContext class
        /// </summary>
        /// <param name="application">Application</param>
        /// <param name="detailViewMask">DetailViewMask</param>
        public DetailViewMaskEventContext(Application application, DetailViewMask detailViewMask)
            : base(application, detailViewMask)
        {
            // The same mask is passed to the base constructor and stored here; the property
            // returns this stored reference.
            mDetailViewMask = detailViewMask;
        }

        /// <summary>
        /// Gets the DetailViewMask object of this event context.
        /// </summary>
        public DetailViewMask DetailViewMask
        {
            get { return mDetailViewMask; }
        }
    }
}
