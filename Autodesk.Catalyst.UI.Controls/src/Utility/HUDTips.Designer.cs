using System;
using System.ComponentModel;

using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
	public partial class HUDTips
	{
		private System.ComponentModel.IContainer components;
		private TextTip mTextTips;
		#region UI Codes

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HUDTips));
			this.mTextTips = new Autodesk.Catalyst.UI.Controls.Utility.TextTip();
			this.SuspendLayout();
			// 
			// mTextTips
			// 
			this.mTextTips.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			resources.ApplyResources(this.mTextTips, "mTextTips");
			this.mTextTips.Name = "mTextTips";
			this.mTextTips.TipText = "";
			this.mTextTips.SizeChanged += new System.EventHandler(this.mTextTips_SizeChanged);
			// 
			// HUDTips
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.mTextTips);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HUDTips";
			this.Opacity = 0.7;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
