/*
 * Builds a publish option panel that chooses between the default vector publish path and an
 * enhanced path that needs the source file behind each referenced component of the active 3D model
 * sheet. The constructor enables the enhanced checkbox only if every referenced component carries
 * ReferenceKeyManagerInformation. If so, it records each component's source file twice, as an
 * original and an active copy, and grades each one. Ticking the checkbox fills the list view once
 * and enables the controls. Browse replaces a file in the active copy, and the parent dialog's OK
 * button is enabled only while every active entry is Ready.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IO = System.IO;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.UI.Controls.Utility;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.UI
{
	/// <summary>
	/// Acts as an IOptionPanel for CommonPublishDialog, and controls that dialog's OK button
	/// through mParentDialog.OkButtonEnabled.
	/// </summary>
	public class VectorOptionPanel : System.Windows.Forms.UserControl, Autodesk.Catalyst.Novastar.UI.Publish.Objects.IOptionPanel	
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.CheckBox checkBoxEnhanceVector;
		private System.Windows.Forms.GroupBox groupModelReference;
		private System.Windows.Forms.ListView listViewFileInfo;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.ImageList imageListStatus;
		private System.Windows.Forms.CheckBox checkBoxSaveBrep;

		private System.Drawing.Size mCurrentWindowSize;
		private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
		private Autodesk.Catalyst.Novastar.UI.Publish.UI.CommonPublishDialog mParentDialog;

		/// <summary>
		/// Built in parallel with mActiveSourceFilesInformation, one entry per referenced component
		/// in the same order. Browse never changes it, so later checks still compare against the
		/// recorded name and timestamp.
		/// </summary>
		private System.Collections.Generic.List<SourceFileInformation> mOriginalSourceFilesInformation; 
		/// <summary>
		/// The copy that Browse edits. A list item's Tag holds the entry's index, which is valid in
		/// both lists. It stays null when the enhanced path is unavailable.
		/// </summary>
		private System.Collections.Generic.List<SourceFileInformation> mActiveSourceFilesInformation; 

		private System.Windows.Forms.PictureBox pictureBoxWaring;
		/// <summary>
		/// Makes ShowReferenceFilesInfo fill the list only once, so toggling the checkbox does not
		/// add duplicate rows.
		/// </summary>
		private bool mHasShownReferences;

		private System.Windows.Forms.GroupBox groupBoxEdges;
		private System.Windows.Forms.GroupBox groupBoxSilhouette;
		private System.Windows.Forms.Label labelWidthSilhuoette;
		private System.Windows.Forms.NumericUpDown numericUpDownWidthSilhuoette;
		private System.Windows.Forms.GroupBox groupBoxInternal;
		private System.Windows.Forms.Label labelInternalWidth;
		private System.Windows.Forms.NumericUpDown numericUpDownWidthInternal;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VectorOptionPanel));
			this.checkBoxEnhanceVector = new System.Windows.Forms.CheckBox();
			this.groupModelReference = new System.Windows.Forms.GroupBox();
			this.checkBoxSaveBrep = new System.Windows.Forms.CheckBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.listViewFileInfo = new System.Windows.Forms.ListView();
			this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
			this.pictureBoxWaring = new System.Windows.Forms.PictureBox();
			this.groupBoxEdges = new System.Windows.Forms.GroupBox();
			this.groupBoxSilhouette = new System.Windows.Forms.GroupBox();
			this.labelWidthSilhuoette = new System.Windows.Forms.Label();
			this.numericUpDownWidthSilhuoette = new System.Windows.Forms.NumericUpDown();
			this.groupBoxInternal = new System.Windows.Forms.GroupBox();
			this.labelInternalWidth = new System.Windows.Forms.Label();
			this.numericUpDownWidthInternal = new System.Windows.Forms.NumericUpDown();
			this.groupModelReference.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaring)).BeginInit();
			this.groupBoxEdges.SuspendLayout();
			this.groupBoxSilhouette.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidthSilhuoette)).BeginInit();
			this.groupBoxInternal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidthInternal)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxEnhanceVector
			// 
			resources.ApplyResources(this.checkBoxEnhanceVector, "checkBoxEnhanceVector");
			this.checkBoxEnhanceVector.Name = "checkBoxEnhanceVector";
			this.checkBoxEnhanceVector.UseVisualStyleBackColor = true;
			this.checkBoxEnhanceVector.CheckedChanged += new System.EventHandler(this.checkBoxEnhanceVector_CheckedChanged);
			// 
			// groupModelReference
			// 
			this.groupModelReference.Controls.Add(this.checkBoxSaveBrep);
			this.groupModelReference.Controls.Add(this.buttonBrowse);
			this.groupModelReference.Controls.Add(this.listViewFileInfo);
			resources.ApplyResources(this.groupModelReference, "groupModelReference");
			this.groupModelReference.Name = "groupModelReference";
			this.groupModelReference.TabStop = false;
			// 
			// checkBoxSaveBrep
			// 
			resources.ApplyResources(this.checkBoxSaveBrep, "checkBoxSaveBrep");
			this.checkBoxSaveBrep.Name = "checkBoxSaveBrep";
			this.checkBoxSaveBrep.UseVisualStyleBackColor = true;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Image = global::Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.Browser;
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// listViewFileInfo
			// 
			resources.ApplyResources(this.listViewFileInfo, "listViewFileInfo");
			this.listViewFileInfo.Name = "listViewFileInfo";
			this.listViewFileInfo.UseCompatibleStateImageBehavior = false;
			this.listViewFileInfo.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewFileInfo_ItemSelectionChanged);
			// 
			// imageListStatus
			// 
			this.imageListStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageListStatus, "imageListStatus");
			this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pictureBoxWaring
			// 
			this.pictureBoxWaring.Image = global::Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.Warn;
			resources.ApplyResources(this.pictureBoxWaring, "pictureBoxWaring");
			this.pictureBoxWaring.Name = "pictureBoxWaring";
			this.pictureBoxWaring.TabStop = false;
			// 
			// groupBoxEdges
			// 
			this.groupBoxEdges.Controls.Add(this.groupBoxSilhouette);
			this.groupBoxEdges.Controls.Add(this.groupBoxInternal);
			resources.ApplyResources(this.groupBoxEdges, "groupBoxEdges");
			this.groupBoxEdges.Name = "groupBoxEdges";
			this.groupBoxEdges.TabStop = false;
			// 
			// groupBoxSilhouette
			// 
			this.groupBoxSilhouette.Controls.Add(this.labelWidthSilhuoette);
			this.groupBoxSilhouette.Controls.Add(this.numericUpDownWidthSilhuoette);
			resources.ApplyResources(this.groupBoxSilhouette, "groupBoxSilhouette");
			this.groupBoxSilhouette.Name = "groupBoxSilhouette";
			this.groupBoxSilhouette.TabStop = false;
			// 
			// labelWidthSilhuoette
			// 
			resources.ApplyResources(this.labelWidthSilhuoette, "labelWidthSilhuoette");
			this.labelWidthSilhuoette.Name = "labelWidthSilhuoette";
			// 
			// numericUpDownWidthSilhuoette
			// 
			resources.ApplyResources(this.numericUpDownWidthSilhuoette, "numericUpDownWidthSilhuoette");
			this.numericUpDownWidthSilhuoette.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownWidthSilhuoette.Name = "numericUpDownWidthSilhuoette";
			this.numericUpDownWidthSilhuoette.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// groupBoxInternal
			// 
			this.groupBoxInternal.Controls.Add(this.labelInternalWidth);
			this.groupBoxInternal.Controls.Add(this.numericUpDownWidthInternal);
			resources.ApplyResources(this.groupBoxInternal, "groupBoxInternal");
			this.groupBoxInternal.Name = "groupBoxInternal";
			this.groupBoxInternal.TabStop = false;
			// 
			// labelInternalWidth
			// 
			resources.ApplyResources(this.labelInternalWidth, "labelInternalWidth");
			this.labelInternalWidth.Name = "labelInternalWidth";
			// 
			// numericUpDownWidthInternal
			// 
			resources.ApplyResources(this.numericUpDownWidthInternal, "numericUpDownWidthInternal");
			this.numericUpDownWidthInternal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownWidthInternal.Name = "numericUpDownWidthInternal";
			this.numericUpDownWidthInternal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// VectorOptionPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxEdges);
			this.Controls.Add(this.pictureBoxWaring);
			this.Controls.Add(this.groupModelReference);
			this.Controls.Add(this.checkBoxEnhanceVector);
			this.Name = "VectorOptionPanel";
			this.groupModelReference.ResumeLayout(false);
			this.groupModelReference.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaring)).EndInit();
			this.groupBoxEdges.ResumeLayout(false);
			this.groupBoxSilhouette.ResumeLayout(false);
			this.groupBoxSilhouette.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidthSilhuoette)).EndInit();
			this.groupBoxInternal.ResumeLayout(false);
			this.groupBoxInternal.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidthInternal)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		public VectorOptionPanel(System.Drawing.Size currentWindowSize, CommonPublishDialog parentDialog, Autodesk.Catalyst.Components.Framework.Objects.Application app) 
		{
			mApplication = app;
			mParentDialog = parentDialog;
			// mApplication must already be set, because the lines below read the active document
			// through it. The designer controls must exist before the list columns are configured.
			InitializeComponent();
			mCurrentWindowSize = currentWindowSize;
			InitializeFileInfoListColumns();

			buttonBrowse.Enabled = false;
			listViewFileInfo.Enabled = false;
			groupModelReference.Enabled = false;
			checkBoxSaveBrep.Enabled = false;
			// Takes the starting state of the save option from the active IllustrationDocument. It
			// falls back to false when there is no such document.
			checkBoxSaveBrep.Checked = GetSaveWithVectorModeFromActiveDocument();
			groupBoxEdges.Enabled = false;

			// When the document cannot use the enhanced path, the source lists are never created
			// and the panel can only publish the default way.
			if (! CanUseInventorWayToPublish())
			{
				checkBoxEnhanceVector.Enabled = false;
				SetToolTipForWaringPic();
				pictureBoxWaring.Visible = true;
			}
			else
			{
				checkBoxEnhanceVector.Enabled = true;
				pictureBoxWaring.Visible = false;

				mOriginalSourceFilesInformation = new List<SourceFileInformation>();
				mActiveSourceFilesInformation = new List<SourceFileInformation>();

				InitializeSourceFilesInformation();
			}

			// Replaces the edge group captions and labels that InitializeComponent applied. The
			// new text is read from the EditStyleForm resources instead of this panel's own
			// resources.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Catalyst.UI.Controls.Utility.EditStyleForm));
			this.groupBoxEdges.Text     = resources.GetString("groupBoxEdges.Text");
			this.groupBoxInternal.Text  = resources.GetString("groupBoxInternal.Text");
			
			this.labelInternalWidth.Text    = resources.GetString("labelInternalWidth.Text");
			this.groupBoxSilhouette.Text    = resources.GetString("groupBoxSilhouette.Text");
			this.labelWidthSilhuoette.Text  = resources.GetString("labelWidthSilhuoette.Text");
		}


		/// <summary>
		/// The order of the images matters. Status values are cast to int and used as image
		/// indexes, so their numeric values must follow this order.
		/// </summary>
		private void InitializeImageList()
		{
			imageListStatus.Images.Add(global::Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.NormalReference);
			imageListStatus.Images.Add(global::Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.OutofData);
			imageListStatus.Images.Add(global::Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.MissingReference);
		}

		public Autodesk.Catalyst.Components.Framework.Objects.Application Application
		{
			get
			{
				return mApplication;
			}
			set
			{
				mApplication = value;
			}
		}

		/// <summary>
		/// Returns true when the enhanced checkbox is disabled or unchecked. For example, on a
		/// document without an Inventor reference it is always true, whatever the user does.
		/// </summary>
		public bool UseOGSWayToPublish		//decide whether to use OGS to publish vector
		{
			get
			{
				if (! checkBoxEnhanceVector.Enabled)
					return true;

				return ! checkBoxEnhanceVector.Checked;
			}
		}

		public bool SaveWithVectorMode
		{
			get
			{
				return checkBoxSaveBrep.Checked;
			}
		}

		public List<SourceFileInformation> ActiveSourceFilesInformation
		{
			get
			{
				return mActiveSourceFilesInformation;
			}
			set
			{
				mActiveSourceFilesInformation = value;
			}
		}

		public int InternalEdgeWidth
		{
			get
			{
				// The cast truncates the decimal toward zero. The designer sets a minimum of 1 and
				// a default of 1 for internal edges.
				return (int) this.numericUpDownWidthInternal.Value;
			}
		}

		public int SilhouetteEdgeWidth
		{
			get
			{
				// Same conversion as InternalEdgeWidth. The designer default here is 2 and the
				// minimum is 1.
				return (int) this.numericUpDownWidthSilhuoette.Value;
			}
		}

		/// <summary>
		/// Walks from the active document to the active ModelSheet3D, then to the components
		/// referenced by its root definition. It returns false on any missing link, on an empty
		/// reference list, or on the first definition whose provider information is not
		/// ReferenceKeyManagerInformation.
		/// </summary>
		private bool CanUseInventorWayToPublish()
		{
			if (mApplication == null)
				return false;

			Autodesk.Catalyst.Components.Framework.Objects.Document doc = mApplication.ActiveDocument;
			if (doc == null)
				return false;

			Autodesk.Catalyst.Components.Model.Objects.ModelDocument modelDoc = doc as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
			if (modelDoc == null)
				return false;

			Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D modelSheet = modelDoc.ActiveSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
			if (modelSheet == null)
				return false;

			Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = modelSheet.Model.ComponentInstance;

			Autodesk.Catalyst.Components.Model.Objects.ComponentInstances instances = instance.Child.ReferencedComponentInstances;

			if (instances == null)
				return false;
			
			if (instances.Count == 0)
				return false;

			for (int i=0; i<instances.Count; i++)
			{
				Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = instances[i].Child;
				
				ReferenceKeyManagerInformation info = definition.ProviderInformation as ReferenceKeyManagerInformation;
				if (info == null)
					return false;
			}

			return true;
		}

		private void InitializeFileInfoListColumns()
		{
			// The image list must be filled before it is attached as SmallImageList, so that
			// status indexes resolve to icons.
			InitializeImageList();

			listViewFileInfo.SmallImageList = imageListStatus;
			listViewFileInfo.View = System.Windows.Forms.View.Details;
			listViewFileInfo.Scrollable = true;
			listViewFileInfo.MultiSelect = false;
			listViewFileInfo.FullRowSelect = true;
			listViewFileInfo.GridLines = true;
			listViewFileInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewFileInfo.ShowItemToolTips = true;

			// Column 0 is the item's own text, which stays empty so the status icon stands alone
			// there. Column 1 holds the component name and column 2 holds the file path.
			listViewFileInfo.Columns.Add(Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.ModelReferenceDescription);
			listViewFileInfo.Columns[0].Width = 30;

			listViewFileInfo.Columns.Add(Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.ModelReferenceComponent);
			listViewFileInfo.Columns[1].Width = 100;

			listViewFileInfo.Columns.Add(Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.ModelReferenceReference);
			listViewFileInfo.Columns[2].Width = 300;
		}

		private void ShowReferenceFilesInfo()
		{
			if (mHasShownReferences)
				return;

			mHasShownReferences = true;

			// Iterates mActiveSourceFilesInformation, which is only non-null when the enhanced
			// path was allowed. That is also the only case in which the checkbox can be ticked.
			for (int i=0; i<mActiveSourceFilesInformation.Count; i++)
			{
				ListViewItem item = new ListViewItem();

				// The Tag holds the list index, which the selection, Browse and update handlers
				// cast back to int.
				item.Tag = i;

				// Without this, the sub-item colour set below would be overridden by the item's
				// style, and the fixed paths would not appear grey.
				item.UseItemStyleForSubItems = false;
				
				item.SubItems.Add(mActiveSourceFilesInformation[i].ComponentInstanceName);
				// The path sub-item lands at index 2, because SubItems[0] is the item itself.
				// UpdateListViewItem relies on that index.
				ListViewItem.ListViewSubItem subItem = item.SubItems.Add(mActiveSourceFilesInformation[i].SourceFileFullName);

				if (!mActiveSourceFilesInformation[i].AllowChangeSourceFile)
				{
					subItem.ForeColor = Color.Gray;
				}

				listViewFileInfo.Items.Add(item);

				item.ImageIndex = (int) mActiveSourceFilesInformation[i].SourceFileStatus;

				item.ToolTipText = GetToolTipText(mActiveSourceFilesInformation[i].SourceFileStatus,mActiveSourceFilesInformation[i].AllowChangeSourceFile);
			}
		}

		/// <summary>
		/// Repeats the navigation done in CanUseInventorWayToPublish. It relies on that check
		/// having passed, because info is used without a null test.
		/// </summary>
		private void InitializeSourceFilesInformation()
		{
			if (mApplication == null)
				return;

			Autodesk.Catalyst.Components.Framework.Objects.Document doc = mApplication.ActiveDocument;
			if (doc == null)
				return;

			Autodesk.Catalyst.Components.Model.Objects.ModelDocument modelDoc = doc as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
			if (modelDoc == null)
				return;

			Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D modelSheet = modelDoc.ActiveSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
			if (modelSheet == null)
				return;

			Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = modelSheet.Model.ComponentInstance;

			Autodesk.Catalyst.Components.Model.Objects.ComponentInstances instances = instance.Child.ReferencedComponentInstances;

			if (instances == null)
				return;
			
			if (instances.Count == 0)
				return;

			for (int i=0; i<instances.Count; i++)
			{
				Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = instances[i].Child;
				
				ReferenceKeyManagerInformation info = definition.ProviderInformation as ReferenceKeyManagerInformation;

				SourceFileInformation original = new SourceFileInformation();
				SourceFileInformation active = new SourceFileInformation();

				original.HasZippedSATInformation = definition.HasZippedSATInformation;
				active.HasZippedSATInformation = definition.HasZippedSATInformation;

				// A source may be changed only when the provider does not support update. This
				// flag also selects the status and tooltip of a stale file.
				original.AllowChangeSourceFile = !info.SupportUpdate;
				active.AllowChangeSourceFile = !info.SupportUpdate;

				original.ComponentInstanceName = instances[i].Name;
				active.ComponentInstanceName = instances[i].Name;

				original.SourceFileFullName = info.FullFileName;
				active.SourceFileFullName = info.FullFileName;

				original.SourceFileLastModifyTimeUtc = info.SourceFileLastModifyTimeUtc;
				active.SourceFileLastModifyTimeUtc = info.SourceFileLastModifyTimeUtc;

				// The recorded path is checked on disk to grade the entry, and both copies always
				// receive the same status.
				IO.FileInfo fileInfo = new IO.FileInfo(original.SourceFileFullName);

				if (! fileInfo.Exists)
				{
					// A missing file is still Ready when the definition carries zipped SAT data,
					// which appears to act as a fallback for the file.
					if (definition.HasZippedSATInformation)
					{
						original.SourceFileStatus = SourceFileStatus.Ready;
						active.SourceFileStatus = SourceFileStatus.Ready;
						mOriginalSourceFilesInformation.Add(original);
						mActiveSourceFilesInformation.Add(active);
					}
					else
					{
						original.SourceFileStatus = SourceFileStatus.SourceFileMissing;
						active.SourceFileStatus = SourceFileStatus.SourceFileMissing;
						mOriginalSourceFilesInformation.Add(original);
						mActiveSourceFilesInformation.Add(active);
					}
				}

				else if (fileInfo.LastWriteTimeUtc.ToFileTimeUtc() != info.SourceFileLastModifyTimeUtc)
				{
					original.SourceFileStatus = original.AllowChangeSourceFile ? SourceFileStatus.SourceFileMissing : SourceFileStatus.NeedToBeUpdated;
					active.SourceFileStatus = active.AllowChangeSourceFile ? SourceFileStatus.SourceFileMissing : SourceFileStatus.NeedToBeUpdated;
					mOriginalSourceFilesInformation.Add(original);
					mActiveSourceFilesInformation.Add(active);
				}

				else
				{
					original.SourceFileStatus = SourceFileStatus.Ready;
					active.SourceFileStatus = SourceFileStatus.Ready;
					mOriginalSourceFilesInformation.Add(original);
					mActiveSourceFilesInformation.Add(active);
				}
			}
		}

		private void listViewFileInfo_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Selection changes that leave nothing selected return early and leave the Browse
			// button as it was.
			if (listViewFileInfo.SelectedItems.Count != 1)
				return;

			ListViewItem selectedItem = listViewFileInfo.SelectedItems[0];

			int index = (int) selectedItem.Tag;

			// Browse is enabled only for rows that may be changed and whose active status is still
			// SourceFileMissing.
			buttonBrowse.Enabled = mOriginalSourceFilesInformation[index].AllowChangeSourceFile && mActiveSourceFilesInformation[index].SourceFileStatus == SourceFileStatus.SourceFileMissing;
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			if (listViewFileInfo.SelectedItems.Count != 1)
				return;

			ListViewItem selectedItem = listViewFileInfo.SelectedItems[0];

			int index = (int) selectedItem.Tag;

			string strOriginalExt = IO.Path.GetExtension(mActiveSourceFilesInformation[index].SourceFileFullName);

			// The filter shows and matches only the original extension. For example, ".ipt" gives
			// "*.ipt|*.ipt", and a path with no extension gives "*|*".
			string pattern = "*" + strOriginalExt;
			string filter = pattern + "|" + pattern;

			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Title = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.ChooseReferenceTitle;
			openFileDlg.Filter = filter;

			if (DialogResult.OK == openFileDlg.ShowDialog())
			{
				string strFullFileName = openFileDlg.FileName;

				// The active entry is regraded first, then its row is redrawn, then the OK button
				// is recomputed over all entries.
				UpdateActiveSourceFileInformation(index, strFullFileName);

				UpdateListViewItem(selectedItem);

				mParentDialog.OkButtonEnabled = ReadyToPublishVectorByInventor();
			}
		}

		/// <summary>
		/// A chosen file becomes Ready only if it exists, has the same file name as the original
		/// (compared in upper case, so "part1.ipt" matches "PART1.IPT"), and has exactly the
		/// original's recorded write time. Any failed test leaves SourceFileMissing. The path is
		/// stored in every case.
		/// </summary>
		private void UpdateActiveSourceFileInformation(int index, string strFullFileName)
		{
			SourceFileInformation original = mOriginalSourceFilesInformation[index];
			SourceFileInformation active = mActiveSourceFilesInformation[index];

			active.SourceFileFullName = strFullFileName;

			IO.FileInfo fileInfo = new IO.FileInfo(active.SourceFileFullName);

			if (! fileInfo.Exists)
			{
				active.SourceFileStatus = SourceFileStatus.SourceFileMissing;
				return;
			}

			string strOriginalFileNameWithoutPath = IO.Path.GetFileName(original.SourceFileFullName);
			string strActiveFileNameWithoutPath = IO.Path.GetFileName(active.SourceFileFullName);

			if (strOriginalFileNameWithoutPath.ToUpper() != strActiveFileNameWithoutPath.ToUpper())
			{
				active.SourceFileStatus = SourceFileStatus.SourceFileMissing;
				return;
			}

			if (fileInfo.LastWriteTimeUtc.ToFileTimeUtc() != original.SourceFileLastModifyTimeUtc)
			{
				active.SourceFileStatus = SourceFileStatus.SourceFileMissing;
				return;
			}

			active.SourceFileStatus = SourceFileStatus.Ready;
		}

		/// <summary>
		/// Updates column 2, the icon and the tooltip from the active entry. This keeps the row in
		/// step with UpdateActiveSourceFileInformation.
		/// </summary>
		private void UpdateListViewItem(ListViewItem selectedItem)
		{
			int index = (int) selectedItem.Tag;

			selectedItem.SubItems[2].Text = mActiveSourceFilesInformation[index].SourceFileFullName;
			selectedItem.ImageIndex = (int)mActiveSourceFilesInformation[index].SourceFileStatus;
			selectedItem.ToolTipText = GetToolTipText(mActiveSourceFilesInformation[index].SourceFileStatus,mActiveSourceFilesInformation[index].AllowChangeSourceFile);

		}

		private void checkBoxEnhanceVector_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking returns to the default path, which does not depend on source files, so OK
			// is always enabled then.
			if (checkBoxEnhanceVector.Checked)
				mParentDialog.OkButtonEnabled = ReadyToPublishVectorByInventor();
			else
				mParentDialog.OkButtonEnabled = true;

			// Fills the list on the first tick only. The later lines enable or disable the
			// reference and edge controls together.
			ShowReferenceFilesInfo();

			listViewFileInfo.Enabled = checkBoxEnhanceVector.Checked;
			groupModelReference.Enabled = checkBoxEnhanceVector.Checked;
			checkBoxSaveBrep.Enabled = checkBoxEnhanceVector.Checked;
			groupBoxEdges.Enabled = checkBoxEnhanceVector.Checked;
		}

		/// <summary>
		/// Returns false for a null or empty list. Otherwise it is true only if every active entry
		/// is Ready; a single missing or stale entry blocks publishing.
		/// </summary>
		private bool ReadyToPublishVectorByInventor()
		{
			if (mActiveSourceFilesInformation == null)
				return false;

			if (mActiveSourceFilesInformation.Count == 0)
				return false;

			for (int i=0; i<mActiveSourceFilesInformation.Count; i++)
			{
				if (mActiveSourceFilesInformation[i].SourceFileStatus != Novastar.PlugIns.PublishVector.UI.SourceFileStatus.Ready)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Ready and NeedToBeUpdated each have their own text. Any other status gets one of two
		/// texts: one for files the user may change and one for files the user may not change.
		/// </summary>
		private string GetToolTipText(Novastar.PlugIns.PublishVector.UI.SourceFileStatus eStatus,bool bAllowChangeSourceFile)
		{
			if (eStatus == Novastar.PlugIns.PublishVector.UI.SourceFileStatus.Ready)
				return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.NormalToolTip;

			if (eStatus == Novastar.PlugIns.PublishVector.UI.SourceFileStatus.NeedToBeUpdated)
				return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.OutOfDateToolTip;

			if (!bAllowChangeSourceFile)
				return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.InventorDataMissingToolTip;

			return Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.MissingToolTip;
		}

		private bool GetSaveWithVectorModeFromActiveDocument()
		{
			if (mApplication == null)
				return false;

			// Returns false when the active document is not an IllustrationDocument, as well as
			// when no application is set.
			IllustrationDocument doc = mApplication.ActiveDocument as IllustrationDocument;
			if (doc == null)
				return false;

			return doc.SaveWithVectorMode;
		}

		private void SetToolTipForWaringPic()
		{
			ToolTip toolTip1 = new ToolTip();
			// Delays are in milliseconds. ShowAlways keeps the warning visible even when the form
			// is not active.
			toolTip1.AutoPopDelay = 5000;
			toolTip1.InitialDelay = 1000;
			toolTip1.ShowAlways = true;

			toolTip1.SetToolTip(this.pictureBoxWaring, Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties.Resources.WarningToolTip);
		}

		System.Windows.Forms.Control IOptionPanel.Control
		{
			get { return this; }
		}

		public void UpdateOptions(PublishOptions options)
		{
		}

		/// <summary>
		/// Always succeeds. Readiness is enforced instead by enabling or disabling the parent
		/// dialog's OK button.
		/// </summary>
		public bool ValidateOptions()
		{
			return true;
		}

		public void RevertInvalidOptions()
		{
		}

		public void SaveSettings(CachedSettings settings)
		{
		}

		public void LoadSettings(CachedSettings settings)
		{
		}
	}

	#region Global definitions

	/// <summary>
	/// Holds one component's source file record. The panel keeps two instances per component: the
	/// recorded original and the active copy that the user edits.
	/// </summary>
	public class SourceFileInformation
	{
		private bool							mHasZippedSATInformation;
		private bool							mAllowChangeSourceFile;
		private SourceFileStatus				mSourceFileStatus;
		private string							mComponentInstanceName;
		private string							mSourceFileFullName;
		private long							mSourceFileLastModifyTimeUtc;

		public bool HasZippedSATInformation
		{
			get
			{
				return mHasZippedSATInformation;
			}
			set
			{
				mHasZippedSATInformation = value;
			}
		}
	
		/// <summary>
		/// Defaults are a source that may not be changed, a status of SourceFileMissing, and a
		/// timestamp of 0. The panel overwrites them for every component it records.
		/// </summary>
		public SourceFileInformation()
		{
			mAllowChangeSourceFile = false;
			mSourceFileStatus = SourceFileStatus.SourceFileMissing;
			mSourceFileLastModifyTimeUtc = 0;
		}

		public bool AllowChangeSourceFile
		{
			get
			{
				return mAllowChangeSourceFile;
			}
			set
			{
				mAllowChangeSourceFile = value;
			}
		}
		
		public SourceFileStatus SourceFileStatus
		{
			get
			{
				return mSourceFileStatus;
			}

			set
			{
				mSourceFileStatus = value;
			}
		}

		public string ComponentInstanceName
		{
			get 
			{
				return mComponentInstanceName; 
			}
			
			set 
			{
				mComponentInstanceName = value; 
			}
		}

		public string SourceFileFullName
		{
			get 
			{
				return mSourceFileFullName; 
			}
			
			set 
			{
				mSourceFileFullName = value; 
			}
		}

		/// <summary>
		/// Stored as a Windows file time so it can be compared directly with
		/// FileInfo.LastWriteTimeUtc.ToFileTimeUtc().
		/// </summary>
		public long SourceFileLastModifyTimeUtc
		{
			get
			{
				return mSourceFileLastModifyTimeUtc;
			}

			set
			{
				mSourceFileLastModifyTimeUtc = value;
			}
		}
	}

	#endregion
}
