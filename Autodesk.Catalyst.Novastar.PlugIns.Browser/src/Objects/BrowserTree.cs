using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

using Autodesk.Catalyst.Novastar.PlugIns.Browser.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Utility;
using Autodesk.Catalyst.UI.Common;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// This is a Tree Class for Browser which all the structure item will show.
    /// </summary>
    public class BrowserTree : Autodesk.Catalyst.Components.OverlayControls.Controls.TreeView
    {
        #region members

        /// <summary>
        /// Const for offset of the child treenodes
        /// </summary>
        static readonly Point CHILD_OFFSET = new Point(20, 0);

        static readonly Point VERTICAL_OFFSET = new Point(0, 1);

        /// <summary>
        /// browser hud which the tree will draw
        /// </summary>
        private BrowserHUD mBrowserHUD;

        /// <summary>
        /// Preselected treenode
        /// </summary>
        private ModelNode mPreselectedNode;

        /// <summary>
        /// Root tree node under model node, which containing component nodes
        /// </summary>
        private ComponentGroupNode mModelRootNode = null;

        /// <summary>
        /// Root tree node under annotaion node, which containing annotation hud nodes.
        /// </summary>
        private AnnotationGroupNode mAnnotationRootNode;

        /// <summary>
        /// Root tree node under savedselecitonnode node
        /// </summary>
        private SavedSelectionGroupNode mSavedSelecitonRootNode;

        /// <summary>
        /// Root tree node under sectionplane node
        /// </summary>
        private SectionPlaneGroupNode mSectionPlaneRootNode;

        /// <summary>
        /// If the tree needs to be populated.
        /// </summary>
        private bool mRepopulateNeeded = false;

        /// <summary>
        /// Indicate the tree is repopulate and will not be allowed to repopulate
        /// </summary>
        private bool mPopulating = false;

        /// <summary>
        /// If needs to re-build the browser tree
        /// </summary>
        private bool mForceToReBuild = false;


        #endregion

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public BrowserTree(BrowserHUD browserHUD) : base(browserHUD)
        {
            mBrowserHUD = browserHUD;
            // This assigns the HUD's Behavior. BrowserHUD assigns its own composite behavior after
            // it constructs the tree, so that later assignment is the one that stays.
            mBrowserHUD.Behavior = new BrowserHUDBehavior(browserHUD);
        }
        #endregion

        #region properties

        /// <summary>
        /// Get the document from browser hud
        /// </summary>
        ModelDocument Document
        {
            get
            {
                return BrowserHUD.Document as ModelDocument;
            }
        }

        /// <summary>
        /// The browserhud
        /// </summary>
        public BrowserHUD BrowserHUD
        {
            get { return mBrowserHUD; }
        }

        /// <summary>
        /// Instantiated lazily to allow framework time to load everything.
        /// </summary>
        public ComponentGroupNode ModelRootNode
        {
            // Null until a forced populate builds the groups. BrowserHUD.Show checks it to decide
            // whether the next populate must be a full rebuild.
            get { return mModelRootNode; }
        }

        /// <summary>
        /// The root page of the annotation tree
        /// </summary>
        public AnnotationGroupNode AnnotationRootNode
        {
            get { return mAnnotationRootNode; }
        }

        /// <summary>
        /// The saveselection root node
        /// </summary>
        public SavedSelectionGroupNode SavedSelectionGroupNode
        {
            get { return mSavedSelecitonRootNode;}
        }

        /// <summary>
        /// The sectionplane root node
        /// </summary>
        public SectionPlaneGroupNode SectionPlaneRootNode
        {
            get { return mSectionPlaneRootNode; }
        }

        /// <summary>
        /// The preselected model node
        /// </summary>
        public ModelNode PreselectedNode
        {
            get { return mPreselectedNode; }
            set { mPreselectedNode = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Repopulate the tree, not rebuild all nodes
        /// </summary>
        public void PopulateTreeView()
        {
            PopulateTreeView(false);
        }

        /// <summary>
        /// Repopulate the tree by determine whether to rebuild all the nodes.
        /// </summary>
        public void PopulateTreeView(bool forceToReBuild)
        {
            // This only records the request and asks for a redraw. The work runs in Draw, so
            // several calls before one frame collapse into one pass. The last call before that
            // frame decides whether it is a full rebuild.
            mRepopulateNeeded = true;
            mForceToReBuild = forceToReBuild;
            Document.Draw();
        }

        /// <summary>
        /// Draw the browser tree.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Populate first so that this frame already draws the current nodes and check states.
            PopulateTreeViewIfNeeded();
            base.Draw(context);
        }

        /// <summary>
        /// Defined the action of changing nodes checking state.
        /// </summary>
        protected override void ChangeNodesState(TreeNode operateNode, CheckBox.CheckState checkState)
        {
            ChangeNodesCheckStateCommandContext changeContext
                = new ChangeNodesCheckStateCommandContext();
            changeContext.CheckState = checkState;

            // Toggling a node that belongs to the selection applies the state to every selected
            // node. A node outside the selection changes on its own.
            if (!SelectedNodes.Contains(operateNode))
            {
                changeContext.Nodes = new List<TreeNode>() { operateNode };
            }
            else
            {
                changeContext.Nodes = SelectedNodes;
            }

            // The state change runs through the registered command instead of being set on the
            // nodes here.
            Command changeNodeStateCommand = HeadsUpDisplay.Application.CommandManager.Commands
                [PlugIn.Globals.CommandChangeNodesCheckState];
            changeNodeStateCommand.Execute(changeContext);

            // Only the annotation group is reset after the command. This field is null until the
            // first full rebuild.
            if (mAnnotationRootNode != null)
            {
                RecursiveResetNodeCheckState(mAnnotationRootNode);
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Repopulate the tree view if needed.
        /// </summary>
        private void PopulateTreeViewIfNeeded()
        {
            // mPopulating stops a second population from starting while one is running, for
            // example if loading nodes triggers another draw.
            if (!mRepopulateNeeded || mPopulating)
            {
                return;
            }

            if (mBrowserHUD == null || mBrowserHUD.Document == null)
            {
                return;
            }

            mPopulating = true;

            if (mForceToReBuild)
            {
                // A transient parent. Each group is attached to it and is also added as a
                // top-level node of this tree.
                ModelNode modelRootNode = new ModelNode(mBrowserHUD);
                ModelSheet3D modelsheet = Document.ActiveModelSheet as ModelSheet3D;
                if (modelsheet == null || modelsheet.Model.ComponentInstance == null)
                {
                    // Until the sheet holds a model, the next draw tries again.
                    mPopulating = false;
                    return;
                }

                ComponentInstance rootInstance = modelsheet.Model.ComponentInstance;
                ComponentDefinition rootDefinition = rootInstance.Child;

                // If the root definition or its referenced instances are missing, no groups are
                // built and the root fields keep whatever they held before.
                if (rootDefinition != null && rootDefinition.ReferencedComponentInstances != null)
                {
                    mModelRootNode = new ComponentGroupNode(mBrowserHUD, rootInstance);
                    modelRootNode.AddChild(mModelRootNode);
                    mModelRootNode.LoadChildren();
                    Add(mModelRootNode);
                    // Only the saved-selection group starts expanded. The model, annotation and
                    // section-plane groups start collapsed.
                    mModelRootNode.Expanded = false;

                    mAnnotationRootNode = new AnnotationGroupNode(mBrowserHUD, rootDefinition);
                    modelRootNode.AddChild(mAnnotationRootNode);
                    mAnnotationRootNode.LoadChildren();
                    Add(mAnnotationRootNode);
                    mAnnotationRootNode.Expanded = false;

                    mSavedSelecitonRootNode = new SavedSelectionGroupNode(mBrowserHUD);
                    modelRootNode.AddChild(mSavedSelecitonRootNode);
                    mSavedSelecitonRootNode.LoadChildren();
                    Add(mSavedSelecitonRootNode);
                    mSavedSelecitonRootNode.Expanded = true;

                    mSectionPlaneRootNode = new SectionPlaneGroupNode(mBrowserHUD, rootDefinition);
                    modelRootNode.AddChild(mSectionPlaneRootNode);
                    mSectionPlaneRootNode.LoadChildren();
                    Add(mSectionPlaneRootNode);
                    mSectionPlaneRootNode.Expanded = false;
                }

                mForceToReBuild = false;
            }
            else
            {
                // A non-forced pass creates and removes no nodes. It only refreshes the check
                // state of the existing ones.
                foreach(TreeNode node in Nodes)
                {
                    RecursiveResetNodeCheckState(node);
                }
            }

            mRepopulateNeeded = false;
            mPopulating = false;
        }

        /// <summary>
        /// Recursively reset the check state of all the nodes.
        /// </summary>
        private void RecursiveResetNodeCheckState(TreeNode node)
        {
            // Recursion stops at any node that is not a ModelNode, so that node's children are
            // skipped as well.
            ModelNode modelNode = node as ModelNode;
            if (modelNode != null)
            {
                modelNode.ResetCheckState();
                if (node.Children != null)
                {
                    foreach (TreeNode subnode in modelNode.Children)
                    {
                        RecursiveResetNodeCheckState(subnode);
                    }
                }
            }
        }
        #endregion
    }
}
