using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands;
using Autodesk.Catalyst.Novastar.UI.Annotations.Commands.Util;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.UI
{
    /// <summary>
    /// Provides a dialog to manage the image assets currently in use by the document.
    /// </summary>
    public class FormForAssets : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        /// <summary>
        /// ImageListView    -> used to display all the imported image thumbnails in the assetsForm.
        /// LbImageName      -> a label for the name field in the image properties panel
        /// LbImageDescription -> a label for the image description field in the image properties panel
        /// TxtImageName     -> a text box to hold the image name for the currently selected image
        /// TxtImageDesc     -> a text box to hold the image description for the currently selected image
        /// BtnImageClose    -> to close the Asset form
        /// LbUsageCount     -> a label to display the text "Instances:"
        /// TxtUsageCount    -> a text box to dispaly the number of times the selected image is used in the document
        /// ToolTipProvider  -> a Tool-Tip provider for the text box controls
        /// MnuList          -> Right-Click context menu on the image list
        /// </summary>

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label LbImageName;
        private System.Windows.Forms.ListView ImageListView;
        private System.Windows.Forms.Button BtnImageClose;
        private System.Windows.Forms.Label LbUsageCount;
        private System.Windows.Forms.Label LbImageDescription;
        private System.Windows.Forms.ToolTip ToolTipProvider;
        private System.Windows.Forms.ContextMenuStrip MnuList;
        private System.Windows.Forms.ImageList ListImages;
        private System.Windows.Forms.ToolStripMenuItem MnuRedefineAsset2;
        private System.Windows.Forms.ToolStripMenuItem MnuChangeAnnotation2;
        private System.Windows.Forms.ToolStripMenuItem MnuDeleteAsset;
        private System.Windows.Forms.ToolStripMenuItem MnuImageInsert2;
        private System.Windows.Forms.ToolStripMenuItem MnuInsertImageCallout2;
        private System.Windows.Forms.ToolStripMenuItem MnuInsertImageLabel2;
        private System.Windows.Forms.ToolStripMenuItem MnuSetAsBackground;
        private System.Windows.Forms.CheckBox ChkIsLib;
        private System.Windows.Forms.TextBox TxtImageDesc;
        private System.Windows.Forms.TextBox TxtImageName;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MnuAssets;
        private System.Windows.Forms.ToolStripMenuItem MnuImport;
        private System.Windows.Forms.ToolStripMenuItem MnuExport;
        private System.Windows.Forms.Label TxtUsageCount;
        private System.Windows.Forms.Button mHelpButton;

        /// <summary>
        /// Clean up any resource being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is used to initialize the form components(design view)
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormForAssets));
            this.ImageListView = new System.Windows.Forms.ListView();
            this.ListImages = new System.Windows.Forms.ImageList(this.components);
            this.BtnImageClose = new System.Windows.Forms.Button();
            this.ChkIsLib = new System.Windows.Forms.CheckBox();
            this.LbUsageCount = new System.Windows.Forms.Label();
            this.TxtImageDesc = new System.Windows.Forms.TextBox();
            this.LbImageDescription = new System.Windows.Forms.Label();
            this.TxtImageName = new System.Windows.Forms.TextBox();
            this.LbImageName = new System.Windows.Forms.Label();
            this.MnuList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MnuRedefineAsset2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuChangeAnnotation2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuDeleteAsset = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuImageInsert2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuInsertImageCallout2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuInsertImageLabel2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuSetAsBackground = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolTipProvider = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MnuAssets = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.TxtUsageCount = new System.Windows.Forms.Label();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.MnuList.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageListView
            // 
            resources.ApplyResources(this.ImageListView, "ImageListView");
            this.ImageListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImageListView.HideSelection = false;
            this.ImageListView.LargeImageList = this.ListImages;
            this.ImageListView.Name = "ImageListView";
            this.ImageListView.ShowGroups = false;
            this.ImageListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ImageListView.UseCompatibleStateImageBehavior = false;
            this.ImageListView.SelectedIndexChanged += new System.EventHandler(this.ImageListView_SelectedIndexChanged);
            this.ImageListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ImageListView_KeyUp);
            this.ImageListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageListView_MouseDown);
            this.ImageListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageListView_MouseUp);
            // 
            // ListImages
            // 
            this.ListImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ListImages, "ListImages");
            this.ListImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BtnImageClose
            // 
            resources.ApplyResources(this.BtnImageClose, "BtnImageClose");
            this.BtnImageClose.Name = "BtnImageClose";
            this.BtnImageClose.UseVisualStyleBackColor = true;
            this.BtnImageClose.Click += new System.EventHandler(this.BtnImageClose_Click);
            // 
            // ChkIsLib
            // 
            resources.ApplyResources(this.ChkIsLib, "ChkIsLib");
            this.ChkIsLib.Name = "ChkIsLib";
            this.ChkIsLib.UseVisualStyleBackColor = true;
            this.ChkIsLib.Click += new System.EventHandler(this.ChkIsLib_Click);
            this.ChkIsLib.Leave += new System.EventHandler(this.ChkIsLib_Leave);
            // 
            // LbUsageCount
            // 
            resources.ApplyResources(this.LbUsageCount, "LbUsageCount");
            this.LbUsageCount.Name = "LbUsageCount";
            // 
            // TxtImageDesc
            // 
            resources.ApplyResources(this.TxtImageDesc, "TxtImageDesc");
            this.TxtImageDesc.BackColor = System.Drawing.SystemColors.Control;
            this.TxtImageDesc.Name = "TxtImageDesc";
            this.TxtImageDesc.Leave += new System.EventHandler(this.TxtImageDesc_Leave);
            this.TxtImageDesc.Validated += new System.EventHandler(this.TxtImageDesc_Validated);
            // 
            // LbImageDescription
            // 
            resources.ApplyResources(this.LbImageDescription, "LbImageDescription");
            this.LbImageDescription.Name = "LbImageDescription";
            // 
            // TxtImageName
            // 
            resources.ApplyResources(this.TxtImageName, "TxtImageName");
            this.TxtImageName.BackColor = System.Drawing.SystemColors.Control;
            this.TxtImageName.Name = "TxtImageName";
            this.TxtImageName.Leave += new System.EventHandler(this.TxtImageName_Leave);
            this.TxtImageName.Validated += new System.EventHandler(this.TxtImageName_Validated);
            // 
            // LbImageName
            // 
            resources.ApplyResources(this.LbImageName, "LbImageName");
            this.LbImageName.Name = "LbImageName";
            // 
            // MnuList
            // 
            resources.ApplyResources(this.MnuList, "MnuList");
            this.MnuList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MnuRedefineAsset2,
            this.MnuChangeAnnotation2,
            this.MnuDeleteAsset,
            this.MnuImageInsert2});
            this.MnuList.Name = "MnuList";
            this.MnuList.Opening += new System.ComponentModel.CancelEventHandler(this.MnuList_Opening);
            // 
            // MnuRedefineAsset2
            // 
            this.MnuRedefineAsset2.Name = "MnuRedefineAsset2";
            resources.ApplyResources(this.MnuRedefineAsset2, "MnuRedefineAsset2");
            this.MnuRedefineAsset2.Click += new System.EventHandler(this.MnuRedefineAsset_Click);
            // 
            // MnuChangeAnnotation2
            // 
            this.MnuChangeAnnotation2.Name = "MnuChangeAnnotation2";
            resources.ApplyResources(this.MnuChangeAnnotation2, "MnuChangeAnnotation2");
            this.MnuChangeAnnotation2.Click += new System.EventHandler(this.MnuChangeAnnotation_Click);
            // 
            // MnuDeleteAsset
            // 
            this.MnuDeleteAsset.Name = "MnuDeleteAsset";
            resources.ApplyResources(this.MnuDeleteAsset, "MnuDeleteAsset");
            this.MnuDeleteAsset.Click += new System.EventHandler(this.MnuDeleteAsset_Click);
            // 
            // MnuImageInsert2
            // 
            this.MnuImageInsert2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MnuInsertImageCallout2,
            this.MnuInsertImageLabel2,
            this.MnuSetAsBackground});
            this.MnuImageInsert2.Name = "MnuImageInsert2";
            resources.ApplyResources(this.MnuImageInsert2, "MnuImageInsert2");
            // 
            // MnuInsertImageCallout2
            // 
            this.MnuInsertImageCallout2.Name = "MnuInsertImageCallout2";
            resources.ApplyResources(this.MnuInsertImageCallout2, "MnuInsertImageCallout2");
            this.MnuInsertImageCallout2.Click += new System.EventHandler(this.MnuInsertImageCallout_Click);
            // 
            // MnuInsertImageLabel2
            // 
            this.MnuInsertImageLabel2.Name = "MnuInsertImageLabel2";
            resources.ApplyResources(this.MnuInsertImageLabel2, "MnuInsertImageLabel2");
            this.MnuInsertImageLabel2.Click += new System.EventHandler(this.MnuInsertImageLabel_Click);
            // 
            // MnuSetAsBackground
            // 
            this.MnuSetAsBackground.Name = "MnuSetAsBackground";
            resources.ApplyResources(this.MnuSetAsBackground, "MnuSetAsBackground");
            this.MnuSetAsBackground.Click += new System.EventHandler(this.MnuSetImageBackground_Click);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MnuAssets});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.MenuActivate += new System.EventHandler(this.menuStrip1_MenuActivate);
            // 
            // MnuAssets
            // 
            this.MnuAssets.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MnuImport,
            this.MnuExport});
            resources.ApplyResources(this.MnuAssets, "MnuAssets");
            this.MnuAssets.Name = "MnuAssets";
            // 
            // MnuImport
            // 
            this.MnuImport.Name = "MnuImport";
            resources.ApplyResources(this.MnuImport, "MnuImport");
            this.MnuImport.Click += new System.EventHandler(this.MnuImport_Click);
            // 
            // MnuExport
            // 
            this.MnuExport.Name = "MnuExport";
            resources.ApplyResources(this.MnuExport, "MnuExport");
            this.MnuExport.Click += new System.EventHandler(this.MnuExportAssets_Click);
            // 
            // TxtUsageCount
            // 
            resources.ApplyResources(this.TxtUsageCount, "TxtUsageCount");
            this.TxtUsageCount.Name = "TxtUsageCount";
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // FormForAssets
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.BtnImageClose);
            this.Controls.Add(this.TxtUsageCount);
            this.Controls.Add(this.ImageListView);
            this.Controls.Add(this.ChkIsLib);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.LbImageName);
            this.Controls.Add(this.LbUsageCount);
            this.Controls.Add(this.LbImageDescription);
            this.Controls.Add(this.TxtImageName);
            this.Controls.Add(this.TxtImageDesc);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormForAssets";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FormForAssets_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormForAssets_KeyDown);
            this.MnuList.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Construction order matters: the controls must exist before Configure attaches context
        /// menus to them, and commands must be fetched before the list binding triggers a state
        /// update.
        /// </summary>
        private FormForAssets(IllustrationDocument doc, string key)
        {
            InitializeComponent();

            mDoc = doc;
            mInitialKey = key;

            Configure();

            // Bind the images to the list
            SetImageListData(key);

            mHelpButton.Image = HelpTopicImage;
        }

        /// <summary>
        /// This method is used to show the asset Dialog 
        /// </summary>
        public static void ShowAssetForm(IllustrationDocument doc, string key)
        {
            // The dialog is modal and owned by the application's main window. Its lifetime ends
            // when ShowDialog returns.
            FormForAssets form = new FormForAssets(doc, key);

            form.ShowDialog(doc.Application.MDIParent.Window);
        }

        #region Configuration

        /// <summary>
        /// Subscribe to commands.
        /// Set the tooltips on the text boxes and install right context menus.       
        /// </summary>
        private void Configure()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands cmds = mDoc.Application.CommandManager.Commands;

            mCmdReplace = cmds[Globals.CommandImagesReplace];
            mCmdRedefine = cmds[Globals.CommandAssetRedefine];
            mCmdInsertLabel = cmds[Globals.CommandImageLabel];
            mCmdInsertCallout = cmds[Globals.CommandImageCallout];
            // Background is always disabled, because a null command makes CanUpdateBackground
            // false and the menu entry is never enabled.
            mCmdBackground = null; // This command is not yet supported, so don't show it to the user. Equally, don't keep its state coherent.

            // Each text box gets its own menu, because the handlers capture the specific box they
            // act on.
            ContextMenu txtboxMenu;

            txtboxMenu = new ContextMenu();
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextCopy, (s, ea) => { TxtImageDesc.Copy(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextPaste, (s, ea) => { TxtImageDesc.Paste(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextCut, (s, ea) => { TxtImageDesc.Cut(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextUndo, (s, ea) => { TxtImageDesc.Undo(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextSelectAll, (s, ea) => { TxtImageDesc.SelectAll(); }));
            TxtImageDesc.ContextMenu = txtboxMenu;

            txtboxMenu = new ContextMenu();
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextCopy, (s, ea) => { TxtImageName.Copy(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextPaste, (s, ea) => { TxtImageName.Paste(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextCut, (s, ea) => { TxtImageName.Cut(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextUndo, (s, ea) => { TxtImageName.Undo(); }));
            txtboxMenu.MenuItems.Add(new MenuItem(Properties.Resources.ContextSelectAll, (s, ea) => { TxtImageName.SelectAll(); }));
            TxtImageName.ContextMenu = txtboxMenu;
        }

        #endregion

        private bool HasValidImageSelection => ImageAssetSelection != null;

        private ImageAsset ImageAssetSelection => ImageDocumentItem?.Tag as ImageAsset;

        /// <summary>
        /// Single-item actions need exactly one selected item. With several selected this is null,
        /// so the single-item commands disable themselves.
        /// </summary>
        private ListViewItem ImageDocumentItem => ImageListView.SelectedItems.Count == 1 ? ImageListView.SelectedItems[0] : null;

        /// <summary>
        /// Pending text edits are saved to the old selection before it changes, or they would be
        /// lost, since binding overwrites the text boxes.
        /// </summary>
        private void SetImageAsset(ListViewItem item)
        {
            // Save out edits, unselect
            SaveOldImageAsset();

            // Clearing first makes the given item the only selection. A null item leaves nothing
            // selected.
            if (ImageListView.SelectedItems.Count > 0)
                ImageListView.SelectedItems.Clear();

            if (item != null)
                item.Selected = true;
        }

        #region States

        private bool CanInsertImageLabel => HasValidImageSelection && mCmdInsertLabel != null && mCmdInsertLabel.Enabled;

        private bool CanInsertImageCallout => HasValidImageSelection && mCmdInsertCallout != null && mCmdInsertCallout.Enabled;

        /// <summary>
        /// Replace is blocked for the picture whose key opened the dialog, so a picture is never
        /// replaced while it is the one the caller started from. An empty initial key lifts the
        /// restriction.
        /// </summary>
        private bool CanReplaceImage => HasValidImageSelection && mCmdReplace != null && mCmdReplace.Enabled && (string.IsNullOrEmpty(mInitialKey) || ImageDocumentItem.ImageKey != mInitialKey);

        private bool CanRedefineAsset => HasValidImageSelection && mCmdRedefine != null && mCmdRedefine.Enabled;

        private bool CanUpdateBackground => HasValidImageSelection && mCmdBackground != null && mCmdBackground.Enabled;

        /// <summary>
        /// Target is an ImageAsset and its usage is zero. 
        /// </summary>
        private bool CanDeleteAsset
        {
            get
            {
                foreach (ListViewItem listItem in ImageListView.SelectedItems)
                {
                    if (listItem.Tag is ImageAsset && (listItem.Tag as ImageAsset).InstanceCount < 1)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gives the shared instance count text for the selection, or the "varies" text if the
        /// selected assets differ. An empty selection gives an empty string. Items without an
        /// ImageAsset tag are ignored.
        /// </summary>
        private string GetUsageCount()
        {
            if (ImageListView.SelectedItems.Count > 0)
            {
                int instances = 1;
                int k = 0;

                foreach (ListViewItem listItem in ImageListView.SelectedItems)
                {
                    ImageAsset img = listItem.Tag as ImageAsset;

                    if (img != null)
                    {
                        if (k++ == 0)
                            instances = img.InstanceCount;
                        else if (instances != img.InstanceCount)
                            return mVariesStr;
                    }
                }

                // One instance uses the singular resource format and any other count uses the
                // plural one. For example, a count of 3 is formatted with mInstStr.
                return instances == 1 ? string.Format(mOneInstStr, instances) : string.Format(mInstStr, instances);
            }

            return "";
        }

        /// <summary>
        /// Gives Checked or Unchecked when all selected assets agree, and Indeterminate when they
        /// differ. This lets the box show a mixed state across a multi-selection.
        /// </summary>
        private CheckState GetLibraryCheckState
        {
            get
            {
                if (ImageListView.SelectedItems.Count > 0)
                {
                    bool lib = false;
                    int k = 0;

                    foreach (ListViewItem listItem in ImageListView.SelectedItems)
                    {
                        ImageAsset img = listItem.Tag as ImageAsset;

                        if (img != null)
                        {
                            if (k++ == 0)
                                lib = img.Library;
                            else if (lib != img.Library)
                                return CheckState.Indeterminate;
                        }
                    }

                    return lib ? CheckState.Checked : CheckState.Unchecked;
                }
                return CheckState.Unchecked;
            }
        }

        #endregion

        #region Binding / Unbinding
        /// <summary>
        /// Fill the UI with data pertaining to the selection.
        /// </summary>
        private void BindNewImageAsset()
        {
            if (ImageAssetSelection != null)
            {
                TxtImageDesc.Text = ImageAssetSelection.Description;
                TxtImageName.Text = ImageAssetSelection.Name;
                ChkIsLib.Checked = ImageAssetSelection.Library;
                ToolTipProvider.SetToolTip(TxtImageDesc, ImageAssetSelection.Description);
                ToolTipProvider.SetToolTip(TxtImageName, ImageAssetSelection.Name);
            }
            else
            {
                TxtImageDesc.Text = "";
                TxtImageName.Text = "";
                ChkIsLib.Checked = false;
                ToolTipProvider.SetToolTip(TxtImageDesc, "");
                ToolTipProvider.SetToolTip(TxtImageName, "");
            }
        }

        /// <summary>
        /// Push "display" data back into the asset which is currently selected.
        /// </summary>
        private void SaveOldImageAsset()
        {
            if (ImageAssetSelection != null)
            {
                ImageAssetSelection.Name = TxtImageName.Text;
                ImageAssetSelection.Description = TxtImageDesc.Text;
            }
        }

        #endregion

        #region UI Synchronization

        /// <summary>
        /// This must run after every selection change. Enabling depends on the selection count, and
        /// single-asset editing needs exactly one asset.
        /// </summary>
        private void UpdateUiState()
        {
            MnuList.Enabled = ImageListView.SelectedItems.Count > 0;
            MnuExport.Enabled = ImageListView.Items.Count > 0;
            MnuInsertImageLabel2.Enabled = CanInsertImageLabel;
            MnuSetAsBackground.Enabled = CanUpdateBackground;
            MnuRedefineAsset2.Enabled = CanRedefineAsset;
            MnuChangeAnnotation2.Enabled = CanReplaceImage;
            MnuInsertImageCallout2.Enabled = CanInsertImageCallout;
            MnuDeleteAsset.Enabled = CanDeleteAsset;

            MnuImport.Enabled = true;
            MnuExport.Enabled = true;

            TxtImageDesc.Enabled = HasValidImageSelection;
            // A disabled box takes the button face colour, so it shows as read-only. An enabled
            // box takes the normal window colour.
            TxtImageDesc.BackColor = TxtImageDesc.Enabled ? SystemColors.Window : SystemColors.ButtonFace;
            LbImageDescription.Enabled = TxtImageDesc.Enabled;

            TxtImageName.Enabled = TxtImageDesc.Enabled;
            TxtImageName.BackColor = TxtImageDesc.Enabled ? SystemColors.Window : SystemColors.ButtonFace;
            LbImageName.Enabled = TxtImageDesc.Enabled;

            LbUsageCount.Enabled = TxtImageDesc.Enabled;
            ChkIsLib.Enabled = ImageListView.SelectedItems.Count > 0;

            // Setting CheckState here sets the display only. Click, not a state change, is what
            // writes to the assets, so this does not change any library flags.
            ChkIsLib.CheckState = GetLibraryCheckState;
            LbUsageCount.Enabled = ChkIsLib.Enabled;

            TxtUsageCount.Enabled = LbUsageCount.Enabled;
            TxtUsageCount.Text = GetUsageCount();
        }

        /// <summary>
        /// Sets image list data.
        /// </summary>
        private void SetImageListData(string key)
        {
            // BeginUpdate and EndUpdate hold off repainting while all items are replaced. Both
            // lists are cleared together so that no item points at a stale thumbnail key.
            ImageListView.BeginUpdate();
            ImageListView.Items.Clear();
            ListImages.Images.Clear();

            // Every ImageAsset in the document gets both a thumbnail and a list item. The
            // thumbnail is stored under the asset key, and the item refers to it by that key.
            foreach (ImageAsset img in mDoc.GetKeyAssetArray<ImageAsset>())
            {
                // Add the image thumb-nail into the Image List
                ListImages.Images.Add(img.Key, img.Texture.Bitmap.GetThumbnailImage(64, 64, CbStub, IntPtr.Zero));

                // Add the image List View Item
                ListViewItem imageItem = new ListViewItem(img.Name, img.Key);
                imageItem.Tag = img;
                ImageListView.Items.Add(imageItem);
            }

            // The view sorts in ascending order by item text, which is the picture name. Sorting
            // before the reselect loop means the selected item is the sorted one.
            ImageListView.Sort();
            ImageListView.EndUpdate();

            // Select the old key
            if (!string.IsNullOrEmpty(key))
            {
                foreach (ListViewItem lvi in ImageListView.Items)
                {
                    if (lvi.ImageKey == key)
                    {
                        lvi.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to indicate whether ImageListView thumbnail should be aborted  
        /// </summary>
        private bool CbStub()
        {
            return false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Close the Dialog.
        /// </summary>
        private void BtnImageClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Used to show the context menu for the ImageListView during Keyup event.
        /// </summary>
        private void ImageListView_KeyUp(object sender, KeyEventArgs e)
        {
            // The Apps key opens the context menu at the centre of the selected item, in the same
            // way a right click opens it at the pointer.
            if (e.KeyData == Keys.Apps && ImageListView.Focused && HasValidImageSelection)
            {
                Rectangle rect = ImageListView.SelectedItems[0].Bounds;
                MnuList.Show(ImageListView, rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
        }

        /// <summary>
        /// The Escape key closes the form from any control
        /// on the form if it is shown using the ShowDialog method.
        /// </summary>
        private void FormForAssets_KeyDown(object sender, KeyEventArgs e)
        {
            // While a file dialog is open, Escape or Return must not close this form underneath
            // it. The import and export handlers set this flag around their dialogs.
            if (mPauseKeyHandling) // keyboard editing while dialogs onscreen? yuk, quit!
                return;

            // Return closes the dialog like Escape does. KeyPreview is on, so this fires whichever
            // control has focus.
            if ((e.KeyData == Keys.Escape) || (e.KeyData == Keys.Return))
            {
                Close();
            }
        }

        /// <summary>
        /// Selection tracking, right mouse button enforces the item being right-clicked 
        /// to be the selected item.
        /// </summary>
        private void ImageListView_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the item under the pointer before the menu opens on MouseUp,
            // so the menu acts on that item.
            if (e.Button == MouseButtons.Right)
            {
                var hit = ImageListView.HitTest(e.X, e.Y);

                if (hit.Item != null && hit.Item.Tag is ImageAsset && hit.Item.Tag as ImageAsset != ImageAssetSelection)
                {
                    SetImageAsset(hit.Item);
                }
            }
        }

        /// <summary>
        /// on image name lost focus
        /// </summary>
        private void TxtImageName_Leave(object sender, EventArgs e)
        {
            SaveOldImageAsset();
        }

        /// <summary>
        /// On image description lost focus
        /// </summary>
        private void TxtImageDesc_Leave(object sender, EventArgs e)
        {
            SaveOldImageAsset();
        }

        /// <summary>
        /// Set the new text for the image -> image name
        /// </summary>
        private void TxtImageName_Validated(object sender, EventArgs e)
        {
            // Only the list text and the tooltip are updated here. The asset name itself was
            // already written by the Leave handler.
            if (ImageAssetSelection == null || ImageListView.SelectedItems.Count < 1)
                return;

            // Changing the item text does not re-sort the list until it is rebuilt.
            if (TxtImageName.Text != ImageListView.SelectedItems[0].Text)
            {
                ImageListView.SelectedItems[0].Text = TxtImageName.Text;
                ToolTipProvider.SetToolTip(TxtImageName, ImageAssetSelection.Name);
            }
        }

        /// <summary>
        /// Set the new text for the image -> image description
        /// </summary>
        private void TxtImageDesc_Validated(object sender, EventArgs e)
        {
            if (ImageAssetSelection == null || ImageListView.SelectedItems.Count != 1)
                return;

            // Update image description tool tip
            ToolTipProvider.SetToolTip(TxtImageDesc, ImageAssetSelection.Description);
        }

        /// <summary>
        /// ImageListView selection handler
        /// </summary>
        private void ImageListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindNewImageAsset();
            UpdateUiState();
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Is used to export images into xml  
        /// </summary>
        private void MnuExportAssets_Click(object sender, EventArgs e)
        {
            // The flag is cleared only after the save dialog returns. If SaveToXml throws, it
            // stays set.
            mPauseKeyHandling = true;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = @"*.ipassets|*.ipassets";
            sfd.Title = Properties.Resources.ExportText;
            sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            sfd.OverwritePrompt = true;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                AssetContainer.SaveToXml(mDoc, sfd.FileName);
            }

            mPauseKeyHandling = false;
        }

        /// <summary>
        /// This method is used to import Images 
        /// </summary>
        private void MnuImport_Click(object sender, EventArgs e)
        {
            mPauseKeyHandling = true;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = @"*.ipassets|*.ipassets";
            ofd.Title = Properties.Resources.ImportText;
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            ofd.ValidateNames = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                AssetContainer.LoadFromXml(mDoc, ofd.FileName);
            }

            mPauseKeyHandling = false;

            // Bind the images to the list (force unselected)
            SetImageListData(string.Empty);
        }

        /// <summary>
        /// Invokes the CommandAssetRedefine to Redefine the selected image
        /// </summary>
        private void MnuRedefineAsset_Click(object sender, EventArgs e)
        {
            if (CanRedefineAsset)
            {
                ImageContext ctx = new ImageContext { Asset = ImageAssetSelection };
                bool isInitial = ImageDocumentItem.ImageKey == mInitialKey;
                mCmdRedefine.Execute(ctx);

                var cadr = mCmdRedefine as CommandAssetRedefine;
                // The redefine command may give the picture a new key, because keys follow the
                // picture content. Reselecting by FinalHash keeps the redefined picture selected
                // after the rebuild. An empty key means nothing is selected.
                var key = cadr == null ? string.Empty : cadr.FinalHash ?? string.Empty;

                // The selected annotations' picture keeps its replace restriction under its new key.
                if (isInitial)
                    mInitialKey = key;

                // The list is rebuilt rather than patched, because redefining can change both the
                // thumbnail and the key the ImageList stores it under.
                SetImageListData(key);
                ImageListView.Invalidate();
            }
        }

        /// <summary>
        /// Replaces the existing image with the selected new image from BrowseDialog  
        /// </summary>
        private void MnuChangeAnnotation_Click(object sender, EventArgs e)
        {
            if (CanReplaceImage && HasValidImageSelection)
            {
                ListViewItem imageItem = ImageDocumentItem;

                // Construct Image Command Context object
                ImageContext ctx = new ImageContext { TextureBitmap = ImageAssetSelection.Texture.Bitmap, Description = ImageAssetSelection.Description, Name = ImageAssetSelection.Name };

                mCmdReplace.Execute(ctx);

                // The selected annotations now show this picture, so the restriction moves to it.
                mInitialKey = imageItem.ImageKey;
                SetImageListData(imageItem.ImageKey);
            }
        }

        /// <summary>
        /// This method is used to instantiate an Image over the currently open document 
        /// </summary>
        private void MnuInsertImageCallout_Click(object sender, EventArgs e)
        {
            if (CanInsertImageCallout)
            {
                // The dialog is modal, so it closes first to let the insert command work on the
                // document. The selection is still read afterwards for the texture.
                Close();

                mCmdInsertCallout.Execute(ImageAssetSelection.Texture);
            }
        }

        /// <summary>
        /// This method is used to create a new text label containing Image over the currently open document 
        /// </summary>
        private void MnuInsertImageLabel_Click(object sender, EventArgs e)
        {
            if (CanInsertImageLabel)
            {
                // The dialog closes before the label command runs, for the same reason as the
                // callout insert.
                Close();

                mCmdInsertLabel.Execute(ImageAssetSelection.Texture);
            }
        }

        /// <summary>
        /// This method is used To update Background with the selected image
        /// </summary>
        private void MnuSetImageBackground_Click(object sender, EventArgs e)
        {
            if (CanUpdateBackground)
                mCmdBackground.Execute(ImageAssetSelection.Texture);
        }

        /// <summary>
        /// remove the image from the illustration document. 
        /// </summary>
        private void MnuDeleteAsset_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem listItem in ImageListView.SelectedItems)
            {
                if (listItem.Tag is ImageAsset && (listItem.Tag as ImageAsset).InstanceCount < 1)
                {
                    ImageAsset targetAsset = listItem.Tag as ImageAsset;

                    // Clearing the library flag first matters because a library asset would not be
                    // removed when its count drops by one and would stay in the document with no
                    // uses.
                    targetAsset.Library = false; // Clear the lib bit as this will cause the -1 below to leave this asset in limbo.

                    // The asset is removed by dropping its keyed reference count, not by deleting
                    // it directly. Only assets with no instances reach this call.
                    mDoc.DecrementKeyedAsset<ImageAsset>(targetAsset.Key);
                }
            }

            ImageListView.SelectedItems.Clear();

            // Bind the images to the list (force unselected)
            SetImageListData(string.Empty); 
            
            BindNewImageAsset();
            
            UpdateUiState();
        }

        #endregion

        /// <summary>
        /// This event handler is used to display the context mnuList  
        /// </summary>
        private void ImageListView_MouseUp(object sender, MouseEventArgs e)
        {
            // The menu opens on every right button release. The Opening handler cancels it when
            // nothing is selected.
            if (e.Button == MouseButtons.Right)
                MnuList.Show(ImageListView, e.X, e.Y);
        }

        /// <summary>
        /// On ImageIsLibCheck box Lost Focus save the edits of the selected image
        /// </summary>
        private void ChkIsLib_Leave(object sender, EventArgs e)
        {
            SaveOldImageAsset();
        }
        /// <summary>
        /// Move the focus to ImageListView Control
        /// </summary>
        private void FormForAssets_Shown(object sender, EventArgs e)
        {
            ImageListView.Focus();
        }

        /// <summary>
        /// Export is re-evaluated each time the menu strip activates, so it reflects the current
        /// item count.
        /// </summary>
        private void menuStrip1_MenuActivate(object sender, EventArgs e)
        {
            MnuExport.Enabled = ImageListView.Items.Count>0;
        }

        /// <summary>
        /// The box's state after the click is applied to every selected asset, so a mixed state
        /// becomes uniform.
        /// </summary>
        private void ChkIsLib_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem listItem in ImageListView.SelectedItems)
            {
                ImageAsset img = listItem.Tag as ImageAsset;

                if (img != null)
                    img.Library = ChkIsLib.Checked;
            }
        }

        /// <summary>
        /// When right clicked with no item selected, prevents the context menu from opening.
        /// </summary>
        private void MnuList_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling here keeps the menu from opening with no target when the right click
            // lands on empty space.
            if (ImageListView.SelectedItems.Count == 0)
                e.Cancel = true;
        }



        private void helpButton_Click(object sender, EventArgs e)
        {
            OnShowHelpContext(sender, e);
        }

        /// <summary>
        /// Remember the key of the selected asset.
        /// </summary>
        private string mInitialKey;
        /// <summary>
        /// Suspends key handling while a file dialog is open.
        /// </summary>
        private bool mPauseKeyHandling;
        /// <summary>
        /// A command that sets the selected image as background 
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Command mCmdBackground;
        /// <summary>
        /// To Store the current illustration document 
        /// </summary>
        private readonly IllustrationDocument mDoc;
        /// <summary>
        /// A command that performs the insertion of a new image callout in specified document  
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Command mCmdInsertCallout;
        /// <summary>
        /// a command that performs the insertion of a new label in specified document 
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Command mCmdInsertLabel;
        /// <summary>
        /// Used To redefine the existing image in the document  
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Command mCmdRedefine;
        /// <summary>
        /// Used To replace existing image with new image in the document 
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Command mCmdReplace;

        /// <summary>
        /// These are format strings that take the instance count as argument {0}.
        /// </summary>
        private static string mInstStr = Properties.Resources.GalleryInstances;
        private static string mOneInstStr = Properties.Resources.GalleryInstance;
        private static string mVariesStr = Properties.Resources.GalleryVaries;

        /// <summary>
        /// The help identifier used by the help button for this dialog.
        /// </summary>
        public override string ContextID
        {
            get
            {
                return "LINK_ID_SHOW_ASSET_FORM";
            }
        }
    }
}
