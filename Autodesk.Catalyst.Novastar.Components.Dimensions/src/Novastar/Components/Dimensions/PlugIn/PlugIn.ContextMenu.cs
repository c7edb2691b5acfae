using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn
{
    public partial class PlugIn
    {
        /// <summary>
        /// The menu of the selected dimensions: of the one dimension, or of all of them.
        /// </summary>
        private ContextMenuSource CreateDimensionSource(ContextMenuEventQuerySourceContext context)
        {
            var selectionSet = context.Window.Document.SelectionSet;
            if (selectionSet.Count == 1)
                return new ContextMenuDimensionSource(selectionSet.GetAt(0));
            return new ContextMenuDimensionsSource(selectionSet);
        }
    }
}
