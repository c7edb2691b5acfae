using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Storage.Metrics
{
    /// <summary>
    /// Total number of activations since the last counter reset.
    /// </summary>
    public class NumberOfActivations : PerformanceCounterCumulativeNumber
    {
        /// <summary>
        /// Lazy and unsynchronized like the other counters; each constructor also touches
        /// Category.Instance.
        /// </summary>
        private static NumberOfActivations mInstance = null;
        public static NumberOfActivations Instance { get { if (null == mInstance) { mInstance = new NumberOfActivations(); } return mInstance; } }

        public NumberOfActivations()
            : base(Category.Instance, Properties.Resources.MetricsCounterNumberOfActivationsName, Properties.Resources.MetricsCounterNumberOfActivationsDescription)
        {}
    }

    /// <summary>
    /// Total number of objects bound to handles since the last counter reset.
    /// </summary>
    public class NumberOfHandlesBound : PerformanceCounterCumulativeNumber
    {
        private static NumberOfHandlesBound mInstance = null;
        public static NumberOfHandlesBound Instance { get { if (null == mInstance) { mInstance = new NumberOfHandlesBound(); } return mInstance; } }

        public NumberOfHandlesBound()
            : base(Category.Instance, Properties.Resources.MetricsCounterNumberOfHandlesBoundName, Properties.Resources.MetricsCounterNumberOfHandlesBoundDescription)
        {}
    }

    /// <summary>
    /// Total number of handles loaded since the last counter reset.
    /// </summary>
    public class NumberOfHandlesLoaded : PerformanceCounterCumulativeNumber
    {
        private static NumberOfHandlesLoaded mInstance = null;
        public static NumberOfHandlesLoaded Instance { get { if (null == mInstance) { mInstance = new NumberOfHandlesLoaded(); } return mInstance; } }

        public NumberOfHandlesLoaded()
            : base(Category.Instance, Properties.Resources.MetricsCounterNumberOfHandlesLoadedName, Properties.Resources.MetricsCounterNumberOfHandlesLoadedDescription)
        {}
    }

    /// <summary>
    /// Total number of zombies (entry points that have been removed) cleaned up since the last counter reset.
    /// </summary>
    public class NumberOfZombies : PerformanceCounterCumulativeNumber
    {
        /// <summary>
        /// Counts objects cleaned up as entry points; the name and description come from the plain
        /// resource fields.
        /// </summary>
        private static NumberOfZombies mInstance = null;
        public static NumberOfZombies Instance { get { if (null == mInstance) { mInstance = new NumberOfZombies(); } return mInstance; } }

        public NumberOfZombies()
            : base(Category.Instance, Properties.Resources.MetricsCounterNumberOfZombiesName, Properties.Resources.MetricsCounterNumberOfZombiesDescription)
        {}
    }
}
