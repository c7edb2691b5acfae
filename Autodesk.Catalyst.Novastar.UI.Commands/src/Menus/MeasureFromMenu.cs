/*
 * Builds a context-menu overlay that opens centred on the triggering event's rectangle, with its
 * frame laid out at the bottom and no banner. Show attaches the behaviors that close and navigate
 * the menu. It then registers the menu with the window's heads-up displays, redraws the document
 * and queues an animation message for it.
 */
#region Available Namespaces
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using System.Drawing;
#endregion

namespace Autodesk.Catalyst.Novastar.UI.Commands.Menus
{
    public class MeasureFromMenu : Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow
    {
        /// <summary>
        /// Position and host window both come from the context-menu event the menu was opened for.
        /// </summary>
        public MeasureFromMenu(Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindowLocationAnchor.Center)
        {
            Frame.Layout = Autodesk.Catalyst.Components.OverlayControls.Controls.FrameLayout.Bottom;
            Banner = new Autodesk.Catalyst.Components.OverlayControls.Controls.FrameBannerNone(Frame);
        }

        public override void Show(Rectangle additionalSafeArea)
        {
            // A second Show while the menu is up returns early, so behaviors are not attached
            // twice and the menu is not added to the window twice.
            if (IsShowing())
                return;

            var behavior = new Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayCompositeBehavior(this);
            behavior.AddBehavior(new Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayCloseOnEscapeBehavior(this));
            behavior.AddBehavior(new Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuCloseOnSelectBehavior(this));
            behavior.AddBehavior(new Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuCloseOnRMBDBehavior(this));
            behavior.AddBehavior(new Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuCloseOnLMBCBehavior(this));
            // The caller's additionalSafeArea is handed to the dismiss behavior together with the
            // fixed 8u argument.
            behavior.AddBehavior(new Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuDismissBehavior(this, 8u, additionalSafeArea));
            behavior.AddBehavior(new Autodesk.Catalyst.Components.OverlayControls.Controls.ContextMenuNavigateItemBehavior(this));

            // The command-context behavior is added only when a CommandContext is set, and it
            // receives this menu's RibbonControls.
            if (CommandContext != null)
                behavior.AddBehavior(new Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayCommandContextBehavior(this, CommandContext, RibbonControls));

            // The composite is stored as Behavior before Begin is called, and it is begun before
            // the menu joins the window's heads-up displays.
            Behavior = behavior;
            Behavior.Begin();

            Window.HeadsUpDisplays.Add(this);
            Document.Draw();

            var animateMenuMessage = new Autodesk.Catalyst.Components.OverlayControls.Messages.AnimateMenuMessage(this);
            Window.MessageQueue.Add(animateMenuMessage);
        }
    }
}
