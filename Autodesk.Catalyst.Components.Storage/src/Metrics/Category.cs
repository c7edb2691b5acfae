/*
 * A lazily created storage metrics category that registers six counter singletons in a fixed
 * order; each counter's constructor passes Category.Instance back as its category.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Storage.Metrics
{
    /// <summary>
    /// Storage metric category.
    /// </summary>
    public class Category : PerformanceCategory
    {
        private static Category mInstance = null;
        public static Category Instance  { get { if (null == mInstance) { mInstance = new Category(); } return mInstance; } }
        
        public Category()
            : base(Properties.Resources.MetricsCategoryName, Properties.Resources.MetricsCategoryDescription)
        {
        }

        /// <summary>
        /// This order sets each counter's position in the base list, as the index notes show;
        /// inserting or reordering counters shifts those positions.
        /// </summary>
        override public void PopulateCounters()
        {
            Add(NumberOfActivations.Instance);  // base.mPerformanceCounters[0]
            Add(NumberOfHandlesBound.Instance);
            Add(NumberOfHandlesLoaded.Instance);
            Add(NumberOfZombies.Instance);      // base.mPerformanceCounters[3]
            Add(TimeSpentActivating.Instance);
            Add(TimeSpentEncoding.Instance);    // base.mPerformanceCounters[5]
        }
    }
}
