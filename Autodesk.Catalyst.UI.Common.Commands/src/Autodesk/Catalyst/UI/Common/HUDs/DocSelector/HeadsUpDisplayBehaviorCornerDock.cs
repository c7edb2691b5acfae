/*
 * Keeps the document selector button docked in the window's bottom-right corner. Begin subscribes
 * a handler to the application's window size events, and each resize that has both a document and
 * a window calls the button's Resize. End removes the handler, so SelectorButton pairs Begin in
 * Show with End in Hide.
 */
namespace Autodesk.Catalyst.UI.Common.HUDs.DocSelector
{
    using Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;

    internal class HeadsUpDisplayBehaviorCornerDock : HeadsUpDisplayBehavior
    {
        public HeadsUpDisplayBehaviorCornerDock(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            if (null == ctx.Document || null == ctx.Window)
            {
                return;
            }

            // Only a SelectorButton display is expected here, since SelectorButton.Compose
            // attaches this behavior to itself.
            var button = this.HeadsUpDisplay as SelectorButton;
            button.Resize();
        }

        public override void Begin()
        {
            var windowEvents = this.HeadsUpDisplay.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged += this.windowEvents_OnWindowEventSizeChanged;
        }

        public override void End()
        {
            var windowEvents = this.HeadsUpDisplay.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged -= this.windowEvents_OnWindowEventSizeChanged;
        }
    }
}
