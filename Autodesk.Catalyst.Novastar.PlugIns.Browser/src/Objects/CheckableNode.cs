/*
 * Draws one tree row from left to right: an expander when the node has children, then the header,
 * then an optional toggle, then the text. A running point moves right by each part's width, and
 * each part is pushed as a hit-test item while it is drawn. When the node or one of its parts is
 * active, or its text is being edited, the whole row is drawn under an absolute-opaque attribute
 * that is popped after the text. The constructor halves the header's width. Drawing ends by
 * setting the node's width to run from its left edge to the text's right edge.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    public class CheckableNode : ModelNode
    {
        #region Fields

        /// <summary>
        /// Nothing in this class assigns the toggle; while it is null the toggle step is skipped
        /// and the text starts right after the header.
        /// </summary>
        protected TreeNodeToggle mTreeNodeToggle;

        #endregion

        #region Constructor

        public CheckableNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
            // Halves only the header width and keeps its height: for example 32x16 becomes 16x16,
            // and integer division drops the odd pixel of an odd width.
            var extents = this.TreeNodeHeader.Extents;

            this.TreeNodeHeader.SetSize(new System.Drawing.Size(extents.Width / 2, extents.Height));
		}

        #endregion

        #region Methods

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            if (this.Show)
            {
                var graphicsContext = context as ModelHeadsUpDisplayDrawContext;

                if (graphicsContext != null)
                {
                    OpacityAttribute opacityAttribute = null;

                    // The attribute variable also records whether a push happened, so the pop at
                    // the end runs only when this push did and the attribute stack stays balanced.
                    if (Actived())
                    {
                        // make sure we pop this attribute in the end
                        opacityAttribute = OpacityAttribute.AbsoluteOpaque;
                        graphicsContext.PushAttribute(opacityAttribute);
                    }

                    var point = this.Extents.Location;

                    // Nodes without children get no expander and no expander offset, so their
                    // header sits at the row's left edge.
                    if (this.Expander != null && this.TreeNodeHeader != null &&
                        this.Children != null && this.Children.Count > 0)
                    {
                        graphicsContext.PushHitTestItem(this.Expander);
                        this.Expander.SetLocation(new System.Drawing.Point(point.X + TreeNode.EXPANDER_MARGINS.Left, point.Y + TreeNode.EXPANDER_MARGINS.Top));
                        graphicsContext.DrawOpaqueIfActive(this.Expander);
                        graphicsContext.PopHitTestItem();

                        var expanderExtents = this.Expander.Extents;
                        // The point moves past the expander by its width plus the left and right
                        // margins, so the header starts after the right margin.
                        point.Offset(expanderExtents.Width + TreeNode.EXPANDER_MARGINS.Left + TreeNode.EXPANDER_MARGINS.Right, 0);
                    }

                    this.TreeNodeHeader.SetLocation(point);

                    // Reading CheckState on a model node may compute it lazily; the header's check
                    // box is written only when it differs.
                    if (this.TreeNodeHeader.CheckState != this.CheckState)
                        this.TreeNodeHeader.CheckState = this.CheckState;

                    graphicsContext.PushHitTestItem(this.TreeNodeHeader);
                    this.TreeNodeHeader.Draw(graphicsContext);
                    graphicsContext.PopHitTestItem();

                    var extents = this.TreeNodeHeader.Extents;
                    point.Offset(extents.Width, 0);

                    if (this.mTreeNodeToggle != null)
                    {
                        graphicsContext.PushHitTestItem(this.mTreeNodeToggle);
                        this.mTreeNodeToggle.SetLocation(point);
                        this.mTreeNodeToggle.Draw(graphicsContext);
                        graphicsContext.PopHitTestItem();

                        var toggleButtonExtents = this.mTreeNodeToggle.Extents;
                        point.Offset(toggleButtonExtents.Width, 0);
                    }

                    this.TreeNodeText.SetLocation(point);

                    // Text width is what remains after the fixed expander reserve and the header
                    // width. For example, MaxWidth 200 with a reserve of 20 and a header of 16
                    // leaves 164. The toggle width is not subtracted.
                    var maxWidth = this.MaxWidth - TreeNode.SPACE_FOR_EXPANDER - this.TreeNodeHeader.Extents.Width;

					// When nothing is left, the text keeps the MaxWidth it already had.
					if (maxWidth > 0)
					{
						this.TreeNodeText.MaxWidth = maxWidth;
					}

					this.TreeNodeText.NodeTextStyle = this.NodeTextStyle;
                    graphicsContext.PushHitTestItem(this.TreeNodeText);
                    this.TreeNodeText.Draw(graphicsContext);
                    graphicsContext.PopHitTestItem();

                    // The row's width is taken from where the text actually ended, so it covers
                    // the expander, header, toggle and text together.
                    this.SetWidth(this.TreeNodeText.Extents.Right - this.Extents.Left);

                    if (opacityAttribute != null)
                    {
                        graphicsContext.PopAttribute();
                    }
                }
            }
        }

        /// <summary>
        /// True when the HUD's active item is this node, its header, its toggle (if there is one)
        /// or its text, or while the text is in edit mode.
        /// </summary>
        private bool Actived()
        {
            if (HeadsUpDisplay.ActiveItem == this)
            {
                return true;
            }

            if (HeadsUpDisplay.ActiveItem == TreeNodeHeader)
            {
                return true;
            }

            if (mTreeNodeToggle != null && HeadsUpDisplay.ActiveItem == mTreeNodeToggle)
            {
                return true;
            }

            if (HeadsUpDisplay.ActiveItem == TreeNodeText)
            {
                return true;
            }

            if (TreeNodeText.Editing)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
