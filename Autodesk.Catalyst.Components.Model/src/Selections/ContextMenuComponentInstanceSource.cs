using System.ComponentModel;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Represents a right click context menu source object for a ComponentInstance.
    /// </summary>
    public class ContextMenuComponentInstanceSource : ContextMenuSource
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="component">Component to create ContextMenuComponentInstanceSource for.</param>
        public ContextMenuComponentInstanceSource(PathedObject component)
        {
            // The path is stored as given and shared with the caller, not copied, so later changes
            // to it show here too.
            mComponentInstance = component;
        }

        /// <summary>
        /// Gets the component specific to this context menu source object.
        /// </summary>
        public PathedObject ComponentInstance
        {
            get
            {
                // Returns the stored path to the component that the context menu was opened on.
                return mComponentInstance;
            }
        }

        /// <summary>
        /// Holds the ComponentInstance.
        /// </summary>
        private PathedObject mComponentInstance;

    }
}
