using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn
{
    public partial class PlugIn
    {
        /// <summary>
        /// The source of the menu of the one section plane selected; null (the source stays) for
        /// none or several.
        /// </summary>
        private ContextMenuSource CreateSectionPlaneSource(ContextMenuEventQuerySourceContext context)
        {
            var planes = context.Window.Document.SelectionSet.OfType<TypedPathedObject<object, object>>().Where(IsSectionPlaneObject).ToList();
            return planes.Count == 1 ? new ContextMenuSectionPlaneSource(planes[0]) : null;
        }

        /// <summary>
        /// The source of the menu of the one section group selected; null for none or several.
        /// </summary>
        private ContextMenuSource CreateSectionGroupSource(ContextMenuEventQuerySourceContext context)
        {
            var groups = context.Window.Document.SelectionSet.OfType<TypedPathedObject<object, object>>().Where(IsSectionGroupObject).ToList();
            return groups.Count == 1 ? new ContextMenuSectionGroupSource(groups[0]) : null;
        }
    }
}
