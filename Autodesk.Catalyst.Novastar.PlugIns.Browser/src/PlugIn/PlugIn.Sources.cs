using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn
{
    public partial class PlugIn
    {
        /// <summary>
        /// The source of the menu of the section planes selected: one plane's, or that of several.
        /// </summary>
        private ContextMenuSource CreateSectionPlaneSource(ContextMenuEventQuerySourceContext context)
        {
            List<TypedPathedObject<object, object>> planes = Selected(context).Where(IsSectionPlaneObject).ToList();
            if (planes.Count == 1)
                return new ContextMenuSectionPlaneSource(planes[0]);
            return planes.Count > 1 ? new ContextMenuSectionPlanesSource(ToSet(planes)) : null;
        }

        /// <summary>
        /// The source of the menu of the section groups selected: one group's, or that of several.
        /// </summary>
        private ContextMenuSource CreateSectionGroupSource(ContextMenuEventQuerySourceContext context)
        {
            List<TypedPathedObject<object, object>> groups = Selected(context).Where(IsSectionGroupObject).ToList();
            if (groups.Count == 1)
                return new ContextMenuSectionGroupSource(groups[0]);
            return groups.Count > 1 ? new ContextMenuSectionGroupsSource(ToSet(groups)) : null;
        }

        private static IEnumerable<TypedPathedObject<object, object>> Selected(ContextMenuEventQuerySourceContext context)
        {
            return context.Window.Document.SelectionSet.OfType<TypedPathedObject<object, object>>();
        }

        private static PathedObjectSet ToSet(IEnumerable<TypedPathedObject<object, object>> paths)
        {
            PathedObjectSet set = new PathedObjectSet();
            foreach (PathedObject path in paths)
                set.Add(path);
            return set;
        }
    }
}
