/*
 * An accumulated-duration counter for time spent activating objects from file. It is held as a
 * singleton created on first Instance access and attached to the storage Category, whose own
 * singleton is created on demand during construction.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Storage.Metrics
{
    /// <summary>
    /// Total time (in microseconds) spent activating stuff from file.
    /// </summary>
    public class TimeSpentActivating : PerformanceCounterAccumulatedDuration
    {
        private static TimeSpentActivating mInstance = null;
        public static TimeSpentActivating Instance { get { if (null == mInstance) { mInstance = new TimeSpentActivating(); } return mInstance; } }

        public TimeSpentActivating()
            : base(Category.Instance, Properties.Resources.MetricsCounterTimeSpentActivatingName, Properties.Resources.MetricsCounterTimeSpentActivatingDescription)
        {}
    }
}
