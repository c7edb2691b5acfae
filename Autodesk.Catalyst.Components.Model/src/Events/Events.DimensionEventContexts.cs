using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// EventContext for Dimension.
    /// </summary>
    public class DimensionEventContexts : DocumentEventContext
    {
        /// <summary>
        /// Corresponding Dimension instance.
        /// </summary>
        private Dimension mDimension;

        /// <summary>
        /// Corresponding Dimension instance.
        /// </summary>
        public Dimension Dimension { get { return mDimension; } }

        /// <summary>
        /// Constructor for DimensionEventContexts.
        /// </summary>
        /// <param name="application">Corresponding Application.</param>
        /// <param name="sender">Sender of the Event.</param>
        /// <param name="document">Current Document.</param>
        /// <param name="dimension">Corresponding Dimension instance.</param>
        public DimensionEventContexts(Application application, object sender, Document document, Dimension dimension)
            : base(application, sender, document)
        {
            mDimension = dimension;
        }
    }
}
