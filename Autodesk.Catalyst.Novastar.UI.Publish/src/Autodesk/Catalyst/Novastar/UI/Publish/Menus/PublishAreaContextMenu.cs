/*
 * Builds a context menu that opens in the overlay window, anchored bottom-center to the rectangle
 * it was opened from, with its items laid out as a list and no banner. Show gives the menu a set
 * of closing, dismissing and navigation behaviors, registers it as a heads-up display, redraws the
 * document and queues a slide-in animation.
 */
using System.Windows;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using System.Drawing;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Menus
{
    /// <summary>
    /// PublishAreaContextMenu class description:
    /// This class is a custom Context Menu that lives inside the UI overlay system
    /// </summary>
    public class PublishAreaContextMenu : MenuWindow
    {
        public PublishAreaContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.BottomCenter )
        {
            // Lay out the children of the "mFrame" object as a list
            Frame.Layout = FrameLayout.List2d;

            // Define the banner area above the list.
            Banner = new FrameBannerNone(Frame);
        }

        public override void Show(Rectangle additionalSafeArea)
        {
            // Returning early keeps a second call from starting another behavior set and adding
            // this menu to the window's heads-up displays twice.
            if (IsShowing())
                return;

            #region Defines and adds additional/custom behaviors to default user interation
            HeadsUpDisplayCompositeBehavior hudBehavior = new HeadsUpDisplayCompositeBehavior(this);
            hudBehavior.AddBehavior(new HeadsUpDisplayCloseOnEscapeBehavior(this));
            hudBehavior.AddBehavior(new ContextMenuCloseOnSelectBehavior(this));
            hudBehavior.AddBehavior(new ContextMenuCloseOnRMBDBehavior(this));
            hudBehavior.AddBehavior(new ContextMenuCloseOnLMBCBehavior(this));
            hudBehavior.AddBehavior(new ContextMenuDismissBehavior(this, 8u, additionalSafeArea));
            hudBehavior.AddBehavior(new ContextMenuNavigateItemBehavior(this));
            // The command-context behavior is added only when a CommandContext exists; the other
            // behaviors are always added.
            if (CommandContext != null)
            {
                hudBehavior.AddBehavior(new HeadsUpDisplayCommandContextBehavior(this, CommandContext, RibbonControls));
            }

            // The composite is assigned before Begin so that Begin starts every behavior added
            // above.
            Behavior = hudBehavior;
            Behavior.Begin();
    
            Window.HeadsUpDisplays.Add(this);
            Document.Draw();
            
            // Start Animation to slide the menu in.
            AnimateMenuMessage message = new AnimateMenuMessage(this);
            // The animation is queued only after the menu is registered and drawn.
            Window.MessageQueue.Add(message);
            #endregion

        }
    }
}
