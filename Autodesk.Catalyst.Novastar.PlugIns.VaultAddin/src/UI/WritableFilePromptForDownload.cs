using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
	/// <summary>
	/// Summary description for WritableFilePromptForDownload.
	/// </summary>
	public class WritableFilePromptForDownload : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelPrompt;
		private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button buttonYesToAll;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button buttonNoToAll;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WritableFilePromptForDownload));
			this.labelPrompt = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.button1 = new System.Windows.Forms.Button();
			this.buttonYesToAll = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.buttonNoToAll = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelPrompt
			// 
			resources.ApplyResources(this.labelPrompt, "labelPrompt");
			this.labelPrompt.Name = "labelPrompt";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// buttonYesToAll
			// 
			resources.ApplyResources(this.buttonYesToAll, "buttonYesToAll");
			this.buttonYesToAll.Name = "buttonYesToAll";
			this.buttonYesToAll.UseVisualStyleBackColor = true;
			this.buttonYesToAll.Click += new System.EventHandler(this.buttonYesToAll_Click);
			// 
			// button3
			// 
			this.button3.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// buttonNoToAll
			// 
			resources.ApplyResources(this.buttonNoToAll, "buttonNoToAll");
			this.buttonNoToAll.Name = "buttonNoToAll";
			this.buttonNoToAll.UseVisualStyleBackColor = true;
			this.buttonNoToAll.Click += new System.EventHandler(this.buttonNoToAll_Click);
			// 
			// WritableFilePromptForDownload
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonNoToAll);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.buttonYesToAll);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelPrompt);
			this.Name = "WritableFilePromptForDownload";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">local workspace file path.</param>
		public WritableFilePromptForDownload(string filePath)
		{
			InitializeComponent();
			System.Drawing.Bitmap bitmap = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Warning.Handle);
			pictureBox1.Image = bitmap;
			// The resource text is a format string whose {0} receives the file path; a stray brace
			// in the localized text would throw a FormatException here.
			labelPrompt.Text = string.Format(labelPrompt.Text, filePath);
		}
		private void buttonYesToAll_Click(object sender, System.EventArgs e)
		{
			// Only the two "to all" buttons set Result; Yes and No close through their
			// DialogResult and leave Result at its default, so callers need to check both.
			Result = WritableFilePromptResult.YesToAll;
			// We prevent any default assumptions by setting the Form's DialogResult to None
			// and manually closing the form.
			this.DialogResult = DialogResult.None;
			Close();
		}

        /// <summary>
        /// Result.
        /// </summary>
		public WritableFilePromptResult Result { get; set; }

		private void buttonNoToAll_Click(object sender, System.EventArgs e)
		{
			Result = WritableFilePromptResult.NoToAll;
			// We prevent any default assumptions by setting the Form's DialogResult to None
			// and manually closing the form.
			this.DialogResult = DialogResult.None;
			Close();
		}
	}
}
