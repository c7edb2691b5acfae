using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace InventorOnlyModule
{
    /// <summary>
    /// The LOD option form.
    /// </summary>
    public class LODImportOptionForm : Form
    {
        /// <summary>
        /// The cancel button of the form.
        /// </summary>
        public Button m_btnCancel;

        /// <summary>
        /// The OK button of the form.
        /// </summary>
        public Button m_btnOK;

        /// <summary>
        /// The title label of the form.
        /// </summary>
        public Label m_labelTitle;

        /// <summary>
        /// The "import last saved LOD" option.
        /// </summary>
        public RadioButton m_radioImportLastSaved;

        /// <summary>
        /// The "import last saved BOM" option.
        /// </summary>
        public RadioButton m_radioImportBOM;

        /// <summary>
        /// The "no BOM" option.
        /// </summary>
        public RadioButton m_radioNoBOM;

        /// <summary>
        /// The "import master LOD" option.
        /// </summary>
        public RadioButton m_radioImportMaster;

        /// <summary>
        /// The error icon.
        /// </summary>
        private PictureBox m_iconalert;

        /// <summary>
        /// The panel of the form.
        /// </summary>
        private Panel m_Panel;

        /// <summary>
        /// The alert label of the form.
        /// </summary>
        private Label m_alertLabel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="LODImportOptionForm"/> class.
        /// </summary>
        public LODImportOptionForm()
        {
            bool initDone = false;
            try
            {
                this.InitializeComponent();

                Bitmap icon = System.Drawing.Bitmap.FromHicon(SystemIcons.Warning.Handle);
                this.m_iconalert.Image = icon;

                this.m_radioImportLastSaved.Checked = true;
                this.m_Panel.Enabled = true;
                this.m_radioImportBOM.Checked = true;
                initDone = true;
            }
            finally
            {
                if (!initDone)
                {
                    Dispose(true);
                }
            }
        }

        void DisposeComponents() { System.ComponentModel.IContainer c = this.components; if (c != null) { c.Dispose(); } }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    this.DisposeComponents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LODImportOptionForm));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_labelTitle = new System.Windows.Forms.Label();
            this.m_radioImportLastSaved = new System.Windows.Forms.RadioButton();
            this.m_radioImportBOM = new System.Windows.Forms.RadioButton();
            this.m_radioNoBOM = new System.Windows.Forms.RadioButton();
            this.m_radioImportMaster = new System.Windows.Forms.RadioButton();
            this.m_iconalert = new System.Windows.Forms.PictureBox();
            this.m_Panel = new System.Windows.Forms.Panel();
            this.m_alertLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconalert)).BeginInit();
            this.m_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_labelTitle
            // 
            resources.ApplyResources(this.m_labelTitle, "m_labelTitle");
            this.m_labelTitle.Name = "m_labelTitle";
            // 
            // m_radioImportLastSaved
            // 
            resources.ApplyResources(this.m_radioImportLastSaved, "m_radioImportLastSaved");
            this.m_radioImportLastSaved.Name = "m_radioImportLastSaved";
            this.m_radioImportLastSaved.TabStop = true;
            this.m_radioImportLastSaved.UseVisualStyleBackColor = true;
            this.m_radioImportLastSaved.CheckedChanged += new System.EventHandler(this.m_radioImportLastSaved_CheckedChanged);
            // 
            // m_radioImportBOM
            // 
            resources.ApplyResources(this.m_radioImportBOM, "m_radioImportBOM");
            this.m_radioImportBOM.Name = "m_radioImportBOM";
            this.m_radioImportBOM.TabStop = true;
            this.m_radioImportBOM.UseVisualStyleBackColor = true;
            // 
            // m_radioNoBOM
            // 
            resources.ApplyResources(this.m_radioNoBOM, "m_radioNoBOM");
            this.m_radioNoBOM.Name = "m_radioNoBOM";
            this.m_radioNoBOM.TabStop = true;
            this.m_radioNoBOM.UseVisualStyleBackColor = true;
            // 
            // m_radioImportMaster
            // 
            resources.ApplyResources(this.m_radioImportMaster, "m_radioImportMaster");
            this.m_radioImportMaster.Name = "m_radioImportMaster";
            this.m_radioImportMaster.TabStop = true;
            this.m_radioImportMaster.UseVisualStyleBackColor = true;
            this.m_radioImportMaster.CheckedChanged += new System.EventHandler(this.m_radioImportMaster_CheckedChanged);
            // 
            // m_iconalert
            // 
            resources.ApplyResources(this.m_iconalert, "m_iconalert");
            this.m_iconalert.Name = "m_iconalert";
            this.m_iconalert.TabStop = false;
            // 
            // m_Panel
            // 
            this.m_Panel.Controls.Add(this.m_radioNoBOM);
            this.m_Panel.Controls.Add(this.m_radioImportBOM);
            resources.ApplyResources(this.m_Panel, "m_Panel");
            this.m_Panel.Name = "m_Panel";
            // 
            // m_alertLabel
            // 
            resources.ApplyResources(this.m_alertLabel, "m_alertLabel");
            this.m_alertLabel.Name = "m_alertLabel";
            // 
            // LODImportOptionForm
            // 
            this.AcceptButton = this.m_btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_alertLabel);
            this.Controls.Add(this.m_Panel);
            this.Controls.Add(this.m_iconalert);
            this.Controls.Add(this.m_radioImportMaster);
            this.Controls.Add(this.m_radioImportLastSaved);
            this.Controls.Add(this.m_labelTitle);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Name = "LODImportOptionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.m_iconalert)).EndInit();
            this.m_Panel.ResumeLayout(false);
            this.m_Panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Handles the Click event of the m_btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the m_btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_radioImportLastSaved control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_radioImportLastSaved_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = true;
            if (this.m_radioImportLastSaved.Checked == isChecked)
            {
                this.m_Panel.Enabled = true;
            }
            else
            {
                this.m_Panel.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_radioImportMaster control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_radioImportMaster_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = true;
            if (this.m_radioImportMaster.Checked == isChecked)
            {
                this.m_Panel.Enabled = false;
            }
            else
            {
                this.m_Panel.Enabled = true;
            }
        }
    }
}
