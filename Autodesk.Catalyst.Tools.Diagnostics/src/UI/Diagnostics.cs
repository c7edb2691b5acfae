/*
 * Hosts a diagnostics tree and a toolbar for one application object. The constructor builds the
 * designer controls, keeps the application, then seeds the tree with a root node whose children
 * are loaded at once. From then on, expanding a node loads the children of each of its children,
 * so loading stays one level ahead of what is shown. Toolbar handlers act on the selected tree
 * node, on the first selected component instance of the active model document, or on the plug-in
 * singleton and the storage ID provider.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Environments;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Tools.Diagnostics.Nodes;
using Autodesk.Catalyst.Tools.Diagnostics.PlugIn;
using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
  public partial class Diagnostics : UserControl
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Diagnostics class.
    /// </summary>
    public Diagnostics(Autodesk.Catalyst.Components.Framework.Objects.Application application)
    {
      // This must run first, because InitializeTreeView uses the treeView created here.
      InitializeComponent();
      mApplication = application;
      InitializeTreeView();
    }

    #endregion

    #region Private Methods

    private void InitializeTreeView()
    {
      // The list holds a single image, the Node resource, at index 0.
      ImageList imageList = new ImageList();
      imageList.Images.Add(global::Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.Node);
      treeView.ImageList = imageList;
      DiagnosticsNode root = new RootDiagnosticsNode();
      treeView.Nodes.Add(root);
      // The root's children are loaded before the BeforeExpand handler is attached, so this first
      // level is not loaded through that handler.
      root.LoadChildren();
      treeView.BeforeExpand += treeView_BeforeExpand;
      treeView.MouseDown += treeView_MouseDown;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Event Handler for mouse clicks on the tree view.
    /// </summary>
    private void treeView_MouseDown(object sender, MouseEventArgs e)
    {
      // Any mouse button counts; a press over empty space or over a node that is not a
      // DiagnosticsNode does nothing.
      DiagnosticsNode node = treeView.GetNodeAt(e.X, e.Y) as DiagnosticsNode;
      if (node != null)
      {
        // Open Node Menu
        node.ShowMenu(e);
      }
    }

    private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      DiagnosticsNode node = e.Node as DiagnosticsNode;
      if (node != null)
      {
        //pass the expand on to our nodes
        foreach (TreeNode subNode in node.Nodes)
        {
          // Plain TreeNode children are skipped.
          DiagnosticsNode diagnosticsSubNode = subNode as DiagnosticsNode;
          if (diagnosticsSubNode != null)
          {
            diagnosticsSubNode.LoadChildren();
          }
        }
      }
    }

    private void toolUpdate_Click(object sender, EventArgs e)
    {
      // Does nothing when no node is selected.
      DiagnosticsNode node = treeView.SelectedNode as DiagnosticsNode;
      if (node != null)
      {
        node.Update();
      }
    }

    private void btnSavePosition_Click(object sender, EventArgs e)
    {
      ModelDocument document = mApplication.ActiveDocument as ModelDocument;
      if (document != null && document.SelectionSet.Count > 0)
      {
        // Only the first selection entry is used, and nothing happens if it is not a
        // ComponentInstance.
        ComponentInstance component = document.SelectionSet[0].Object as ComponentInstance;
        if (component != null)
        {
          SaveFileDialog saveFileDialog = new SaveFileDialog();
          saveFileDialog.Filter = "All Files (*.*)|*.*||";
          saveFileDialog.Title = "Select File";
          // An existing file can be picked without a confirmation prompt.
          saveFileDialog.OverwritePrompt = false;
          if (DialogResult.OK == saveFileDialog.ShowDialog())
          {
            // The Transform trait is read with the selection entry as context; the cast throws if
            // the value is not a Matrix3d.
            Autodesk.Catalyst.Components.Core.Utility.FileMetaData.SaveTransformation(saveFileDialog.FileName, (Matrix3d)component.GetTraitValue(ComponentInstanceTraitName.Transform, document.SelectionSet[0]));
          }
        }
      }
    }

    private void clearBtn_Click(object sender, EventArgs e)
    {
      Tools.Diagnostics.PlugIn.PlugIn.Instance.ClearDiagnosticOutput();
    }

    private void renderingQualityToolStripButton_Click(object sender, EventArgs e)
    {
      // The form opens only when the active document's default window is a ModelWindow, and it is
      // shown modally, owned by the MDI parent window.
      if (mApplication != null &&
          mApplication.ActiveDocument != null &&
          mApplication.ActiveDocument.DefaultWindow is ModelWindow)
      {
        RenderingQualityForm form = new RenderingQualityForm(mApplication);
        form.ShowDialog(mApplication.MDIParent.Window);
      }
    }

    private void btnReportStorageObjectCounter_Click(object sender, EventArgs e)
    {
      // The counter is read at the time of the click.
      MessageBox.Show("Storage Object Counter: " + StorageObjectIdProvider.CurrentObjectIDCounter.ToString(), "Storage Object Counter");
    }
    #endregion //Event Handlers



  }

}
