/*
 * Builds the ribbon page category that shows the existing annotation context page under the
 * caption "Annotation style". The category gets a fixed order value and holds one page, which it
 * looks up rather than creates.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Categories {

    #region Using Directives

    #endregion

    internal class AnnotationSelection {

        internal static RibbonPageCategory Create(ControlContext context, Application application) {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPageCategory ribbonPageCategory = context.ControlDefinitions.CreateRibbonPageCategory("C4A-Selection-Annotation");
            ribbonPageCategory.Text = "Annotation style";
            ribbonPageCategory.Order = 196608u;

            // The page is fetched from RibbonPages by Globals.RibbonPageAnnotationContext, so the
            // annotation context page must be created before this method runs.
            ribbonPageCategory.Pages.Add(context.ControlDefinitions.RibbonPages[Globals.RibbonPageAnnotationContext]);

            return ribbonPageCategory;
        }
    }
}
