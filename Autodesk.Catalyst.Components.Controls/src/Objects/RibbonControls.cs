using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The controls of a group, a sub group, a list button or a menu, in the order they show.
    /// </summary>
    public class RibbonControls : List<RibbonControl>
    {
        /// <summary>
        /// The first control with this identifier, or null.
        /// </summary>
        public RibbonControl this[string uniqueIdentifier]
        {
            get { return Find(control => control.UniqueIdentifier == uniqueIdentifier); }
        }
    }
}
