/*
 * Defines an accumulated-duration performance counter for saving, registered under the shared
 * Category with resource name and description, and shared through one lazily created Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Time spent saving documents.
    /// </summary>
    public class TimeSpentSaving : PerformanceCounterAccumulatedDuration
    {
        private static TimeSpentSaving mInstance;

        public static TimeSpentSaving Instance
        {
            get
            {
                // Created the first time Instance is read, then returned unchanged.
                if (mInstance == null)
                    mInstance = new TimeSpentSaving();
                return mInstance;
            }
        }

        public TimeSpentSaving()
            : base(Category.Instance,
                (Resources.MetricsCounterTimeSpentSavingName),
                (Resources.MetricsCounterTimeSpentSavingDescription))
        {
        }
    }
}
