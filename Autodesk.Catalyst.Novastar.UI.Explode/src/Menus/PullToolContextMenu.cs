using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Menus
{
    /// <summary>
    /// Context menu anchored to the top-right of the parent rectangle, laid out horizontally with
    /// no banner.
    /// </summary>
    public class PullToolContextMenu : MenuWindow
    {
        public PullToolContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.TopRight) { 
            
            // Set default layout
            Frame.Layout = FrameLayout.Horizontal;
            // No banner.
            Banner = new FrameBannerNone(Frame);
        }

        /// <summary>
        /// Returns early while already showing, so repeated calls neither build a second behavior
        /// set nor register the HUD with the window twice.
        /// </summary>
        public override void Show(Rectangle additionalSafeArea) {
            if (IsShowing()) {
                return;
            }

            // If any behaviors are not compatible with this HUD, then they will be ignored.
            HeadsUpDisplayCompositeBehavior hudCompositeBehavior = new HeadsUpDisplayCompositeBehavior(this);

            // Add behavior for closing the hud when the escape key is pressed
            hudCompositeBehavior.AddBehavior(new HeadsUpDisplayCloseOnEscapeBehavior(this));

            // The context menu must respond to events, but the point where the context menu is at may intersect with a model.
            // Thus, when events would normally occur, the hud is consulted.
            // i.e. hudCompositeBehavior.OnEvent
            // However, that can be overridden with the following class(es).
            #region HUD pass-through events
            #region ContextMenu-specific behaviors
            // Close HUD menu when bubbling reaches the HUD
            hudCompositeBehavior.AddBehavior(new ContextMenuCloseOnSelectBehavior(this));

            // Behaviors since the menu is a context menu
            hudCompositeBehavior.AddBehavior(new ContextMenuCloseOnRMBDBehavior(this));
            hudCompositeBehavior.AddBehavior(new ContextMenuCloseOnLMBCBehavior(this));

            hudCompositeBehavior.AddBehavior(new ContextMenuDismissBehavior(this,
                                             8u,
                                             additionalSafeArea));

            hudCompositeBehavior.AddBehavior(new ContextMenuNavigateItemBehavior(this));
            #endregion

            // Without a CommandContext the buttons send no commands.
            if (CommandContext != null) {
                // Buttons need to send commands
                hudCompositeBehavior.AddBehavior(new HeadsUpDisplayCommandContextBehavior(this, CommandContext, RibbonControls));
            }
            #endregion

            // Every behavior is added to the composite before Begin. Then the HUD is registered
            // with the window, the document is redrawn, and the menu is animated in through a
            // queued message.
            Behavior = hudCompositeBehavior;
            Behavior.Begin();
            Window.HeadsUpDisplays.Add(this);

            Document.Draw();

            // The AnimateMenuMessage animates the context menu on.
            AnimateMenuMessage animateMenuMessage = new AnimateMenuMessage(this);
            Window.MessageQueue.Add(animateMenuMessage);
        }
    }
}
