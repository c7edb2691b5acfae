using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// The base of the program's dialogs: F1 or the help button shows the help topic named by the
    /// dialog's ContextID.
    /// </summary>
    public class CommonDialog : Form
    {
        public CommonDialog()
        {
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The help topic of the dialog; none by default.
        /// </summary>
        public virtual string ContextID
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The image of the dialogs' help buttons.
        /// </summary>
        protected Image HelpTopicImage
        {
            get { return Properties.Resources.HelpTopic; }
        }

        /// <summary>
        /// Shows the help topic of the dialog.
        /// </summary>
        public virtual void OnShowHelpContext(object sender, EventArgs e)
        {
            Components.Framework.Objects.Application.ApplicationInstance.ServiceManager.OnlineHelpService.ShowHelp(ContextID);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            hevent.Handled = true;
            OnShowHelpContext(this, hevent);
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            e.Cancel = true;
            OnShowHelpContext(this, e);
        }
    }
}
