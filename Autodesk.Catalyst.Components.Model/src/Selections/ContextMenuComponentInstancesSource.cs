using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Represents a right click context menu source object for several ComponentInstances.
    /// </summary>
    public class ContextMenuComponentInstancesSource : ContextMenuSource
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="components">Paths of the components the context menu is opened on.</param>
        public ContextMenuComponentInstancesSource(PathedObjectSet components)
        {
            mComponentInstances = components;
        }

        /// <summary>
        /// Gets the paths of the components specific to this context menu source object.
        /// </summary>
        public PathedObjectSet ComponentInstances
        {
            get { return mComponentInstances; }
        }

        /// <summary>
        /// Holds the ComponentInstances.
        /// </summary>
        private PathedObjectSet mComponentInstances;
    }
}
