/*
 * Defines an accumulated-duration performance counter for translating files, registered under the
 * shared Category with its resource name and description, and exposed as one lazily created
 * Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Time spent translating files.
    /// </summary>
    public class TimeSpentTranslating : PerformanceCounterAccumulatedDuration
    {
        private static TimeSpentTranslating mInstance;

        public static TimeSpentTranslating Instance
        {
            get
            {
                // The first read builds the counter; every later read returns the same one.
                if (mInstance == null)
                    mInstance = new TimeSpentTranslating();
                return mInstance;
            }
        }

        public TimeSpentTranslating()
            : base(Category.Instance,
                (Resources.MetricsCounterTimeSpentTranslatingName),
                (Resources.MetricsCounterTimeSpentTranslatingDescription))
        {
        }
    }
}
