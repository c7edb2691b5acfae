using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    /// <summary>
    /// Category of metrics for general framework performance.
    /// </summary>
    public class Category : PerformanceCategory
    {
        private static Category mInstance;

        /// <summary>
        /// Get the singleton instance for this category.
        /// </summary>
        public static Category Instance
        {
            get
            {
                // Make sure the singleton is initialized.
                if (mInstance == null)
                    mInstance = new Category();
                return mInstance;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Category()
            : base(Resources.MetricsCategoryName, Resources.MetricsCategoryDescription)
        {
        }

        /// <summary>
        /// Populate this category with counters.
        /// </summary>
        public override void PopulateCounters()
        {
            // Every counter in the framework category has to be added here to be registered.
            this.Add(TimeSpentSaving.Instance);
            this.Add(TimeSpentTranslating.Instance);
            this.Add(TimeSpentUpdating.Instance);
            this.Add(TimeHandlingMouseMove.Instance);
            this.Add(RateOfMouseMovesProcessed.Instance);
            this.Add(RateOfMouseMovesIgnored.Instance);
            this.Add(NumberOfMouseMoves.Instance);
            this.Add(RateOfHighlight.Instance);
            this.Add(SpeedOfMouseMove.Instance);
        }
    }
}
