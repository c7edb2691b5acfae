/*
 * Builds a context menu window for one layer style, shown either at a point or next to a parent
 * rectangle, anchored top-left in the window the context supplies.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Menus
{
	public class LayerStyleMenu : MenuWindow
	{
		#region Member Data
		private PathedObject mLayerStyle;
		#endregion

		#region Constructors
		/// <summary>
		/// The point becomes an empty-size rectangle at that spot, so both constructors place the
		/// menu the same way.
		/// </summary>
		public LayerStyleMenu( ContextMenuEventShowContext context, PathedObject layerStyle, Point location )
			: this( context, layerStyle, new Rectangle( location, Size.Empty ) )
		{
		}

		public LayerStyleMenu( ContextMenuEventShowContext context, PathedObject layerStyle, Rectangle parentRectangle )
			: base( parentRectangle, context.Window, MenuWindowLocationAnchor.TopLeft )
		{
			mLayerStyle = layerStyle;
		}
		#endregion
	}
}
