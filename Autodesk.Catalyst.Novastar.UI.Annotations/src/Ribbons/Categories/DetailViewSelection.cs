using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories
{
    class DetailViewSelection
    {
        /// <summary>
        /// Creates a new Detail View Selection ribbon context category
        /// </summary>
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;
            // The category id and text are literals rather than Globals or resources, so the
            // caption is not localised.
            RibbonPageCategory selectionCategory = context.ControlDefinitions.CreateRibbonPageCategory("C4A-Selection-Annotation");
            selectionCategory.Text = "DetailView style";
            selectionCategory.Order = 196608u;

            //Adding the DetailView contexts to the selection category
            selectionCategory.Pages.Add(controlDefinitions.RibbonPages[Globals.RibbonPageDetailViewContext]);

            return selectionCategory;
        }
    }
}
