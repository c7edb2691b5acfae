using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Components.OverlayControls.Messages
{
    /// <summary>
    /// Animation message that grows or shrinks a control from its size when the message is made
    /// to the final size.
    /// </summary>
    public class SizeMessage : AnimationMessage
    {
        private const int PERIOD = 200;

        private Control mControl;
        private Size mInitialSize;
        private Size mFinalSize;

        public SizeMessage(Control control, Size finalSize)
            : base(PERIOD)
        {
            mControl = control;
            mInitialSize = control.Extents.Size;
            mFinalSize = finalSize;
        }

        public Control Control
        {
            get { return mControl; }
        }

        /// <summary>
        /// Only one size message per control at a time.
        /// </summary>
        public override bool CanCoexist(Message existingMessage)
        {
            SizeMessage sizeMessage = existingMessage as SizeMessage;
            return sizeMessage == null || (object)sizeMessage.Control != (object)mControl;
        }

        public override void ProcessAnimation(double parameter)
        {
            int width = mInitialSize.Width + (int)((mFinalSize.Width - mInitialSize.Width) * parameter);
            int height = mInitialSize.Height + (int)((mFinalSize.Height - mInitialSize.Height) * parameter);
            mControl.Extents = new Rectangle(mControl.Extents.Location, new Size(width, height));
            mControl.HeadsUpDisplay.Invalidate();
        }
    }
}
