/*
 * Event context for a single annotative dimension. It passes the application and the dimension to
 * the base EventContext, and it also keeps the dimension in a typed field so handlers can read it
 * as an AnnotativeDimension without casting.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Events
{
    public class DimensionEventContext : EventContext
    {
        private AnnotativeDimension mDimension;

        public DimensionEventContext(Application application, AnnotativeDimension dimension)
            : base(application, dimension)
        {
            mDimension = dimension;
        }

        public AnnotativeDimension Dimension
        {
            get { return mDimension; }
        }
    }
}
