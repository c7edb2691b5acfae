/*
 * Implements IClientMDIChild without a visible window, backing the child with a WinForms Form that
 * this class creates but never shows. Geometry, focus, invalidation and coordinate conversion are
 * forwarded to that form, while Cursor, Icon and Text are only kept in fields. The window's
 * renderer is initialized the first time Visible is assigned.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Autodesk.Catalyst.Components.Interfaces.Headless
{
    public class ClientMDIChild : IClientMDIChild
    {
        private ClientMDIParent mMDIParent;
        private IWindow mWindow;
        private Form mForm;
        private bool mHasBeenVisible = false;
        Cursor mCursor;
        Icon mIcon;
        string mText = "";
        /// <summary>
        /// Reported by IClientMDIChild.Size regardless of the form's actual size; nothing in this
        /// class changes it.
        /// </summary>
        private Size mSize = new Size(640, 480);

        public ClientMDIChild(ClientMDIParent mdiParent, IWindow window)
        {
            mMDIParent = mdiParent;
            mWindow = window;
            mForm = new Form();
            // AutoSize is off, so the form's size changes only through explicit assignment, such
            // as the public ClientWindowSize setter.
            mForm.AutoSize = false;
            mForm.WindowState = FormWindowState.Normal;

            mForm.SizeChanged += new EventHandler(mForm_SizeChanged);
            mForm.LocationChanged += new EventHandler(mForm_LocationChanged);
        }

        void mForm_LocationChanged(object sender, EventArgs e)
        {
        }

        void mForm_SizeChanged(object sender, EventArgs e)
        {
        }

        Size IClientMDIChild.Size { get { return mSize; } }


        Cursor IClientMDIChild.Cursor
        {
            get { return mCursor; }
            set { mCursor = value; }
        }

        Icon IClientMDIChild.Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        string IClientMDIChild.Text
        {
            get { return mText; }
            set { mText = value; }
        }


        IWindow IClientMDIChild.Window
        {
            get { return mWindow; }
        }

        FormWindowState IClientMDIChild.WindowState
        {
            get { return mForm.WindowState; }
            set { mForm.WindowState = value; }
        }

        void IClientMDIChild.OnAnimationFrameRendered()
        {
            // Invalidate marks the whole form for repainting and Refresh then repaints it
            // synchronously, so the frame is drawn before this call returns.
            mForm.Invalidate();
            mForm.Refresh();
        }

        bool IClientMDIChild.Visible
        {
            set
            {
                // Any assignment, true or false, triggers renderer initialization, but only once,
                // because mHasBeenVisible is set afterwards.
                if (!mHasBeenVisible)
                {
                    // Need to initialize the rendering system.

                    mWindow.InitializeRenderer();
                }
                mHasBeenVisible = true;
            }
            // Always reports false, whatever value was assigned.
            get { return false; }
        }

        void IClientMDIChild.SetApplicationFrameTitle(string text)
        {
        }

        void IClientMDIChild.Focus()
        {
            mForm.Focus();
        }

        void IClientMDIChild.Invalidate()
        {
            mForm.Invalidate();
        }

        IWin32Window IClientMDIChild.ClientWindow { get { return mForm; } }

        Size IClientMDIChild.ClientWindowSize 
        {
            get { return mForm.ClientSize; }
        }


        /// <summary>
        /// Together with the interface getter above, this exposes the form's ClientSize. The setter
        /// is reachable only through a ClientMDIChild reference, not through the interface.
        /// </summary>
        public Size ClientWindowSize
        {
            set { mForm.ClientSize = value; }
        }

        Rectangle IClientMDIChild.ClientWindowRectangle
        {
            get { return mForm.ClientRectangle; }
        }
        /// <summary>
        /// These conversions use the hidden form's screen position as WinForms computes it.
        /// </summary>
        Rectangle IClientMDIChild.ClientWindowRectangleToScreen(Rectangle rectangle)
        {
            return mForm.RectangleToScreen(rectangle);
        }

        Point IClientMDIChild.PointToClientWindow(Point point)
        {
            return mForm.PointToClient(point);
        }

        Point IClientMDIChild.PointToScreen(Point point)
        {
            return mForm.PointToScreen(point);
        }
    }
}
