using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Frame banner whose content is a checkable tree node. Only BannerBottomLeft positions
    /// anything; the other layouts leave the node and frame background untouched.
    /// </summary>
    public class FrameBannerTreeNode : FrameBanner
    {
        public FrameBannerTreeNode(Frame frame)
            : base(frame)
        {
            // The inner node holds a back-reference so its CheckState setter can call OnChecked on
            // this banner.
            mTreeNode = new FrameBannerTreeNodeTreeNode(this);
        }

        private void UpdateLayout()
        {
            // Get the background extents and relocate the text as needed.
            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                case FrameLayout.BannerTopRight:
                case FrameLayout.BannerBottomRight:
                    break;
                case FrameLayout.BannerBottomLeft:
                    // Under BannerBottomLeft, the node follows the banner's location on every
                    // Draw.
                    mTreeNode.SetLocation(this.Extents.Location);
                    break;
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Nothing is drawn when the context is not a model context. base.Draw is not called,
            // so only the tree node appears.
            ModelHeadsUpDisplayDrawContext modelDrawContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelDrawContext != null)
            {
                // Make sure our extents locations are updated before the drawing.
                UpdateLayout();

                // Draw the text.
                mTreeNode.Draw(context);
            }
        }

        public override void Initialize()
        {

            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                    break;
                case FrameLayout.BannerTopRight:
                    break;
                case FrameLayout.BannerBottomLeft:
                    break;
                case FrameLayout.BannerBottomRight:
                    break;
            }   
        }

        public override void PerformInitialLayout()
        {
            // Layout does not support physical size.
            // Layout supports only 'size' of 'logical pixels'.
            // Since we don't have a window here, there is no way for us to figure out what
            // an appropriate size should be.
            // Even if we had a window, we have no way of monitoring it's constantly changing size.
            // Option: If we want to make this banner frame work, a good solution would be using
            //         some kind of layout management within a window sized as 100% x 100%.
        }

        public override void PerformLayout()
        {
            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                case FrameLayout.BannerTopRight:
                case FrameLayout.BannerBottomRight:
                    break;
                case FrameLayout.BannerBottomLeft:
                    // The banner is pinned to the frame bottom: a frame bottom of 300 and a node
                    // height of 20 put it at 280. The background starts 1 px right of the header
                    // and shrinks by the header width + 1 and by the node height. For example,
                    // frame width 200 and header 30 give a background at X + 31 with width 169.
                    Point p1 = new Point(Frame.Extents.Left, Frame.Extents.Bottom - mTreeNode.Extents.Height);
                    SetLocation(p1);
                    Point p2 = Frame.Extents.Location;
                    p2.Offset(mTreeNode.TreeNodeHeader.Extents.Width + 1, 0);
                    Size s = new Size(Frame.Extents.Width - mTreeNode.TreeNodeHeader.Extents.Width - 1, Frame.Extents.Height - mTreeNode.Extents.Height);
                    Rectangle r = new Rectangle(p2, s);
                    Frame.Background.Extents = r;
                    break;
            }
        }
        public override Point Accomodate(Size requestedSize, int requestedPadding)
        {
            Margins margins = this.Frame.Background.Margins;
            // Content size plus margins and padding on both sides. For example, margins of 5,
            // padding 2 and a 100 x 50 request give 114 x 64; a 30 px header (+1) and a 20 px node
            // then make the frame 145 x 84.
            int dsizeHorizontal = margins.Left + margins.Right + 2 * requestedPadding + requestedSize.Width;
            int dsizeVertical = margins.Top + margins.Bottom + 2 * requestedPadding + requestedSize.Height;
            Size requestedFrameSize = new Size(dsizeHorizontal, dsizeVertical);

            int treeNodeHeaderWidth = mTreeNode.TreeNodeHeader.Extents.Width + 1;
            requestedFrameSize.Width += treeNodeHeaderWidth;
            requestedFrameSize.Height = requestedFrameSize.Height + mTreeNode.Extents.Height;

            Point location = this.Frame.Extents.Location;
            // The frame grows to the left by the header width so the content area does not move
            // horizontally.
            location.Offset(-treeNodeHeaderWidth, 0);
            Rectangle requestedFrameExtents = new Rectangle(location, requestedFrameSize);
            this.Frame.Extents = requestedFrameExtents;

            Point accomodationLocation = Point.Empty; 
            switch (this.Frame.Layout)
            {
                case FrameLayout.BannerBottomLeft:
                    accomodationLocation = new Point(margins.Left + requestedPadding + treeNodeHeaderWidth, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerTopLeft:
                case FrameLayout.BannerTopRight:
                case FrameLayout.BannerBottomRight:
                    break;
            }
            // The offset is applied to the already-shifted frame location, so under
            // BannerBottomLeft the header width cancels out. An original X of 50 gives 50 - 31 + 5
            // + 2 + 31 = 57. Other layouts return the frame location itself.
            accomodationLocation.Offset(this.Frame.Extents.Location);

            return accomodationLocation;
        }

        public string Text
        {
            get { return mTreeNode.Text; }
            set { mTreeNode.Text = value; }
        }

        public Bitmap Icon
        {
            get { return mTreeNode.Icon; }
            set { mTreeNode.Icon = value; }
        }

        public CheckBox.CheckState Checked
        {
            get { return mTreeNode.CheckState; }
            set { mTreeNode.CheckState = value; }
        }

        /// <summary>
        /// Called after every CheckState assignment on the inner node, including through the
        /// Checked property and even when the value is unchanged.
        /// </summary>
        public virtual void OnChecked(CheckBox.CheckState checkState)
        {
            // Derived class must place its treatment of "checked".
            // This message is sent from the internal TreeNode instance.
        }

        private TreeNode mTreeNode;
    }
}

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    internal class FrameBannerTreeNodeTreeNode : TreeNode
    {
        // This overrided class is required because .NET cannot overrides events.

        public FrameBannerTreeNodeTreeNode(FrameBannerTreeNode banner)
            : base(banner.HeadsUpDisplay) { this.mBanner = banner; }

        /// <summary>
        /// The base state is stored before the banner is notified, so OnChecked reading Checked
        /// sees the new value.
        /// </summary>
        public override Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState CheckState { get { return base.CheckState; } set { base.CheckState = value; mBanner.OnChecked(value); } }

        FrameBannerTreeNode mBanner;
    }
}
