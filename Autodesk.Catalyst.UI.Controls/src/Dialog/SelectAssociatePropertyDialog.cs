/*
 * Shows the caller's Property objects in a list box and lets the user pick one. The constructor
 * copies them into mProperties, fills the list box from that list and preselects the first entry.
 * SelectedProperty reads the list box's current selection back. The OK and Cancel buttons set the
 * dialog result.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
	/// <summary>
	/// Dialog for selecting associative properties.
	/// </summary>
    public class SelectAssociatePropertyDialog : CommonDialog
	{
		/// <summary>
		/// Needed for designer.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ListBox listBoxProperties;
		private Label label1;
		private Button buttonOk;
		private Button buttonCancel;

		private List<Property> mProperties = new List<Property>();

		/// <summary>
		/// Initializes a new instance of SelectAssociatePropertyDialog.
		/// </summary>
		public SelectAssociatePropertyDialog(IEnumerable<Property> properties)
		{
			InitializeComponent();

			// AddRange enumerates the passed sequence once and keeps its own list, so later
			// changes to the caller's collection do not reach the list box; a null argument throws
			// here.
			mProperties.AddRange(properties);
			// Each item shows the text of its DisplayName property.
			listBoxProperties.DisplayMember = "DisplayName";
			listBoxProperties.ValueMember = "Key";
			PropulateListBox();
		}

		/// <summary>
		/// Selected property.
		/// </summary>
		public Property SelectedProperty
		{
			get
			{
				if (listBoxProperties.SelectedItem != null)
				{
					return listBoxProperties.SelectedItem as Property;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Propulate the list-box based on the saved list of Propeties.
		/// </summary>
		private void PropulateListBox()
		{
			listBoxProperties.Items.Clear();
			foreach (Property property in mProperties)
			{
				listBoxProperties.Items.Add(property);
			}

			if (listBoxProperties.Items.Count > 0)
			{
				// After construction SelectedProperty is non-null whenever at least one property
				// was given; with none it returns null.
				listBoxProperties.SetSelected(0, true);
			}
		}

		/// <summary>
		/// Clean up resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer generated method; initialize the components of this form.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAssociatePropertyDialog));

			this.listBoxProperties = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBoxProperties
			// 
			this.listBoxProperties.FormattingEnabled = true;
			resources.ApplyResources(this.listBoxProperties, "listBoxProperties");
			this.listBoxProperties.Name = "listBoxProperties";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// SelectAssociatePropertyDialog
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBoxProperties);
			this.Name = "SelectAssociatePropertyDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
	}
}
