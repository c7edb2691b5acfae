/*
 * Defines a rate performance counter for ignored mouse moves, registered under the shared Category
 * with resource text for its name and description, and reached through one lazily created
 * Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Mouse moves dropped while the previous one was being handled.
    /// </summary>
    public class RateOfMouseMovesIgnored : PerformanceCounterRate
    {
        private static RateOfMouseMovesIgnored mInstance;

        public static RateOfMouseMovesIgnored Instance
        {
            get
            {
                // Built only when Instance is first read; after that the stored object is
                // returned.
                if (mInstance == null)
                    mInstance = new RateOfMouseMovesIgnored();
                return mInstance;
            }
        }

        public RateOfMouseMovesIgnored()
            : base(Category.Instance,
                (Resources.MetricsCounterRateOfMouseMovesIgnoredName),
                (Resources.MetricsCounterRateOfMouseMovesIgnoredDescription))
        {
        }
    }
}
