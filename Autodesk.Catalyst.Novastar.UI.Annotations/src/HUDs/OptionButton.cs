/*
 * Heads-up display button that opens the arrow-options context menu, both when clicked and as soon
 * as it is highlighted. It draws its base images and then an options icon inset from its top-left
 * corner. The owning ArrowOptions display is kept for callers through ArrowOptionsHUD. Both event
 * handlers route through ShowContextMenu, which fires the show event on the application's context
 * menu events.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Novastar.UI.Annotations.Contexts;



namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
	public class OptionButton : Button
	{
		/// <summary>
		/// Its position is reset on every Draw from the button's current extents.
		/// </summary>
		ImageSprite mOptionsIcon;
		private ArrowOptions mArrowOptions;

		public OptionButton( ArrowOptions headsUpDisplay )
			: base( headsUpDisplay )
		{
			SetImages( PlugIn.Statics.ArrowOptionsHightlight, PlugIn.Statics.ArrowOptionsNormal );
			mOptionsIcon = new ImageSprite( GlobalStorageProvider.Instance, PlugIn.Statics.ArrowOptionsNormal );
			mArrowOptions = headsUpDisplay;
		}

		public ArrowOptions ArrowOptionsHUD
		{
			get
			{
				return mArrowOptions;
			}
		}

		public override bool IsSelectable
		{
			get
			{
				return false;
			}
		}

		public override void OnClick(PathedObject pathToObject)
		{
			ContextMenuArrowCreationSource source = new ContextMenuArrowCreationSource(this);
			ShowContextMenu(source);
		}

		/// <summary>
		/// Hovering alone opens the menu, so the same menu shows without a click.
		/// </summary>
		public override void OnHighlightBegin(PathedObject pathToObject)
		{
			base.OnHighlightBegin(pathToObject);
			ContextMenuArrowCreationSource source = new ContextMenuArrowCreationSource(this);
			ShowContextMenu(source);
		}

		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			// Only a model draw context draws anything; with any other context not even the base
			// button is drawn.
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
			if (modelContext != null)
			{
				base.Draw(context);
				System.Drawing.Point p = Extents.Location;
				// Example: button height 32 and icon height 16 give o = 8, placing the icon 8
				// pixels right of and below the button's corner; odd differences round down.
				int o = ( Extents.Height - mOptionsIcon.Extents.Height ) / 2;
				p.Offset(o, o);
				mOptionsIcon.Extents = new System.Drawing.Rectangle(p, mOptionsIcon.Extents.Size);
				modelContext.Draw(mOptionsIcon);
			}
		}

		private void ShowContextMenu( ContextMenuSource source )
		{
			// The button's extents anchor the menu; the trigger ties it to this display and
			// button, and it shows in the display's window.
			ContextMenuEvents menuEvets = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
			ContextMenuHeadsUpDisplayTrigger eventTrigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);
			ContextMenuEventShowContext eventShowContext = new ContextMenuEventShowContext(Extents, source, eventTrigger, HeadsUpDisplay.Window);
			menuEvets.FireShow(eventShowContext);
		}
	}
}
