/*
 * Creates a ribbon page category with a fixed id and caption that contains a single page, the
 * contextual dimension page.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Globals = Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons.Categories
{
    using ControlContext = Autodesk.Catalyst.Components.Controls.Objects.ControlContext;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    internal class DimensionSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            ControlDefinitions cd = context.ControlDefinitions;

            RibbonPageCategory category = cd.CreateRibbonPageCategory("C4A-Selection-Dimension");
            category.Text = "Dimension style";

            // Looks the page up by the same Globals key that DimensionContext.Create passes to
            // CreateRibbonPage, so that page needs to be in RibbonPages before this runs.
            category.Pages.Add(cd.RibbonPages[Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Globals.RibbonPageDimensionContext]);

            return category;
        }
    }
}
