/*
 * Modal Yes/No warning whose message the caller sets through WarningLable. Yes returns
 * DialogResult.Yes and is the accept button. No returns DialogResult.No. The constructor puts the
 * system warning icon into the picture box as a bitmap.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
	public class UpdateDifferentFileWarningDialog : CommonDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox warningIcon;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		private System.Windows.Forms.Label warningLable;
		#region Public methods
		public string WarningLable
		{
			get { return this.warningLable.Text; }
			set { this.warningLable.Text = value; }
		}


		#endregion
		#region Constructor

		public UpdateDifferentFileWarningDialog()
		{
			InitializeComponent();
			Icon icon = SystemIcons.Warning;
			// The PictureBox needs an Image, so the icon handle is converted into a Bitmap.
			Bitmap bitmap = Bitmap.FromHicon(icon.Handle);
			this.warningIcon.Image = bitmap;
		}

		#endregion

		#region Window UI Codes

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDifferentFileWarningDialog));
			this.warningIcon = new System.Windows.Forms.PictureBox();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.warningLable = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// warningIcon
			// 
			resources.ApplyResources(this.warningIcon, "warningIcon");
			this.warningIcon.Name = "warningIcon";
			this.warningIcon.TabStop = false;
			// 
			// buttonYes
			// 
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.UseVisualStyleBackColor = true;
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.buttonNo, "buttonNo");
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.UseVisualStyleBackColor = true;
			// 
			// warningLable
			// 
			resources.ApplyResources(this.warningLable, "warningLable");
			this.warningLable.Name = "warningLable";
			// 
			// UpdateDifferentFileWarningDialog
			// 
			this.AcceptButton = this.buttonYes;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.warningLable);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.warningIcon);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateDifferentFileWarningDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
