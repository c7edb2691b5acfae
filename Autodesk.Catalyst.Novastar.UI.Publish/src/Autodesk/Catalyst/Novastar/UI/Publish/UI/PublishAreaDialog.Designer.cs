namespace Autodesk.Catalyst.Novastar.UI.Publish.UI
{
    partial class PublishAreaDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishAreaDialog));
            this.pixelRadio = new System.Windows.Forms.RadioButton();
            this.pixelGroup = new System.Windows.Forms.GroupBox();
            this.pixelHeight = new System.Windows.Forms.TextBox();
            this.pixelWidth = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pixelPresetsHost = new System.Windows.Forms.Integration.ElementHost();
            this.pixelPresets = new LivePreviewComboBox();
            this.printHeight = new System.Windows.Forms.TextBox();
            this.printWidth = new System.Windows.Forms.TextBox();
            this.printRadio = new System.Windows.Forms.RadioButton();
            this.printGroup = new System.Windows.Forms.GroupBox();
            this.labelHeightUnit = new System.Windows.Forms.Label();
            this.labelWidthUnit = new System.Windows.Forms.Label();
            this.printPresetsHost = new System.Windows.Forms.Integration.ElementHost();
            this.printPresets = new LivePreviewComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.resolution = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.resolutionPreset = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.pixelGroup.SuspendLayout();
            this.printGroup.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pixelRadio
            // 
            resources.ApplyResources(this.pixelRadio, "pixelRadio");
            this.pixelRadio.Name = "pixelRadio";
            this.pixelRadio.TabStop = true;
            this.pixelRadio.UseVisualStyleBackColor = true;
            this.pixelRadio.CheckedChanged += new System.EventHandler(this.pixelRadio_CheckedChanged);
            // 
            // pixelGroup
            // 
            this.pixelGroup.Controls.Add(this.pixelHeight);
            this.pixelGroup.Controls.Add(this.pixelWidth);
            this.pixelGroup.Controls.Add(this.label3);
            this.pixelGroup.Controls.Add(this.label2);
            this.pixelGroup.Controls.Add(this.label1);
            this.pixelGroup.Controls.Add(this.pixelRadio);
            this.pixelGroup.Controls.Add(this.pixelPresetsHost);
            resources.ApplyResources(this.pixelGroup, "pixelGroup");
            this.pixelGroup.Name = "pixelGroup";
            this.pixelGroup.TabStop = false;
            // 
            // pixelHeight
            // 
            resources.ApplyResources(this.pixelHeight, "pixelHeight");
            this.pixelHeight.Name = "pixelHeight";
            this.pixelHeight.TextChanged += new System.EventHandler(this.pixelHeight_TextChanged);
            // 
            // pixelWidth
            // 
            resources.ApplyResources(this.pixelWidth, "pixelWidth");
            this.pixelWidth.Name = "pixelWidth";
            this.pixelWidth.TextChanged += new System.EventHandler(this.pixelWidth_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pixelPresetsHost
            // 
            resources.ApplyResources(this.pixelPresetsHost, "pixelPresetsHost");
            this.pixelPresetsHost.Name = "pixelPresetsHost";
            this.pixelPresetsHost.Child = this.pixelPresets;
            // 
            // printHeight
            // 
            resources.ApplyResources(this.printHeight, "printHeight");
            this.printHeight.Name = "printHeight";
            this.printHeight.TextChanged += new System.EventHandler(this.printHeight_TextChanged);
            // 
            // printWidth
            // 
            resources.ApplyResources(this.printWidth, "printWidth");
            this.printWidth.Name = "printWidth";
            this.printWidth.TextChanged += new System.EventHandler(this.printWidth_TextChanged);
            // 
            // printRadio
            // 
            resources.ApplyResources(this.printRadio, "printRadio");
            this.printRadio.Name = "printRadio";
            this.printRadio.TabStop = true;
            this.printRadio.UseVisualStyleBackColor = true;
            this.printRadio.CheckedChanged += new System.EventHandler(this.printRadio_CheckedChanged);
            // 
            // printGroup
            // 
            this.printGroup.Controls.Add(this.labelHeightUnit);
            this.printGroup.Controls.Add(this.labelWidthUnit);
            this.printGroup.Controls.Add(this.printPresetsHost);
            this.printGroup.Controls.Add(this.printHeight);
            this.printGroup.Controls.Add(this.printWidth);
            this.printGroup.Controls.Add(this.label4);
            this.printGroup.Controls.Add(this.label5);
            this.printGroup.Controls.Add(this.label6);
            this.printGroup.Controls.Add(this.printRadio);
            resources.ApplyResources(this.printGroup, "printGroup");
            this.printGroup.Name = "printGroup";
            this.printGroup.TabStop = false;
            // 
            // labelHeightUnit
            // 
            resources.ApplyResources(this.labelHeightUnit, "labelHeightUnit");
            this.labelHeightUnit.Name = "labelHeightUnit";
            // 
            // labelWidthUnit
            // 
            resources.ApplyResources(this.labelWidthUnit, "labelWidthUnit");
            this.labelWidthUnit.Name = "labelWidthUnit";
            // 
            // printPresetsHost
            // 
            resources.ApplyResources(this.printPresetsHost, "printPresetsHost");
            this.printPresetsHost.Name = "printPresetsHost";
            this.printPresetsHost.Child = this.printPresets;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // resolution
            // 
            resources.ApplyResources(this.resolution, "resolution");
            this.resolution.Name = "resolution";
            this.resolution.TextChanged += new System.EventHandler(this.resolution_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.Click += new System.EventHandler(this.label7_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // resolutionPreset
            // 
            this.resolutionPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resolutionPreset.FormattingEnabled = true;
            resources.ApplyResources(this.resolutionPreset, "resolutionPreset");
            this.resolutionPreset.Name = "resolutionPreset";
            this.resolutionPreset.SelectedIndexChanged += new System.EventHandler(this.resolutionPreset_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.resolutionPreset);
            this.groupBox1.Controls.Add(this.resolution);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // PublishAreaDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.printGroup);
            this.Controls.Add(this.pixelGroup);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishAreaDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PublishAreaDialog_FormClosed);
            this.Load += new System.EventHandler(this.PublishAreaDialog_Load);
            this.pixelGroup.ResumeLayout(false);
            this.pixelGroup.PerformLayout();
            this.printGroup.ResumeLayout(false);
            this.printGroup.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton pixelRadio;
        private System.Windows.Forms.GroupBox pixelGroup;
        private System.Windows.Forms.TextBox pixelHeight;
        private System.Windows.Forms.TextBox pixelWidth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private LivePreviewComboBox pixelPresets;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox printHeight;
        private System.Windows.Forms.TextBox printWidth;
        private LivePreviewComboBox printPresets;
        private System.Windows.Forms.RadioButton printRadio;
        private System.Windows.Forms.GroupBox printGroup;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox resolution;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox resolutionPreset;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Integration.ElementHost pixelPresetsHost;
        private System.Windows.Forms.Integration.ElementHost printPresetsHost;
        private System.Windows.Forms.Label labelHeightUnit;
        private System.Windows.Forms.Label labelWidthUnit;
    }
}
