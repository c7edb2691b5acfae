namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public partial class TranslationErrorDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.ColQty = new System.Windows.Forms.ColumnHeader();
            this.ColDes = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            this.mBtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mBtnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mBtnCancel.Location = new System.Drawing.Point(306, 145);
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.Size = new System.Drawing.Size(75, 23);
            this.mBtnCancel.TabIndex = 10;
            this.mBtnCancel.Text = "Close";
            this.mBtnCancel.UseVisualStyleBackColor = true;


            this.HeadingLabel.AutoSize = true;
            this.HeadingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            this.HeadingLabel.Location = new System.Drawing.Point(12, 9);
            this.HeadingLabel.Name = "HeadingLabel";
            this.HeadingLabel.Size = new System.Drawing.Size(41, 13);
            this.HeadingLabel.TabIndex = 12;
            this.HeadingLabel.Text = "label1";

            this.listView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ColQty,
            this.ColDes});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(11, 36);
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(370, 101);
            this.listView1.TabIndex = 13;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;


            this.ColQty.Width = 126;
            this.ColDes.Width = 240;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mBtnCancel;
            this.ClientSize = new System.Drawing.Size(390, 177);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.HeadingLabel);
            this.Controls.Add(this.mBtnCancel);

            this.Name = "TranslationErrorDlg";
            this.Text = "TranslationErrorDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button mBtnCancel;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader ColQty;
        private System.Windows.Forms.ColumnHeader ColDes;

    } // class TranslationErrorDlg
} // namespace Autodesk.Catalyst.UI.Controls.Dialog
