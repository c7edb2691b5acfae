/*
 * Builds the ribbon page categories for selected arrows, image labels and image callouts. The
 * three Create methods differ only in the caption and the contextual page id they pass to
 * SelectionCategory.Create.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

    /// <summary>
    /// The selection categories of arrows, image labels and image callouts, each holding its
    /// contextual page.
    /// </summary>
    internal class ArrowSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            return SelectionCategory.Create(context, "Arrow style", Globals.RibbonPageArrowContext);
        }
    }

    internal class ImageLabelSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            return SelectionCategory.Create(context, "Image style", Globals.RibbonPageImageLabelContext);
        }
    }

    internal class ImageCalloutSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            return SelectionCategory.Create(context, "Image callout style", Globals.RibbonPageImageCalloutContext);
        }
    }

    internal static class SelectionCategory
    {
        /// <summary>
        /// All three categories share the id Globals.RibbonCategoryAnnotationSelection and the same
        /// order value. The page is looked up by pageId in the context's existing definitions, so
        /// the contextual page has to be created before its category.
        /// </summary>
        internal static RibbonPageCategory Create(ControlContext context, string text, string pageId)
        {
            RibbonPageCategory category = context.ControlDefinitions.CreateRibbonPageCategory(Globals.RibbonCategoryAnnotationSelection);
            category.Text = text;
            category.Order = 196608u;
            category.Pages.Add(context.ControlDefinitions.RibbonPages[pageId]);
            return category;
        }
    }
}
