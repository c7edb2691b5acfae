/*
 * An overlay button in the move heads-up display that opens the move tool's context menu, both
 * when it is clicked and when a highlight on it begins. Both paths build a fresh
 * ContextMenuMoveToolSource and go through ShowContextMenu. That method fires the application's
 * context-menu Show event, anchored to the button's Extents. When drawing, the button paints its
 * image and then an options icon inset from its top-left corner, but only in a model HUD draw
 * context.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.Contexts;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

using Path = Autodesk.Catalyst.Components.Core.Utility.PathedObject;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.UI.Commands.HUDs
{
    public class MoveOptionsButton : Autodesk.Catalyst.Components.OverlayControls.Controls.Button
    {
        public MoveOptionsButton(MoveOptionsHUD headsUpDisplay) :
            base(headsUpDisplay)
        {
            SetImages(Statics.DropDownButtonHighlighted, Statics.DropDownButtonDefault);

            // The sprite is created once here, and Draw moves its Extents on every call.
            mOptionsIcon = new ImageSprite(GlobalStorageProvider.Instance, Statics.MoveOptionsIcon);
            UniqueIdentifier = "Autodesk.Catalyst.Novastar.UI.Commands.HUDs.MoveOptionsButton";
        }

        public override bool IsSelectable
        {
            get { return (false); }
        }

        public override void OnClick(Path pathToObject)
        {
            ContextMenuMoveToolSource contextMenu = new ContextMenuMoveToolSource(this);
            ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// The base highlight handling runs first, and then the same menu a click would show is
        /// opened.
        /// </summary>
        public override void OnHighlightBegin(Path pathToObject)
        {
            base.OnHighlightBegin(pathToObject);

            ContextMenuMoveToolSource contextMenu = new ContextMenuMoveToolSource(this);
            ShowContextMenu(contextMenu);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            // With any other kind of draw context, nothing is drawn, not even the base button
            // image.
            if (modelContext != null)
            {
                base.Draw(context);

                Point iconPlacement = Extents.Location;
                // The same inset is used for x and y. For example, a 24-pixel-high button and a
                // 16-pixel icon give an offset of 4, so the icon sits 4 pixels right of and 4
                // pixels below the button's corner, centred vertically.
                int offset = (Extents.Height - mOptionsIcon.Extents.Height) / 2;
                iconPlacement.Offset(offset, offset);
                mOptionsIcon.Extents = new Rectangle(iconPlacement, mOptionsIcon.Extents.Size);
                modelContext.Draw(mOptionsIcon);
            }
        }

        //
        // Support methods
        //
        private void ShowContextMenu(Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuSource source)
        {
            // Builds the show context from the button's Extents, the menu source, a trigger that
            // names this HUD and button, and the HUD window, then fires the event.
            Autodesk.Catalyst.Components.Framework.Events.ContextMenuEvents menuEvent = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
            ContextMenuTrigger contextMenuTrigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);
            ContextMenuEventShowContext eventContext = new ContextMenuEventShowContext(Extents, source, contextMenuTrigger, HeadsUpDisplay.Window);
            menuEvent.FireShow(eventContext);
        }

        private ImageSprite mOptionsIcon;
    }
}
