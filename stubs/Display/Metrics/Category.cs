// Stand-in for the renderer: its category of performance counters. It draws nothing, so it counts
// nothing.

using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Display.Metrics
{
    public class Category : PerformanceCategory
    {
        private static Category mInstance;

        public static Category Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new Category();
                return mInstance;
            }
        }

        public Category()
            : base("Rendering", "Rendering performance")
        {
        }

        public override void PopulateCounters()
        {
        }
    }
}
