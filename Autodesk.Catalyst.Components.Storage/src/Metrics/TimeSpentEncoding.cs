/*
 * An accumulated-duration counter for time spent encoding objects into file. It is kept as a
 * single instance created on first access and attached to the storage Category through its
 * constructor.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Storage.Metrics
{
    /// <summary>
    /// Total time (in microseconds) spent encoding stuff into file.
    /// </summary>
    public class TimeSpentEncoding : PerformanceCounterAccumulatedDuration
    {
        private static TimeSpentEncoding mInstance = null;
        public static TimeSpentEncoding Instance { get { if (null == mInstance) { mInstance = new TimeSpentEncoding(); } return mInstance; } }

        public TimeSpentEncoding()
            : base(Category.Instance, Properties.Resources.MetricsCounterTimeSpentEncodingName, Properties.Resources.MetricsCounterTimeSpentEncodingDescription)
        { }
    }
}
