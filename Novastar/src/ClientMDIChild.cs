using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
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
            AllowDrop = true;
            Controls.Add(new InPlaceEditor((Window)window));
        }

        public IWindow Window
        {
            get { return mWindow; }
        }

        /// <summary>
        /// The first time the window is shown, its renderer is initialized; shown, the window
        /// takes the child's client size.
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
                if (value)
                {
                    ((Window)mWindow).Resize(ClientSize);
                }
            }
        }

        /// <summary>
        /// The window's size follows the child's client size once the child has been shown.
        /// </summary>
        protected override void OnClientSizeChanged(System.EventArgs e)
        {
            base.OnClientSizeChanged(e);
            if (mHasBeenVisible)
            {
                ((Window)mWindow).Resize(ClientSize);
            }
        }

        /// <summary>
        /// Closing the child closes its window of the document (and the document with its last
        /// window), whether the user closed it or DestroyMDIChild did; the child stays open when
        /// the window does (a plug-in refused, or the user kept the changed document). The main
        /// window's closing closes the windows through the application's exit.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            Window window = (Window)mWindow;
            if (e.Cancel || e.CloseReason == CloseReason.MdiFormClosing || window.IsClosing)
            {
                return;
            }
            mMDIParent.RemoveMDIChild(mWindow);
            window.Close();
            if (window.Document != null)
            {
                mMDIParent.KeepMDIChild(mWindow, this);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A window not closed yet closes with its child; a window already closing ignores the
        /// call.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mMDIParent.RemoveMDIChild(mWindow);
            if (((Window)mWindow).Document != null)
            {
                ((Window)mWindow).Close();
            }
        }

        /// <summary>
        /// The mouse and keys in the window go to the application's events, sent by the document
        /// window, in the window's coordinates; the wheel comes through the host's message filter.
        /// </summary>
        private MouseEvents Mouse
        {
            get { return ((Window)mWindow).Application.EventManager.MouseEvents; }
        }

        private MouseEventContext At(MouseEventArgs e)
        {
            return new MouseEventContext(((Window)mWindow).Application, mWindow, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Mouse.FireMouseDown(At(e));
        }

        /// <summary>
        /// A handler may ask the window to let the mouse go.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseEventContext context = At(e);
            Mouse.FireMouseUp(context);
            if (context.ForceReleaseCapture)
            {
                Capture = false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Mouse.FireMouseMove(At(e));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Mouse.FireMouseClick(At(e));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Mouse.FireMouseDoubleClick(At(e));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Window window = (Window)mWindow;
            window.Application.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(window.Application, window, e));
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            Window window = (Window)mWindow;
            window.Application.EventManager.KeyboardEvents.FireKeyUp(new KeyboardEventContext(window.Application, window, e));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Window window = (Window)mWindow;
            window.Application.EventManager.KeyboardEvents.FireKeyPress(new KeyboardPressEventContext(window.Application, window, e));
        }

        /// <summary>
        /// What the system drags over the window, and drops on it, goes to the application's drag
        /// and drop events, which choose the drag's effect.
        /// </summary>
        private void Drag(DragEventArgs e, System.Action<DragAndDropArgs> process)
        {
            NativeDragAndDropArgs args = new NativeDragAndDropArgs(mWindow, e.Data as System.Runtime.InteropServices.ComTypes.IDataObject);
            process(args);
            e.Effect = args.Effects;
        }

        private DragAndDropEvents DragAndDrop
        {
            get { return ((Window)mWindow).Application.EventManager.DragAndDropEvents; }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            Drag(e, DragAndDrop.ProcessDragEnter);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            Drag(e, DragAndDrop.ProcessDragOver);
        }

        protected override void OnDragLeave(System.EventArgs e)
        {
            base.OnDragLeave(e);
            DragAndDrop.ProcessDragLeave(new NativeDragAndDropArgs(mWindow, null));
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            Drag(e, DragAndDrop.ProcessDragDrop);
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
