/*
 * Lets the user pick a server folder from a tree that mirrors the hierarchy returned by the shared
 * VaultSrvMgrInstance. The constructor loads the root folder and builds the whole subtree at once
 * with the recursive AddChildFolders. Each node keeps its VaultFolder in Tag, and
 * SelectedVaultFolder reads it back from the selected node. The New Folder button creates a child
 * of the selected folder on the server, rebuilds that node's children and selects the new one. The
 * BeforeSelect and AfterSelect handlers move explicit highlight colours from the old selection to
 * the new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
  public class VaultFolderBrowserDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
  {
    #region | Designer           |

    #region | Designer support    |

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TreeView treeViewVaultFolder;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Button buttonNewFolder;
    /// <summary>
    /// Holds the closed-folder image at index 0 and the open-folder image at index 1; every node
    /// uses these as its image and selected image.
    /// </summary>
    private System.Windows.Forms.ImageList imageListVaultFolder;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultFolderBrowserDialog));
      this.label1 = new System.Windows.Forms.Label();
      this.treeViewVaultFolder = new System.Windows.Forms.TreeView();
      this.imageListVaultFolder = new System.Windows.Forms.ImageList(this.components);
      this.buttonOk = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.buttonNewFolder = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // treeViewVaultFolder
      // 
      resources.ApplyResources(this.treeViewVaultFolder, "treeViewVaultFolder");
      this.treeViewVaultFolder.ImageList = this.imageListVaultFolder;
      this.treeViewVaultFolder.Name = "treeViewVaultFolder";
      this.treeViewVaultFolder.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewVaultFolder_AfterSelect);
      this.treeViewVaultFolder.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewVaultFolder_BeforeSelect);
      // 
      // imageListVaultFolder
      // 
      this.imageListVaultFolder.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(this.imageListVaultFolder, "imageListVaultFolder");
      this.imageListVaultFolder.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // buttonNewFolder
      // 
      resources.ApplyResources(this.buttonNewFolder, "buttonNewFolder");
      this.buttonNewFolder.Name = "buttonNewFolder";
      this.buttonNewFolder.UseVisualStyleBackColor = true;
      this.buttonNewFolder.Click += new System.EventHandler(this.buttonNewFolder_Click);
      // 
      // VaultFolderBrowserDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonNewFolder);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.treeViewVaultFolder);
      this.Controls.Add(this.label1);
      this.Name = "VaultFolderBrowserDialog";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.ResumeLayout(false);

    }
    #endregion
	
    #endregion

    #region | Event handlers      |
	
    /// <summary>Button click event handler</summary>
	private void buttonNewFolder_Click(object sender, EventArgs e)
	{
		// Without a selected node there is no parent for the new folder, so nothing happens.
		TreeNode selectedNode = treeViewVaultFolder.SelectedNode;
		if (null == selectedNode)
			return;
		VaultFolder selectedVFolder = selectedNode.Tag as VaultFolder;
		NewVaultFolderDialog newVaultFolderDialog = new NewVaultFolderDialog();

		try
		{
			// If the NewFolder Dialog is OKed
			if (newVaultFolderDialog.ShowDialog() == DialogResult.OK)
			{	
				// The new folder gets the name typed in the dialog and the selected folder's Id as
				// its parent; a null result leaves the tree unchanged.
				VaultFolder newFolder = 
				PlugIn.PlugIn.VaultSrvMgrInstance.AddFolder(newVaultFolderDialog.FolderName, selectedVFolder.Id);

				if (newFolder == null)
				{
					return;
				}
				// Clears and reloads the selected node's children from the server, so the new
				// folder appears in the order the server returns.
				AddChildFolders(selectedNode.Nodes, selectedVFolder);

				// Select the new SubFolder in the TreeView
				foreach (TreeNode newFolderNode in selectedNode.Nodes)
				{
					// string.Compare here is case-sensitive and culture-aware; if several nodes
					// match, the last one stays selected.
					if (string.Compare(newFolderNode.Text, newVaultFolderDialog.FolderName) == 0)
						treeViewVaultFolder.SelectedNode = newFolderNode;
				}
			}
		}
		catch (Exception exp)
		{
			// Any exception from the dialog, AddFolder or the reload is reported, using the parsed
			// message when there is one and a generic failure text otherwise.
			string log = string.Empty;
			log = ExceptionParser.Instance.GetMessage(exp);

			if (string.IsNullOrEmpty(log))
			{
				log = Resources.FailedToNewVaultFolderText;
			}			

			ErrorMessageDialog dlg = new ErrorMessageDialog(Resources.VaultWarningDialogTitle, log);
			dlg.ShowDialog(this);
		}
	}

    /// <summary>
    /// Paints the newly selected node with system highlight colours.
    /// </summary>
    private void treeViewVaultFolder_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (null != this.treeViewVaultFolder.SelectedNode)
      {
        this.treeViewVaultFolder.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
        this.treeViewVaultFolder.SelectedNode.ForeColor = System.Drawing.SystemColors.HighlightText;
      }
    }

    /// <summary>
    /// Resets the node that is losing the selection; Color.Empty returns it to the tree's own
    /// colours.
    /// </summary>
    private void treeViewVaultFolder_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      if (null != this.treeViewVaultFolder.SelectedNode)
      {
        this.treeViewVaultFolder.SelectedNode.BackColor = System.Drawing.Color.Empty;
        this.treeViewVaultFolder.SelectedNode.ForeColor = System.Drawing.Color.Empty;
      }
    }

    #endregion

    #region | Constructors       |

    /// <summary>Constructor</summary>
    public VaultFolderBrowserDialog()
    {
      // Required designer init
      InitializeComponent();
      this.Icon = Resources.Application32;
      // Nodes refer to image indexes 0 and 1, so the closed image must be added before the open
      // image.
      this.imageListVaultFolder.Images.Add(Resources.FolderClose);
      this.imageListVaultFolder.Images.Add(Resources.FolderOpen);
      // If there is no root folder the tree stays empty, and SelectedVaultFolder returns null.
      VaultFolder rootFolder = PlugIn.PlugIn.VaultSrvMgrInstance.GetRootFolder();
      if (null != rootFolder)
      {
        // Only the root shows FullName; child nodes show Name.
        TreeNode rootNode = new TreeNode(rootFolder.FullName, 0, 1);
        rootNode.Tag = rootFolder;
        this.treeViewVaultFolder.Nodes.Add(rootNode);
        // Fetches the whole hierarchy before the dialog is shown, with one GetFoldersByParentId
        // call per folder.
        AddChildFolders(rootNode.Nodes, rootFolder);
        rootNode.Expand();
      }
    }

    #endregion

    #region | Public members      |

    /// <summary>Selected vault folder</summary>
    public VaultFolder SelectedVaultFolder
    {
      get
      {
        // Returns null when nothing is selected or when the node's Tag is not a VaultFolder.
        if (null != this.treeViewVaultFolder.SelectedNode
          && null != this.treeViewVaultFolder.SelectedNode.Tag)
        {
          return this.treeViewVaultFolder.SelectedNode.Tag as VaultFolder;
        }
        return null;
      }
    }
    #endregion

    #region | Private members     |
    /// <summary>
    /// Replaces the nodes with one node per child of parentFolder, recursing depth-first. For a
    /// root with children A and B, where A has child C, folders are fetched for root, A, C and then
    /// B. Null arguments leave the collection untouched; a null child list leaves it empty.
    /// </summary>
    private void AddChildFolders(TreeNodeCollection parentNodeCollection, VaultFolder parentFolder)
    {
      if (null == parentNodeCollection || null == parentFolder)
        return;

      parentNodeCollection.Clear();
      List<VaultFolder> childFolders = PlugIn.PlugIn.VaultSrvMgrInstance.GetFoldersByParentId(parentFolder.Id);
      if (null == childFolders)
        return;
      foreach (VaultFolder childFolder in childFolders)
      {
        TreeNode childNode = new TreeNode(childFolder.Name, 0, 1);
        childNode.Tag = childFolder;
        parentNodeCollection.Add(childNode);
        AddChildFolders(childNode.Nodes, childFolder);
      }
    }
    #endregion

    
  }
}
