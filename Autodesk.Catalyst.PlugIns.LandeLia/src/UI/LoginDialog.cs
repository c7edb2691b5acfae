/*
 * Shows a web-browser login page in a dialog. The caller sets URI, and the page loads when the
 * dialog is first shown. Each completed navigation is checked for an OAuth authorize or allow
 * path; reaching one sets the success flag and closes the dialog. Afterwards the caller reads
 * LoginSuccessed to learn whether that path was reached. Closing by Escape or any other way leaves
 * it false. Key handling adds Escape to close and F1 for context help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.PlugIns.LandeLia.UI
{
    public class LoginDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        /// <summary>
        /// Windows message identifiers compared with msg.Msg in ProcessCmdKey.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;

        private IContainer components = null;
        private WebBrowser wbLogin;

        public LoginDialog()
        {
            InitializeComponent();
            Shown += new EventHandler(LoginDialog_Shown);
            wbLogin.Navigated += new WebBrowserNavigatedEventHandler(wbLogin_Navigated);
        }

        /// <summary>
        /// Only AbsolutePath is tested, so the query string is ignored. For example, a URL ending
        /// in /OAuth/Authorize?x=1 has the path /OAuth/Authorize and matches. The match is
        /// case-sensitive.
        /// </summary>
        private void wbLogin_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
          String path = e.Url.AbsolutePath;
          if (path.Contains("/OAuth/Authorize") || path.Contains("/OAuth/Allow"))
          {
             // The flag is set before Close, so a later matching navigation while the dialog
             // closes does not call Close a second time.
             if (!mCompletingAuthorization)
             {
                mCompletingAuthorization = true;
                Close();
             }
          }
        }

        private Uri mURI;
        public Uri URI
        {
            get
            {
                return mURI;
            }
            set
            {
                mURI = value;
            }
        }

        /// <summary>
        /// This flag is also the success result returned by LoginSuccessed.
        /// </summary>
        private bool mCompletingAuthorization = false;
        public bool LoginSuccessed
        {
            get
            {
                return mCompletingAuthorization;
            }
        }

        /// <summary>
        /// Navigation waits until Shown, so URI must be set before the dialog is displayed.
        /// </summary>
        private void LoginDialog_Shown(object sender, EventArgs e)
        {
           wbLogin.Navigate(mURI);
        }

        /// <summary>
        /// Handles keys before the focused control, including the browser, sees them. Escape and F1
        /// are consumed here; every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            if ((msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        Close();
                        handled = true;
                        break;

                    case Keys.F1:
                        OnShowHelpContext(this, new EventArgs());
                        handled = true;
                        break;
                }
            }
            else if ((msg.Msg == WM_KEYUP || msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.F1:
                          handled = true;
                          break;
                }
            }

            return handled || base.ProcessCmdKey(ref msg, keyData);
        }


        public override string ContextID
        {
            get { return "LINK_ID_PUBLISHMOBILE"; }
        }

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base dialog clean
        /// up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while resources are applied to the browser and the form, then
        /// resumes without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginDialog));
            wbLogin = new WebBrowser();
            SuspendLayout();
            resources.ApplyResources(wbLogin, "wbLogin");
            wbLogin.IsWebBrowserContextMenuEnabled = false;
            wbLogin.MinimumSize = new Size(20, 20);
            wbLogin.Name = "wbLogin";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(wbLogin);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
        }
    }
}
