/*
 * Opens a menu below its parent rectangle and keeps it inside the window. Show installs a shorter
 * behavior list than MenuWindow.Show(Rectangle): fading, close on select, close on Escape and the
 * optional command-context behavior. It then registers the menu, redraws and queues the animation
 * the same way the base does. CalcaluteOffset is reached through the base LayoutRibbonControls and
 * replaces the base placement, shifting the menu left, up or both by exactly its overflow.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    public class OverflowMarkingMenu : MenuWindow
    {
        /// <summary>
        /// Passes Underneath, so the base constructor starts the menu at the parent rectangle's
        /// bottom-left, 2 units lower when the rectangle has a size.
        /// </summary>
        public OverflowMarkingMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.Underneath)
        {
        }

        public override void Show()
        {
            if (this.IsShowing() == true)
            {
                return;
            }

            HeadsUpDisplayCompositeBehavior behavior = new HeadsUpDisplayCompositeBehavior(this);

            behavior.AddBehavior(new ContextMenuFadeBehavior(this, (uint)Framework.Events.Dispatch.Event.MOUSE_MOVE));
            // Where the base Show uses ContextMenuCloseOnSelectBehavior, this menu closes through
            // its own overflow variant.
            behavior.AddBehavior(new OverflowMenuCloseOnSelectBehavior(this));
            behavior.AddBehavior(new HeadsUpDisplayCloseOnEscapeBehavior(this));

            if (this.CommandContext != null)
            {
                behavior.AddBehavior(new HeadsUpDisplayCommandContextBehavior(this, this.CommandContext, this.RibbonControls));
            }

            this.Behavior = behavior;
            this.Behavior.Begin();

            this.Window.HeadsUpDisplays.Add(this);
            this.Document.Draw();

            AnimateMenuMessage message = new AnimateMenuMessage(this);
            this.Window.MessageQueue.Add(message);
        }        

        protected override Point CalcaluteOffset()
        {
            Point offset = Point.Empty;

            // Measured from the rectangle's bottom-left corner, without the 2-unit gap the
            // constructor added to mLocation.
            Point point = new Point(this.ParentRectangle.Left, this.ParentRectangle.Bottom);

            // if it fits into the screen just put it in
            if (point.X + this.ControlView.Extents.Width <= Window.Size.Width)
            {
                if (point.Y + this.ControlView.Extents.Height > Window.Size.Height)
                {
                    offset = new Point(0, Window.Size.Height - point.Y - this.ControlView.Extents.Height);
                }
            }
            // otherwise, move it
            else if (point.Y + this.ControlView.Extents.Height <= Window.Size.Height)
            {
                // Example: window 800 wide, point X 700, menu 150 wide: 850 > 800, so the X offset
                // is 800 - 700 - 150 = -50, putting the menu's right edge on the window's.
                offset = new Point(this.Window.Size.Width - point.X - ControlView.Extents.Width, 0);
            }
            // or move it in both directions
            else
            {
                offset = new Point(this.Window.Size.Width - point.X - ControlView.Extents.Width, 
                    this.Window.Size.Height - point.Y - this.ControlView.Extents.Height);
            }

            return offset;
        }
    }
}
