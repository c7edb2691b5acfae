namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    using System.Drawing;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;

    /// <summary>
    /// Delegate for Handling Button Click
    /// </summary>
    /// <param name="sender">Sending Button</param>
    /// <param name="target">Target object</param>
    public delegate void TreeNodeButtonClick(TreeNodeButton sender, PathedObject target);

    /// <summary>
    /// A button on a browser node's row: it shows its icon and tells its click to the handlers of
    /// OnButtonClick.
    /// </summary>
    public class TreeNodeButton : Control
    {
        private Bitmap mIcon;

        public TreeNodeButton(HeadsUpDisplay headsUpDisplay, TreeNode treeNode)
            : base(headsUpDisplay)
        {
            TreeNode = treeNode;
        }

        public event TreeNodeButtonClick OnButtonClick;

        public TreeNode TreeNode { get; private set; }

        public Bitmap Icon
        {
            get { return mIcon; }
            set
            {
                mIcon = value;
                SetImages(value, value);
            }
        }

        /// <summary>
        /// The identifier of the tool tip shown for the button in place of the node's.
        /// </summary>
        public string OverrideTooltip { get; set; }

        public override void OnClick(PathedObject pathToObject)
        {
            if (OnButtonClick != null)
            {
                OnButtonClick(this, pathToObject);
            }
        }
    }
}
