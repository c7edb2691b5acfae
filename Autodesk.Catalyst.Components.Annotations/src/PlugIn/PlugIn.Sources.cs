/*
 * Picks the context-menu source for the document's current selection. An empty selection yields no
 * source. A single object gets a source built on a new PathedObject made from its entry. Several
 * objects get a source over the whole set. Tables and arrows get their own source kinds only when
 * every selected object is one; any mix falls back to the general annotations source.
 */
namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    using System.Linq;
    using Autodesk.Catalyst.Components.Annotations.Contexts;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Contexts;

    public partial class PlugIn
    {
        /// <summary>
        /// The context menu source of the selected annotations: one for a single annotation, one
        /// for several; tables and arrows have their own.
        /// </summary>
        private ContextMenuSource CreateAnnotationSource(ContextMenuEventQuerySourceContext context)
        {
            PathedObjectSet selection = context.Window.Document.SelectionSet;
            if (selection.Count == 0)
                return null;
            // The unwrapped objects are listed once, so the type tests below reuse them instead of
            // re-projecting the selection.
            var objects = selection.Select(pathedObject => pathedObject.Object).ToList();
            if (selection.Count == 1)
            {
                // The single entry is wrapped in a new PathedObject rather than passed on as is.
                var pathedObject = new PathedObject(selection.First());
                // TableAnnotation is tested before Arrow, and anything else gets the general
                // single-annotation source.
                if (objects[0] is TableAnnotation)
                    return new ContextMenuTableAnnotationSource(pathedObject);
                if (objects[0] is Arrow)
                    return new ContextMenuArrowSource(pathedObject);
                return new ContextMenuAnnotationSource(pathedObject);
            }
            // All runs over the whole list: for example, two tables and one arrow fail both tests
            // and get the general source.
            if (objects.All(o => o is TableAnnotation))
                return new ContextMenuTableAnnotationsSource(selection);
            if (objects.All(o => o is Arrow))
                return new ContextMenuArrowsSource(selection);
            return new ContextMenuAnnotationsSource(selection);
        }
    }
}
