/*
 * Shows an Outcome and its nested InnerOutcomes as a tree with severity icons, copies all
 * descriptions to the clipboard as indented text, and opens URL hyperlinks on click. The tree
 * draws its own text so that long lines wrap. After load, each expand and each resize, the code
 * finds the longest visible node text, measures its wrapped height in the width to the right of
 * that node, and makes that height, at least 16 pixels, the height of every row. Expansion state
 * is saved when a user resize begins and re-applied on Resize. An optional group box with a
 * software-rendering checkbox can be added later, and help requests surface through the OnShowHelp
 * event.
 */
using System.Diagnostics;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.UI.Controls.Dialog;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public class OutcomeDialog : CommonDialog
    {
        #region Constructors: public

        public OutcomeDialog(Outcome outcome)
        {
            InitializeComponent();

            Text = Components.Framework.Objects.Application.ApplicationInstance.ApplicationInformation.Name;
            buttonHelp.Image = HelpTopicImage;
            buttonCopy.Image = Properties.Resources.Copy.ToBitmap();

            #region Build Image List

            // These keys match the ImageKey strings MakeNode assigns, tying each severity to its
            // icon.
            imageListSeverity.Images.Add(ErrorIcon, Properties.Resources.Error);
            imageListSeverity.Images.Add(WarningIcon, Properties.Resources.Warning);
            imageListSeverity.Images.Add(InformationIcon, Properties.Resources.Information);

            #endregion

            PopulateOutcome(outcome);

            // Built before the dialog loads because DrawNode and FixupTreeviewItemHeight both use
            // it. FitBlackBox lets glyphs overhang the layout rectangle, and the center line
            // alignment places text vertically in the middle of each row.
            mStringFormat = new StringFormat();
            mStringFormat.FormatFlags = StringFormatFlags.FitBlackBox;
            mStringFormat.LineAlignment = StringAlignment.Center;

            var toolTip = new ToolTip();
            toolTip.SetToolTip(buttonCopy, Properties.Resources.CopyTooltip);
            // Underlined fonts for hyperlink nodes were already built in PopulateOutcome from the
            // font in effect before this assignment.
            treeViewOutcomes.Font = SystemFonts.MessageBoxFont;
        }

        #endregion

        #region Methods: private

        /// <summary>
        /// A null outcome leaves the tree untouched. Otherwise the outcome becomes the single root
        /// and its inner outcomes hang beneath it, with redraws suspended between BeginUpdate and
        /// EndUpdate.
        /// </summary>
        private void PopulateOutcome(Outcome outcome)
        {
            if (outcome == null)
                return;

            treeViewOutcomes.BeginUpdate();
            treeViewOutcomes.Nodes.Clear();

            TreeNode node = MakeNode(outcome);
            treeViewOutcomes.Nodes.Add(node);
            AddNodes(node.Nodes, outcome.InnerOutcomes);

            treeViewOutcomes.EndUpdate();
        }

        /// <summary>
        /// Walks depth-first and keeps list order at each level; a null child list ends that
        /// branch.
        /// </summary>
        private void AddNodes(TreeNodeCollection nodeColection, System.Collections.Generic.List<Outcome> outcomeCollection)
        {
            if (nodeColection == null || outcomeCollection == null)
                return;

            foreach (Outcome outcome in outcomeCollection)
            {
                TreeNode node = MakeNode(outcome);
                nodeColection.Add(node);
                AddNodes(node.Nodes, outcome.InnerOutcomes);
            }
        }

        /// <summary>
        /// The Tag keeps the outcome so that hover, click and copy can read it back. Severities
        /// outside the three known ones get the Help key, and outcomes with a hyperlink get an
        /// underlined font as a link cue.
        /// </summary>
        private TreeNode MakeNode(Outcome outcome)
        {
            if (outcome == null)
                return null;

            var node = new TreeNode(outcome.Description);
            node.Tag = outcome;

            switch (outcome.Severity)
            {
                case OutcomeSeverity.Error:
                    node.ImageKey = node.SelectedImageKey = ErrorIcon;
                    break;
                case OutcomeSeverity.Warning:
                    node.ImageKey = node.SelectedImageKey = WarningIcon;
                    break;
                case OutcomeSeverity.Information:
                    node.ImageKey = node.SelectedImageKey = InformationIcon;
                    break;
                default:
                    node.ImageKey = node.SelectedImageKey = HelpIcon;
                    break;
            }

            if (outcome.HperTextReference != null)
            {
                node.NodeFont = FontUtility.CreateFont(treeViewOutcomes.Font, FontStyle.Underline);
            }

            return node;
        }

        /// <summary>
        /// Appends each tagged node's description depth-first, indenting each level four more
        /// spaces: a root "A" with child "B" yields "A", newline, "    B", newline. Nodes whose Tag
        /// is not an Outcome are skipped along with their children.
        /// </summary>
        private void AggregateOutcomeDescriptions(TreeNodeCollection nodeCollection, ref string outcomeDescriptions, string indentBlank)
        {
            if (nodeCollection == null || nodeCollection.Count == 0)
                return;

            foreach (TreeNode node in nodeCollection)
            {
                if (node.Tag != null && node.Tag is Outcome)
                {
                    var outcome = node.Tag as Outcome;
                    outcomeDescriptions += indentBlank + outcome.Description + Environment.NewLine;

                    AggregateOutcomeDescriptions(node.Nodes, ref outcomeDescriptions, indentBlank + "    ");
                }
            }
        }

        /// <summary>
        /// Compares character counts, not pixel widths, and keeps the first node on ties. IsVisible
        /// is true only for nodes at least partly inside the tree's client area, so collapsed and
        /// scrolled-off nodes don't count.
        /// </summary>
        private void GetLongestNodeInformation(TreeNodeCollection collection)
        {
            if (collection == null)
                return;

            foreach (TreeNode node in collection)
            {
                if (node.IsVisible && node.Text.Length > mLongestText.Length)
                {
                    mLongestText = node.Text;
                    mLeftLocationOfLongestNode = node.Bounds.Left;
                }

                GetLongestNodeInformation(node.Nodes);
            }
        }

        /// <summary>
        /// Keys are node references, so entries last for the dialog's lifetime and are overwritten
        /// on each later resize.
        /// </summary>
        private void BackupTreeNodeExpandedStatus(TreeNodeCollection collection)
        {
            if (collection == null || collection.Count == 0)
                return;

            foreach (TreeNode node in collection)
            {
                if (!mTreenodeExpandedStates.ContainsKey(node))
                    mTreenodeExpandedStates.Add(node, node.IsExpanded);
                else
                    mTreenodeExpandedStates[node] = node.IsExpanded;

                BackupTreeNodeExpandedStatus(node.Nodes);
            }
        }

        #endregion

        #region Events: private

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared first, so with no descriptions it ends up empty rather than
            // keeping older content.
            Clipboard.Clear();

            string txt = string.Empty;
            AggregateOutcomeDescriptions(treeViewOutcomes.Nodes, ref txt, string.Empty);

            if (!string.IsNullOrEmpty(txt))
                Clipboard.SetText(txt);
        }

        private void treeViewOutcomes_MouseMove(object sender, MouseEventArgs e)
        {
            var node = treeViewOutcomes.GetNodeAt(e.Location);
            // The Bounds check limits the hand cursor to the node's text area, not the rest of its
            // row.
            if (node == null || !node.Bounds.Contains(e.Location) || node.Tag == null)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            var outcome = node.Tag as Outcome;
            if (outcome != null && outcome.HperTextReference != null)
            {
                this.Cursor = Cursors.Hand;
                return;
            }

            this.Cursor = Cursors.Arrow;
        }

        private void treeViewOutcomes_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only URL references act: their HyperText goes to Process.Start, which hands it to
            // the shell's default handler. Right clicks, HTML references and other types do
            // nothing.
            if (e.Button == MouseButtons.Right)
                return;

            if (e.Node.Tag == null)
                return;

            var outcome = e.Node.Tag as Outcome;
            if (outcome == null || outcome.HperTextReference == null)
                return;

            var hyperTextReference = outcome.HperTextReference;
            switch (hyperTextReference.ReferenceType)
            {
                case HyperTextReferenceType.HTML:
                    {
                        return;
                    }

                case HyperTextReferenceType.URL:
                    Process.Start(hyperTextReference.HyperText);
                    return;

                default:
                    {
                        return;
                    }
            }
        }

        private void treeViewOutcomes_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var brush = new SolidBrush(treeViewOutcomes.ForeColor);
            // The rectangle runs from the node's left edge to the client area's right edge at row
            // height, so long text wraps inside it; FixupTreeviewItemHeight sizes rows for that
            // wrap.
            RectangleF textArea = new RectangleF(e.Node.Bounds.X, e.Node.Bounds.Y,
                treeViewOutcomes.ClientRectangle.Width - e.Node.Bounds.Left, e.Node.Bounds.Height);

            e.Graphics.DrawString(e.Node.Text, treeViewOutcomes.Font,
                brush, textArea, mStringFormat);
        }

        private void OutcomeDialog_Load(object sender, EventArgs e)
        {
            // Suppresses the AfterExpand recalculation while ExpandAll raises that event per node,
            // so the longest-node pass below runs once.
            mbDisableRecalc = true;

            try
            {
                // Expanding first makes nodes visible for GetLongestNodeInformation; failures here
                // are ignored so the dialog still loads.
                treeViewOutcomes.ExpandAll();
                if (treeViewOutcomes.Nodes.Count > 0)
                    treeViewOutcomes.Nodes[0].EnsureVisible();
            }
            catch { }

            ResetLongestNodeInformation();
            GetLongestNodeInformation(treeViewOutcomes.Nodes);

            FixupTreeviewItemHeight();

            if (OnWindows)
                ShowScrollBar(treeViewOutcomes.Handle, SB_HORZ, false);

            try
            {
                // Repeated after ItemHeight changes, bringing the root back into view under the
                // new row layout.
                treeViewOutcomes.ExpandAll();
                if (treeViewOutcomes.Nodes.Count > 0)
                    treeViewOutcomes.Nodes[0].EnsureVisible();
            }
            catch { }

            mbDisableRecalc = false;
        }

        private void OutcomeDialog_Resize(object sender, EventArgs e)
        {
            try
            {
                // Re-expands the nodes saved at ResizeBegin; with no saved entries nothing
                // changes. Row height is then recomputed for the new width.
                RestoreTreeNodeExpandedStatus(treeViewOutcomes.Nodes);
            }
            catch { }

            ResetLongestNodeInformation();
            GetLongestNodeInformation(treeViewOutcomes.Nodes);

            FixupTreeviewItemHeight();
        }

        private void treeViewOutcomes_AfterCollapse(object sender, TreeViewEventArgs e)
        {
        }

        private void treeViewOutcomes_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Newly shown children may hold longer text, so the row height is recomputed here,
            // except during Load.
            if (!mbDisableRecalc)
            {
                ResetLongestNodeInformation();
                GetLongestNodeInformation(treeViewOutcomes.Nodes);
                FixupTreeviewItemHeight();
            }
        }

        private void OutcomeDialog_ResizeBegin(object sender, EventArgs e)
        {
            BackupTreeNodeExpandedStatus(treeViewOutcomes.Nodes);
        }

        private void treeViewOutcomes_Resize(object sender, EventArgs e)
        {
            if (OnWindows)
            {
                ShowScrollBar(treeViewOutcomes.Handle, SB_HORZ, false);
                HideAutoTooltips();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            if (OnShowHelp != null)
                OnShowHelp(sender, e);
        }
        #endregion

        #region Methods: public

        public void HideHelp()
        {
            // The copy button moves into the help button's slot so that no gap is left.
            buttonHelp.Visible = false;
            buttonCopy.Location = buttonHelp.Location;
        }

        public void ShowUISoftwareRendering()
        {
            // groupBox1 is built in InitializeComponent but not added to the form, so this check
            // makes the call take effect only once.
            if (!this.Controls.Contains(groupBox1))
            {
                AnchorStyles tempAnchor = treeViewOutcomes.Anchor;
                // Dropping the Bottom anchor keeps the tree from stretching while the form grows
                // by the box height plus 3 pixels. The box is then placed 15 pixels below the tree
                // at the tree's width, and the old anchor returns.
                treeViewOutcomes.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

                this.Height += groupBox1.Height + 3;
                groupBox1.Width = treeViewOutcomes.Width;
                groupBox1.Location = new Point(groupBox1.Location.X, treeViewOutcomes.Location.Y + treeViewOutcomes.Height + 15);
                groupBox1.Visible = true;
                this.Controls.Add(groupBox1);

                treeViewOutcomes.Anchor = tempAnchor;
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // just store the setting, there is no need to apply it immediately
                var settings = (Components.Display.PlugIn.Settings)Components.Interfaces.Core.Singletons.Application.Settings[Components.Interfaces.Names.Settings.DisplaySettings.UniqueIdentifier];
                settings.TryWithSoftware = checkBox.Checked;
            }
        }

        //  add a event for handling showHelp
        public override void OnShowHelpContext(object sender, EventArgs e)
        {
            // Base-class help requests reach the same OnShowHelp event as the help button.
            if (OnShowHelp != null)
                OnShowHelp(sender, e);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// groupBox1, label1 and checkBox1 are created and laid out here, but groupBox1 is left off
        /// the form's Controls until ShowUISoftwareRendering. OwnerDrawText routes text painting to
        /// DrawNode so it can wrap.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutcomeDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.treeViewOutcomes = new System.Windows.Forms.TreeView();
            this.imageListSeverity = new System.Windows.Forms.ImageList(this.components);
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // treeViewOutcomes
            // 
            resources.ApplyResources(this.treeViewOutcomes, "treeViewOutcomes");
            this.treeViewOutcomes.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeViewOutcomes.FullRowSelect = true;
            this.treeViewOutcomes.ImageList = this.imageListSeverity;
            this.treeViewOutcomes.ItemHeight = 20;
            this.treeViewOutcomes.Name = "treeViewOutcomes";
            this.treeViewOutcomes.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeViewOutcomes_AfterCollapse);
            this.treeViewOutcomes.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewOutcomes_AfterExpand);
            this.treeViewOutcomes.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewOutcomes_DrawNode);
            this.treeViewOutcomes.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewOutcomes_NodeMouseClick);
            this.treeViewOutcomes.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewOutcomes_MouseMove);
            this.treeViewOutcomes.Resize += new System.EventHandler(this.treeViewOutcomes_Resize);
            // 
            // imageListSeverity
            // 
            this.imageListSeverity.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListSeverity, "imageListSeverity");
            this.imageListSeverity.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCopy
            // 
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // OutcomeDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.treeViewOutcomes);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "OutcomeDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OutcomeDialog_Load);
            this.ResizeBegin += new System.EventHandler(this.OutcomeDialog_ResizeBegin);
            this.Resize += new System.EventHandler(this.OutcomeDialog_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties: private static readonly


        private static readonly String ErrorIcon = "Error";
        private static readonly String WarningIcon = "Warning";
        private static readonly String InformationIcon = "Information";
        private static readonly String HelpIcon = "Help";

        private static readonly int GWL_STYLE = -16;         //hook for the window style
        private static readonly int TVS_NOTOOLTIPS = 0x80;   // disable auto tooltip from the TreeView

        private static readonly int SB_HORZ = 0x0;           // horizontal bar for the ShowScrollBar

        /// <summary>
        /// The scroll bar and tooltip calls go to user32, which Mono lacks: under Mono the tree keeps
        /// its own.
        /// </summary>
        private static readonly bool OnWindows = Type.GetType("Mono.Runtime") == null;

        /// <summary>
        /// Lower bound for ItemHeight: a measured height of 13 becomes 16.
        /// </summary>
        private static readonly int MinimumItemHeight = 16;

        #endregion

        #region Variables: private


        /// <summary>
        /// Left pixel edge of the longest visible node, subtracted from the tree width when
        /// measuring.
        /// </summary>
        private int mLeftLocationOfLongestNode;
        private string mLongestText = String.Empty;
        private Dictionary<TreeNode, bool> mTreenodeExpandedStates = new Dictionary<TreeNode, bool>();
        private StringFormat mStringFormat;

        /// <summary>
        /// True only while Load runs, so AfterExpand skips its recalculation then.
        /// </summary>
        private bool mbDisableRecalc;

        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private TreeView treeViewOutcomes;
        private ImageList imageListSeverity;
        private Button buttonHelp;
        private Button buttonCopy;
        private GroupBox groupBox1;
        private Label label1;
        private CheckBox checkBox1;


        #endregion


        #region OnShowHelp event

        /// <summary>
        /// Raised by the help button and by OnShowHelpContext; with no subscribers, help clicks do
        /// nothing.
        /// </summary>
        public event EventHandler OnShowHelp;

        #endregion

        #region Methods: private ShowScrollBar

        /// <summary>
        /// These user32 calls are made only when OnWindows is true.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern Boolean ShowScrollBar(IntPtr hWnd, int wBar, Boolean bshow);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Cleared before each scan so that a shorter text can become the longest after collapsing
        /// or scrolling.
        /// </summary>
        private void ResetLongestNodeInformation()
        {
            mLongestText = String.Empty;
            mLeftLocationOfLongestNode = 0;
        }

        /// <summary>
        /// Measures the longest text wrapped to the width right of its node and applies that height
        /// to all rows. With a 300-pixel tree and the node at 40, the text wraps at 260 pixels; a
        /// measured 29.6 rounds to 30 through Convert.ToInt32, and every row becomes 30 pixels
        /// tall.
        /// </summary>
        private void FixupTreeviewItemHeight()
        {
            Graphics g = this.CreateGraphics();

            SizeF size = g.MeasureString(mLongestText, treeViewOutcomes.Font, treeViewOutcomes.Width - mLeftLocationOfLongestNode,
                                            mStringFormat);
            g.Dispose();

            int itemHeight = Convert.ToInt32(size.Height);

            treeViewOutcomes.ItemHeight = itemHeight > MinimumItemHeight ? itemHeight : MinimumItemHeight;

            // Forces a repaint so that DrawNode redraws with the new row height.
            treeViewOutcomes.Invalidate();
        }

        /// <summary>
        /// Only expands nodes: saved-collapsed nodes and nodes with no saved entry keep their
        /// current state.
        /// </summary>
        private void RestoreTreeNodeExpandedStatus(TreeNodeCollection collection)
        {
            if (collection == null || collection.Count == 0)
                return;

            foreach (TreeNode node in collection)
            {
                if (mTreenodeExpandedStates.ContainsKey(node) && mTreenodeExpandedStates[node])
                    node.Expand();

                RestoreTreeNodeExpandedStatus(node.Nodes);
            }
        }

        /// <summary>
        /// Reads the tree's window style, ORs in the no-tooltip bit and writes it back, so the
        /// built-in tooltip for clipped text no longer appears; repeating it is harmless.
        /// </summary>
        private void HideAutoTooltips()
        {
            int style;

            style = GetWindowLong(treeViewOutcomes.Handle, GWL_STYLE);
            style |= TVS_NOTOOLTIPS;
            SetWindowLong(treeViewOutcomes.Handle, GWL_STYLE, style);
        }

        #endregion
    }
}
