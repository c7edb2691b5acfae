/*
 * Gives the body counters one shared performance category, built on the first read of Instance
 * with the name and description passed to the base; PopulateCounters adds no counters.
 */
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Body.Metrics
{
    /// <summary>
    /// The performance counter category of the bodies; it holds no counters yet.
    /// </summary>
    public class Category : PerformanceCategory
    {
        private static Category _kInstance;

        public static Category Instance
        {
            get
            {
                // Only the first read creates the category; every later read returns that same
                // object.
                if (_kInstance == null)
                {
                    _kInstance = new Category();
                }

                return _kInstance;
            }
        }

        private Category()
            : base("Catalyst Body", "Counters of the bodies of the model")
        {
        }

        public override void PopulateCounters()
        {
        }
    }
}
