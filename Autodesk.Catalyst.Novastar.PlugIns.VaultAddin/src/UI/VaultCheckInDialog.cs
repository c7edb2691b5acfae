/*
 * Modal form that shows a VaultCheckInOptions object and, on OK, writes the edited comments and
 * two flags back into that same object. The caller keeps its options reference or reads
 * CheckInOptions after the dialog closes. The two checkboxes are kept mutually exclusive by their
 * click handlers. An optional callback runs inside the OK handler with the updated options, and a
 * false result turns the dialog's result into Abort instead of OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
    public class VaultCheckInDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        /// <summary>
        /// With no callback, OK simply closes with the DialogResult.OK set on the button in
        /// InitializeComponent.
        /// </summary>
        public VaultCheckInDialog(VaultCheckInOptions checkInOptions, OkButtonCallBackMethod callbackMethod = null)
        {
            InitializeComponent();
            //the control's default icon is application's first icon
            //seems that the icon setting in form designer does not take any effect
            this.Icon = Properties.Resources.Application32;

            mCheckInOptions = checkInOptions;

            mCallbackMethod = callbackMethod;

            // The comments box and the file view both start from the options passed in.
            this.textBoxComments.Text = mCheckInOptions.Comments;
            fileViewControl.InitializeControl(mCheckInOptions);
        }

        public VaultCheckInOptions CheckInOptions
        {
            get { return mCheckInOptions; }
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler; setting Abort
        /// below still closes it, but with Abort as the result.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

            mCheckInOptions.KeepCheckedOut = this.checkBoxKeepCheckedOut.Checked;
            mCheckInOptions.CloseFileAndDeleteLocalCopies = this.checkBoxDeleteWorkingFiles.Checked;
            // Trimming turns whitespace-only input into an empty string.
            mCheckInOptions.Comments = this.textBoxComments.Text.Trim();

            if (mCallbackMethod != null)
            {
                // The callback sees the options already updated from the controls above.
                Boolean success = mCallbackMethod(mCheckInOptions);
                if (!success)
                    this.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// Click fires after the check state has toggled, so Checked is the new value; setting the
        /// other box's Checked in code raises no Click, so the two handlers don't call each other.
        /// </summary>
        private void checkBoxKeepCheckedOut_Click(object sender, EventArgs e)
        {
            if (this.checkBoxKeepCheckedOut.Checked)
            {
                this.checkBoxDeleteWorkingFiles.Checked = false;
            }
        }

        private void checkBoxDeleteWorkingFiles_Click(object sender, EventArgs e)
        {
            if (this.checkBoxDeleteWorkingFiles.Checked)
            {
                this.checkBoxKeepCheckedOut.Checked = false;
            }
        }

        /// <summary>
        /// Moves focus to the comments box once the form is visible, so typing goes there first.
        /// </summary>
        private void VaultCheckInDialog_Shown(object sender, EventArgs e)
        {
            this.textBoxComments.Focus();
        }

        #region private fields
        private VaultCheckInOptions mCheckInOptions;

        /// <summary>
        /// Null when the constructor got no callback; then OK does nothing beyond copying the
        /// options.
        /// </summary>
        private OkButtonCallBackMethod mCallbackMethod;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxKeepCheckedOut;
        private System.Windows.Forms.CheckBox checkBoxDeleteWorkingFiles;
        private System.Windows.Forms.TextBox textBoxComments;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxFileView;
        private Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI.FileViewControl fileViewControl;

        #endregion private fields

        #region Handle windows designer stuff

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
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultCheckInDialog));
            this.checkBoxKeepCheckedOut = new System.Windows.Forms.CheckBox();
            this.checkBoxDeleteWorkingFiles = new System.Windows.Forms.CheckBox();
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxFileView = new System.Windows.Forms.GroupBox();
            this.fileViewControl = new Autodesk.Catalyst.Talrerex.PlugIns.VaultAddin.UI.FileViewControl();
            this.groupBoxFileView.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxKeepCheckedOut
            // 
            resources.ApplyResources(this.checkBoxKeepCheckedOut, "checkBoxKeepCheckedOut");
            this.checkBoxKeepCheckedOut.Name = "checkBoxKeepCheckedOut";
            this.checkBoxKeepCheckedOut.UseVisualStyleBackColor = true;
            this.checkBoxKeepCheckedOut.Click += new System.EventHandler(this.checkBoxKeepCheckedOut_Click);
            // 
            // checkBoxDeleteWorkingFiles
            // 
            resources.ApplyResources(this.checkBoxDeleteWorkingFiles, "checkBoxDeleteWorkingFiles");
            this.checkBoxDeleteWorkingFiles.Name = "checkBoxDeleteWorkingFiles";
            this.checkBoxDeleteWorkingFiles.UseVisualStyleBackColor = true;
            this.checkBoxDeleteWorkingFiles.Click += new System.EventHandler(this.checkBoxDeleteWorkingFiles_Click);
            // 
            // textBoxComments
            // 
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.Name = "textBoxComments";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxFileView
            // 
            resources.ApplyResources(this.groupBoxFileView, "groupBoxFileView");
            this.groupBoxFileView.Controls.Add(this.fileViewControl);
            this.groupBoxFileView.Name = "groupBoxFileView";
            this.groupBoxFileView.TabStop = false;
            // 
            // fileViewControl
            // 
            resources.ApplyResources(this.fileViewControl, "fileViewControl");
            this.fileViewControl.Name = "fileViewControl";
            // 
            // VaultCheckInDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxFileView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxComments);
            this.Controls.Add(this.checkBoxDeleteWorkingFiles);
            this.Controls.Add(this.checkBoxKeepCheckedOut);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "VaultCheckInDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Shown += new System.EventHandler(this.VaultCheckInDialog_Shown);
            this.groupBoxFileView.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
