/*
 * Shows the document's rendering styles as a large-icon list and lets the user pick one, create,
 * edit or delete styles, and return the selection through Style. The first entry is a clear entry
 * with no Tag, so choosing it makes Style null. Each other entry carries its RenderingStyleHandle
 * in Tag and its thumbnail in ilLarge under the style's UniqueIdentifier. A thumbnail comes from
 * the style's LargeImage, or is rendered at 32x32 by the shared PreviewRenderingStyle and stored
 * back on the style. The New, Edit and Delete buttons run application commands and then bring the
 * list and image list in line with the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Styles.Utilities;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
	public class SelectRenderingStyleDialog : CommonDialog
	{
		#region Declarations
		/// <summary>
		/// Source of the style handles listed by InitListView and UpdateListView.
		/// </summary>
		ModelDocument mModelDocument = null;
		/// <summary>
		/// Written only by the Style setter and read only when the dialog is shown, to preselect
		/// the matching entry.
		/// </summary>
		RenderingStyleHandle mActiveStyle = null;
		/// <summary>
		/// One renderer reused for every missing thumbnail, each time pointed at a different style
		/// before rendering.
		/// </summary>
		PreviewRenderingStyle mPreviewRenderingStyle = null;

		IContainer components;
		System.Windows.Forms.Button mCancelBtn;
		System.Windows.Forms.Button mOKBtn;
		System.Windows.Forms.ListView lwRenderingStyle;
		System.Windows.Forms.ImageList ilLarge;
		private System.Windows.Forms.Button btnNewStyle;
		private System.Windows.Forms.Button btnEditStyle;
		private System.Windows.Forms.Button btnDeleteStyle;
		private System.Windows.Forms.Button mHelpButton;
		#endregion

		public override string ContextID { get { return "LINK_ID_APPEARANCESTYLE"; } }

		#region Constructors
		/// <summary>
		/// InitializeComponent has to run first, because it creates the list and image list that
		/// InitListView fills. The preview renderer has to exist before InitListView, which uses it
		/// for styles without a LargeImage.
		/// </summary>
		public SelectRenderingStyleDialog(ModelDocument modelDocument)
		{
			InitializeComponent();
			UserControl userControl = new UserControl();
			mPreviewRenderingStyle = new PreviewRenderingStyle(userControl);
			mModelDocument = modelDocument;
			InitListView();
			new Autodesk.Catalyst.Components.Controls.Objects.FullToolTip { Title = Properties.Resources.NewStyleTooltip }.SetToolTip(btnNewStyle);
			new Autodesk.Catalyst.Components.Controls.Objects.FullToolTip { Title = Properties.Resources.EditStyleTooltip }.SetToolTip(btnEditStyle);
			new Autodesk.Catalyst.Components.Controls.Objects.FullToolTip { Title = Properties.Resources.DeleteStyleTooltip }.SetToolTip(btnDeleteStyle);
			mHelpButton.Image = HelpTopicImage;
		}
		#endregion

		#region Propeties
		/// <summary>
		/// The getter reads the live selection, not the value given to the setter. It returns null
		/// when nothing is selected or when the clear entry, whose Tag is null, is selected.
		/// MultiSelect is off, so at most one item is selected.
		/// </summary>
		public RenderingStyleHandle Style
		{
			get
			{
				if (lwRenderingStyle.SelectedItems.Count > 0)
				{
					return lwRenderingStyle.SelectedItems[0].Tag as RenderingStyleHandle;
				}
				return null;
			}
			set { mActiveStyle = value; }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Adds the clear entry first, at image index 0 if its bitmap exists, and then one entry
		/// per handle in the document's order. A thumbnail rendered here is saved on the style, so
		/// a later opening of the dialog can reuse it instead of rendering it again.
		/// </summary>
		private void InitListView()
		{
			int nImageIndex = 0;
			ListViewItem lvi = new ListViewItem(Properties.Resources.ClearStyleText);
			Bitmap bitmap = Properties.Resources.ClearStyle;
			if (bitmap != null)
			{
				this.ilLarge.Images.Add(bitmap);
				lvi.ImageIndex = nImageIndex++;
			}
			this.lwRenderingStyle.Items.Add(lvi);
			foreach (RenderingStyleHandle style in mModelDocument.RenderingStyleHandles)
			{
				lvi = new ListViewItem(style.Style.Name);
				string id = style.Style.UniqueIdentifier;
				bitmap = (Bitmap)style.Style.LargeImage;
				if (bitmap == null)
				{
					mPreviewRenderingStyle.RenderingStyle = style.Style;
					bitmap = (Bitmap)mPreviewRenderingStyle.RenderPreviewImage(32, 32);
					style.Style.LargeImage = bitmap;
				}
				if (bitmap != null)
				{
					this.ilLarge.Images.Add(id, bitmap);
					lvi.ImageKey = id;
				}

				lvi.Tag = style;
				this.lwRenderingStyle.Items.Add(lvi);
			}
		}

		/// <summary>
		/// Adds only the handles that are not already tagged on an item, comparing by reference
		/// with a linear scan, so existing entries keep their position. Items whose handles have
		/// left the document are not removed here.
		/// </summary>
		private void UpdateListView()
		{
			foreach (RenderingStyleHandle style in mModelDocument.RenderingStyleHandles)
			{
				bool bFound = false;
				foreach (ListViewItem lvi in lwRenderingStyle.Items)
				{
					if (lvi.Tag == style)
					{
						bFound = true;
						break;
					}
				}
				if (!bFound)
				{
					string ID = style.Style.UniqueIdentifier;
					ListViewItem lvi = new ListViewItem(style.Style.Name);
					Bitmap bitmap = style.Style.LargeImage;
					if (bitmap == null)
					{
						mPreviewRenderingStyle.RenderingStyle = style.Style;
						bitmap = mPreviewRenderingStyle.RenderPreviewImage(32, 32);
						style.Style.LargeImage = bitmap;
					}
					if (bitmap != null)
					{
						ilLarge.Images.Add(ID, bitmap);
						lvi.ImageKey = ID;
					}
					lvi.Tag = style;

					lwRenderingStyle.Items.Add(lvi);
				}
			}
		}

		/// <summary>
		/// Both OK and double-click end here with an OK result. The caller then reads Style from
		/// the selection that remains.
		/// </summary>
		private void DoClose()
		{
			PreviewRenderingStyle.Clear();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Event Handeler
		private void mOKBtn_Click(object sender, EventArgs e)
		{
			DoClose();
		}

		private void lwRenderingStyle_DoubleClick(object sender, EventArgs e)
		{
			DoClose();
		}

		/// <summary>
		/// Selects and focuses the item whose Tag is the same handle object as mActiveStyle. If
		/// nothing matches, or no style was given, the list opens with no selection.
		/// </summary>
		private void SelectRenderingStyleDialog_Shown(object sender, EventArgs e)
		{
			if (mActiveStyle != null)
			{
				foreach (ListViewItem item in lwRenderingStyle.Items)
				{
					if (item.Tag == mActiveStyle)
					{
						lwRenderingStyle.Focus();
						item.Selected = true;
						lwRenderingStyle.FocusedItem = item;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The create command takes no argument, so the dialog cannot know which handle is new. It
		/// rescans the document and appends anything not already listed.
		/// </summary>
		private void btnNewStyle_Click(object sender, EventArgs e)
		{
			Application.ApplicationInstance.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCreateNewStyle].Execute();
			UpdateListView();
			lwRenderingStyle.Focus();
		}

		private void btnEditStyle_Click(object sender, EventArgs e)
		{
			var selectedStyle = Style;
			if (selectedStyle != null)
			{
				// After the edit command runs, the thumbnail is rendered again and replaces the
				// image in place at the same key index, so the item's ImageKey still points to it.
				// If the style never had an image, nothing is replaced.
				Application.ApplicationInstance.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEditSelectedStyle].Execute(selectedStyle);
				string id = selectedStyle.Style.UniqueIdentifier;
				ListViewItem selectedItem = lwRenderingStyle.SelectedItems[0];
				mPreviewRenderingStyle.RenderingStyle = selectedStyle.Style;
				Bitmap bitmap = mPreviewRenderingStyle.RenderPreviewImage(32, 32);
				if ((bitmap != null) && (ilLarge.Images.ContainsKey(id)))
				{
					ilLarge.Images[ilLarge.Images.IndexOfKey(id)] = bitmap;
				}
			}
			lwRenderingStyle.Focus();
		}

		private void btnDeleteStyle_Click(object sender, EventArgs e)
		{
			var selectedStyle = Style;
			if (selectedStyle != null)
			{
				// The item and its keyed image are removed once the command call returns.
				Application.ApplicationInstance.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDeleteSelectedStyle].Execute(selectedStyle);
				string id = selectedStyle.Style.UniqueIdentifier;
				ListViewItem selectedItem = lwRenderingStyle.SelectedItems[0];
				lwRenderingStyle.Items.Remove(selectedItem);
				ilLarge.Images.RemoveByKey(id);
			}
			lwRenderingStyle.Focus();
		}

		/// <summary>
		/// Edit and Delete are enabled only for Custom or Global styles. A Reference with exactly
		/// one target is judged by that target instead. No selection, or the clear entry, leaves
		/// both buttons disabled.
		/// </summary>
		private void lwRenderingStyle_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			bool editable = false;
			var selectedStyle = Style;
			if (selectedStyle != null)
			{
				if (selectedStyle.Classification == StyleClassification.Reference && selectedStyle.RefHandles.Count == 1)
				{
					selectedStyle = selectedStyle.RefHandles.First();
				}
				if (selectedStyle.Classification == StyleClassification.Custom || selectedStyle.Classification == StyleClassification.Global)
				{
					editable = true;
				}
			}
			btnDeleteStyle.Enabled = editable;
			btnEditStyle.Enabled = editable;
		}
		#endregion

		#region UI Codes
		/// <summary>
		/// The components container owns ilLarge, so disposing it also releases the thumbnails.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRenderingStyleDialog));
			this.mCancelBtn = new System.Windows.Forms.Button();
			this.mOKBtn = new System.Windows.Forms.Button();
			this.lwRenderingStyle = new System.Windows.Forms.ListView();
			this.ilLarge = new System.Windows.Forms.ImageList(this.components);
			this.btnNewStyle = new System.Windows.Forms.Button();
			this.btnEditStyle = new System.Windows.Forms.Button();
			this.btnDeleteStyle = new System.Windows.Forms.Button();
			this.mHelpButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mCancelBtn
			// 
			resources.ApplyResources(this.mCancelBtn, "mCancelBtn");
			this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelBtn.Name = "mCancelBtn";
			this.mCancelBtn.UseVisualStyleBackColor = true;
			// 
			// mOKBtn
			// 
			resources.ApplyResources(this.mOKBtn, "mOKBtn");
			this.mOKBtn.Name = "mOKBtn";
			this.mOKBtn.UseVisualStyleBackColor = true;
			this.mOKBtn.Click += new System.EventHandler(this.mOKBtn_Click);
			// 
			// lwRenderingStyle
			// 
			this.lwRenderingStyle.LargeImageList = this.ilLarge;
			resources.ApplyResources(this.lwRenderingStyle, "lwRenderingStyle");
			this.lwRenderingStyle.MultiSelect = false;
			this.lwRenderingStyle.Name = "lwRenderingStyle";
			this.lwRenderingStyle.UseCompatibleStateImageBehavior = false;
			this.lwRenderingStyle.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lwRenderingStyle_ItemSelectionChanged);
			this.lwRenderingStyle.DoubleClick += new System.EventHandler(this.lwRenderingStyle_DoubleClick);
			// 
			// ilLarge
			// 
			this.ilLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.ilLarge, "ilLarge");
			this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnNewStyle
			// 
			this.btnNewStyle.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.New;
			resources.ApplyResources(this.btnNewStyle, "btnNewStyle");
			this.btnNewStyle.Name = "btnNewStyle";
			this.btnNewStyle.UseVisualStyleBackColor = true;
			this.btnNewStyle.Click += new System.EventHandler(this.btnNewStyle_Click);
			// 
			// btnEditStyle
			// 
			resources.ApplyResources(this.btnEditStyle, "btnEditStyle");
			this.btnEditStyle.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.Edit;
			this.btnEditStyle.Name = "btnEditStyle";
			this.btnEditStyle.UseVisualStyleBackColor = true;
			this.btnEditStyle.Click += new System.EventHandler(this.btnEditStyle_Click);
			// 
			// btnDeleteStyle
			// 
			resources.ApplyResources(this.btnDeleteStyle, "btnDeleteStyle");
			this.btnDeleteStyle.Image = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.Delete;
			this.btnDeleteStyle.Name = "btnDeleteStyle";
			this.btnDeleteStyle.UseVisualStyleBackColor = true;
			this.btnDeleteStyle.Click += new System.EventHandler(this.btnDeleteStyle_Click);
			// 
			// mHelpButton
			// 
			resources.ApplyResources(this.mHelpButton, "mHelpButton");
			this.mHelpButton.Name = "mHelpButton";
			this.mHelpButton.UseVisualStyleBackColor = true;
			this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
			// 
			// SelectRenderingStyleDialog
			// 
			this.AcceptButton = this.mOKBtn;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelBtn;
			this.Controls.Add(this.mHelpButton);
			this.Controls.Add(this.btnNewStyle);
			this.Controls.Add(this.btnEditStyle);
			this.Controls.Add(this.btnDeleteStyle);
			this.Controls.Add(this.lwRenderingStyle);
			this.Controls.Add(this.mCancelBtn);
			this.Controls.Add(this.mOKBtn);
			this.Name = "SelectRenderingStyleDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.SelectRenderingStyleDialog_Shown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Forwards the click to the base dialog's help handling, which uses ContextID.
		/// </summary>
		private void mHelpButton_Click(object sender, EventArgs e)
		{
			this.OnShowHelpContext(sender, e);
		}
	}
}
