using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.OverlayControls.Messages
{
    /// <summary>
    /// Animation Message for Marking Menus.
    /// </summary>
    public class AnimateMenuMessage : AnimationMessage
    {
        /// <summary>
        /// This is the window this animation drives. CanCoexist compares it by reference.
        /// </summary>
        private MenuWindow mMenuWindow;

        /// <summary>
        /// Constructor for the AnimateMenuMessage class.
        /// </summary>
        public AnimateMenuMessage(MenuWindow menuWindow)
            : base(125)
        {
            mMenuWindow = menuWindow;
        }


        /// <summary>
        /// Determines if the message can co-exist with the given message.
        /// </summary>
        /// <param name="existingMessage">The message to exam for co-existence.</param>
        /// <returns>true if the messages can co-exist.</returns>
        public override bool CanCoexist(Message existingMessage)
        {
            AnimateMenuMessage message = existingMessage as AnimateMenuMessage;

            // If message is not an AnimateMenuMessage, (most likely some sort of
            // StateMachineMessage), just co-exist
            if (message == null)
            {
                // Messages of any other type never block or replace this one.
                return true;
            }

            // If another animation for this window exists, be sure to
            // override it
            if (message.mMenuWindow == mMenuWindow)
            {
                // Two animations for the same menu window cannot coexist. Per the summary, the new
                // message overrides the existing one.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Performs the animation step for the window position by the given parameter.
        /// </summary>
        /// <param name="parameter">The parameter value to use to animate position.</param>
        public override void ProcessAnimation(double parameter)
        {
            // The window is invalidated before Draw, so the redraw picks up the visible portion
            // just set.
            mMenuWindow.VisiblePortion = 1;
            mMenuWindow.Invalidate();
            mMenuWindow.Window.Draw();
        }
    }
}
