using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    class TextEditContext
    {
        #region Internal Methods

        /// <summary>
        /// Creates the text edit Ribbon Context page.
        /// </summary>
        /// <param name="context">Control context that defines a context in which they should be created.</param>
        /// <param name="application">Application instance.</param>
        /// <returns>Returns the created ribbon page object.</returns>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions definitions = context.ControlDefinitions;

            // The page is a contextual page shown while annotation text is edited and is not
            // merged into another contextual page.
            RibbonPage pageTextEditContext = definitions.CreateRibbonPage(Globals.RibbonPageTextEditContext);
            pageTextEditContext.Text = Resources.AnnotationContextGlb;
            pageTextEditContext.KeyTip = "A";
            // Order places the page among the other ribbon pages; a higher value sorts it after
            // pages with a lower one.
            pageTextEditContext.Order = 1179648u;
            pageTextEditContext.IsContextualPage = true;
            pageTextEditContext.IsMergedContextualPage = false;

            // The only group on the page is the shared font group.
            RibbonPageGroup groupFont = Utility.CreateFontGroup(definitions, application, "font");
            groupFont.Text = Resources.FontGlb;
            pageTextEditContext.Groups.Add(groupFont);

            return pageTextEditContext;
        }

        #endregion
    }
}
