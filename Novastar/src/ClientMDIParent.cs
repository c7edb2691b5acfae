using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.DragDrop;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.UI.Controls.Support;
using Autodesk.Windows;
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
        private ISupport mControlSupport;

        public ClientMDIParent(ClientApplication clientApplication)
        {
            mClientApplication = clientApplication;
            IsMdiContainer = true;
            Text = Application.ApplicationInstance.ApplicationInformation.Name;
            // The ribbon's images and the tooltips are WPF, which Mono has not: there the ribbon
            // model is not shown and tooltips are off.
            RibbonControl ribbon = (System.Type.GetType("Mono.Runtime") == null) ? new RibbonControl() : null;
            Autodesk.Catalyst.Components.Controls.Objects.ToolTip.IsDisableTooltip = (ribbon == null);
            mControlSupport = new Support(Application.ApplicationInstance, ribbon, this);
        }

        public IWin32Window Window
        {
            get { return this; }
        }

        /// <summary>
        /// The controls model is shown on the ribbon library's control (a stand-in that draws
        /// nothing), the toolbox panels and the task dialogs on this window.
        /// </summary>
        public ISupport ControlSupport
        {
            get { return mControlSupport; }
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
            // A document window fills the main window (Novastar.PlugIns.Manager's Manager places its panels so).
            child.WindowState = FormWindowState.Maximized;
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

        internal void KeepMDIChild(IWindow window, ClientMDIChild child)
        {
            mChildren[window] = child;
        }

        public void ArrangeChildren(MdiLayout layout)
        {
            LayoutMdi(layout);
        }

        /// <summary>
        /// With no place kept from the last run (nor the size a start with Ctrl held gives), the
        /// window opens maximized.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (StartPosition != FormStartPosition.Manual && Size == DefaultSize)
            {
                WindowState = FormWindowState.Maximized;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Closing the main window ends the application, while its document windows still exist;
        /// the window's place is kept for the next start (MDIHost.ApplySavedWindowInformation).
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            GeneralAppSettings.WindowState state = mClientApplication.Host.Application.GeneralAppSettings.mWindowState;
            Rectangle place = WindowState == FormWindowState.Minimized ? RestoreBounds : Bounds;
            state.XPos = place.X;
            state.YPos = place.Y;
            state.Width = place.Width;
            state.Height = place.Height;
            state.Maximized = WindowState == FormWindowState.Maximized;
            state.NumScreens = Screen.AllScreens.Length;
            state.DisplayNumber = System.Array.FindIndex(Screen.AllScreens, screen => screen.Bounds == Screen.FromControl(this).Bounds);
            state.AllScreensWorkingArea = string.Concat(System.Array.ConvertAll(Screen.AllScreens, screen => screen.WorkingArea.ToString()));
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
