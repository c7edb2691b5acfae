using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// Controls in the order they show, found also by identifier.
    /// </summary>
    public class RibbonControlList<T> : List<T> where T : Control
    {
        /// <summary>
        /// The first control with this identifier, or null.
        /// </summary>
        public T this[string uniqueIdentifier]
        {
            get { return Find(control => control.UniqueIdentifier == uniqueIdentifier); }
        }
    }

    /// <summary>
    /// The controls of a group, a sub group, a list button or a menu.
    /// </summary>
    public class RibbonControls : RibbonControlList<RibbonControl>
    {
    }
}
