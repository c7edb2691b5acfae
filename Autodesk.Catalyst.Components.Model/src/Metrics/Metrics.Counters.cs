using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Model.Properties;

namespace Autodesk.Catalyst.Components.Model.Metrics
{
    /// <summary>
    /// The time spent making the maps from object ids to the model's objects.
    /// </summary>
    public class TimeToGenerateIDMap : PerformanceCounterAccumulatedDuration
    {
        private static TimeToGenerateIDMap mInstance = null;
        public static TimeToGenerateIDMap Instance { get { if (null == mInstance) { mInstance = new TimeToGenerateIDMap(); } return mInstance; } }

        public TimeToGenerateIDMap()
            : base(Category.Instance, Resources.MetricsCounterTimeToGenerateIDMapName, Resources.MetricsCounterTimeToGenerateIDMapDescription)
        {}
    }

    /// <summary>
    /// The frames the model windows draw each second.
    /// </summary>
    public class FramesPerSecond : PerformanceCounterRate
    {
        private static FramesPerSecond mInstance = null;
        public static FramesPerSecond Instance { get { if (null == mInstance) { mInstance = new FramesPerSecond(); } return mInstance; } }

        public FramesPerSecond()
            : base(Category.Instance, Resources.MetricsCounterFramesPerSecondName, Resources.MetricsCounterFramesPerSecondDescription)
        {}
    }
}
