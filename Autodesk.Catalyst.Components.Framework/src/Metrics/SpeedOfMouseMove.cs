/*
 * Defines a rate performance counter for handled mouse moves under the shared Category, taking its
 * name and description from the resources, with one lazily built instance behind Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Mouse moves handled per second.
    /// </summary>
    public class SpeedOfMouseMove : PerformanceCounterRate
    {
        private static SpeedOfMouseMove mInstance;

        public static SpeedOfMouseMove Instance
        {
            get
            {
                // Built on the first read of Instance and reused afterwards.
                if (mInstance == null)
                    mInstance = new SpeedOfMouseMove();
                return mInstance;
            }
        }

        public SpeedOfMouseMove()
            : base(Category.Instance,
                (Resources.MetricsCounterSpeedOfMouseMoveName),
                (Resources.MetricsCounterSpeedOfMouseMoveDescription))
        {
        }
    }
}
