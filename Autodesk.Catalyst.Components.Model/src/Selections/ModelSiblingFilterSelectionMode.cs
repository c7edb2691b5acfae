using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Filter modes of the model side by side, changed while a command runs: an object is
    /// allowed when any of them allows it.
    /// </summary>
    public class ModelSiblingFilterSelectionMode : SiblingFilterSelectionMode
    {
        /// <summary>
        /// The filter modes it holds.
        /// </summary>
        public IEnumerable<FilterSelectionMode> Filters
        {
            get { return Modes; }
        }

        public void Add(IEnumerable<FilterSelectionMode> modes)
        {
            foreach (FilterSelectionMode mode in modes)
            {
                Add(mode);
            }
        }
    }
}
