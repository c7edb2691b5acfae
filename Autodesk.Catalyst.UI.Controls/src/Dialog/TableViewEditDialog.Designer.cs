namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    partial class TableViewEditDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableViewEditDialog));
            this.mDataGridView = new System.Windows.Forms.DataGridView();
            this.mOKBtn = new System.Windows.Forms.Button();
            this.mCancelBtn = new System.Windows.Forms.Button();
            this.checkBoxAutoBalloon = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCustomizeView = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.flowLayoutPanelFunction = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonThumbnailProperty = new System.Windows.Forms.Button();
            this.mLblDisplayRowCount = new System.Windows.Forms.Label();
            this.textBoxDisplayRowCount = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelSelection = new System.Windows.Forms.Panel();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.mComboBoxLevel = new System.Windows.Forms.ComboBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mDataGridView)).BeginInit();
            this.flowLayoutPanelFunction.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            this.mDataGridView.AllowUserToAddRows = false;
            this.mDataGridView.AllowUserToDeleteRows = false;
            this.mDataGridView.AllowUserToOrderColumns = true;
            this.mDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.mDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.mDataGridView, "mDataGridView");
            this.mDataGridView.Name = "mDataGridView";
            this.mDataGridView.RowHeadersVisible = false;
            this.mDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.mDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.mDataGridView_CellContentClick);
            this.mDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.mDataGridView_CellValueChanged);
            this.mDataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.mDataGridView_CurrentCellDirtyStateChanged);
            resources.ApplyResources(this.mOKBtn, "mOKBtn");
            this.mOKBtn.Name = "mOKBtn";
            this.mOKBtn.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.mCancelBtn, "mCancelBtn");
            this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.checkBoxAutoBalloon, "checkBoxAutoBalloon");
            this.checkBoxAutoBalloon.Checked = true;
            this.checkBoxAutoBalloon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoBalloon.Name = "checkBoxAutoBalloon";
            this.checkBoxAutoBalloon.UseVisualStyleBackColor = true;
            this.checkBoxAutoBalloon.CheckedChanged += new System.EventHandler(this.checkBoxAutoBalloon_CheckedChanged);
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            this.buttonCustomizeView.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.CustomizeView;
            resources.ApplyResources(this.buttonCustomizeView, "buttonCustomizeView");
            this.buttonCustomizeView.Name = "buttonCustomizeView";
            this.buttonCustomizeView.UseVisualStyleBackColor = true;
            this.buttonCustomizeView.Click += new System.EventHandler(this.customizeView_Click);
            this.buttonExport.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.Export;
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            this.flowLayoutPanelFunction.Controls.Add(this.buttonCustomizeView);
            this.flowLayoutPanelFunction.Controls.Add(this.buttonExport);
            this.flowLayoutPanelFunction.Controls.Add(this.buttonThumbnailProperty);
            this.flowLayoutPanelFunction.Controls.Add(this.mLblDisplayRowCount);
            this.flowLayoutPanelFunction.Controls.Add(this.textBoxDisplayRowCount);
            resources.ApplyResources(this.flowLayoutPanelFunction, "flowLayoutPanelFunction");
            this.flowLayoutPanelFunction.Name = "flowLayoutPanelFunction";
            this.buttonThumbnailProperty.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.Properties;
            resources.ApplyResources(this.buttonThumbnailProperty, "buttonThumbnailProperty");
            this.buttonThumbnailProperty.Name = "buttonThumbnailProperty";
            this.buttonThumbnailProperty.UseVisualStyleBackColor = true;
            this.buttonThumbnailProperty.Click += new System.EventHandler(this.buttonThumbnailProperty_Click);
            resources.ApplyResources(this.mLblDisplayRowCount, "mLblDisplayRowCount");
            this.mLblDisplayRowCount.Name = "mLblDisplayRowCount";
            resources.ApplyResources(this.textBoxDisplayRowCount, "textBoxDisplayRowCount");
            this.textBoxDisplayRowCount.Name = "textBoxDisplayRowCount";
            this.textBoxDisplayRowCount.TextChanged += new System.EventHandler(this.textBoxDisplayRowCount_TextChanged);
            this.textBoxDisplayRowCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxDisplayRowCount_KeyDown);
            this.textBoxDisplayRowCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDisplayRowCount_KeyPress);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanelFunction, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mDataGridView, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelSelection, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.panelSelection.Controls.Add(this.checkBoxSelectAll);
            this.panelSelection.Controls.Add(this.mComboBoxLevel);
            resources.ApplyResources(this.panelSelection, "panelSelection");
            this.panelSelection.Name = "panelSelection";
            resources.ApplyResources(this.checkBoxSelectAll, "checkBoxSelectAll");
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.CheckStateChanged += new System.EventHandler(this.checkBoxSelectAll_CheckStateChanged);
            this.mComboBoxLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxLevel.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBoxLevel, "mComboBoxLevel");
            this.mComboBoxLevel.Name = "mComboBoxLevel";
            this.mComboBoxLevel.SelectedIndexChanged += new System.EventHandler(this.mComboBoxLevel_SelectedIndexChanged);
            this.errorProvider1.ContainerControl = this;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AcceptButton = this.mOKBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelBtn;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.checkBoxAutoBalloon);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mOKBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TableViewEditDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            ((System.ComponentModel.ISupportInitialize)(this.mDataGridView)).EndInit();
            this.flowLayoutPanelFunction.ResumeLayout(false);
            this.flowLayoutPanelFunction.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkBoxAutoBalloon;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCustomizeView;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFunction;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.Panel panelSelection;
        private System.Windows.Forms.ComboBox mComboBoxLevel;
        private System.Windows.Forms.Button buttonThumbnailProperty;
        private System.Windows.Forms.Label mLblDisplayRowCount;
        private System.Windows.Forms.TextBox textBoxDisplayRowCount;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Timer timer1;
    }
}
