/*
 * Builds the contextual ribbon category that holds the text box context page under a fixed
 * identifier, caption and order. That page must already be registered under
 * Globals.RibbonPageTextBoxContext when Create runs, because it is looked up by key.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories
{
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;

    internal class LabelSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPageCategory category = controlDefinitions.CreateRibbonPageCategory("C4A-Selection-Annotation");
            category.Text = "TextBox style";
            category.Order = 196608;
            category.Pages.Add(controlDefinitions.RibbonPages[Globals.RibbonPageTextBoxContext]);

            return category;
        }
    }
}
