/*
 * Defines a cumulative performance counter for mouse moves under the shared Category, with its
 * name and description read from the resources, and hands out one lazily created instance through
 * Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Mouse moves received.
    /// </summary>
    public class NumberOfMouseMoves : PerformanceCounterCumulativeNumber
    {
        private static NumberOfMouseMoves mInstance;

        public static NumberOfMouseMoves Instance
        {
            get
            {
                // The counter is created on the first read, and later reads return that same
                // object.
                if (mInstance == null)
                    mInstance = new NumberOfMouseMoves();
                return mInstance;
            }
        }

        public NumberOfMouseMoves()
            : base(Category.Instance,
                (Resources.MetricsCounterNumberOfMouseMovesName),
                (Resources.MetricsCounterNumberOfMouseMovesDescription))
        {
        }
    }
}
