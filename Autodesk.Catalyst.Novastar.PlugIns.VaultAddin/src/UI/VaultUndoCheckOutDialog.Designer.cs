using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI 
{
    /// <summary>
    /// Provides the UI for the undo check out operation
    /// </summary>
    partial class VaultUndoCheckOutDialog :
        Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///Releases the resources used by the VaultUndoCheckOut.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultUndoCheckOutDialog));
            this.checkBoxReplaceWorkingCopy = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fileViewControl = new Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI.FileViewControl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxReplaceWorkingCopy
            // 
            resources.ApplyResources(this.checkBoxReplaceWorkingCopy, "checkBoxReplaceWorkingCopy");
            this.checkBoxReplaceWorkingCopy.Checked = true;
            this.checkBoxReplaceWorkingCopy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxReplaceWorkingCopy.Name = "checkBoxReplaceWorkingCopy";
            this.checkBoxReplaceWorkingCopy.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.fileViewControl);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // fileViewControl
            // 
            resources.ApplyResources(this.fileViewControl, "fileViewControl");
            this.fileViewControl.Name = "fileViewControl";
            // 
            // VaultUndoCheckOutDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxReplaceWorkingCopy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "VaultUndoCheckOutDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.CheckBox checkBoxReplaceWorkingCopy;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI.FileViewControl fileViewControl;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
