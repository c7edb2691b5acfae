using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A button that tells its listeners when it is clicked (besides running its handler, if it
    /// has one), with a tool tip of its own.
    /// </summary>
    public class ClickButton : Button
    {
        private FullToolTip mToolTip;

        public ClickButton(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public delegate void ClickEventHandler(object sender, EventArgs e);

        public event ClickEventHandler OnButtonClick;

        /// <summary>
        /// The tool tip the button shows, among its tool tips.
        /// </summary>
        public FullToolTip ToolTip
        {
            get
            {
                if (mToolTip == null)
                {
                    mToolTip = new FullToolTip();
                    ToolTips.Add(mToolTip);
                }
                return mToolTip;
            }
        }

        public override void OnClick(PathedObject pathToObject)
        {
            base.OnClick(pathToObject);
            if (OnButtonClick != null)
            {
                OnButtonClick(this, EventArgs.Empty);
            }
        }
    }
}
