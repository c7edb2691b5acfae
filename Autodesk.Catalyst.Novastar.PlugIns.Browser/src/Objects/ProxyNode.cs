using System.Linq;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;
using CheckBoxState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
	/// <summary>
	/// Stands in for another ModelNode, RealNode. Check state, selection, Sick and highlight go to
	/// RealNode when one is set; without one, the node acts as a plain ModelNode.
	/// </summary>
	public class ProxyNode : ModelNode
	{
        public ProxyNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
		}

		#region public properties

		public ModelNode RealNode { get; protected set; }

		#endregion

        /// <summary>
        /// Text and icon are refreshed from RealNode on each draw. Without RealNode the existing
        /// text is kept, and the lost-binding name is used only when the text is empty.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            #region Update display info

            if (RealNode == null)
            {
                if (string.IsNullOrEmpty(this.Text))
                    this.Text = Resource.LostBindingDisplayName;
            }
            else if (RealNode != null && this.Text != RealNode.Text)
            {
                this.Text = RealNode.Text;
            }

			if (RealNode != null && RealNode.Icon != this.Icon)
            {
				this.Icon = RealNode.Icon;
            }

            #endregion

            base.Draw(context);
          
        }

		#region CheckState

		/// <summary>
		/// Override to reflect the ModelNode that has a pathed instance associated with this proxy node
		/// </summary>
		public override CheckBoxState CheckState
        {
            // Reading has side effects. When the cached value lags RealNode, the cache is updated
            // and the proxy's own ancestors are recalculated, because RealNode's change propagated
            // only through RealNode's tree.
            get
            {
                if (RealNode == null)
                    return base.CheckState;

                if (mCheckState != RealNode.CheckState)
                {
                    this.Browser.BrowserBehavior.PushSuspend();
                    mCheckState = RealNode.CheckState;
                    RecursiveCalculateParentCheckState(mCheckState.Value);
                    this.Browser.BrowserBehavior.PopSuspend();
                }
                return RealNode.CheckState;
            }
            set
            {
                // RealNode propagates the change in its own tree; the proxy then updates only its
                // own ancestors. The base setter covers the case with no RealNode and the case
                // where RealNode already holds the value, so the proxy's own cache and children
                // still follow.
                if (RealNode != null && RealNode.CheckState != value)
                {
                    this.Browser.BrowserBehavior.PushSuspend();
                    RealNode.CheckState = value;
                    mCheckState = RealNode.CheckState;
                    this.RecursiveCalculateParentCheckState(mCheckState.Value);
                    this.Browser.BrowserBehavior.PopSuspend();
                }
                else
                {
                    base.CheckState = value;
                }
            }
        }

        #endregion

		/// <summary>
		/// Proxy nodes represent 'bookmarks' -  we only want to have one of their associated nodes selected at a time
		/// so if we have a model node that has been selected that is an ancestor of this proxy node, this one should not
		/// be selected.
		/// </summary>
		public override bool Selected
        {
            // Any selected ancestor in the proxy's own tree makes this read false, whatever
            // RealNode's state.
            get
            {
                TreeNode node = Parent;

                while (node != null)
                {
                    if (node.Selected)
                    {
                        return false;
                    }

                    node = node.Parent;
                }

                if (RealNode != null)
                {
                    return RealNode.Selected;
                }

                return base.Selected;
            }
            set
            {
                if (RealNode != null)
                {
                    RealNode.Selected = value;
                }
                else
                {
                    base.Selected = value;
                }
            }
        }

		public override bool Sick
		{
			get
			{
				if (RealNode != null)
					return RealNode.Sick;

				return base.Sick;
			}
			set
			{
				if (RealNode != null)
					RealNode.Sick = value;
				else
					base.Sick = value;
			}
		}

        #region Selection/Isolation/Highlight methods

        /// <summary>
        /// With a RealNode, clearing Selected clears RealNode, so NeedToSelect then turns on the
        /// ancestors of the two nodes. After RealNode is selected, selected nodes below it are
        /// dropped.
        /// </summary>
        public override void SelectObject()
        {
            // handle internal selection
            Selected = false;

            if (RealNode != null && NeedToSelect)
            {
                RealNode.Selected = true;
                RealNode.SelectObject();

                CheckChildrenSelectState(RealNode);
            }
        }

        public override void UnSelectObject()
        {
            // handle internal selection
            if (RealNode != null && RealNode.Selected)
            {
                RealNode.Selected = false;
                RealNode.UnSelectObject();
            }
        }

        public override void HighlightObject()
        {
            if (RealNode != null)
            {
                RealNode.HighlightObject();
            }
        }

        public override void UnHighlightObject()
        {
            if (RealNode != null)
            {
                RealNode.UnHighlightObject();
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Do not select the proxy if its ancestor has been selected
        /// 
        /// If an ancestor has been selected then there is no need to select the proxy node, 
        /// when the ancestor node in Model tree has been selected then everything under it . i.e . proxy node is also part of what has been selected so no need to select proxy node
        /// ("Stop here" is what proxy nodes are intended to achieve , and proxy nodes are also not meant to show up in selection set UI)
        /// </summary>
        private bool NeedToSelect
        {
            get
            {
                if (Selected)
                {
                    return false;
                }

                for (TreeNode ownParent = Parent; ownParent != null; ownParent = ownParent.Parent)
                {
                    if (ownParent.Selected)
                    {
                        return false;
                    }
                }

                // RealNode is non-null here because SelectObject checks it before reading this
                // property.
                for (var parentNode = RealNode.Parent; parentNode != null; parentNode = parentNode.Parent)
                {
                    if (parentNode.Selected)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Calling the node.Selected = false, unselected a node and that node
        /// is removed from the selectionlist, so we have to get a collection of all
        /// selected nodes and then unselect them.
        /// </summary>
        /// <param name="checkNode">
        /// The node that should be checked, all nodes in the
        /// selection list are tested against this node, if this node
        /// is parent of any of them, then that node is unselected, if not
        /// the node is kept selected.
        /// </param>
        private void CheckChildrenSelectState(ModelNode checkNode)
        {
            // Only ModelNode entries are tested, and the ancestor walk stops at the first parent
            // that is not a ModelNode.
            List<ModelNode> nodes = Tree.SelectedNodes.OfType<ModelNode>().ToList();

            foreach (var childNode in nodes)
            {
                var parentNode = childNode.Parent as ModelNode;
                
                while (parentNode != null)
                {
                    //Model node is parent to the isolated node
                    if (parentNode == checkNode)
                    {
                        childNode.Selected = false;
                        childNode.UnSelectObject();
                        break;
                    }

                    parentNode = parentNode.Parent as ModelNode;
                }
            }
        }
        #endregion
    }


}
