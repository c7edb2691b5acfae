/*
 * Builds the contextual ribbon category titled "View Style" that groups the 2D view's context
 * page.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Categories
{
	class TwoDViewSelectionCategory
	{
		static internal RibbonPageCategory
		Create(
			ControlContext context,
			Application application)
		{
			RibbonPageCategory category = context.ControlDefinitions.CreateRibbonPageCategory(Plugin.Globals.RibbonSelectionCategory2DView);

			category.Text = "View Style";

			// Looks up the 2D view context page, so that page must be defined in RibbonPages
			// before Create is called.
			category.Pages.Add(context.ControlDefinitions.RibbonPages[Plugin.Globals.RibbonPageContext2DView]);

			return category;
		}
	}
}
