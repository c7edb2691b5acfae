using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.DragDrop;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Novastar
{
    /// <summary>
    /// The main window: an MDI parent with a child window per document window. It opens the files
    /// that a second start of the program hands over.
    /// </summary>
    public class ClientMDIParent : Form, IClientMDIParent
    {
        private ClientApplication mClientApplication;
        private Dictionary<IWindow, ClientMDIChild> mChildren = new Dictionary<IWindow, ClientMDIChild>();

        public ClientMDIParent(ClientApplication clientApplication)
        {
            mClientApplication = clientApplication;
            IsMdiContainer = true;
            Text = Application.ApplicationInstance.ApplicationInformation.Name;
        }

        public IWin32Window Window
        {
            get { return this; }
        }

        /// <summary>
        /// The ribbon library is a stand-in that draws nothing, so the controls model is not shown
        /// in the window.
        /// </summary>
        public ISupport ControlSupport
        {
            get { return null; }
        }

        public IDragDropManager DragDropManager
        {
            get { return null; }
        }

        public void EnableUI(bool bEnable)
        {
            Enabled = bEnable;
        }

        public void RefreshUI()
        {
            Refresh();
        }

        public IClientMDIChild CreateMDIChild(IWindow window, bool visible)
        {
            ClientMDIChild child = new ClientMDIChild(this, window);
            mChildren[window] = child;
            ((IClientMDIChild)child).Visible = visible;
            return child;
        }

        public void DestroyMDIChild(IWindow window)
        {
            ClientMDIChild child;
            if (mChildren.TryGetValue(window, out child))
            {
                mChildren.Remove(window);
                child.Close();
            }
        }

        internal void RemoveMDIChild(IWindow window)
        {
            mChildren.Remove(window);
        }

        public void ArrangeChildren(MdiLayout layout)
        {
            LayoutMdi(layout);
        }

        /// <summary>
        /// Closing the main window ends the application, while its document windows still exist.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            mClientApplication.Host.OnExit();
        }

        /// <summary>
        /// WM_LAUNCH: the file handed over under the cookie in lParam is opened as a file given on
        /// the command line at the start is.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)Messages.WM_LAUNCH)
            {
                Application application = mClientApplication.Host.Application;
                string file = application.TakeLaunchInfo(m.LParam.ToInt32());
                if (file != null)
                {
                    application.CommandLineManager.ReInitializeWithNewCommandLine(new string[] { application.CommandLineManager.Parser.ApplicationName, file });
                    mClientApplication.Host.OnReady();
                }
                return;
            }
            base.WndProc(ref m);
        }
    }
}
