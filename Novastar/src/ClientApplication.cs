using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.UI.Common.Model;

namespace Novastar
{
    /// <summary>
    /// The program's host of the application: its main window, a Windows Forms MDI parent, made
    /// when the host asks for it.
    /// </summary>
    public class ClientApplication : IClientApplication
    {
        private ClientMDIParent mMDIParent;

        public ClientApplication()
        {
            Host = new MDIHost(this);
        }

        /// <summary>
        /// Starts and ends the application around this client's main window.
        /// </summary>
        public MDIHost Host { get; private set; }

        public Form MainForm
        {
            get { return mMDIParent; }
        }

        public IClientMDIParent MDIParent
        {
            get { return mMDIParent; }
        }

        public IClientMDIParent CreateMDIParent()
        {
            mMDIParent = new ClientMDIParent(this);
            return mMDIParent;
        }

        public void ShowMDIParent()
        {
            mMDIParent.Show();
        }

        public void Exit()
        {
            mMDIParent.Close();
        }
    }
}
