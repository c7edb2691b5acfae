/*
 * Shows a checkbox dialog that lets the user choose which of the handler's properties are
 * published. On load it builds a two-level tree, with one category node per property set and one
 * child per property. Each child is tagged with its Property and checked from AllowPublish. The
 * check handlers and the Select All, Invert and Reset buttons keep each category checked only when
 * all its children are. Two radio buttons set Valued: when it is true, the tree and its buttons
 * are disabled and the handler supplies the count. OK copies each child's check back into
 * AllowPublish.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Resources = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
	public class PropertyFilterDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
	{
		private System.ComponentModel.IContainer components;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Catalyst.Novastar.UI.Commands.Dialog.PropertyFilterDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.lableSelectedNumber = new System.Windows.Forms.Label();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnInvertSelection = new System.Windows.Forms.Button();
			this.propertyTree = new System.Windows.Forms.TreeView();
			this.radioPublishFilters = new System.Windows.Forms.RadioButton();
			this.radioPublishValues = new System.Windows.Forms.RadioButton();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.Name = "label1";
			// 
			// lableSelectedNumber
			// 
			resources.ApplyResources(this.lableSelectedNumber, "lableSelectedNumber");
			this.lableSelectedNumber.Name = "lableSelectedNumber";
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.btnReset);
			this.groupBox.Controls.Add(this.btnSelectAll);
			this.groupBox.Controls.Add(this.btnInvertSelection);
			this.groupBox.Controls.Add(this.propertyTree);
			this.groupBox.Controls.Add(this.radioPublishFilters);
			this.groupBox.Controls.Add(this.radioPublishValues);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// btnReset
			// 
			resources.ApplyResources(this.btnReset, "btnReset");
			this.btnReset.Name = "btnReset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.OnResetButtonClicked);
			// 
			// btnSelectAll
			// 
			resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.OnSelectAllButtonClicked);
			// 
			// btnInvertSelection
			// 
			resources.ApplyResources(this.btnInvertSelection, "btnInvertSelection");
			this.btnInvertSelection.Name = "btnInvertSelection";
			this.btnInvertSelection.UseVisualStyleBackColor = true;
			this.btnInvertSelection.Click += new System.EventHandler(this.OnInvertSelectionButtonClicked);
			// 
			// propertyTree
			// 
			this.propertyTree.CheckBoxes = true;
			resources.ApplyResources(this.propertyTree, "propertyTree");
			this.propertyTree.ItemHeight = 18;
			this.propertyTree.Name = "propertyTree";
			this.propertyTree.ShowNodeToolTips = true;
			this.propertyTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnPropertyTreeItemCheckedBefore);
			this.propertyTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnPropertyTreeItemChecked);
			// 
			// radioPublishFilters
			// 
			resources.ApplyResources(this.radioPublishFilters, "radioPublishFilters");
			this.radioPublishFilters.Name = "radioPublishFilters";
			this.radioPublishFilters.TabStop = true;
			this.radioPublishFilters.UseVisualStyleBackColor = true;
			this.radioPublishFilters.CheckedChanged += new System.EventHandler(this.OnRadioPublishFiltersChecked);
			// 
			// radioPublishValues
			// 
			resources.ApplyResources(this.radioPublishValues, "radioPublishValues");
			this.radioPublishValues.Name = "radioPublishValues";
			this.radioPublishValues.TabStop = true;
			this.radioPublishValues.UseVisualStyleBackColor = true;
			this.radioPublishValues.CheckedChanged += new System.EventHandler(this.OnRadioPublishValuesChecked);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.OnHelp);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// PropertyFilterDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.lableSelectedNumber);
			this.Controls.Add(this.label1);
			this.Name = "PropertyFilterDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lableSelectedNumber;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnInvertSelection;
		private System.Windows.Forms.TreeView propertyTree;
		private System.Windows.Forms.RadioButton radioPublishFilters;
		private System.Windows.Forms.RadioButton radioPublishValues;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;


		private bool mValued;
		/// <summary>
		/// Must be set before the dialog loads, because load, tree filling, counting and help all
		/// call it without a null check.
		/// </summary>
		private IPropertiesFilter mHandler;

		public PropertyFilterDialog()
		{
			InitializeComponent();
		}

		public IPropertiesFilter Handler
		{
			get { return mHandler; }
			set { mHandler = value; }
		}

		public bool Valued
		{
			get { return mValued; }
			set { mValued = value; }
		}
		#region event
		#region form
		private void OnFormLoad(object sender, EventArgs e)
		{
      groupBox.Text = Handler.OnSourceName();
      btnHelp.Image = this.HelpTopicImage;

			this.Icon = Resources.Properties_Filter;

			// Setting these can raise the radio CheckedChanged handlers before the tree is filled,
			// so the count is computed again after PopulateTree.
			radioPublishValues.Checked = Valued;
			radioPublishFilters.Checked = !Valued;

			PopulateTree();
			
			UpdateSelectedNumber();

			btnOK.Focus();
		}

		void OnRadioPublishValuesChecked(object sender, EventArgs e)
		{
			if (radioPublishValues.Checked)
			{
				Valued = true;

				UpdateControlState(false);
				UpdateSelectedNumber();

				if (!radioPublishValues.Focused)
				{
					radioPublishValues.Focus();
				}
			}
		}

		void OnRadioPublishFiltersChecked(object sender, EventArgs e)
		{
			if (radioPublishFilters.Checked)
			{
				Valued = false;

				UpdateControlState(true);
				UpdateSelectedNumber();

				propertyTree.Focus();
			}
		}
		#endregion
		#region property tree
		void OnPropertyTreeItemCheckedBefore(object sender, TreeViewCancelEventArgs e)
		{
			// do nothing
		}

		void OnPropertyTreeItemChecked(object sender, TreeViewEventArgs e)
		{
			// Code that sets Checked, including the cascading sets below, raises AfterCheck with
			// Unknown; returning here stops that recursion.
			if (e.Action == TreeViewAction.Unknown)
			{
				return;
			}

			if (IsCategoryNode(e.Node))
			{
				// For a category click, its children copy its state, e.g. checking "Summary"
				// checks every property under it.
				bool bChecked = e.Node.Checked;

				foreach (TreeNode child in e.Node.Nodes)
				{
					child.Checked = bChecked;
				}
			}
			else
			{
				// For a leaf click, the category is checked only if every sibling is checked; one
				// unchecked sibling leaves it unchecked.
				bool bAllChecked = true;
				TreeNode parent = e.Node.Parent;

				// Parent is not null here because leaves only sit under top-level category nodes.
				foreach (TreeNode child in parent.Nodes)
				{
					bAllChecked = bAllChecked && child.Checked;
				}

				parent.Checked = bAllChecked;
			}

			UpdateSelectedNumber();
		}

		void OnInvertSelectionButtonClicked(object sender, EventArgs e)
		{
			foreach (TreeNode parent in propertyTree.Nodes)
			{
				bool bAllChecked = true;

				// Each child flips, and the category ends checked only if all flipped children are
				// checked, e.g. two unchecked children become checked, so the category becomes
				// checked.
				foreach (TreeNode child in parent.Nodes)
				{
					child.Checked = !child.Checked;

					bAllChecked = bAllChecked && child.Checked;
				}

				parent.Checked = bAllChecked;
			}

			UpdateSelectedNumber();
		}

		void OnSelectAllButtonClicked(object sender, EventArgs e)
		{
			foreach (TreeNode parent in propertyTree.Nodes)
			{
				parent.Checked = true;

				foreach (TreeNode child in parent.Nodes)
				{
					child.Checked = true;
				}
			}

			UpdateSelectedNumber();
		}

		/// <summary>
		/// Restores the checks from AllowPublish, which only OK writes, so the tree returns to its
		/// state when it was opened.
		/// </summary>
		void OnResetButtonClicked(object sender, EventArgs e)
		{
			foreach (TreeNode parent in propertyTree.Nodes)
			{
				bool bAllChecked = true;

				foreach (TreeNode child in parent.Nodes)
				{
					Property property = child.Tag as Property;

					child.Checked = property.AllowPublish;

					bAllChecked = bAllChecked && child.Checked;
				}

				parent.Checked = bAllChecked;
			}

			UpdateSelectedNumber();
		}
		#endregion
		#region button press
		private void OnOK(object sender, EventArgs e)
		{
			// Only leaf checks are written back; category checks are derived and never stored.
			foreach (TreeNode parent in propertyTree.Nodes)
			{
				foreach (TreeNode child in parent.Nodes)
				{
					Property property = child.Tag as Property;

					property.AllowPublish = child.Checked;
				}
			}

			this.DialogResult = DialogResult.OK;

			Close();

		}

		/// <summary>
		/// The tree is discarded without writing back, so the properties keep their previous
		/// AllowPublish values.
		/// </summary>
		private void OnCancel(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void OnHelp(object sender, EventArgs e)
		{
			OnShowHelpContext(sender, e);
		}
		#endregion

		public override void OnShowHelpContext(object sender, EventArgs e)
		{
			Handler.OnHelp();
		}
		#endregion

		private void PopulateTree()
		{
			Autodesk.Catalyst.Components.Interfaces.Core.PropertySets propertySets = Handler.Properties;

			// With no property sets the tree stays empty, and its Tag is not set.
			if (propertySets.Count < 1) // nothing to do 
			{
				return;
			}

			foreach (PropertySet ps in propertySets)
			{
				TreeNode root = null;

				if (ps.Key == Autodesk.Catalyst.Components.Interfaces.Names.PropertySets.SummaryInformation)
				{
					root = propertyTree.Nodes.Add(Resources.PropertyTreeNodeSummary);
				}
				else if (ps.Key == Autodesk.Catalyst.Components.Interfaces.Names.PropertySets.UserDefinedProperties)
				{
					root = propertyTree.Nodes.Add(Resources.PropertyTreeNodeUserDefined);
				}
				else
				{
					// Every set key other than the two named ones gets the same label, so several
					// such sets show as nodes with identical text.
					root = propertyTree.Nodes.Add(Resources.PropertyTreeNodeMisc);
				}

				bool bAllChecked = true;

				foreach (Property p in ps.Properties.Values)
				{
					TreeNode child = root.Nodes.Add(p.Key);

					child.Tag = p;
					child.Checked = p.AllowPublish;

					bAllChecked = bAllChecked && child.Checked;
				}

				root.Tag = ps;
				// A set with no properties leaves bAllChecked true, so its category node shows
				// checked.
				root.Checked = bAllChecked;
			}

			propertyTree.Tag = propertySets;
		}

		private int CalculateSelectedProperties()
		{
			if (Valued)
			{
				// In values mode the handler supplies the number and the tree is ignored.
				return Handler.OnPropertyNumber(true);
			}

			int nCount = 0;

			// Only leaf nodes are counted; category checks would double-count.
			foreach (TreeNode parent in propertyTree.Nodes)
			{
				foreach (TreeNode child in parent.Nodes)
				{
					if (child.Checked)
					{
						++nCount;
					}
				}
			}

			return nCount;
		}

		private bool IsCategoryNode(TreeNode node)
		{
			// PopulateTree tags category nodes with a PropertySet and leaves with a Property, so
			// the tag type tells them apart.
			return (null != (node.Tag as PropertySet));
		}

		private void UpdateSelectedNumber()
		{
			string resource = Resources.PropertySelectedNumber;
			int number = CalculateSelectedProperties();

			// The resource string is expected to hold a {0} placeholder for the number.
			lableSelectedNumber.Text = String.Format(resource, number);
		}

		private void UpdateControlState(bool enabled)
		{
			propertyTree.Enabled = enabled;
			btnInvertSelection.Enabled = enabled;
			btnSelectAll.Enabled = enabled;
			btnReset.Enabled = enabled;
			// The background is greyed with the control color while the tree is disabled.
			propertyTree.BackColor = enabled ? SystemColors.Window : SystemColors.Control;
		}
	}
}
