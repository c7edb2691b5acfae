/*
 * Builds the ribbon category that groups the table context page under the label "Table style". The
 * page is looked up by its Globals key, so it must already be registered in the control
 * definitions before Create runs.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    internal class TableSelection
    {
        internal static RibbonPageCategory Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPageCategory TableSelectPageCategory = context.ControlDefinitions.CreateRibbonPageCategory("C4A-Selection-Annotation");

            TableSelectPageCategory.Text = "Table style";
            TableSelectPageCategory.Order = 0x30000;

            // The indexer lookup relies on the table context page having been created earlier, so
            // this category only wraps that existing page.
            TableSelectPageCategory.Pages.Add(context.ControlDefinitions.RibbonPages[Globals.RibbonPageTableContext]);
            return TableSelectPageCategory;
        }
    }
}
