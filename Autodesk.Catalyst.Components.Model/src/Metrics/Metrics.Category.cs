using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Model.Properties;

namespace Autodesk.Catalyst.Components.Model.Metrics
{
    /// <summary>
    /// CAT model performance counter category
    /// </summary>
    public class Category : PerformanceCategory
    {
        /// <summary>
        /// Instance of performance category Catalyst Model.
        /// </summary>
        private static Category _kInstance;

        /// <summary>
        /// Property of performance category which return instance.
        /// </summary>
        public static Category Instance
        {
            get
            {
                // Lazily created without a lock, so concurrent first access could create more than
                // one instance.
                if (_kInstance == null)
                {
                    _kInstance = new Category();
                }

                return _kInstance;
            }
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Category()
        {
        }

        /// <summary>
        /// Initialize a new instance of the PerformanceCategory class with specified name and description.
        /// </summary>
        private Category()
            : base(Resources.MetricsCategoryName, Resources.MetricsCategoryDescription)
        {
        }

        /// <summary>
        /// Add counters for performance counter Catalyst model. 
        /// Use this method to dynamically populate counters to this category.
        /// </summary>
        public override void PopulateCounters()
        {
            // Counters are added in this order each time the category is populated.
            Add(TimeToGenerateIDMap.Instance);
            Add(FramesPerSecond.Instance);
        }
    }
}
