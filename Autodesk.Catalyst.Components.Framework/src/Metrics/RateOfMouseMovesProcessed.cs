/*
 * A lazily created, single instance of a rate performance counter for processed mouse moves, with
 * its name and description taken from resources under Category.Instance; the private constructor
 * leaves Instance as the only way to get it.
 */
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    public class RateOfMouseMovesProcessed : PerformanceCounterRate
    {
        RateOfMouseMovesProcessed() : base(Category.Instance, Resources.MetricsCounterRateOfMouseMovesProcessedName, Resources.MetricsCounterRateOfMouseMovesProcessedDescription) { }
        public static RateOfMouseMovesProcessed Instance
        {
            get
            {
                if (_kInstance == null)
                    _kInstance = new RateOfMouseMovesProcessed();

                return _kInstance;
            }
        }
        static RateOfMouseMovesProcessed _kInstance = default(RateOfMouseMovesProcessed);
    }
}
