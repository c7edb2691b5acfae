/*
 * Shows a window over the storage service: on opening, the folder tree is read recursively from
 * the top-level id downward and the top node is selected, and each selection refills the file list
 * from the chosen folder's items. The new-folder button checks the typed name against the empty,
 * illegal-character and sibling-name rules, asks the service to put the folder under the selected
 * id, and on success rereads that node's subtree. Folder ids are kept in each tree node's Tag,
 * which is the only link between the tree and the service calls.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.PlugIns.LandeLia.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.LandeLia.UI
{
    /// <summary>
    /// The signed-in user's online storage: its folders as a tree, the files of the chosen folder,
    /// and new folders made in the chosen one.
    /// </summary>
    public class StorageAdmin : Form
    {
        /// <summary>
        /// Tag of the top tree node and the id passed to the service for the top level; also the
        /// fallback id when no node is selected.
        /// </summary>
        private const string Root = "@root";
        /// <summary>
        /// Any one of these anywhere in the trimmed name makes CreateFolder refuse it before the
        /// service is asked.
        /// </summary>
        private static readonly char[] IllegalCharacters = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        private readonly Application mApplication;
        private readonly IdentityAndStorageService mService;
        private readonly TreeView mFolders = new TreeView();
        private readonly ListView mFiles = new ListView();
        private readonly TextBox mFolderName = new TextBox();
        private readonly Button mNewFolder = new Button();

        public StorageAdmin(Application application, IdentityAndStorageService service)
        {
            mApplication = application;
            mService = service;
            Text = Resources.StorageGroup;
            ClientSize = new System.Drawing.Size(560, 360);
            mFolders.Name = "Folders";
            mFolders.SetBounds(10, 10, 200, 310);
            // Each selection change reads the selected folder's items from the service again;
            // nothing is cached between selections.
            mFolders.AfterSelect += (sender, e) => FillFiles();
            mFiles.Name = "Files";
            mFiles.SetBounds(220, 10, 330, 310);
            mFiles.View = View.Details;
            mFiles.Columns.Add(Resources.Title, 200);
            mFiles.Columns.Add(Resources.Description, 120);
            mFolderName.Name = "FolderName";
            mFolderName.SetBounds(10, 328, 200, 20);
            mNewFolder.Name = "NewFolder";
            mNewFolder.SetBounds(220, 326, 75, 24);
            mNewFolder.Text = Resources.TagNewFolder;
            mNewFolder.Click += (sender, e) => CreateFolder();
            Controls.AddRange(new Control[] { mFolders, mFiles, mFolderName, mNewFolder });

            // The top level is selected only after the whole tree is read, so SelectedFolderId has
            // a node to read from the start.
            TreeNode root = mFolders.Nodes.Add(Resources.StorageGroup);
            root.Tag = Root;
            FillFolders(root);
            mFolders.SelectedNode = root;
        }

        private string SelectedFolderId
        {
            // Every node's Tag is either Root or a folder id set in FillFolders, so the cast to
            // string holds for every node.
            get { return mFolders.SelectedNode != null ? (string)mFolders.SelectedNode.Tag : Root; }
        }

        private void FillFolders(TreeNode node)
        {
            // Clearing first keeps a refill after a new folder from doubling the children; each
            // folder child is then read recursively, one service call per folder in the subtree.
            node.Nodes.Clear();
            foreach (StorageItem item in mService.GetStorageItems((string)node.Tag).ReturnedItems.Values)
            {
                if (item is StorageFolder)
                {
                    TreeNode child = node.Nodes.Add(item.Name);
                    child.Tag = item.Id;
                    FillFolders(child);
                }
            }
        }

        private void FillFiles()
        {
            mFiles.Items.Clear();
            foreach (StorageItem item in mService.GetStorageItems(SelectedFolderId).ReturnedItems.Values)
            {
                // Folders appear only in the tree; the list shows every other item with its name
                // and its metadata's description value.
                if (!(item is StorageFolder))
                {
                    mFiles.Items.Add(new ListViewItem(new[] { item.Name, item.MetaData.GetValue("description") }));
                }
            }
        }

        /// <summary>
        /// Makes a folder of the typed name in the chosen folder; an empty name, an illegal
        /// character, a name already there or an error of the storage is told instead.
        /// </summary>
        private void CreateFolder()
        {
            string name = mFolderName.Text.Trim();
            string error = null;
            if (name.Length == 0)
            {
                error = Resources.FolderNameEmpty;
            }
            else if (name.IndexOfAny(IllegalCharacters) >= 0)
            {
                error = Resources.IllegalCharactersInFolderName;
            }
            else
            {
                // Compares case-insensitively with the selected node's direct children only, e.g.
                // 'Docs' is refused beside 'docs'; folders deeper down do not count.
                foreach (TreeNode child in mFolders.SelectedNode.Nodes)
                {
                    if (string.Compare(child.Text, name, true) == 0)
                        error = Resources.DuplicateFolder;
                }
            }

            if (error == null)
            {
                StorageResponse response = mService.PutFolder(SelectedFolderId, name);
                // Any non-empty Error on the response counts as failure, and the tree is then left
                // unchanged.
                if (!string.IsNullOrEmpty(response.Error))
                {
                    error = string.Format(Resources.ErrorCreatingFolder, response.Error);
                }
                else
                {
                    // Success rereads the selected node's subtree so the new folder appears with
                    // its service id, and clears the name box; the return skips the message box.
                    FillFolders(mFolders.SelectedNode);
                    mFolderName.Text = string.Empty;
                    return;
                }
            }
            // Reached only with error set, whether by the name checks or by the service.
            MessageBox.Show(this, error, Resources.ErrorCreatingFolderTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
