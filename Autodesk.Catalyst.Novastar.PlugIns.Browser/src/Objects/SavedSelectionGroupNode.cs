using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Interface;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Saved selection group node.
    /// </summary>
    public class SavedSelectionGroupNode : MockNode
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="browserHUD">
        /// The browser head.
        /// </param>
        public SavedSelectionGroupNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
            Icon = PlugIn.Statics.IconSavedSelection;
            Text = Properties.Resource.SavedSelectionGroupDisplayName;
        }

        /// <summary>
        /// Add saved selection to current group.
        /// </summary>
        /// <param name="savedSelection">
        /// The saved selection.
        /// </param>
        public void AddSavedSelection(SavedSelection savedSelection)
        {
            // There is no duplicate check. Adding the same saved selection twice gives two nodes.
            SavedSelectionNode newNode = new SavedSelectionNode(Browser, savedSelection);
            AddChild(newNode);
            CheckState = GetCheckStateByChildren(this);
        }

        /// <summary>
        /// Remove saved selection from current group.
        /// </summary>
        /// <param name="savedSelection">
        /// The saved selection to be associated with this node.
        /// </param>
        public void RemoveSavedSelection(SavedSelection savedSelection)
        {
            // Matching is by reference. A selection with no node changes nothing, including the
            // check state.
            SavedSelectionNode savedSelectionNode = FindSavedSelectionNode(savedSelection);
            if (null != savedSelectionNode)
            {
                // The node is deselected before it leaves the tree so no removed node stays
                // selected.
                if (savedSelectionNode.Selected)
                {
                    savedSelectionNode.Selected = false;
                }

                Children.Remove(savedSelectionNode);
                CheckState = GetCheckStateByChildren(this);
            }
        }

        /// <summary>
        /// Load children nodes.
        /// </summary>
        public override void LoadChildren()
        {
            // The base load runs first. Each saved selection in the document's set is then added
            // through AddSavedSelection, which recomputes the check state per add.
            base.LoadChildren();

            // Add saved selection to group.
            foreach (SavedSelection savedSelection in Browser.Document.SavedSelectionSet)
            {
                AddSavedSelection(savedSelection);
            }
        }

        /// <summary>
        /// After the node is selected (normal selected).
        /// </summary>
        protected override void OnNodeSelected()
        {
            // Selecting the group selects every child's objects. PushSuspend and PopSuspend must
            // stay paired around the loop.
            Browser.BrowserBehavior.PushSuspend();
            OperationOnChildren(delegate(ModelNode modelNode)
                                {
                                    modelNode.SelectObject();
                                });
            Browser.BrowserBehavior.PopSuspend();
        }

        /// <summary>
        /// When the node is unselected.
        /// </summary>
        protected override void OnNodeUnSelected()
        {
            // Unselecting the group unselects every child's objects, with the same paired suspend.
            Browser.BrowserBehavior.PushSuspend();
            OperationOnChildren(delegate(ModelNode modelNode)
                                {
                                    modelNode.UnSelectObject();
                                });
            Browser.BrowserBehavior.PopSuspend();
        }

        private SavedSelectionNode FindSavedSelectionNode(SavedSelection savedSelection)
        {
            // Every child must be a SavedSelectionNode or the cast throws. Returns null when none
            // holds this selection.
            foreach (SavedSelectionNode selectionNode in Children)
            {
                if (selectionNode.SavedSelection == savedSelection)
                {
                    return selectionNode;
                }
            }

            return null;
        }
    }
}
