/*
 * Defines a rate counter for highlights under the shared Category, named and described from the
 * resources, and shares one lazily created instance through Instance.
 */
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Highlights made under the mouse.
    /// </summary>
    public class RateOfHighlight : PerformanceCounterRate
    {
        private static RateOfHighlight mInstance;

        public static RateOfHighlight Instance
        {
            get
            {
                // Created on first access; every later access returns the same counter.
                if (mInstance == null)
                    mInstance = new RateOfHighlight();
                return mInstance;
            }
        }

        public RateOfHighlight()
            : base(Category.Instance,
                (Resources.MetricsCounterRateOfHighlightName),
                (Resources.MetricsCounterRateOfHighlightDescription))
        {
        }
    }
}
