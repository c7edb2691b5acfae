namespace Autodesk.Catalyst.Novastar.UI.Update.UI
{
    partial class ShowAllUpdatePaths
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowAllUpdatePaths));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView_ShowAllPaths = new System.Windows.Forms.DataGridView();
            this.button_Ok = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.InsertFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdatePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Operation = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ShowAllPaths)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_ShowAllPaths
            // 
            this.dataGridView_ShowAllPaths.AllowUserToAddRows = false;
            this.dataGridView_ShowAllPaths.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dataGridView_ShowAllPaths, "dataGridView_ShowAllPaths");
            this.dataGridView_ShowAllPaths.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_ShowAllPaths.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_ShowAllPaths.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_ShowAllPaths.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InsertFileName,
            this.UpdatePath,
            this.Operation});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_ShowAllPaths.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_ShowAllPaths.MultiSelect = false;
            this.dataGridView_ShowAllPaths.Name = "dataGridView_ShowAllPaths";
            this.dataGridView_ShowAllPaths.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_ShowAllPaths_CellContentClick);
            // 
            // button_Ok
            // 
            resources.ApplyResources(this.button_Ok, "button_Ok");
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.UseVisualStyleBackColor = true;
            this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // InsertFileName
            // 
            this.InsertFileName.FillWeight = 75.66093F;
            resources.ApplyResources(this.InsertFileName, "InsertFileName");
            this.InsertFileName.Name = "InsertFileName";
            this.InsertFileName.ReadOnly = true;
            // 
            // UpdatePath
            // 
            this.UpdatePath.FillWeight = 241.3746F;
            resources.ApplyResources(this.UpdatePath, "UpdatePath");
            this.UpdatePath.Name = "UpdatePath";
            this.UpdatePath.ReadOnly = true;
            // 
            // Operation
            // 
            this.Operation.FillWeight = 55.59451F;
            resources.ApplyResources(this.Operation, "Operation");
            this.Operation.Name = "Operation";
            this.Operation.ReadOnly = true;
            this.Operation.Text = "Change";
            this.Operation.UseColumnTextForButtonValue = true;
            // 
            // ShowAllUpdatePaths
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Ok);
            this.Controls.Add(this.dataGridView_ShowAllPaths);
            this.Name = "ShowAllUpdatePaths";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ShowAllPaths)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView_ShowAllPaths;
        private System.Windows.Forms.Button button_Ok;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn InsertFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdatePath;
        private System.Windows.Forms.DataGridViewButtonColumn Operation;
    }
}
