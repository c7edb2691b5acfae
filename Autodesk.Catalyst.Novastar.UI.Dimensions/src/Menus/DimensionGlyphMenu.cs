using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Menus
{
    /// <summary>
    ///     The dimension glyph menu 
    /// </summary>
    public class DimensionGlyphMenu : MenuWindow
    {
        /// <overloads>
        ///     Initializes a new instance of the <see cref="DimensionGlyphMenu" /> class.
        /// </overloads>
        /// <summary>
        ///     Initializes a new instance of the <see cref="DimensionGlyphMenu" /> class.
        /// </summary>
        /// <param name="context">
        ///     Menu context
        /// </param>
        public DimensionGlyphMenu(ContextMenuEventShowContext context) :
            base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.Cursor)
        {
            // Centred normalized layout with no banner, so the menu shows only its items around
            // the cursor anchor.
            Frame.Layout = FrameLayout.CenterNormalized;
            Banner = new FrameBannerNone(Frame);
        }

        /// <summary>
        ///     Opens the dimension glyph menu and positions it within the safe area given.
        /// </summary>
        /// <param name="additionalSafeArea">
        ///     The safe area to display this within
        /// </param>
        public override void Show(Rectangle additionalSafeArea)
        {
            // Ensure we are not already showing
            if (IsShowing()) { return; }

            // Create the menu behavior
            var behavior = new HeadsUpDisplayCompositeBehavior(this);
            behavior.AddBehavior(new HeadsUpDisplayCloseOnEscapeBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnSelectBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnRMBDBehavior(this));
            behavior.AddBehavior(new ContextMenuCloseOnLMBCBehavior(this));
            // Dismisses the menu when the cursor leaves it; the 8u and the extra safe area are
            // passed through as given, so widening the area keeps the menu open over more of the
            // screen.
            behavior.AddBehavior(new ContextMenuDismissBehavior(this, 8u, additionalSafeArea));
            behavior.AddBehavior(new ContextMenuNavigateItemBehavior(this));

            // Add command context behavior if have a command context
            if (CommandContext != null)
            {
                // Only added when a command context exists, so items can reach their commands
                // through it; without one the menu still shows and closes but adds no command
                // context.
                behavior.AddBehavior(new HeadsUpDisplayCommandContextBehavior(this, CommandContext, RibbonControls));
            }

            // Add the behavior
            Behavior = behavior;
            // Begin runs before the window joins the heads-up displays, so the behaviours are live
            // by the time the menu can receive input.
            Behavior.Begin();

            // Add ourselves to the system as a heads up display window
            Window.HeadsUpDisplays.Add(this);

            // Draw the buttons
            Document.Draw();

            // Start the sliding
            var message = new AnimateMenuMessage(this);
            // The slide animation is queued after the first draw, so it starts from buttons that
            // are already rendered.
            Window.MessageQueue.Add(message);
        }

        /// <summary>
        ///     Creates a new menu item
        /// </summary>
        /// <param name="ribbonControl">
        ///     Associated ribbon control
        /// </param>
        /// <param name="headsUpDisplay">
        ///     Hosting HUD
        /// </param>
        /// <returns>
        ///     The menu item created
        /// </returns>
        protected override ContextMenuItem CreateMenuItem(RibbonControl ribbonControl, HeadsUpDisplay headsUpDisplay)
        {
            // Every item gets a hand cursor on top of the base item, so hovering anywhere on the
            // menu signals a clickable entry.
            var item = base.CreateMenuItem(ribbonControl, headsUpDisplay);
            item.ActiveCursor = Cursors.Hand;
            return item;
        }
    }
}
