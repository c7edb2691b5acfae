/*
 * Shows a modal list of vault database names and reports which one the user picked. The
 * constructor fills the list and preselects the first entry, the Load handler then sets whether OK
 * can be used, and OK, Cancel or a double-click close the dialog with the matching result. The
 * caller reads SelectedItem after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
    /// <summary>
    /// Modal list of vault database names. After OK, SelectedItem holds the chosen name, or null if
    /// none was selected.
    /// </summary>
    public class VaultDatabaseListDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        private IContainer components;

        private ListBox mListBoxDatabases;

        private Label mLabelDatabaseList;

        private Button mButtonOK;

        private Button mButtonCancel;

        public VaultDatabaseListDialog(List<string> vaults)
        {
            InitializeComponent();
            // This runs after InitializeComponent, so it replaces any icon the resources applied
            // to the form.
            Icon = Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.Application32;

            // A null list is handled like an empty one, and the dialog opens with no entries.
            if (vaults != null)
            {
                foreach (string vault in vaults)
                {
                    this.mListBoxDatabases.Items.Add(vault);
                }
            }

            // The first entry is preselected, so clicking OK without changing the selection
            // returns it.
            if (this.mListBoxDatabases.Items.Count > 0)
            {
                this.mListBoxDatabases.SelectedIndex = 0;
            }
        }

        public string SelectedItem
        {
            get
            {
                // Only strings are added to the list, so the cast yields the chosen name, and it
                // yields null when nothing is selected.
                return this.mListBoxDatabases.SelectedItem as string;
            }
        }

        private void VaultDatabaseListDialog_Load(object sender, EventArgs e)
        {
            // OK is disabled when the list is empty, so an OK result always comes with a
            // selection.
            if (this.mListBoxDatabases.Items.Count > 0)
            {
                this.mButtonOK.Enabled = true;
            }
            else
            {
                this.mButtonOK.Enabled = false;
            }
        }

        private void mListBoxDatabases_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking confirms, but only when an item is selected; clicking empty space in
            // the list does nothing.
            if (mListBoxDatabases.SelectedItem != null)
            {
                // Setting DialogResult before Close makes ShowDialog return OK, the same result
                // the OK button gives.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control texts, sizes and positions come from the form's resources through
        /// ApplyResources. The buttons close the dialog through their DialogResult values, with no
        /// click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultDatabaseListDialog));
            this.mListBoxDatabases = new System.Windows.Forms.ListBox();
            this.mLabelDatabaseList = new System.Windows.Forms.Label();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mListBoxDatabases
            // 
            this.mListBoxDatabases.FormattingEnabled = true;
            resources.ApplyResources(this.mListBoxDatabases, "mListBoxDatabases");
            this.mListBoxDatabases.Name = "mListBoxDatabases";
            this.mListBoxDatabases.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mListBoxDatabases_MouseDoubleClick);
            // 
            // mLabelDatabaseList
            // 
            resources.ApplyResources(this.mLabelDatabaseList, "mLabelDatabaseList");
            this.mLabelDatabaseList.Name = "mLabelDatabaseList";
            // 
            // mButtonOK
            // 
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // VaultDatabaseListDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mLabelDatabaseList);
            this.Controls.Add(this.mListBoxDatabases);
            this.Name = "VaultDatabaseListDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.VaultDatabaseListDialog_Load);
            this.ResumeLayout(false);
        }
    }
}
