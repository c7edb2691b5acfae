/*
 * Provides a single, lazily created duration performance counter for time spent handling mouse
 * moves, registered under the shared Category with a resource name and description; the private
 * constructor leaves Instance as the only way to get it.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics {
    internal class TimeHandlingMouseMove : PerformanceCounterDuration {
        private static TimeHandlingMouseMove _kInstance;
        public static TimeHandlingMouseMove Instance {
            get {
                if (_kInstance == null) {
                    _kInstance = new TimeHandlingMouseMove();
                }

                return _kInstance;
            }
        }

        private TimeHandlingMouseMove()
            : base(Category.Instance, Resources.MetricsCounterTimeInMouseMoveName,
                Resources.MetricsCounterTimeInMouseMoveDescription) { }
    }
}
