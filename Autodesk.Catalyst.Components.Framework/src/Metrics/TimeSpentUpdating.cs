using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Counter for the amount of time spent updating the current preview.
    /// </summary>
    public class TimeSpentUpdating : PerformanceCounterAccumulatedDuration
    {
        private static TimeSpentUpdating mInstance;

        /// <summary>
        /// Get the singleton instance for this counter.
        /// </summary>
        public static TimeSpentUpdating Instance
        {
            get
            {
                // Lazy and not thread-safe; the public constructor still allows more instances to
                // be made.
                if (mInstance == null)
                    mInstance = new TimeSpentUpdating();
                return mInstance;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TimeSpentUpdating()
            : base(Category.Instance, 
                (Resources.MetricsCounterTimeSpentUpdatingName), 
                (Resources.MetricsCounterTimeSpentUpdatingDescription))
        {
        }
    }
}
