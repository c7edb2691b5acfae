using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// The progress dialog of a long operation: a bar over the steps, the texts of the report and,
    /// when the operation can be aborted, a cancel button. A cancel is confirmed by the user before
    /// the operation learns of it.
    /// </summary>
    public class CommonProgressDialog : CommonDialog, IProgressAndAbortHandler
    {
        private Application mApplication;
        private Label mTopText;
        private Label mBottomText;
        private ProgressBar mProgressBar;
        private Button mCancelButton;

        public CommonProgressDialog(Application application)
        {
            mApplication = application;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);

            mTopText = new Label { Location = new Point(12, 8), Size = new Size(336, 18) };
            mProgressBar = new ProgressBar { Location = new Point(12, 30), Size = new Size(336, 18) };
            mBottomText = new Label { Location = new Point(12, 52), Size = new Size(336, 18) };
            mCancelButton = new Button { Text = "Cancel", Location = new Point(273, 76) };
            mCancelButton.Click += delegate(object sender, EventArgs e)
            {
                if (OnUserCancel != null)
                {
                    OnUserCancel(this, e);
                }
            };
            Controls.AddRange(new Control[] { mTopText, mProgressBar, mBottomText, mCancelButton });
        }

        #region IProgressAndAbortHandler Members

        public void OnBeginProgressReporting(ProgressAndAbortSettings settings)
        {
            Text = settings.ProgressDialogTitle;
            mTopText.Text = settings.TopText;
            mBottomText.Text = settings.BottomText;
            mProgressBar.Minimum = Math.Min(settings.FirstStep, settings.LastStep);
            mProgressBar.Maximum = Math.Max(settings.FirstStep, settings.LastStep);
            mProgressBar.Value = mProgressBar.Minimum;
            mCancelButton.Visible = (settings.Ability & ProgressAndAbortAbility.AbortHandling) != 0;
        }

        public void OnProgressReport(ProgressReport progressReport)
        {
            mProgressBar.Value = Math.Max(mProgressBar.Minimum, Math.Min(mProgressBar.Maximum, progressReport.CurrentStep));
            if (progressReport.TopText != null)
            {
                mTopText.Text = progressReport.TopText;
            }
            if (progressReport.BottomText != null)
            {
                mBottomText.Text = progressReport.BottomText;
            }
            Update();
        }

        public void OnEndProgressReport()
        {
            Close();
        }

        public void OnShowDialog()
        {
            if (mApplication != null && mApplication.MDIParent != null)
            {
                Show(mApplication.MDIParent.Window);
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// A cancel of the user is confirmed first; other aborts are reported and end the
        /// operation.
        /// </summary>
        public UserOperationResult OnAbort(AbortInformation abortInfo)
        {
            if (abortInfo.AbortType == ProgressAbortType.UserCancel)
            {
                DialogResult answer = MessageBox.Show(this, Properties.Resources.CommonProgressDialog_UserCancelText, abortInfo.AbortTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                return (answer == DialogResult.Yes) ? UserOperationResult.UserConfirmCancel : UserOperationResult.None;
            }

            MessageBox.Show(this, abortInfo.AbortText + Environment.NewLine + Properties.Resources.CommonProgressDialog_UserAbortText, abortInfo.AbortTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return UserOperationResult.UserAbort;
        }

        public event EventHandler OnUserCancel;

        #endregion
    }
}
