using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A check box: its image shows its state.
    /// </summary>
    public class CheckBox : Control
    {
        public enum CheckState
        {
            Unchecked,
            Checked,
            Indeterminate,
            Intermediate = Indeterminate,
            Inderminate = Indeterminate,
            Gray = Indeterminate
        }

        private CheckState mCheckState = CheckState.Unchecked;

        public CheckBox(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            SetCheckState(mCheckState);
        }

        public CheckState State
        {
            get { return mCheckState; }
        }

        /// <summary>
        /// Sets the state and the image that shows it.
        /// </summary>
        public virtual void SetCheckState(CheckState checkState)
        {
            mCheckState = checkState;
            switch (checkState)
            {
                case CheckState.Checked:
                    SetImages(Statics.CheckBoxChecked, Statics.CheckBoxChecked);
                    break;
                case CheckState.Indeterminate:
                    SetImages(Statics.CheckBoxIndeterminate, Statics.CheckBoxIndeterminate);
                    break;
                default:
                    SetImages(Statics.CheckBoxUnchecked, Statics.CheckBoxUnchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// The check box before a tree node: a click asks the tree to give the node the other state.
    /// </summary>
    public class TreeNodeHeader : Control
    {
        private TreeNode mTreeNode;
        private CheckBox.CheckState mCheckState;

        public TreeNodeHeader(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay)
        {
            mTreeNode = treeNode;
            CheckState = CheckBox.CheckState.Unchecked;
        }

        public TreeNode TreeNode
        {
            get { return mTreeNode; }
        }

        public CheckBox.CheckState CheckState
        {
            get { return mCheckState; }
            set
            {
                mCheckState = value;
                Bitmap image = value == CheckBox.CheckState.Checked ? Statics.CheckBoxChecked
                    : value == CheckBox.CheckState.Indeterminate ? Statics.CheckBoxIndeterminate : Statics.CheckBoxUnchecked;
                SetImages(image, image, !Extents.Size.IsEmpty);
            }
        }

        public override bool IsSelectable
        {
            get { return false; }
        }

        public override void OnClick(PathedObject pathToObject)
        {
            CheckBox.CheckState next = mTreeNode.CheckState == CheckBox.CheckState.Checked ? CheckBox.CheckState.Unchecked : CheckBox.CheckState.Checked;
            if (mTreeNode.Tree != null)
            {
                mTreeNode.Tree.ChangeNodesCheckState(mTreeNode, next);
            }
            else
            {
                mTreeNode.CheckState = next;
            }
        }
    }

    /// <summary>
    /// The expander before a node with children: a click opens or closes the node.
    /// </summary>
    public class TreeNodeExpander : Control
    {
        private TreeNode mTreeNode;

        public TreeNodeExpander(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay)
        {
            mTreeNode = treeNode;
            Update();
        }

        public override bool IsSelectable
        {
            get { return false; }
        }

        /// <summary>
        /// Shows whether the node is open.
        /// </summary>
        public void Update()
        {
            Bitmap image = mTreeNode.Expanded ? Statics.TreeNodeExpanded : Statics.TreeNodeCollapsed;
            SetImages(image, image);
        }

        public override void OnClick(PathedObject pathToObject)
        {
            mTreeNode.Expanded = !mTreeNode.Expanded;
        }
    }

    /// <summary>
    /// A toggle between a node's check box and its text (for instance, a mode of what the node
    /// stands for); it may hold a check box of its own.
    /// </summary>
    public class TreeNodeToggle : Control
    {
        private TreeNode mTreeNode;
        protected CheckBox mCheckBox;

        public TreeNodeToggle(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay)
        {
            mTreeNode = treeNode;
        }

        public TreeNode TreeNode
        {
            get { return mTreeNode; }
        }

        /// <summary>
        /// The toggle's state; subclasses tie it to what the node stands for.
        /// </summary>
        public virtual bool Checked { get; set; }

        /// <summary>
        /// Shows the state: checked toggles show their check box checked.
        /// </summary>
        public void UpdateCheckState(bool isChecked)
        {
            if (mCheckBox != null)
            {
                mCheckBox.SetCheckState(isChecked ? CheckBox.CheckState.Checked : CheckBox.CheckState.Unchecked);
            }
            HeadsUpDisplay.Invalidate();
        }

        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            if (mCheckBox != null)
            {
                mCheckBox.SetLocation(location);
                Extents = new Rectangle(location, mCheckBox.Extents.Size);
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            if (mCheckBox != null)
            {
                mCheckBox.Draw(context);
            }
            else
            {
                base.Draw(context);
            }
        }

        public override void OnClick(PathedObject pathToObject)
        {
            Checked = !Checked;
            UpdateCheckState(Checked);
        }
    }

    /// <summary>
    /// How a node's text shows its node's state.
    /// </summary>
    public enum TreeNodeTextStyle
    {
        Normal,
        Preselected,
        Selected,
        Sick
    }

    /// <summary>
    /// The text of a tree node: editable in place when the node allows renaming.
    /// </summary>
    public class TreeNodeText : InPlaceEditControl
    {
        private TreeNode mTreeNode;
        private TreeNodeTextStyle mNodeTextStyle;

        public TreeNodeText(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay)
        {
            mTreeNode = treeNode;
            TextEndEdit += (sender, e) => mTreeNode.RenameTo(Text);
        }

        public TreeNodeTextStyle NodeTextStyle
        {
            get { return mNodeTextStyle; }
            set
            {
                mNodeTextStyle = value;
                Selected = value == TreeNodeTextStyle.Selected;
                Actived = value == TreeNodeTextStyle.Preselected;
                DefaultForeColor = value == TreeNodeTextStyle.Sick ? (Color?)Color.Red : null;
            }
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            base.OnMouseEventClick(context);
            if (mTreeNode.Tree != null)
            {
                mTreeNode.Tree.SelectNode(mTreeNode);
            }
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
                mTreeNode.ShowContextMenu();
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            Readonly = !mTreeNode.EnableEdit;
            base.OnHighlightBegin(pathToObject);
            mTreeNode.Preselected = true;
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            base.OnHighlightEnd(pathToObject);
            mTreeNode.Preselected = false;
        }
    }

    /// <summary>
    /// A node of a tree: an expander while it has children, its check box (the header), its icon
    /// and its text in a row, and its child nodes under it while it is open.
    /// </summary>
    public class TreeNode : Control
    {
        /// <summary>
        /// The space around the expander.
        /// </summary>
        public static readonly Margins EXPANDER_MARGINS = new Margins(2, 2, 4, 4);

        /// <summary>
        /// The width kept before a node for its expander.
        /// </summary>
        public const int SPACE_FOR_EXPANDER = 16;

        private const int PADDING = 4;

        private TreeNode mParent;
        private TreeView mTreeView;
        private LinkedList<TreeNode> mChildren = new LinkedList<TreeNode>();
        private TreeNodeHeader mTreeNodeHeader;
        private TreeNodeExpander mExpander;
        private TreeNodeText mTreeNodeText;
        private Bitmap mIcon;
        private bool mExpanded;
        private bool mSelected;
        private bool mPreselected;
        private bool mSick;
        private bool mShow = true;
        private int mMaxWidth = 240;

        public TreeNode(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mTreeNodeHeader = new TreeNodeHeader(headsUpDisplay, this);
            mExpander = new TreeNodeExpander(headsUpDisplay, this);
            mTreeNodeText = new TreeNodeText(headsUpDisplay, this);
            mTreeNodeText.SizeFixed = true;
            Extents = new Rectangle(Point.Empty, new Size(mMaxWidth, mTreeNodeText.Extents.Height));
        }

        public TreeNode Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// The tree the node is in: the one it was added to, else its parent's.
        /// </summary>
        public TreeView Tree
        {
            get { return mTreeView ?? (mParent != null ? mParent.Tree : null); }
            internal set { mTreeView = value; }
        }

        public LinkedList<TreeNode> Children
        {
            get { return mChildren; }
        }

        public void AddChild(TreeNode child)
        {
            child.mParent = this;
            mChildren.AddLast(child);
            mExpander.Update();
        }

        /// <summary>
        /// Adds the child before the others.
        /// </summary>
        public void AddFirst(TreeNode child)
        {
            child.mParent = this;
            mChildren.AddFirst(child);
            mExpander.Update();
        }

        public void RemoveChild(TreeNode child)
        {
            if (mChildren.Remove(child))
            {
                child.mParent = null;
                if (Tree != null)
                {
                    Tree.SelectedNodes.Remove(child);
                }
            }
        }

        /// <summary>
        /// The check box before the node's icon and text.
        /// </summary>
        public TreeNodeHeader TreeNodeHeader
        {
            get { return mTreeNodeHeader; }
        }

        public TreeNodeExpander Expander
        {
            get { return mExpander; }
        }

        public TreeNodeText TreeNodeText
        {
            get { return mTreeNodeText; }
        }

        public virtual string Text
        {
            get { return mTreeNodeText.Text; }
            set { mTreeNodeText.Text = value; }
        }

        public virtual Bitmap Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        /// <summary>
        /// Whether the node's children show under it.
        /// </summary>
        public bool Expanded
        {
            get { return mExpanded; }
            set
            {
                mExpanded = value;
                mExpander.Update();
                HeadsUpDisplay.Invalidate();
            }
        }

        /// <summary>
        /// The widest the node's row may be.
        /// </summary>
        public int MaxWidth
        {
            get { return mMaxWidth; }
            set { mMaxWidth = value; }
        }

        public virtual CheckBox.CheckState CheckState
        {
            get { return mTreeNodeHeader.CheckState; }
            set { mTreeNodeHeader.CheckState = value; }
        }

        /// <summary>
        /// Whether the node shows in the tree.
        /// </summary>
        public virtual bool Show
        {
            get { return mShow; }
            set { mShow = value; }
        }

        /// <summary>
        /// Whether a change of the node's check state counts for its parent's.
        /// </summary>
        public virtual bool AffectParentCheckState
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the node is selected; the change is told to the node.
        /// </summary>
        public virtual bool Selected
        {
            get { return mSelected; }
            set
            {
                if (mSelected == value)
                {
                    return;
                }
                mSelected = value;
                if (Tree != null)
                {
                    if (value && !Tree.SelectedNodes.Contains(this))
                    {
                        Tree.SelectedNodes.Add(this);
                    }
                    else if (!value)
                    {
                        Tree.SelectedNodes.Remove(this);
                    }
                }
                HeadsUpDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Whether the mouse is over the node (or over what it stands for).
        /// </summary>
        public bool Preselected
        {
            get { return mPreselected; }
            set
            {
                mPreselected = value;
                HeadsUpDisplay.Invalidate();
            }
        }

        /// <summary>
        /// Whether what the node stands for is broken.
        /// </summary>
        public virtual bool Sick
        {
            get { return mSick; }
            set { mSick = value; }
        }

        public virtual TreeNodeTextStyle NodeTextStyle
        {
            get
            {
                if (Sick)
                {
                    return TreeNodeTextStyle.Sick;
                }
                if (Selected)
                {
                    return TreeNodeTextStyle.Selected;
                }
                return Preselected ? TreeNodeTextStyle.Preselected : TreeNodeTextStyle.Normal;
            }
        }

        public virtual bool Deletable
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the node's text may be edited.
        /// </summary>
        public virtual bool EnableEdit
        {
            get { return false; }
        }

        public virtual bool SupportClipboard
        {
            get { return false; }
        }

        public virtual void CopyToClipboard()
        {
        }

        public virtual void CutToClipboard()
        {
        }

        /// <summary>
        /// Deletes what the node stands for.
        /// </summary>
        public void Delete()
        {
            if (Deletable)
            {
                OnDelete();
            }
        }

        protected virtual void OnDelete()
        {
        }

        /// <summary>
        /// The node's text was edited to the name given.
        /// </summary>
        protected virtual void Rename(string name)
        {
        }

        internal void RenameTo(string name)
        {
            if (EnableEdit)
            {
                Rename(name);
            }
        }

        public virtual void ShowContextMenu()
        {
        }

        protected virtual void OnNodeSelected()
        {
        }

        protected virtual void OnNodeUnSelected()
        {
        }

        protected virtual void OnNodeHighlighted()
        {
        }

        protected virtual void OnNodeUnHighlighted()
        {
        }

        internal void NotifySelected(bool selected)
        {
            if (selected)
            {
                OnNodeSelected();
            }
            else
            {
                OnNodeUnSelected();
            }
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
            OnNodeHighlighted();
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            base.OnHighlightEnd(pathToObject);
            OnNodeUnHighlighted();
        }

        /// <summary>
        /// Lays the row out from the node's location: the expander (while it has children), the
        /// header, the icon and the text.
        /// </summary>
        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            Point point = location;
            if (mChildren.Count > 0)
            {
                mExpander.SetLocation(new Point(point.X + EXPANDER_MARGINS.Left, point.Y + EXPANDER_MARGINS.Top));
            }
            point.Offset(SPACE_FOR_EXPANDER, 0);
            mTreeNodeHeader.SetLocation(point);
            point.Offset(mTreeNodeHeader.Extents.Width + PADDING, 0);
            if (mIcon != null)
            {
                point.Offset(mIcon.Width + PADDING, 0);
            }
            mTreeNodeText.SetLocation(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null || !Show)
            {
                return;
            }
            SetLocation(Extents.Location);
            if (mChildren.Count > 0)
            {
                modelContext.PushHitTestItem(mExpander);
                mExpander.Draw(context);
                modelContext.PopHitTestItem();
            }
            if (mTreeNodeHeader.CheckState != CheckState)
                mTreeNodeHeader.CheckState = CheckState;
            modelContext.PushHitTestItem(mTreeNodeHeader);
            mTreeNodeHeader.Draw(context);
            modelContext.PopHitTestItem();
            if (mIcon != null)
            {
                ImageSprite icon = new ImageSprite(GlobalStorageProvider.Instance, mIcon);
                icon.Extents = new Rectangle(new Point(mTreeNodeHeader.Extents.Right + PADDING, Extents.Y), mIcon.Size);
                modelContext.Draw(icon);
            }
            if (mTreeNodeText.Text.Length == 0)
            {
                mTreeNodeText.Text = string.Empty;
            }
            int textWidth = mMaxWidth - SPACE_FOR_EXPANDER - mTreeNodeHeader.Extents.Width;
            if (textWidth > 0)
            {
                mTreeNodeText.MaxWidth = textWidth;
            }
            mTreeNodeText.NodeTextStyle = NodeTextStyle;
            modelContext.PushHitTestItem(mTreeNodeText);
            mTreeNodeText.Draw(context);
            modelContext.PopHitTestItem();
            SetWidth(mTreeNodeText.Extents.Right - Extents.Left);
        }
    }

    /// <summary>
    /// Selects the nodes of a tree.
    /// </summary>
    public class TreeViewSelectController
    {
        private TreeView mTreeView;

        public TreeViewSelectController(TreeView treeView)
        {
            mTreeView = treeView;
        }

        public void SelectNode(TreeNode node)
        {
            if (!node.Selected)
            {
                // What the node stands for is selected before the node shows it.
                node.NotifySelected(true);
                node.Selected = true;
            }
        }

        public void UnSelectNode(TreeNode node)
        {
            if (node.Selected)
            {
                node.Selected = false;
                node.NotifySelected(false);
            }
        }
    }

    /// <summary>
    /// A tree of nodes in a display: the open nodes in rows, each level indented, scrolled within
    /// the most room it is given.
    /// </summary>
    public class TreeView : Control
    {
        private const int INDENT = 20;

        private List<TreeNode> mNodes = new List<TreeNode>();
        private List<TreeNode> mSelectedNodes = new List<TreeNode>();
        private TreeViewSelectController mSelectController;
        private VerticalScrollBar mVerticalScrollBar;
        private Rectangle mMaximumBounds;

        public TreeView(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mSelectController = new TreeViewSelectController(this);
            mVerticalScrollBar = new VerticalScrollBar(headsUpDisplay);
        }

        public List<TreeNode> Nodes
        {
            get { return mNodes; }
        }

        public List<TreeNode> SelectedNodes
        {
            get { return mSelectedNodes; }
        }

        public TreeViewSelectController SelectController
        {
            get { return mSelectController; }
        }

        public VerticalScrollBar VerticalScrollBar
        {
            get { return mVerticalScrollBar; }
        }

        /// <summary>
        /// The most room the tree may take; rows below it scroll.
        /// </summary>
        public Rectangle MaximumBounds
        {
            get { return mMaximumBounds; }
            set { mMaximumBounds = value; }
        }

        /// <summary>
        /// The width of the banner over the tree, the least width of a row.
        /// </summary>
        public int BannerTitleWidth { get; set; }

        /// <summary>
        /// The tree is shown: a drag of its scroll bar starts what the bar listens to.
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// The tree is hidden: its scroll bar drops a drag under way.
        /// </summary>
        public void End()
        {
            mVerticalScrollBar.UnAdvise();
        }

        /// <summary>
        /// The node is sick while one of its children is, and so on up its parents.
        /// </summary>
        public void MaskSickForParentNode(TreeNode node)
        {
            for (; node != null; node = node.Parent)
            {
                bool sick = false;
                foreach (TreeNode child in node.Children)
                    sick |= child.Sick;
                node.Sick = sick;
            }
        }

        public void Add(TreeNode node)
        {
            node.Tree = this;
            mNodes.Add(node);
        }

        /// <summary>
        /// Selects the node alone.
        /// </summary>
        public void SelectNode(TreeNode node)
        {
            foreach (TreeNode selected in new List<TreeNode>(mSelectedNodes))
            {
                if (selected != node)
                {
                    mSelectController.UnSelectNode(selected);
                }
            }
            mSelectController.SelectNode(node);
        }

        /// <summary>
        /// A node's check box was clicked: the node is to take the state given.
        /// </summary>
        public void ChangeNodesCheckState(TreeNode operateNode, CheckBox.CheckState checkState)
        {
            ChangeNodesState(operateNode, checkState);
        }

        protected virtual void ChangeNodesState(TreeNode operateNode, CheckBox.CheckState checkState)
        {
            operateNode.CheckState = checkState;
        }

        /// <summary>
        /// Lays the open nodes out in rows from the tree's location, scrolled by the scroll bar,
        /// and draws those in the room given.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            List<KeyValuePair<TreeNode, int>> rows = new List<KeyValuePair<TreeNode, int>>();
            foreach (TreeNode node in mNodes)
            {
                CollectRows(node, 0, rows);
            }
            int total = 0;
            foreach (KeyValuePair<TreeNode, int> row in rows)
            {
                total += row.Key.Extents.Height;
            }
            int height = mMaximumBounds.Height > 0 ? Math.Min(total, mMaximumBounds.Height) : total;
            mVerticalScrollBar.ScrollContentHeight = total;
            mVerticalScrollBar.ControlExtents = new Rectangle(Extents.X, Extents.Y, Math.Max(Extents.Width, BannerTitleWidth), height);

            Rectangle room = new Rectangle(Extents.X, Extents.Y, Math.Max(Extents.Width, BannerTitleWidth), height);
            int y = Extents.Y - mVerticalScrollBar.ScrollDelta;
            int width = BannerTitleWidth;
            foreach (KeyValuePair<TreeNode, int> row in rows)
            {
                TreeNode node = row.Key;
                node.SetLocation(new Point(Extents.X + row.Value * INDENT, y));
                y += node.Extents.Height;
                if (node.Extents.IntersectsWith(room))
                {
                    modelContext.PushHitTestItem(node);
                    node.Draw(context);
                    modelContext.PopHitTestItem();
                }
                width = Math.Max(width, node.Extents.Right - Extents.X);
            }
            if (total > height)
            {
                mVerticalScrollBar.Extents = new Rectangle(room.Right - VerticalScrollBar.WIDTH, room.Y, VerticalScrollBar.WIDTH, height);
                mVerticalScrollBar.Draw(context);
            }
            Extents = new Rectangle(Extents.Location, new Size(width, height));
        }

        private static void CollectRows(TreeNode node, int level, List<KeyValuePair<TreeNode, int>> rows)
        {
            if (!node.Show)
            {
                return;
            }
            rows.Add(new KeyValuePair<TreeNode, int>(node, level));
            if (node.Expanded)
            {
                foreach (TreeNode child in node.Children)
                {
                    CollectRows(child, level + 1, rows);
                }
            }
        }
    }

    /// <summary>
    /// A node of a tree that stands for a component of the model.
    /// </summary>
    public class TreeNodeComponent : TreeNode
    {
        public TreeNodeComponent(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }
    }
}
