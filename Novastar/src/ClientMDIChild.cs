using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Novastar
{
    /// <summary>
    /// The child window of the main window that shows one document window; the document is drawn
    /// into the form itself.
    /// </summary>
    public class ClientMDIChild : Form, IClientMDIChild
    {
        private ClientMDIParent mMDIParent;
        private IWindow mWindow;
        private bool mHasBeenVisible = false;

        public ClientMDIChild(ClientMDIParent mdiParent, IWindow window)
        {
            mMDIParent = mdiParent;
            mWindow = window;
            MdiParent = mdiParent;
        }

        public IWindow Window
        {
            get { return mWindow; }
        }

        /// <summary>
        /// The first time the window is shown, its renderer is initialized.
        /// </summary>
        bool IClientMDIChild.Visible
        {
            get { return Visible; }
            set
            {
                Visible = value;
                if (value && !mHasBeenVisible)
                {
                    mHasBeenVisible = true;
                    mWindow.InitializeRenderer();
                }
            }
        }

        /// <summary>
        /// A closed child closes its window of the document (and the document with its last
        /// window), whether the user closed it or DestroyMDIChild did; a window already closing
        /// ignores the call.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mMDIParent.RemoveMDIChild(mWindow);
            ((Window)mWindow).Close();
        }

        public IWin32Window ClientWindow
        {
            get { return this; }
        }

        public Size ClientWindowSize
        {
            get { return ClientSize; }
        }

        public Rectangle ClientWindowRectangle
        {
            get { return ClientRectangle; }
        }

        public void OnAnimationFrameRendered()
        {
            Invalidate();
        }

        public void SetApplicationFrameTitle(string text)
        {
            mMDIParent.Text = text;
        }

        void IClientMDIChild.Focus()
        {
            Focus();
        }

        public Rectangle ClientWindowRectangleToScreen(Rectangle rectangle)
        {
            return RectangleToScreen(rectangle);
        }

        public Point PointToClientWindow(Point point)
        {
            return PointToClient(point);
        }
    }
}
