/*
 * Shows one Vault file two ways, as a folder tree and as a grid row, and radio buttons swap which
 * view fills the panel below them. InitializeControl fills both views from the options, then
 * checks the folder button so its handler docks the tree. Each handler acts only when its own
 * button becomes checked, so the event raised by the button being unchecked does nothing.
 */
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI
{
    public partial class FileViewControl : UserControl
    {
        #region Public Constructor

        public FileViewControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null options leaves both views empty but still selects the folder view.
        /// </summary>
        public void InitializeControl(VaultOptions vaultOptions)
        {
            BuildFolderView(vaultOptions);
            BuildListView(vaultOptions);
            this.radioButtonFolderView.Checked = true;
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonFolderView.Checked)
            {
                SetViewControl(this.treeViewFiles);
            }
        }

        private void radioButtonListView_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonListView.Checked)
            {
                SetViewControl(this.dataGridViewFiles);
            }
        }
        #endregion

        #region Private Methods

        private void SetViewControl(Control control)
        {
            if (control == null)
            {
                return;
            }

            // Clear removes both views without disposing them, so either can be added back on a
            // later switch.
            if (this.panelViewControl.Controls.Count > 0)
            {
                this.panelViewControl.Controls.Clear();
            }

            this.panelViewControl.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        private void BuildFolderView(VaultOptions vaultOptions)
        {
            if (vaultOptions == null)
            {
                return;
            }
            this.treeViewFiles.Nodes.Clear();

            // The tree has one root, the Vault path, with the file's name as its only child.
            var parentNode = new TreeNode(vaultOptions.VirtualPath);
            this.treeViewFiles.Nodes.Add(parentNode);

            var filename = System.IO.Path.GetFileName(vaultOptions.LocalFilename);
            var fileNode = new TreeNode(filename);

            parentNode.Nodes.Add(fileNode);
            this.treeViewFiles.ExpandAll();
        }

        private void BuildListView(VaultOptions vaultOptions)
        {
            if (vaultOptions == null)
            {
                return;
            }

            // For a local file C:\work\a.ipt this gives a.ipt here and C:\work on the next line.
            var filename = System.IO.Path.GetFileName(vaultOptions.LocalFilename);
            var localLocation = System.IO.Path.GetDirectoryName(vaultOptions.LocalFilename);

            // Values fill the filename, Vault folder and workspace columns in that order, leaving
            // the fill column empty.
            this.dataGridViewFiles.Rows.Add(filename, vaultOptions.VirtualPath, localLocation);
        }
        #endregion
    }
}
