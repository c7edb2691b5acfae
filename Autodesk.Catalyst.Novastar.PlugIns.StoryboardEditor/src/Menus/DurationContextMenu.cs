/*
 * A menu window for a context-menu event, anchored to the event's parent rectangle inside the
 * event's window; it adds nothing to the base menu.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus
{
	using Autodesk.Catalyst.Components.Framework.Contexts;
	using Autodesk.Catalyst.Components.OverlayControls.Windows;
	using Autodesk.Catalyst.Components.Framework.Events;

	public class DurationContextMenu : MenuWindow
	{
		public DurationContextMenu(ContextMenuEventShowContext context)
			: base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.ParentRectangle)
		{
		}
	}
}
