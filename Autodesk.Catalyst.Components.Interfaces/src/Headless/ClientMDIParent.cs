/*
 * Stands in for the main MDI window when the client runs without a user interface. Every member
 * returns a fixed value or does nothing, except CreateMDIChild, which builds a ClientMDIChild
 * bound to this parent. Window, ControlSupport and DragDropManager all return null, so callers
 * must handle a missing window.
 */
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.DragDrop;
using Autodesk.Catalyst.Components.Interfaces.UI;


namespace Autodesk.Catalyst.Components.Interfaces.Headless
{
    public class ClientMDIParent : IClientMDIParent
    {
        ClientApplication mClientApplication = null;
        Form mForm = null;

        /// <summary>
        /// A Form is created and kept, but the Window property returns null rather than this form.
        /// </summary>
        public ClientMDIParent (ClientApplication application)
        {
            mClientApplication = application;
            mForm = new Form ();
        }

        #region IClientMDIParent Members

        IWin32Window IClientMDIParent.Window
        {
            get { return (null); }
        }

        ISupport IClientMDIParent.ControlSupport
        {
            get { return (null); }
        }

        void IClientMDIParent.EnableUI (bool bEnable)
        {

        }

        void IClientMDIParent.RefreshUI ()
        {

        }

        /// <summary>
        /// The visible flag is ignored and the child is not recorded, so DestroyMDIChild has
        /// nothing to release.
        /// </summary>
        IClientMDIChild IClientMDIParent.CreateMDIChild (IWindow window, bool visible)
        {
            IClientMDIChild child = new ClientMDIChild (this, window);

            return (child);
        }
        void IClientMDIParent.DestroyMDIChild (IWindow window)
        {

        }

        IDragDropManager IClientMDIParent.DragDropManager
        {
            get { return null; }
        }

        /// <summary>
        /// Size and Location always read as zero and their setters throw the value away, as do the
        /// WindowState and StartPosition setters.
        /// </summary>
        Size IClientMDIParent.Size
        {
            get
            {
                return new Size (0, 0);
            }

            set
            {

            }
        }

        void IClientMDIParent.SuspendLayout ()
        {

        }

        void IClientMDIParent.ResumeLayout ()
        {

        }

        void IClientMDIParent.ArrangeChildren (MdiLayout layout)
        {

        }

        Point IClientMDIParent.Location
        {
            get
            {
                return new Point (0, 0);
            }

            set
            {

            }
        }

        FormWindowState IClientMDIParent.WindowState
        {
            get
            {
                return FormWindowState.Normal;
            }

            set
            {
                    
            }
        }

        FormStartPosition IClientMDIParent.StartPosition
        {
            get
            {
                return FormStartPosition.CenterScreen;
            }

            set
            {

            }
        }

        #endregion
    }
}
