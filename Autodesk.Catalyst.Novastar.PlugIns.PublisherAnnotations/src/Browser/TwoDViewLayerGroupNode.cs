/*
 * Builds a browser tree node that groups the layers of one 2D view instance: it keeps the view
 * instance, shows a layer label and icon, and creates one child layer node per layer style at
 * construction. Its own check state is derived from its children when it is initialized and pushed
 * down to them on propagation, while changes are not reported up to its parent.
 */
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Browser
{
    public class TwoDViewLayerGroupNode : MockNode
    {
        private readonly TwoDViewInstance mViewInstance;

        public TwoDViewLayerGroupNode(BrowserHUD browserHUD, TwoDViewInstance viewInstance)
            : base(browserHUD)
        {
            // Must be set before LoadChildren runs at the end of the constructor, because
            // LoadChildren reads the view instance through ViewInstance.
            mViewInstance = viewInstance;
            Tag = viewInstance;

            Text = Resources.LayerText;
            Icon = Globals.Icon2DLayer;

            LoadChildren();
        }

        public TwoDViewInstance ViewInstance
        {
            get { return mViewInstance; }
        }

        public override void LoadChildren()
        {
            base.LoadChildren();
            // After the base class has done its own loading, adds one TwoDLayerNode per entry in
            // LayerStyles, built from that entry's Value.
            foreach (var styleInstance in ViewInstance.LayerStyles)
            {
                var node = new TwoDLayerNode(Browser, styleInstance.Value, mViewInstance);
                AddChild(node);
            }
        }

        #region Protected methods

        protected override void OnCheckStateChange()
        {
        }
        
        protected override CheckBox.CheckState InitializeCheckState()
        {
            CheckBox.CheckState? state = null;

            // A group with no children starts Checked.
            if (Children == null || Children.Count == 0)
            {
                return CheckBox.CheckState.Checked;
            }
            // Returns Indeterminate at the first child whose state differs from the earlier ones;
            // for example, Checked, Checked, Unchecked gives Indeterminate at the third child,
            // while all Unchecked gives Unchecked.
            foreach (TreeNode node in Children)
            {
                if (state != null
                        && state != node.CheckState)
                {
                    return CheckBox.CheckState.Indeterminate;
                }
                else
                {
                    state = node.CheckState;
                }
            }

            return (state == null) ? CheckBox.CheckState.Checked : state.Value;
        }

        protected override void PropigateCheckStateToChildren()
        {
            // Copies this node's CheckState to every child, but only once a check state has been
            // set.
            if (mCheckState != null && Children != null)
            {
                foreach (TreeNode node in Children)
                {
                    node.CheckState = CheckState;
                }
            }
        }

        protected override void UpdateParentCheckState()
        {
            // The parent node may be in indeterminate state, but we will leave it 
            // unchanged to give the user the capability to share the same 
            // CheckState for parents and subassy checkboxes
        }

        #endregion
    }
}
