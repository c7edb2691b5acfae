/*
 * Builds a fixed-size dialog in code that offers three ways to open an old file version, as radio
 * buttons with OK and Cancel. The constructor disables the restore choice and the open-current
 * choice according to its flags. The "open old version" choice is always enabled and starts
 * checked. After the dialog closes, the caller checks the DialogResult and reads OpenOption to get
 * the choice as an OpenOptions value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.CommonResources
{
    /// <summary>
    /// Asked when the file being opened is an old version kept beside a saved file: open the old
    /// version (read-only), restore it over the current file, or open the current file instead.
    /// </summary>
    public class OpenVersionDialog : Form
    {
        /// <summary>
        /// The values are set explicitly, starting at 1, so none of the options is 0.
        /// </summary>
        public enum OpenOptions
        {
            OpenOldVersion = 1,
            RestoreOldVersion = 2,
            OpenOriginalFile = 3
        }

        private RadioButton mOpenOldVersion;
        private RadioButton mRestoreOldVersion;
        private RadioButton mOpenOriginalFile;

        public OpenVersionDialog(string oldVersionName, string currentFilePath, bool currentFileExists, bool enableRestoreOldVersion)
        {
            Text = "Open Old Version";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 170);

            Label message = new Label();
            message.Text = string.Format("\"{0}\" is an old version of \"{1}\".", oldVersionName, currentFilePath);
            message.SetBounds(12, 12, 396, 36);

            mOpenOldVersion = new RadioButton();
            mOpenOldVersion.Text = "Open the old version (read-only)";
            mOpenOldVersion.SetBounds(12, 52, 396, 22);
            // One button is checked from the start and can never be disabled, so OpenOption always
            // has a valid default.
            mOpenOldVersion.Checked = true;

            mRestoreOldVersion = new RadioButton();
            mRestoreOldVersion.Text = "Restore the old version over the current file";
            mRestoreOldVersion.SetBounds(12, 76, 396, 22);
            mRestoreOldVersion.Enabled = enableRestoreOldVersion;

            mOpenOriginalFile = new RadioButton();
            mOpenOriginalFile.Text = "Open the current file";
            mOpenOriginalFile.SetBounds(12, 100, 396, 22);
            // A disabled button cannot be checked by the user, so OpenOriginalFile is not returned
            // when the current file is missing.
            mOpenOriginalFile.Enabled = currentFileExists;

            Button ok = new Button();
            ok.Text = "OK";
            // Clicking either button closes the form with that button's DialogResult. AcceptButton
            // and CancelButton also map Enter and Escape to them.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(252, 134, 75, 25);

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(333, 134, 75, 25);

            Controls.AddRange(new Control[] { message, mOpenOldVersion, mRestoreOldVersion, mOpenOriginalFile, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The option chosen.
        /// </summary>
        public OpenOptions OpenOption
        {
            get
            {
                // The three buttons share one container, so at most one of them is checked.
                // Anything other than restore or current file falls through to the old version.
                if (mRestoreOldVersion.Checked)
                {
                    return OpenOptions.RestoreOldVersion;
                }
                if (mOpenOriginalFile.Checked)
                {
                    return OpenOptions.OpenOriginalFile;
                }
                return OpenOptions.OpenOldVersion;
            }
        }
    }
}
