/*
 * Shows a modal dialog that lets the user browse the vault's folder tree, list the latest files in
 * the selected folder (filtered by extension), and return a chosen file and/or folder. The
 * constructor builds the controls and then lays them out and prepares filters for the given
 * DialogUsage. The Load event builds the tree from the vault root and restores any folder and file
 * set beforehand through SelectedVaultPath. Each folder selection or filter change queries the
 * server again and refills the list through IsFileFilterOut. OK or double-click checks the choice
 * against the server before storing it. Two shared maps tie the UI to vault objects:
 * mVaultFolderToTreeNode (folder FullName to tree node) and mVaultFilesDic (file name to the
 * listed VaultFile).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.Novastar.Toolkits.Providers;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
    /// <summary>
    /// Provides the user a dialog to:
    /// 1. open file from vault, 
    /// 2. insert file from vault, or 
    /// 3. select a vault folder (e.g. to save a file to).
    /// 
    /// It can display specified file filters.
    /// 
    /// For DialogUsage.ForOpen Or DialogUsage.ForInsert, the following data members are used to constrain the display:
    /// 1. CurrentFileFilterExtension
    ///    The current file extension to control display, e.g. ".iam".  If set, only files of this type are listed. 
    ///
    /// The following data members are useful after the dialog is closed:
    /// 1. SelectedFile: the file (if any) selected in the dialog. 
    /// 2. SelectedVaultPath:  This property is a complete path of the currently selected entry, including the file name. 
    /// 3. SelectedFolder: VaultFolder, as selected in the Dialog entry. If the SelectedFile != null, the file comes from this folder. 
    /// 
    /// </summary>
    
    public class VaultFileBrowser : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
    {
        /// <summary>
        /// Its Translators collection is the source of the extension lists used to filter the file
        /// list.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        /// <summary>
        /// Set once in the constructor. It decides the layout, which filters are built, and whether
        /// the file-list handlers do anything.
        /// </summary>
        private DialogUsage meDlgUsage;
        /// <summary>
        /// Maps a file-type combo box index to its extensions, stored without the leading dot.
        /// Index 0 holds either all insert extensions or the single extension set through
        /// CurrentFileFilterExtension.
        /// </summary>
        private Dictionary<int, List<string>> mIndexToFileFilters;
        /// <summary>
        /// The active extension list used by IsFileFilterOut. When it is null, no filtering is done
        /// and every file is listed.
        /// </summary>
        private List<string> mCurrentFilters;
        /// <summary>
        /// Maps a lower-cased extension to its translator. It is filled only by
        /// InitializeFileFiltersForInsert, and GetTranslator reads from it.
        /// </summary>
        private Dictionary<string, Translator> mExtToTranslator;

        // Stored Properties
        private VaultFolder mSelectedFolder;
        /// <summary>
        /// Set when a file is accepted or when SelectedVaultPath is assigned. On Load it is read
        /// back to preselect that file in the list.
        /// </summary>
        private VaultFile mSelectedFile;

        // Sync Vault folder and File
        Dictionary<String, TreeNode>    mVaultFolderToTreeNode;
        /// <summary>
        /// Holds the files now shown in the list, keyed by file name. The sorted keys give an
        /// alphabetical list. List items carry only the name, so every lookup from a list item goes
        /// back through this map.
        /// </summary>
        private SortedDictionary<string, VaultFile> mVaultFilesDic;

        // Sync vault file path and selected folder and file
        private string mSelectedVaultPath;

        // Used by TreeNode Expansion
        private bool mbDealWithExpand;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each real node's Tag holds its VaultFolder. The placeholder nodes added by
        /// AddChildFolders have no Tag.
        /// </summary>
        private System.Windows.Forms.TreeView mTreeVaultFolder;
        private System.Windows.Forms.Label mLabelFolderTree;
        private System.Windows.Forms.Label mLabelFileList;
        private System.Windows.Forms.TextBox mTextBoxComments;
        private System.Windows.Forms.Label mLabelComments;
        private System.Windows.Forms.Button mButtonOK;
        private System.Windows.Forms.Button mButtonClose;
        private System.Windows.Forms.ToolTip mToolTip;
        private System.Windows.Forms.ComboBox mcomboBoxFileTypes;
        private System.Windows.Forms.Label mLabelFilesType;
        private System.Windows.Forms.DataGridView mdataGridViewFileVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnComment;
        private System.Windows.Forms.Button mButtonNewFolder;
        /// <summary>
        /// Has a single "Files" column that is widened to fit the longest name. Each item's text is
        /// a key into mVaultFilesDic.
        /// </summary>
        private System.Windows.Forms.ListView mlistViewVaultFiles;
               
        // public read only proeprties
        public VaultFile SelectedFile
        {
            // Stays null until a file is accepted or SelectedVaultPath resolves one.
            // ClearSelectedFiles resets it.
            get { return this.mSelectedFile; }
        }

        /// <summary>
        /// Holds the tree folder chosen on accept, or the folder of the file resolved from
        /// SelectedVaultPath.
        /// </summary>
        public VaultFolder SelectedFolder
        {
            get { return mSelectedFolder; }
        }

        /// <summary>
        /// Setting this before the dialog is shown makes Load preselect the matching folder and
        /// file.
        /// </summary>
        public string SelectedVaultPath
        {
            get
            {
                return mSelectedVaultPath;
            }
            set
            {
                mSelectedVaultPath = value;
                // An empty or null path is stored, but the previously resolved file and folder are
                // left as they were.
                if (string.IsNullOrEmpty(SelectedVaultPath)) return;

                this.mSelectedFile = VaultUtility.GetVaultFileByVirtualPath(SelectedVaultPath);
                // The folder is derived from the resolved file rather than parsed from the path.
                this.mSelectedFolder = VaultUtility.GetVaultFolderByFile(mSelectedFile);
            }
        }

        /// <summary>
        /// Sets the current filter extension.
        /// 
        /// If the current extension == none (""), the current filters are left unchanged.
        /// 
        /// If the current extension is set, it will show files that match.  The file type combo box then holds
        /// this extension as its only entry.
        /// 
        /// </summary>
        public string CurrentFileFilterExtension
        {
            set
            {
                // Null or empty leaves the current filters and combo box untouched.
                if (string.IsNullOrEmpty(value)) return;

                if (this.mCurrentFilters == null) this.mCurrentFilters = new List<string>();
                this.mCurrentFilters.Clear();
                String strext = value;

                // Assumes a leading dot. For example, ".IAM" becomes the filter "iam", matching
                // the dot-less form that IsFileFilterOut compares against.
                this.mCurrentFilters.Add(strext.Substring(1).ToLower());

                if (this.mIndexToFileFilters == null) this.mIndexToFileFilters = new Dictionary<int, List<string>>();
                this.mcomboBoxFileTypes.Items.Clear();
                // For ".iam", the single combo entry reads ".iam Files(*.iam)".
                this.mcomboBoxFileTypes.Items.Add(strext + " Files(*" + strext + ")");

                // Only index 0 is replaced. Any higher insert-mode entries remain in the map, but
                // the combo now has one item, so they cannot be selected.
                this.mIndexToFileFilters[0] = this.mCurrentFilters;
                this.mcomboBoxFileTypes.Enabled = true;
                // A change of index raises mcomboBoxFileTypes_SelectedIndexChanged, which reloads
                // mCurrentFilters from index 0 and refreshes the list. Before Load there is no
                // selected tree node, so that refresh only clears the list.
                this.mcomboBoxFileTypes.SelectedIndex = 0;
            }
        }

        string mStrComments = string.Empty;
        string mStrWorkspacepath = string.Empty;

        /// <summary>
        /// The list index the check-out tooltip was last decided for; -1 means the pointer is over
        /// no item. It stops the tooltip from being shown again on every mouse move within the same
        /// item.
        /// </summary>
        int mIntMouseMoveFileIndex = -1;

        /// <summary>
        /// Controls must exist before InitializeByDialogUsage changes them. The tree is not filled
        /// until Load, so callers can set SelectedVaultPath or CurrentFileFilterExtension between
        /// construction and ShowDialog.
        /// </summary>
        public VaultFileBrowser(Autodesk.Catalyst.Components.Framework.Objects.Application application, DialogUsage eDlgUsage)
        {
            this.mApplication = application;
            this.meDlgUsage = eDlgUsage;

            InitializeComponent();

            // Replaces the icon assigned in InitializeComponent.
            this.Icon = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.Application32;

            // UpdateVaultFileListBox and the width logic index Columns[0], so at least one column
            // must exist.
            if (this.mlistViewVaultFiles.Columns.Count == 0)
            {
                this.mlistViewVaultFiles.Columns.Add("Files");
                this.mlistViewVaultFiles.Columns[0].Width = mlistViewVaultFiles.Width;
            }

            // per enum value, set the correct captions, configure controls, and prepare as necessary
            InitializeByDialogUsage();
        }

        /// <summary>
        /// The server round trip in ValidateSelectedFolder confirms the folder still exists before
        /// its files are listed. In folder-select mode OK is enabled here, because
        /// UpdateVaultFileListBox has just disabled it.
        /// </summary>
        private void vaultFolderTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (ValidateSelectedFolder())
            {
                this.UpdateVaultFileListBox();

                if (this.meDlgUsage == DialogUsage.ForFolderSelect)
                {
                    this.mButtonOK.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Resets colours for the whole subtree recursively. The highlight for the selected node is
        /// painted by hand, so the old highlight has to be removed explicitly.
        /// </summary>
        private void ClearAllNodesColor(TreeNode treeNode)
        {
            if (treeNode == null)
                return;

            treeNode.BackColor = Color.White;
            treeNode.ForeColor = Color.Black;

            foreach (TreeNode tNode in treeNode.Nodes)
            {
                this.ClearAllNodesColor(tNode);
            }
        }


        /// <summary>
        /// This function updates the vault file list by querying the server and applying
        /// the file type filter
        /// </summary>
        private void UpdateVaultFileListBox()
        {
            TreeNode rootNode;
            // Clearing every node first leaves only the newly selected node highlighted.
            if (this.mTreeVaultFolder.Nodes.Count > 0)
            {
                rootNode = this.mTreeVaultFolder.Nodes[0];
                this.ClearAllNodesColor(rootNode);
            }

            // Sets selected node color
            if (this.mTreeVaultFolder.SelectedNode != null)
            {
                this.mTreeVaultFolder.SelectedNode.BackColor = SystemColors.Highlight;
                this.mTreeVaultFolder.SelectedNode.ForeColor = SystemColors.HighlightText;
            }

            // Each refresh starts from an empty list with the column at the list's width, and OK
            // stays disabled until a file is picked.
            this.mlistViewVaultFiles.Items.Clear();
            this.mlistViewVaultFiles.Columns[0].Width = mlistViewVaultFiles.Width;
            this.mButtonOK.Enabled = false;

            TreeNode folderNode = this.mTreeVaultFolder.SelectedNode;
            if (folderNode != null)
            {
                VaultFolder vaultfolder = folderNode.Tag as VaultFolder;

                if (this.mVaultFilesDic == null)
                {
                    this.mVaultFilesDic = new SortedDictionary<string,VaultFile>();
                }

                // The map is cleared so it only ever describes the current folder's listed files,
                // which GetSelectedFile and the mouse handlers rely on.
                this.mVaultFilesDic.Clear();

                // Queried from the server on every folder selection or filter change; nothing is
                // cached between refreshes.
                List<VaultFile> files = PlugIn.PlugIn.VaultSrvMgrInstance.GetLastestFilesByFolderId(vaultfolder.Id);

                // apply the filter
                if ((files != null) && (files.Count > 0))
                {
                    foreach (VaultFile file in files)
                    {
                        if (!this.IsFileFilterOut(file))
                        {
                            // With the indexer, a repeated name keeps the last file returned.
                            this.mVaultFilesDic[file.Name] = file;
                        }
                    }

                }

                // set file list box
                if (this.mVaultFilesDic.Count > 0)
                {
                    Graphics graphic = this.mlistViewVaultFiles.CreateGraphics();

                    foreach (KeyValuePair<string, VaultFile> kvfile in this.mVaultFilesDic)
                    {
                        ListViewItem item = new ListViewItem(kvfile.Key);
                        // Checked-out files are shown in blue. MouseMove shows a tooltip for them
                        // in open mode.
                        if (this.mVaultFilesDic[kvfile.Key].CheckedOut)
                        {
                            item.ForeColor = System.Drawing.Color.Blue;
                        }
                        mlistViewVaultFiles.Items.Add(item);

                        // Widens the column to the widest measured name plus one pixel. For
                        // example, a 200-pixel column and a name measuring 240 pixels give a
                        // column of 241.
                        int newWidth = (int)graphic.MeasureString(kvfile.Key, this.Font).Width;
                        int columnWidth = mlistViewVaultFiles.Columns[0].Width;
                        if (newWidth > columnWidth)
                        {
                            mlistViewVaultFiles.Columns[0].Width = newWidth + 1;
                        }
                    }
                }
            }
         }

        /// <summary>
        /// Returns true when the file should be hidden. For example, "Part.IPT" yields extension
        /// "IPT", lower-cased to "ipt", which matches a filter of "ipt", so the file is shown. A
        /// name with no extension yields "" and is shown only if the list holds an empty entry. An
        /// empty filter list hides every file.
        /// </summary>
        private bool IsFileFilterOut(VaultFile file)
        {
            if (this.mCurrentFilters == null)
            {
                return false;
            }
            else
            {
                string extNoDot = System.IO.Path.GetExtension(file.Name);
                System.IO.Path.GetFileNameWithoutExtension(file.Name);
                if (extNoDot.Length > 0)
                    extNoDot = extNoDot.Substring(1);
                extNoDot = extNoDot.ToLower();

                foreach (string str in this.mCurrentFilters)
                {
                    // The comparison ignores case, so filter entries need not be lower-case.
                    if (string.Compare(extNoDot, str, true) == 0)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Loads only the root and its direct children. Deeper levels are fetched when a node is
        /// expanded.
        /// </summary>
        private void InitializeVaultFolderTree()
        {
            //Used by TreeNode Expansion, and mocking up the Folder node click
            mbDealWithExpand = false;
            
            this.mTreeVaultFolder.ImageList = new ImageList();
            Icon folderCloseIcon = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.FolderClose;
            Icon folderOpenIcon = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.FolderOpen;

            this.mTreeVaultFolder.ImageList.Images.Add(folderCloseIcon);
            this.mTreeVaultFolder.ImageList.Images.Add(folderOpenIcon);
            this.mTreeVaultFolder.Nodes.Clear();

            if (this.mVaultFolderToTreeNode == null)
            {
                mVaultFolderToTreeNode = new Dictionary<String, TreeNode>();
            }
            this.mVaultFolderToTreeNode.Clear();

            // BeforeExpand fetches child folders only while this flag is set.
            this.mbDealWithExpand = true;

            VaultFolder vaultFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetRootFolder();

            if (vaultFolder != null)
            {
                // Image 0 (closed folder) is shown normally and image 1 (open folder) when the
                // node is selected, following the ImageList order above.
                TreeNode node = new TreeNode(vaultFolder.FullName, 0, 1);
                node.Tag = vaultFolder;
                // The root is keyed by FullName like every child, so path lookups in
                // SetSelectedFolder also work for the root.
                mVaultFolderToTreeNode[vaultFolder.FullName] = node;
                this.mTreeVaultFolder.Nodes.Add(node);

                this.AddChildFolders(node);
                // Expand raises BeforeExpand, which, with the flag set, rebuilds the root's
                // children through AddChildFolders.
                node.Expand();
            }
        }

        /// <summary>
        /// Unknown keeps the designer layout. ForSetUpdatePath reuses the insert layout without
        /// building filters, so every file is listed unless CurrentFileFilterExtension is set.
        /// </summary>
        private void InitializeByDialogUsage()
        {
            switch (this.meDlgUsage)
            {
                case DialogUsage.Unknown:
                    break;

                case DialogUsage.ForOpen:
                    this.ResetControlsForOpen();
                    this.InitializeFileFiltersForOpen();
                    break;

                case DialogUsage.ForInsert:
                    this.ResetControlsForInsert();
                    this.InitializeFileFiltersForInsert();
                    break;

                case DialogUsage.ForFolderSelect:
                    this.ResetControlsForFolderSelect();
                    break;

                case DialogUsage.ForSetUpdatePath:
                    ResetControlsForInsert();
                    Text = Resources.ReplaceFromVaultTitle;
                    break;
            }
        }

        private void ResetControlsForOpen()
        {
            // In open mode the comment box is shown and filled by ValidateSelectedFile. The type
            // combo is hidden, so filtering comes only from InitializeFileFiltersForOpen or
            // CurrentFileFilterExtension.
            this.mLabelComments.Visible = true;
            this.mTextBoxComments.Visible = true;
            this.mLabelFilesType.Visible = false;
            this.mcomboBoxFileTypes.Visible = false;
            this.mdataGridViewFileVersion.Visible = false;
            this.Text = Resources.OpenFromVaultTitle;
        }

        private void ResetControlsForInsert()
        {
            this.mLabelComments.Visible = false;
            this.mTextBoxComments.Visible = false;
            this.mLabelFilesType.Visible = true;
            this.mcomboBoxFileTypes.Visible = true;
            this.mdataGridViewFileVersion.Visible = false;
            this.Text = Resources.InsertFromVaultTitle;

            // Increase the height of the file list by the height of the file version dataGrid because it is invisible
            this.mlistViewVaultFiles.Height = this.mlistViewVaultFiles.Height + this.mdataGridViewFileVersion.Bottom - this.mlistViewVaultFiles.Bottom;
        }

        private void ResetControlsForFolderSelect()
        {
            this.mLabelComments.Visible = false;
            this.mTextBoxComments.Visible = false;
            this.mLabelFilesType.Visible = false;
            this.mcomboBoxFileTypes.Visible = false;
            this.mdataGridViewFileVersion.Visible = false;
            // The New Folder button is shown only in this mode, so mButtonNewFolder_Click runs
            // only here.
            this.mButtonNewFolder.Visible = true;
            this.Text = Resources.SelectVaultFolderText;

           // Increase the height of the file list down to the bottom of the file type combo box. 
            this.mlistViewVaultFiles.Height = this.mlistViewVaultFiles.Height + this.mcomboBoxFileTypes.Bottom - this.mlistViewVaultFiles.Bottom;
        }

        /// <summary>
        /// Uses the extensions of the first translator whose identifier occurs as a substring of
        /// the C4X identifier. If none matches, mCurrentFilters stays null and every file is
        /// listed. mCurrentFilters is set to the translator's own SupportedExtensions list.
        /// </summary>
        private void InitializeFileFiltersForOpen()
        {
            string c4XUniqueIdentifier = Names.Translators.C4X.UniqueIdentifier;

            foreach (Translator translator in this.mApplication.Translators)
            {
                if (c4XUniqueIdentifier.Contains(translator.UniqueIdentifier))
                {
                    mCurrentFilters = translator.SupportedExtensions;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the combo entries and their filter lists. Index 0 is "all files" and covers every
        /// extension. Each matching translator then gets the next index, in the order of
        /// mApplication.Translators. nIndex starts at 1 so the map's keys match the combo positions
        /// once the "all" entry is inserted at 0. For example, if Inventor and DWF match in that
        /// order, they get indices 1 and 2.
        /// </summary>
        private void InitializeFileFiltersForInsert()
        {
            this.mIndexToFileFilters = new Dictionary<int, List<string>>();
            this.mExtToTranslator = new Dictionary<string, Translator>();

            Autodesk.Catalyst.Components.Core.Utility.Set<string> uniqueIDSet = new Autodesk.Catalyst.Components.Core.Utility.Set<string>();
            uniqueIDSet.Add(Names.Translators.Inventor.UniqueIdentifier);
            uniqueIDSet.Add(Names.Translators.DWF.UniqueIdentifier);
            uniqueIDSet.Add(Names.Translators.IGES.UniqueIdentifier);
            uniqueIDSet.Add(Names.Translators.SAT.UniqueIdentifier);
            uniqueIDSet.Add(Names.Translators.STEP.UniqueIdentifier);
            uniqueIDSet.Add(Names.Translators.DWG.UniqueIdentifier);

            List<string> vsFilters = new List<string>();
            String strExts = "";
            int nIndex = 1;
            List<string> allExts = new List<string>(); // To combine all into one List of filters in the first entry of index

            // Construct the combo box and the dictionary
            foreach (Translator translator in this.mApplication.Translators)
            {
                if (uniqueIDSet.Contains(translator.UniqueIdentifier))
                {
                    vsFilters.Add(translator.FileFilterDescription);
                    if (strExts.Length != 0)
                        strExts += ";";
                    strExts += translator.FileFilterExtensions;
                    this.mIndexToFileFilters[nIndex] = translator.SupportedExtensions;

                    foreach (String str in translator.SupportedExtensions)
                    {
                        // If two translators share an extension, the later one in the loop owns
                        // it.
                        this.mExtToTranslator[str.ToLower()] = translator;
                    }

                    allExts.AddRange(translator.SupportedExtensions);
                    nIndex++;
                }
            }

            {
                // Add 1st item
                string allstr = Resources.AllFiles;
                // Inserting at the front shifts each translator description to the index already
                // used as its map key.
                vsFilters.Insert(0, allstr);
                this.mIndexToFileFilters[0] = allExts;

                // Add filters to combo box
                this.mcomboBoxFileTypes.BeginUpdate();
                foreach (string str in vsFilters)
                {
                    this.mcomboBoxFileTypes.Items.Add(str);
                }

                this.mcomboBoxFileTypes.EndUpdate();
                // This raises SelectedIndexChanged, which activates the "all" list. Because the
                // tree is still empty at this point, the refresh only clears the list.
                this.mcomboBoxFileTypes.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the translator for a dot-less extension (for example "ipt"), ignoring case, or
        /// null when none is known. It depends on mExtToTranslator, which only the ForInsert setup
        /// creates.
        /// </summary>
        public Translator GetTranslator(string strext)
        {
            strext = strext.ToLower();
            if (!mExtToTranslator.ContainsKey(strext))
                return null;

            return this.mExtToTranslator[strext];
        }

        // Used by PlugInService to reset the previously selected files.
        public void ClearSelectedFiles()
        {
            // After this, Load selects the root folder and no file, unless SelectedVaultPath is
            // set again.
            mSelectedFolder = null;
            mSelectedFile = null;
        }

        /// <summary>
        /// Picks up the current file selection
        /// </summary>
        /// <returns></returns>
        private VaultFile GetSelectedFile()
        {
            // MultiSelect is off, so item 0 is the only selected item. Its text is the key into
            // mVaultFilesDic.
            if (this.mlistViewVaultFiles.SelectedItems.Count > 0)
            {
                ListViewItem fileItem = this.mlistViewVaultFiles.SelectedItems[0];
                return this.mVaultFilesDic[fileItem.Text];
            }

            return null;
        }

        /// <summary>
        /// Sets the current file selection if blank (initialized)
        /// </summary>
        /// <param name="file"></param>
        private void SetSelectedFile(VaultFile file)
        {
            // Matches the exact, case-sensitive name among the listed items. Select() focuses the
            // list so the selection is visible. Selecting the item raises SelectedIndexChanged,
            // which enables OK and validates the file.
            if (file == null) return;
            if (this.mlistViewVaultFiles.Items.Count == 0) return;

            foreach (ListViewItem fileItem in this.mlistViewVaultFiles.Items)
            {
                if (string.Compare(fileItem.Text, file.Name) == 0)
                {
                    mlistViewVaultFiles.Select();
                    fileItem.Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Updates the user's view of the tree, if required.
        /// 
        /// This is required if the vault folder is not currently expanded.
        /// </summary>
        /// <param name="vaultFolder"></param>
        private void SetSelectedFolder(VaultFolder vaultFolder)
        {
            // Without a folder or a node map, it falls back to the root node.
            if ((vaultFolder == null) || (this.mVaultFolderToTreeNode == null))
            {
                this.SetRootFolderNodeSelected();
                return;
            }

            if (this.mVaultFolderToTreeNode.ContainsKey(vaultFolder.FullName))
            {
                TreeNode node = this.mVaultFolderToTreeNode[vaultFolder.FullName];
                mTreeVaultFolder.SelectedNode = node;
            }
            else
            {
                // If the vault no longer has a folder at that path, the root is selected instead.
                VaultFolder tmpVaultFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetFolderByPath(vaultFolder.FullName);
                if (tmpVaultFolder != null)
                {
                    // Loads the tree one level at a time. It finds the nearest loaded ancestor,
                    // loads and expands its children, and checks again. For example, with only the
                    // root and "$/A" loaded, a target of "$/A/B/C" first loads A's children
                    // (adding B), then B's children (adding C), and then stops.
                    TreeNode expandedParentNode = this.GetExpandedParentFolderNode(vaultFolder);
                    if (expandedParentNode != null)
                    {
                        bool found = false;
                        while (!found)
                        {
                            this.AddChildFolders(expandedParentNode);
                            expandedParentNode.Expand();

                            found = mVaultFolderToTreeNode.ContainsKey(vaultFolder.FullName);

                            if (!found)
                            {
                                expandedParentNode = this.GetExpandedParentFolderNode(vaultFolder);
                                found = (expandedParentNode == null);
                            }
                        }

                        if (found)
                        {
                            TreeNode node = this.mVaultFolderToTreeNode[vaultFolder.FullName];
                            mTreeVaultFolder.SelectedNode = node;
                            return;
                        }
                    }
                }

                this.SetRootFolderNodeSelected();
            }
        }

        /// <summary>
        /// Helper method used to find a parent vault folder node that is expanded.
        /// 
        /// This method traverses up the vault hierarchy until it finds a parent node that is currently expanded.
        /// </summary>
        /// <param name="vaultFolder">Vault folder (from which to start) used as the source of all searches</param>
        /// <returns>A treenode that currently has children, or null if no parent nodes are possible/applicable</returns>
        private TreeNode GetExpandedParentFolderNode(VaultFolder vaultFolder)
        {
           // Walks up the ParId chain, with one server call per level, and stops at the first
           // ancestor present in mVaultFolderToTreeNode. "Expanded" here means loaded into the
           // map. It returns null when the chain ends without a hit.
           if (vaultFolder == null) return null;

            TreeNode expandedParentNode = null;

            // Traverse up to the parent nodes
            for (VaultFolder parVaultFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetFolderById(vaultFolder.ParId); 
                parVaultFolder != null; 
                parVaultFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetFolderById(parVaultFolder.ParId))
            {
                if (this.mVaultFolderToTreeNode.ContainsKey(parVaultFolder.FullName))
                {
                    expandedParentNode = this.mVaultFolderToTreeNode[parVaultFolder.FullName];
                    break;
                }
            }

            return expandedParentNode;
        }

        /// <summary>
        /// Sets the root node to be selected if one bail out is required
        /// </summary>
        private void SetRootFolderNodeSelected()
        {
            // The tree is empty if Load failed before the root was added.
            if (this.mTreeVaultFolder.Nodes.Count == 0) return;

            // set vault root folder to be linked to
            TreeNode rootNode = mTreeVaultFolder.Nodes[0];
            mTreeVaultFolder.SelectedNode = rootNode;
        }

        /// <summary>
        /// Gets the currently selected vault folder
        /// </summary>
        /// <returns>Currently selected folder in dialog, or null if nothing is currently selected.</returns>
        private VaultFolder GetSelectedFolder()
        {
            // Returns null when no node is selected. A placeholder node would also give null,
            // since it has no Tag.
            TreeNode folderNode = mTreeVaultFolder.SelectedNode;
            if (folderNode != null)
            {
                return (folderNode.Tag as VaultFolder);
            }
            else
            {
                return null;
            }
        }

        #region "UI Events Hander"

        /// <summary>
        /// The OK button's DialogResult closes the form after this handler unless the result is set
        /// back to None, which is how a failed validation keeps the dialog open. Outside
        /// folder-select mode this reads SelectedNode.FullPath, so a tree node must be selected.
        /// </summary>
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            // Validation
            if (this.meDlgUsage == DialogUsage.ForFolderSelect)
            {
                if (!ValidateSelectedFolder())
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            else
            {
                // Process the comments if entered    
                mStrComments = this.mTextBoxComments.Text.Trim();
                mStrWorkspacepath = this.mTreeVaultFolder.SelectedNode.FullPath;
                // Process the file
                if (!this.ValidateSelectedFile())
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }

            // Stored only after validation succeeds. These values are what callers read once the
            // dialog closes.
            mSelectedFile = this.GetSelectedFile();
            mSelectedFolder = this.GetSelectedFolder();
        }

        /// <summary>
        /// Replaces parentNode's children with the vault's subfolders and registers each one by
        /// FullName. A subfolder that has children gets a "Temp" placeholder so the expand glyph
        /// appears, and BeforeExpand swaps that placeholder for real nodes. This costs one extra
        /// GetSubFolders call per child. A null result leaves the node with no children.
        /// </summary>
        private void AddChildFolders(TreeNode parentNode)
        {
            VaultFolder parentFolder = parentNode.Tag as VaultFolder;

            // This function decorates the node 
            parentNode.Nodes.Clear();

            // Replaced map entries are overwritten when a folder is added again under the same
            // FullName; nodes cleared above are not removed from the map.
            List<VaultFolder> childrenFolders = PlugIn.PlugIn.VaultSrvMgrInstance.GetSubFolders(parentFolder);
            if (childrenFolders == null)
            {
                return;
            }

            foreach (VaultFolder folder in childrenFolders)
            {
                TreeNode node = new TreeNode(folder.Name, 0, 1 );
                node.Tag = folder;
                parentNode.Nodes.Add(node);

                // Update the cache
                this.mVaultFolderToTreeNode[folder.FullName] = node;

                // dummy node below to simulate it has children
                if (this.HasChildFolder(folder))
                {
                    TreeNode tempNOde = new TreeNode("Temp", 0, 1 );
                    node.Nodes.Add(tempNOde);
                }
            }
        }
       
        private bool HasChildFolder(VaultFolder vaultFolder)
        {
            if (vaultFolder == null)
                return false;

            // Only whether the list is non-empty matters. A null list counts as having no
            // children.
            List<VaultFolder> childFolders = PlugIn.PlugIn.VaultSrvMgrInstance.GetSubFolders(vaultFolder);
            if (childFolders == null)
                return false;

            if (childFolders.Count > 0)
            {
                return true;
            }

            return false;
        }

        private void mTextBoxComments_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.Hide(this.mTextBoxComments);
        }

        private void mTextBoxComments_MouseEnter(object sender, EventArgs e)
        {
            // No tooltip is shown while the comment box is disabled. Otherwise it stays up for
            // 5000 ms.
            if (this.mTextBoxComments.Enabled == false) return;
            string tooltip = Resources.FileBrowserCommentsToolTip;
            mToolTip.Show(tooltip, this.mTextBoxComments, 5000);
        }

        private void mcomboBoxFileTypes_DropDown(object sender, EventArgs e)
        {
            // The drop-down width is set from the measured width of the first entry only.
            Graphics gp = this.CreateGraphics();
            string firstItem = mcomboBoxFileTypes.Items[0] as string;
            float maxWidth = gp.MeasureString(firstItem, this.Font).Width;
            this.mcomboBoxFileTypes.DropDownWidth = Convert.ToInt32(maxWidth);
            gp.Dispose();
        }

        /// <summary>
        /// Selects the extension list stored for the new index and refreshes the file list. The
        /// index must have an entry in mIndexToFileFilters.
        /// </summary>
        private void mcomboBoxFileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mCurrentFilters == null) this.mCurrentFilters = new List<string>();

            // Update active filter orders
            this.mCurrentFilters = mIndexToFileFilters[mcomboBoxFileTypes.SelectedIndex];

            // Apply the filter
            this.UpdateVaultFileListBox();
        }

        /// <summary>
        /// Fetches the file again by Id to confirm it is still available and copies its comment
        /// into the comment box. On failure it shows the parsed vault message, or a fallback
        /// message with the file name, and returns false.
        /// </summary>
        private bool ValidateSelectedFile()
        {
            if (mlistViewVaultFiles.SelectedItems.Count < 1) return false;
            ListViewItem fileItem = mlistViewVaultFiles.SelectedItems[0];
            VaultFile file = this.mVaultFilesDic[fileItem.Text];
            try
            {
                VaultFile tmpFile = PlugIn.PlugIn.VaultSrvMgrInstance.GetFileById(file.Id);
                this.mTextBoxComments.Text = tmpFile.Comm;
                return true;
            }
            catch (Exception ex)
            {
                string vaultErr = ExceptionParser.Instance.GetMessage(ex);
                string strMsg = string.Empty;
                if (string.IsNullOrEmpty(vaultErr))
                {
                    strMsg = String.Format(Resources.VaultGetFileError, file.Name);
                }
                else
                {
                    strMsg = vaultErr;
                }

                ErrorMessageDialog msgDialog = new ErrorMessageDialog(
                    Resources.VaultWarningDialogTitle, strMsg);
                msgDialog.ShowDialog(this);
                return false;
            }
        }

        /// <summary>
        /// Success means only that GetFolderById did not throw; the returned folder is not
        /// examined.
        /// </summary>
        private bool ValidateSelectedFolder()
        {
            if (this.mTreeVaultFolder.SelectedNode == null) return false;
            VaultFolder folder = this.mTreeVaultFolder.SelectedNode.Tag as VaultFolder;
            try
            {
                VaultFolder tmpFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetFolderById(folder.Id);
                return true;
            }
            catch (Exception ex)
            {
                string vaultErr = ExceptionParser.Instance.GetMessage(ex);
                string strMsg = string.Empty;
                if (string.IsNullOrEmpty(vaultErr))
                {
                    strMsg = String.Format(Resources.VaultGetFolderError, folder.FullName);
                }
                else 
                {
                    strMsg = vaultErr;
                }

                ErrorMessageDialog msgDialog = new ErrorMessageDialog(
                    Resources.VaultWarningDialogTitle, strMsg);
                msgDialog.ShowDialog(this);
                return false;
            }
        }

        /// <summary>
        /// Order matters: the tree must be built before the stored folder can be located, and the
        /// folder must be selected (which fills the list) before the stored file can be found. Any
        /// vault error is reported in one message box, and the dialog stays open with whatever was
        /// loaded.
        /// </summary>
        private void VaultFileBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                this.InitializeVaultFolderTree();
                this.SetSelectedFolder(this.mSelectedFolder);
                this.SetSelectedFile(this.mSelectedFile);
            }
            catch (Exception ex)
            {
                string vaultErr = ExceptionParser.Instance.GetMessage(ex);
                string strMsg = string.Empty;
                if (string.IsNullOrEmpty(vaultErr))
                {
                    strMsg = Resources.VaultRetrieveFolderInfoError;
                }
                else
                {
                    strMsg = vaultErr;
                }

                ErrorMessageDialog msgDialog = new ErrorMessageDialog(
                    Resources.VaultWarningDialogTitle, strMsg);
                msgDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Creates a folder under the selected node. A null result from AddFolder ends the handler
        /// silently. The parent's children are then reloaded and the new folder is selected by
        /// exact name, which raises AfterSelect and refreshes the list.
        /// </summary>
        private void mButtonNewFolder_Click(object sender, EventArgs e)
        {
            TreeNode parentNode = mTreeVaultFolder.SelectedNode;
            VaultFolder parentVaultFolder = parentNode.Tag as VaultFolder; // parent folder
            // Create a dialog with name edit box
            NewVaultFolderDialog newFolderDialog = new NewVaultFolderDialog();
            // Add the new folder to the vault
            try
            {
                if (newFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    VaultFolder folder = PlugIn.PlugIn.VaultSrvMgrInstance.AddFolder(newFolderDialog.FolderName,
                                                    parentVaultFolder.Id);
                    //Return if failed
                    if (folder == null)
                    {
                        return;
                    }
                    //Add the new folder to the TreeView
                    this.AddChildFolders(parentNode);

                    foreach (TreeNode childNode in parentNode.Nodes)
                    {
                        if (string.Compare(childNode.Text, newFolderDialog.FolderName) == 0)
                        {
                            mTreeVaultFolder.SelectedNode = childNode;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Promot a dialog to show the error
                string strMsg = string.Empty;
                strMsg = ExceptionParser.Instance.GetMessage(ex);
                if (string.IsNullOrEmpty(strMsg))
                {
                    strMsg = Resources.FailedToNewVaultFolderText;
                }


                ErrorMessageDialog msgDialog = new ErrorMessageDialog(
                    Resources.VaultWarningDialogTitle, strMsg);
                msgDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// In folder-select mode file picks are ignored. Otherwise an empty selection disables OK,
        /// and a selection enables it and then validates the file, which is one server call per
        /// change and also fills the comment box.
        /// </summary>
        private void mlistViewVaultFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.meDlgUsage == DialogUsage.ForFolderSelect) return;

            if (mlistViewVaultFiles.SelectedItems.Count < 1)
            {
                mButtonOK.Enabled = false;
                return;
            }

            if (this.mlistViewVaultFiles.SelectedItems[0] != null)
            {
                mButtonOK.Enabled = true;
            }

            ValidateSelectedFile();
        }
        #endregion

        #region SelectedFileAndComments

        /// <summary>
        /// Works only in open mode. The check-out tooltip appears when the pointer moves onto a
        /// checked-out item and is not shown again until the pointer reaches a different item.
        /// Moving onto blank space hides it and resets the index to -1.
        /// </summary>
        private void mlistViewVaultFiles_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.meDlgUsage != DialogUsage.ForOpen) return;

            ListView listview = (ListView)sender;

            ListViewItem item = listview.GetItemAt(e.X, e.Y);

            if (item == null)
            {
                mToolTip.Hide(mlistViewVaultFiles);                
                mIntMouseMoveFileIndex = -1;
                return;
            }

            // Every list item's text is a key in mVaultFilesDic, so this lookup is expected to
            // succeed for items in the list.
            VaultFile file = mVaultFilesDic[item.Text];

            if (file != null && file.CheckedOut)
            {
                if (item.Index != mIntMouseMoveFileIndex)
                {
                    mToolTip.Show(global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.IDS_TOOLTIP_FileCheckOut,
                        mlistViewVaultFiles, e.Location);
                    mIntMouseMoveFileIndex = item.Index;
                }
            }
            else
            {
                mToolTip.Hide(mlistViewVaultFiles);
                mIntMouseMoveFileIndex = item.Index;
            }
        }

        /// <summary>
        /// Takes the same accept path as the OK button but closes the form itself. If validation
        /// fails the dialog stays open. Folder-select mode ignores double-clicks.
        /// </summary>
        private void mlistViewVaultFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.meDlgUsage == DialogUsage.ForFolderSelect) return;

            // Process the comments if entered    
            mStrComments = this.mTextBoxComments.Text.Trim();
            mStrWorkspacepath = this.mTreeVaultFolder.SelectedNode.FullPath;
            if (ValidateSelectedFile())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                mSelectedFile = this.GetSelectedFile();
                mSelectedFolder = this.GetSelectedFolder();
                this.Close();
            }
        }

        /// <summary>
        /// Reloads the children on every expansion, so the tree picks up folders added on the
        /// server since they were last shown. The wait cursor covers the server calls.
        /// </summary>
        private void mTreeVaultFolder_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null && mbDealWithExpand == true)
            {
                Cursor cursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                e.Node.Nodes.Clear();
                this.AddChildFolders(e.Node);
                Cursor.Current = cursor;
            }
        }

        #endregion 

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the tooltip.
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
        /// Creates and wires the controls. AcceptButton makes Enter act as OK, and CancelButton
        /// makes Escape close the dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultFileBrowser));
            this.mTreeVaultFolder = new System.Windows.Forms.TreeView();
            this.mLabelFolderTree = new System.Windows.Forms.Label();
            this.mLabelFileList = new System.Windows.Forms.Label();
            this.mTextBoxComments = new System.Windows.Forms.TextBox();
            this.mLabelComments = new System.Windows.Forms.Label();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mButtonClose = new System.Windows.Forms.Button();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mcomboBoxFileTypes = new System.Windows.Forms.ComboBox();
            this.mLabelFilesType = new System.Windows.Forms.Label();
            this.mdataGridViewFileVersion = new System.Windows.Forms.DataGridView();
            this.ColumnVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mButtonNewFolder = new System.Windows.Forms.Button();
            this.mlistViewVaultFiles = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.mdataGridViewFileVersion)).BeginInit();
            this.SuspendLayout();
            // 
            // mTreeVaultFolder
            // 
            resources.ApplyResources(this.mTreeVaultFolder, "mTreeVaultFolder");
            this.mTreeVaultFolder.Name = "mTreeVaultFolder";
            this.mTreeVaultFolder.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.mTreeVaultFolder_BeforeExpand);
            this.mTreeVaultFolder.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.vaultFolderTree_AfterSelect);
            // 
            // mLabelFolderTree
            // 
            resources.ApplyResources(this.mLabelFolderTree, "mLabelFolderTree");
            this.mLabelFolderTree.Name = "mLabelFolderTree";
            // 
            // mLabelFileList
            // 
            resources.ApplyResources(this.mLabelFileList, "mLabelFileList");
            this.mLabelFileList.Name = "mLabelFileList";
            // 
            // mTextBoxComments
            // 
            resources.ApplyResources(this.mTextBoxComments, "mTextBoxComments");
            this.mTextBoxComments.Name = "mTextBoxComments";
            this.mTextBoxComments.MouseEnter += new System.EventHandler(this.mTextBoxComments_MouseEnter);
            this.mTextBoxComments.MouseLeave += new System.EventHandler(this.mTextBoxComments_MouseLeave);
            // 
            // mLabelComments
            // 
            resources.ApplyResources(this.mLabelComments, "mLabelComments");
            this.mLabelComments.Name = "mLabelComments";
            // 
            // mButtonOK
            // 
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            this.mButtonOK.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // mButtonClose
            // 
            resources.ApplyResources(this.mButtonClose, "mButtonClose");
            this.mButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mButtonClose.Name = "mButtonClose";
            this.mButtonClose.UseVisualStyleBackColor = true;
            // 
            // mcomboBoxFileTypes
            // 
            resources.ApplyResources(this.mcomboBoxFileTypes, "mcomboBoxFileTypes");
            this.mcomboBoxFileTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mcomboBoxFileTypes.FormattingEnabled = true;
            this.mcomboBoxFileTypes.Name = "mcomboBoxFileTypes";
            this.mcomboBoxFileTypes.DropDown += new System.EventHandler(this.mcomboBoxFileTypes_DropDown);
            this.mcomboBoxFileTypes.SelectedIndexChanged += new System.EventHandler(this.mcomboBoxFileTypes_SelectedIndexChanged);
            // 
            // mLabelFilesType
            // 
            resources.ApplyResources(this.mLabelFilesType, "mLabelFilesType");
            this.mLabelFilesType.Name = "mLabelFilesType";
            // 
            // mdataGridViewFileVersion
            // 
            this.mdataGridViewFileVersion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mdataGridViewFileVersion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnVersion,
            this.ColumnDate,
            this.ColumnComment});
            resources.ApplyResources(this.mdataGridViewFileVersion, "mdataGridViewFileVersion");
            this.mdataGridViewFileVersion.MultiSelect = false;
            this.mdataGridViewFileVersion.Name = "mdataGridViewFileVersion";
            // 
            // ColumnVersion
            // 
            resources.ApplyResources(this.ColumnVersion, "ColumnVersion");
            this.ColumnVersion.Name = "ColumnVersion";
            this.ColumnVersion.ReadOnly = true;
            // 
            // ColumnDate
            // 
            resources.ApplyResources(this.ColumnDate, "ColumnDate");
            this.ColumnDate.Name = "ColumnDate";
            this.ColumnDate.ReadOnly = true;
            // 
            // ColumnComment
            // 
            resources.ApplyResources(this.ColumnComment, "ColumnComment");
            this.ColumnComment.Name = "ColumnComment";
            this.ColumnComment.ReadOnly = true;
            // 
            // mButtonNewFolder
            // 
            resources.ApplyResources(this.mButtonNewFolder, "mButtonNewFolder");
            this.mButtonNewFolder.Name = "mButtonNewFolder";
            this.mButtonNewFolder.UseVisualStyleBackColor = true;
            this.mButtonNewFolder.Click += new System.EventHandler(this.mButtonNewFolder_Click);
            // 
            // mlistViewVaultFiles
            // 
            this.mlistViewVaultFiles.AutoArrange = false;
            this.mlistViewVaultFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.mlistViewVaultFiles, "mlistViewVaultFiles");
            this.mlistViewVaultFiles.MultiSelect = false;
            this.mlistViewVaultFiles.Name = "mlistViewVaultFiles";
            this.mlistViewVaultFiles.UseCompatibleStateImageBehavior = false;
            this.mlistViewVaultFiles.View = System.Windows.Forms.View.Details;
            this.mlistViewVaultFiles.SelectedIndexChanged += new System.EventHandler(this.mlistViewVaultFiles_SelectedIndexChanged);
            this.mlistViewVaultFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mlistViewVaultFiles_MouseDoubleClick);
            this.mlistViewVaultFiles.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mlistViewVaultFiles_MouseMove);
            // 
            // VaultFileBrowser
            // 
            this.AcceptButton = this.mButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonClose;
            this.Controls.Add(this.mlistViewVaultFiles);
            this.Controls.Add(this.mButtonNewFolder);
            this.Controls.Add(this.mdataGridViewFileVersion);
            this.Controls.Add(this.mLabelFilesType);
            this.Controls.Add(this.mcomboBoxFileTypes);
            this.Controls.Add(this.mButtonClose);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mLabelComments);
            this.Controls.Add(this.mTextBoxComments);
            this.Controls.Add(this.mLabelFileList);
            this.Controls.Add(this.mLabelFolderTree);
            this.Controls.Add(this.mTreeVaultFolder);
            this.Icon = global::Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.Vault_32x32;
            this.Name = "VaultFileBrowser";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.VaultFileBrowser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mdataGridViewFileVersion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
