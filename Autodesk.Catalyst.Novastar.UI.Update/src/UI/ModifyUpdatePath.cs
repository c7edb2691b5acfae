using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;
using Autodesk.Catalyst.Novastar.UI.Update.Properties;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;

namespace Autodesk.Catalyst.Novastar.UI.Update.UI
{
    /// <summary>
    /// Changes the path a component is updated from: a local file, typed or browsed for, or a
    /// path in the vault. OK gives the update path the new path and its kind.
    /// </summary>
    public class ModifyUpdatePath : CommonDialog
    {
        private UpdatePath mUpdatePath;
        private RadioButton mLocal = new RadioButton { Text = Resources.CmdReplaceFromLocal, Left = 12, Top = 12, Width = 200 };
        private RadioButton mVault = new RadioButton { Text = Resources.CmdReplaceFromVault, Left = 220, Top = 12, Width = 200 };
        private TextBox mPath = new TextBox { Left = 12, Top = 40, Width = 380 };
        private Button mBrowse = new Button { Text = Resources.BrowseButtonText, Left = 400, Top = 38, Width = 80 };
        private Button mOk = new Button { Text = Resources.OkButtonText, Left = 320, Top = 76, Width = 75, DialogResult = DialogResult.OK };
        private Button mCancel = new Button { Text = Resources.CancelButtonText, Left = 405, Top = 76, Width = 75, DialogResult = DialogResult.Cancel };

        public ModifyUpdatePath(UpdatePath updatePath)
        {
            mUpdatePath = updatePath;
            Text = Resources.ModifyUpdatePathTitle + " - " + updatePath.ComponentName;
            ClientSize = new System.Drawing.Size(492, 111);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = mOk;
            CancelButton = mCancel;
            Controls.AddRange(new Control[] { mLocal, mVault, mPath, mBrowse, mOk, mCancel });

            mLocal.Checked = updatePath.CurrentPathType == UpdatePathType.PathOfLocalFile;
            mVault.Checked = !mLocal.Checked;
            mPath.Text = updatePath.CurrentPath;
            mBrowse.Enabled = mLocal.Checked;
            mLocal.CheckedChanged += (sender, e) => mBrowse.Enabled = mLocal.Checked;
            mBrowse.Click += Browse_Click;
            mOk.Click += Ok_Click;
        }

        /// <summary>
        /// Picks a local file of the same kind as the current one.
        /// </summary>
        private void Browse_Click(object sender, EventArgs e)
        {
            string extension = Path.GetExtension(mPath.Text);
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = true;
                dialog.Title = Resources.OpenLocalFileDialogTitle;
                if (!string.IsNullOrEmpty(extension))
                {
                    dialog.Filter = string.Format(Resources.OpenFileForUpdateDialogFilter, extension, extension) + "|*" + extension;
                }
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    mPath.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// The kind of path is set before the path, so the path is read as that kind.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            mUpdatePath.CurrentPathType = mLocal.Checked ? UpdatePathType.PathOfLocalFile : UpdatePathType.PathOfVault;
            mUpdatePath.CurrentPath = mPath.Text;
        }
    }
}
