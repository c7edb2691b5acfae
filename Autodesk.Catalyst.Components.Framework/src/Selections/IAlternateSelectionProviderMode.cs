using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// A custom selection contribtor can change the ++selection++ that is used for subsequent queries depending 
    /// on the current selection. For example, the current shape can extend the selection to be the assembly that 
    /// the selection is a part of, no matter what the particular object connectivity with the the selected components
    /// is. Obviously this would affect undo selection, focusScope etc. Use Cautiously.
    /// Subscribe to the publish selection event. A better design would be to have a specific event ++alternate selection provider event++ 
    /// but how to order and merge multiples...
    /// </summary>
    public interface IAlternateSelectionProviderMode
    {
        /// <summary>
        /// Provide an alternate selection based on the inout selection
        /// </summary>
        bool GetAlternateSelection(Window window, ref Selection selection);
    }

}
