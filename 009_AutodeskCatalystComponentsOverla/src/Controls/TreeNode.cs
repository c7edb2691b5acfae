using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using DisplayText = Autodesk.Catalyst.Components.Display.Geometry.Text;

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
            Indeterminate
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
    /// A node of a tree: a header (the check box) before its icon and text, and child nodes.
    /// </summary>
    public class TreeNode : Control
    {
        private const int PADDING = 4;
        private const int TEXT_SIZE = 13;
        private const string TEXT_TYPEFACE = "Segoe UI";

        private TreeNode mParent;
        private List<TreeNode> mChildren = new List<TreeNode>();
        private CheckBox mTreeNodeHeader;
        private string mText = string.Empty;
        private Bitmap mIcon;
        private DisplayText mCaption;
        private Size mTextSize = Size.Empty;

        public TreeNode(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mTreeNodeHeader = new CheckBox(headsUpDisplay);
            PerformLayout();
        }

        public TreeNode Parent
        {
            get { return mParent; }
        }

        public List<TreeNode> Children
        {
            get { return mChildren; }
        }

        public void Add(TreeNode child)
        {
            child.mParent = this;
            mChildren.Add(child);
        }

        /// <summary>
        /// The check box before the node's icon and text.
        /// </summary>
        public Control TreeNodeHeader
        {
            get { return mTreeNodeHeader; }
        }

        public virtual CheckBox.CheckState CheckState
        {
            get { return mTreeNodeHeader.State; }
            set { mTreeNodeHeader.SetCheckState(value); }
        }

        public virtual string Text
        {
            get { return mText; }
            set
            {
                mText = value ?? string.Empty;
                mCaption = null;
                PerformLayout();
            }
        }

        public virtual Bitmap Icon
        {
            get { return mIcon; }
            set
            {
                mIcon = value;
                PerformLayout();
            }
        }

        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            mTreeNodeHeader.SetLocation(new Point(location.X, location.Y + (Extents.Height - mTreeNodeHeader.Extents.Height) / 2));
        }

        /// <summary>
        /// Sizes the node to its header, icon and text with the padding between them.
        /// </summary>
        public virtual void PerformLayout()
        {
            int width = mTreeNodeHeader.Extents.Width + PADDING;
            int height = mTreeNodeHeader.Extents.Height;
            if (mIcon != null)
            {
                width += mIcon.Width + PADDING;
                height = Math.Max(height, mIcon.Height);
            }
            if (mText.Length > 0)
            {
                mTextSize = Caption.ComputeSize();
                width += mTextSize.Width + PADDING;
                height = Math.Max(height, mTextSize.Height);
            }
            Extents = new Rectangle(Extents.Location, new Size(width, height));
            SetLocation(Extents.Location);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            base.Draw(context);
            modelContext.PushHitTestItem(mTreeNodeHeader);
            mTreeNodeHeader.Draw(context);
            modelContext.PopHitTestItem();
            int x = mTreeNodeHeader.Extents.Right + PADDING;
            if (mIcon != null)
            {
                ImageSprite icon = new ImageSprite(GlobalStorageProvider.Instance, mIcon);
                icon.Extents = new Rectangle(new Point(x, Extents.Y + (Extents.Height - mIcon.Height) / 2), mIcon.Size);
                modelContext.Draw(icon);
                x += mIcon.Width + PADDING;
            }
            if (mText.Length > 0)
            {
                Caption.Position = new Point3d(x, Extents.Y + (Extents.Height - mTextSize.Height) / 2, 0);
                modelContext.Draw(Caption);
            }
        }

        private DisplayText Caption
        {
            get
            {
                if (mCaption == null)
                {
                    mCaption = new DisplayText(GlobalStorageProvider.Instance, mText);
                    mCaption.FontSize = TEXT_SIZE;
                    mCaption.Typeface = TEXT_TYPEFACE;
                    mCaption.Color = Color.White;
                    mCaption.Alignment = DisplayText.TextAlignment.Near;
                    mCaption.VerticalAlignment = DisplayText.VerticalTextAlignment.Near;
                }
                return mCaption;
            }
        }
    }
}
