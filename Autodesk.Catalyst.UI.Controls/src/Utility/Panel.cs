using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// A toolbox panel: a caption bar with an auto-hide pin and a close button above its content.
    /// The buttons only raise their events; the owner decides what they do.
    /// </summary>
    public class Panel : UserControl
    {
        private Label mCaption;
        private Button mAutoHideButton;
        private Button mCloseButton;
        private System.Windows.Forms.Panel mContent;
        private bool mIsAutoHide;

        public Panel()
        {
            mCaption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Text = Properties.Resources.MainCaptionText };
            mAutoHideButton = new Button { Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            mCloseButton = new Button { Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat, Text = "X" };
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(mAutoHideButton, Properties.Resources.AutoHideToolTip);
            toolTip.SetToolTip(mCloseButton, Properties.Resources.CloseToolTip);
            mAutoHideButton.Click += delegate(object sender, EventArgs e)
            {
                mIsAutoHide = !mIsAutoHide;
                if (AutoHideButtonClick != null)
                {
                    AutoHideButtonClick(this, e);
                }
            };
            mCloseButton.Click += delegate(object sender, EventArgs e)
            {
                if (CloseButtonClick != null)
                {
                    CloseButtonClick(this, e);
                }
            };

            System.Windows.Forms.Panel captionBar = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 22 };
            captionBar.Controls.Add(mCaption);
            captionBar.Controls.Add(mAutoHideButton);
            captionBar.Controls.Add(mCloseButton);
            mContent = new System.Windows.Forms.Panel { Dock = DockStyle.Fill };
            Controls.Add(mContent);
            Controls.Add(captionBar);
        }

        public string CaptionText
        {
            get { return mCaption.Text; }
            set { mCaption.Text = value; }
        }

        public bool IsAutoHide
        {
            get { return mIsAutoHide; }
        }

        /// <summary>
        /// The area below the caption that holds the panel's content.
        /// </summary>
        public Control Content
        {
            get { return mContent; }
        }

        public event EventHandler AutoHideButtonClick;

        public event EventHandler CloseButtonClick;
    }
}
