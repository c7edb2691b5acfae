namespace Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI
{
    partial class FileViewControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileViewControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelViewButtons = new System.Windows.Forms.Panel();
            this.radioButtonListView = new System.Windows.Forms.RadioButton();
            this.radioButtonFolderView = new System.Windows.Forms.RadioButton();
            this.panelViewControl = new System.Windows.Forms.Panel();
            this.dataGridViewFiles = new System.Windows.Forms.DataGridView();
            this.treeViewFiles = new System.Windows.Forms.TreeView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.columnFilename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnVaultFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnWorkspace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnBlank = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelViewButtons.SuspendLayout();
            this.panelViewControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelViewButtons, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelViewControl, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelViewButtons
            // 
            this.panelViewButtons.Controls.Add(this.radioButtonListView);
            this.panelViewButtons.Controls.Add(this.radioButtonFolderView);
            resources.ApplyResources(this.panelViewButtons, "panelViewButtons");
            this.panelViewButtons.Name = "panelViewButtons";
            // 
            // radioButtonListView
            // 
            resources.ApplyResources(this.radioButtonListView, "radioButtonListView");
            this.radioButtonListView.Image = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.ListView_16;
            this.radioButtonListView.Name = "radioButtonListView";
            this.radioButtonListView.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButtonListView, resources.GetString("radioButtonListView.ToolTip"));
            this.radioButtonListView.UseVisualStyleBackColor = true;
            this.radioButtonListView.CheckedChanged += new System.EventHandler(this.radioButtonListView_CheckedChanged);
            // 
            // radioButtonFolderView
            // 
            resources.ApplyResources(this.radioButtonFolderView, "radioButtonFolderView");
            this.radioButtonFolderView.Image = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.FolderView_16;
            this.radioButtonFolderView.Name = "radioButtonFolderView";
            this.radioButtonFolderView.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButtonFolderView, resources.GetString("radioButtonFolderView.ToolTip"));
            this.radioButtonFolderView.UseVisualStyleBackColor = true;
            this.radioButtonFolderView.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // panelViewControl
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panelViewControl, 2);
            this.panelViewControl.Controls.Add(this.dataGridViewFiles);
            this.panelViewControl.Controls.Add(this.treeViewFiles);
            resources.ApplyResources(this.panelViewControl, "panelViewControl");
            this.panelViewControl.Name = "panelViewControl";
            // 
            // dataGridViewFiles
            // 
            this.dataGridViewFiles.AllowUserToAddRows = false;
            this.dataGridViewFiles.AllowUserToDeleteRows = false;
            this.dataGridViewFiles.AllowUserToResizeRows = false;
            this.dataGridViewFiles.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewFiles.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnFilename,
            this.columnVaultFolder,
            this.columnWorkspace,
            this.columnBlank});
            resources.ApplyResources(this.dataGridViewFiles, "dataGridViewFiles");
            this.dataGridViewFiles.GridColor = System.Drawing.SystemColors.Window;
            this.dataGridViewFiles.MultiSelect = false;
            this.dataGridViewFiles.Name = "dataGridViewFiles";
            this.dataGridViewFiles.ReadOnly = true;
            this.dataGridViewFiles.RowHeadersVisible = false;
            this.dataGridViewFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewFiles.StandardTab = true;
            // 
            // treeViewFiles
            // 
            resources.ApplyResources(this.treeViewFiles, "treeViewFiles");
            this.treeViewFiles.Name = "treeViewFiles";
            // 
            // columnFilename
            // 
            resources.ApplyResources(this.columnFilename, "columnFilename");
            this.columnFilename.Name = "columnFilename";
            this.columnFilename.ReadOnly = true;
            // 
            // columnVaultFolder
            // 
            resources.ApplyResources(this.columnVaultFolder, "columnVaultFolder");
            this.columnVaultFolder.Name = "columnVaultFolder";
            this.columnVaultFolder.ReadOnly = true;
            // 
            // columnWorkspace
            // 
            resources.ApplyResources(this.columnWorkspace, "columnWorkspace");
            this.columnWorkspace.Name = "columnWorkspace";
            this.columnWorkspace.ReadOnly = true;
            // 
            // columnBlank
            // 
            this.columnBlank.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.columnBlank, "columnBlank");
            this.columnBlank.Name = "columnBlank";
            this.columnBlank.ReadOnly = true;
            // 
            // FileViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FileViewControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelViewButtons.ResumeLayout(false);
            this.panelViewControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFiles)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelViewButtons;
        private System.Windows.Forms.Panel panelViewControl;
        private System.Windows.Forms.DataGridView dataGridViewFiles;
        private System.Windows.Forms.TreeView treeViewFiles;
        private System.Windows.Forms.RadioButton radioButtonFolderView;
        private System.Windows.Forms.RadioButton radioButtonListView;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFilename;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnVaultFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnWorkspace;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnBlank;
    }
}
