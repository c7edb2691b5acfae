/*
 * Option panel that adds a publish-annotations check box to the common publish dialog. Once placed
 * on that dialog it listens for content type changes and allows annotations only for the current
 * snapshot. The check box state is copied into DWF publish options, and it is saved to and loaded
 * from cached settings under two keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Objects;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.UI
{
	public class DWFOptionPanel : System.Windows.Forms.UserControl, IOptionPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkBoxPublishAnnotations;

		public DWFOptionPanel()
		{
			InitializeComponent();
		}

        #region IOptionPanel implement

        /// <summary>
        /// All content and the current storyboard force annotations off and lock the box; the
        /// current snapshot turns it on and unlocks it; other values leave it unchanged.
        /// </summary>
        public void SetPublishContent(ContentType type)
		{
			switch (type)
			{
				case ContentType.ALL:
				case ContentType.MODEL_CURRENT_STORYBOARD:
					this.checkBoxPublishAnnotations.Checked = false;
					this.checkBoxPublishAnnotations.Enabled = false;
					break;
				case ContentType.MODEL_CURRENT_SNAPSHOT:
					this.checkBoxPublishAnnotations.Checked = true;
					this.checkBoxPublishAnnotations.Enabled = true;
					break;
				default:
					break;
			}
		}

		public System.Windows.Forms.Control Control
		{
			get
			{
				return this;
			}
		}

		public void UpdateOptions(PublishOptions options)
		{
			// Expects DWF options; the box's checked state becomes PublishAnnotations.
			DWFPublishOptions publishOptions = options as DWFPublishOptions;
			publishOptions.PublishAnnotations = this.checkBoxPublishAnnotations.Checked;
		}

		/// <summary>
		/// The single check box cannot hold an invalid value, so validation always passes and there
		/// is nothing to revert.
		/// </summary>
		public bool ValidateOptions()
		{
			return true;
		}

		public void RevertInvalidOptions()
		{
		}

		/// <summary>
		/// Saves both the enabled and checked states, so a reload restores the lock set by the last
		/// content type.
		/// </summary>
		public void SaveSettings(CachedSettings settings)
		{
			if (settings == null)
			{
				return;
			}
			settings.SaveBoolean("PublishAnnotationEnabled", this.checkBoxPublishAnnotations.Enabled);
			settings.SaveBoolean("PublishAnnotation", this.checkBoxPublishAnnotations.Checked);
		}

		public void LoadSettings(CachedSettings settings)
		{
			if (settings == null)
			{
				return;
			}
			// Without saved settings the designer defaults stay.
			if (settings.HasSettings)
			{
				this.checkBoxPublishAnnotations.Enabled = settings.LoadBoolean("PublishAnnotationEnabled");
				this.checkBoxPublishAnnotations.Checked = settings.LoadBoolean("PublishAnnotation");
			}
		}
		#endregion

		#region Event handler

		private void CommonPublishDialog_OnContentTypeChanged(ContentTypeChangedEventArgs e)
		{
			this.SetPublishContent(e.PublishContent);
		}
        #endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DWFOptionPanel));
			this.checkBoxPublishAnnotations = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBoxPublishAnnotations
			// 
			resources.ApplyResources(this.checkBoxPublishAnnotations, "checkBoxPublishAnnotations");
			this.checkBoxPublishAnnotations.Name = "checkBoxPublishAnnotations";
			this.checkBoxPublishAnnotations.UseVisualStyleBackColor = true;
			// 
			// DWFOptionPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxPublishAnnotations);
			this.Name = "DWFOptionPanel";
			this.ParentChanged += new System.EventHandler(this.DWFOptionPanel_ParentChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void DWFOptionPanel_ParentChanged(object sender, EventArgs e)
		{
			// Only a CommonPublishDialog parent raises content type changes; any other parent
			// leaves the panel unsubscribed.
			CommonPublishDialog parent = this.ParentForm as CommonPublishDialog;
			if (parent != null)
			{
				parent.OnContentTypeChanged += new ContentTypeChangedEventHandler(CommonPublishDialog_OnContentTypeChanged);
			}
		}
	}
}
