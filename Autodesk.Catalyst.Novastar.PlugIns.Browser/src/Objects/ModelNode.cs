/*
 * Tree node tied to a model document that keeps a lazily computed three-state check value and maps
 * node selection and highlighting onto the document's selection and highlight sets. The check
 * state is computed from the children on first read. Setting it runs the change hook, pushes
 * non-checked states down to the children, and then recomputes the ancestors. Selection and
 * highlight handlers run inside a BrowserBehavior suspend push and pop. A subclass supplies
 * GeneratePath, and GetRealtedObject turns that path into a PathedObject rooted at the scene's top
 * node and the active sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using CheckBoxState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
	public class ModelNode : TreeNode
	{
		#region Constructor

		public ModelNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
        }

		#endregion

		#region Properties

		public BrowserHUD Browser
        {
            get
            {
                return HeadsUpDisplay as BrowserHUD;
            }
        }

		protected ModelDocument ModelDocument
		{
			get
			{
				if (Browser == null)
					return null;

				return Browser.Document as ModelDocument;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Null means the value has not been computed yet; the CheckState getter fills it from the
		/// children, and ResetCheckState returns it to null so the next read recomputes it.
		/// </summary>
		protected CheckBoxState? mCheckState = null;

		#endregion

		#region Methods

		protected internal void ResetCheckState()
		{
			mCheckState = null;
		}

		/// <summary>
		/// Walks up the chain of ModelNode ancestors, writing each one's stored state directly, so
		/// the ancestors' setters, hooks and child propagation never run. A Checked child makes
		/// each ancestor Checked, because one checked child is enough. Any other state makes each
		/// ancestor recompute from its own children.
		/// </summary>
		protected void RecursiveCalculateParentCheckState(CheckBoxState newChildCheckState)
		{
			if (!AffectParentCheckState)
				return;

			if (Parent == null)
				return;

			ModelNode parentNode = Parent as ModelNode;

			if (parentNode == null)
				return;

			// The walk stops at the first ancestor that already holds the child's new state, and
			// it compares against that state rather than against the recomputed one. For example,
			// if an ancestor recomputes to Checked when the child became Unchecked, the walk
			// continues to that ancestor's parent.
			while (parentNode != null && (!parentNode.mCheckState.HasValue || parentNode.mCheckState.Value != newChildCheckState))
			{
				if (newChildCheckState == CheckBoxState.Checked)
				{
					parentNode.mCheckState = newChildCheckState;
				}
				else
				{
					parentNode.mCheckState = GetCheckStateByChildren(parentNode);
				}

				parentNode = parentNode.Parent as ModelNode;
			}
		}

		/// <summary>
		/// Children that are hidden or don't affect their parent are ignored. For example,
		/// [Unchecked, Indeterminate] gives Checked, [Indeterminate, Indeterminate] gives
		/// Indeterminate, and no counted children gives Unchecked.
		/// </summary>
		protected CheckBoxState GetCheckStateByChildren(TreeNode node)
		{
			if (node.Children == null)
				return CheckBoxState.Unchecked;

			// When checking children check state, we need consider the node's visible and
			// AffectParentCheckState state. The visible means we can not see it. so should  not count it.
			// AffectParentCheckState is a flag to indicate whether this node's parent check state is affected
			// by the check state change of this node.
			bool isUnChecked = false;
			bool isChecked = false;
			foreach (TreeNode childNode in node.Children)
			{
				if (childNode.AffectParentCheckState && childNode.Show)
				{
					if (childNode.CheckState == CheckBoxState.Checked)
					{
						// if any node looked at is checked,
						// the parent node must be checked.
						return CheckBoxState.Checked;
					}
					else if (childNode.CheckState == CheckBoxState.Unchecked)
					{
						isUnChecked = true;
					}
					else
					{
						isChecked = true;
					}

					// Optimization: if one node is unchecked and another is indeterminate,
					// the parent node must be checked.
					if (isChecked && isUnChecked)
					{
						return CheckBoxState.Checked;
					}
				}
			}

			// In this case, we only know that at least one of node is indeterminate.
			// so send indeterminate.
			if (isChecked)
				return CheckBoxState.Indeterminate;

			// In this case, all counted nodes are unchecked.
			return CheckBoxState.Unchecked;
		}

        #region Virtual Methods

        /// <summary>
        /// The default null makes GetPathForNode return null, so selection and highlighting do
        /// nothing. An override's list is appended to and then reversed, so it must be mutable and
        /// ordered from this node upward.
        /// </summary>
        public virtual List<object> GeneratePath()
        {
            return null;
        }

        public virtual void LoadChildren()
        {
        }

		/// <summary>
		/// Adds the node's PathedObject to the document selection set; when no path can be built,
		/// nothing is selected.
		/// </summary>
		public virtual void SelectObject()
		{
			PathedObject pathedObject = this.GetRealtedObject();
			if (pathedObject != null)
			{
                HeadsUpDisplay.Document.SelectionSet.Add(pathedObject);
			}
		}

		public virtual void UnSelectObject()
		{
			PathedObject pathedObject = this.GetRealtedObject();
			if (pathedObject != null)
			{
                HeadsUpDisplay.Document.SelectionSet.Remove(pathedObject);
			}
		}

		/// <summary>
		/// Besides adding to the highlight set, fires a pre-select event for a new single-object
		/// Selection so listeners see the hover; UnHighlightObject mirrors this with un-pre-select.
		/// </summary>
		public virtual void HighlightObject()
		{
			PathedObject pathedObject = this.GetRealtedObject();
			if (pathedObject != null)
			{
                HeadsUpDisplay.Document.HighlightSet.Add(pathedObject);
                DefaultSelectionContext selectionContext = new DefaultSelectionContext();
                Selection selection = new Selection(selectionContext, pathedObject);
                SelectionEventQueryContext selectionEventQueryContext = new SelectionEventQueryContext(HeadsUpDisplay.Application, HeadsUpDisplay.Document, selection);
                HeadsUpDisplay.Application.EventManager.SelectionEvents.FirePreSelect(selectionEventQueryContext);
			}
		}

		public virtual void UnHighlightObject()
		{
			PathedObject pathedObject = this.GetRealtedObject();
			if (pathedObject != null)
			{
				this.HeadsUpDisplay.Document.HighlightSet.Remove(pathedObject);
                DefaultSelectionContext selectionContext = new DefaultSelectionContext();
                Selection selection = new Selection(selectionContext, pathedObject);
                SelectionEventQueryContext selectionEventQueryContext = new SelectionEventQueryContext(HeadsUpDisplay.Application, HeadsUpDisplay.Document, selection);
                HeadsUpDisplay.Application.EventManager.SelectionEvents.FireUnPreSelect(selectionEventQueryContext);
            }
		}

		#endregion

		#region CheckState Properties

		public bool HasCheckStateValue { get { return this.mCheckState != null; } }

		public override CheckBoxState CheckState
		{
			get
			{
				if (mCheckState == null)
					mCheckState = InitializeCheckState();

				return mCheckState.Value;
			}
			set
			{
				// An unchanged value returns before the suspend, so nothing is propagated and no
				// hook runs.
				if ((mCheckState != null) && (mCheckState.Value == value))
				{
					return;
				}

				this.Browser.BrowserBehavior.PushSuspend();

				if (value != mCheckState)
				{
					mCheckState = value;

					// The hook runs first, then the children change, and the parent is recomputed
					// last, so it reads the children's new states.
					OnCheckStateChange();

					PropigateCheckStateToChildren();
					UpdateParentCheckState();
				}

				this.Browser.BrowserBehavior.PopSuspend();
			}
		}

		protected virtual void OnCheckStateChange()
		{
		}

		protected virtual CheckBoxState InitializeCheckState()
		{
			return GetCheckStateByChildren(this);
		}

		/// <summary>
		/// Only non-checked states spread down: checking a node leaves its children alone. Each
		/// child's setter spreads further and recomputes its own ancestors.
		/// </summary>
		protected virtual void PropigateCheckStateToChildren()
		{
			if (mCheckState == null || Children == null || Children.Count <= 0)
				return;

			if (mCheckState != CheckBoxState.Checked)
			{
				foreach (TreeNode child in Children)
				{
					if (child.AffectParentCheckState)
						child.CheckState = mCheckState.Value;
				}
			}
		}

		protected virtual void UpdateParentCheckState()
		{
			if (mCheckState != null)
				RecursiveCalculateParentCheckState(mCheckState.Value);
		}

		#endregion

		protected override void OnNodeSelected()
        {
            this.Browser.BrowserBehavior.PushSuspend();

            this.SelectObject();

            this.Browser.BrowserBehavior.PopSuspend();
		}

		protected override void OnNodeUnSelected()
        {
            this.Browser.BrowserBehavior.PushSuspend();

            this.UnSelectObject();
			
			this.Browser.BrowserBehavior.PopSuspend();
		}

		protected override void OnNodeHighlighted()
		{
            this.Browser.BrowserBehavior.PushSuspend();

			this.HighlightObject();

            this.Browser.BrowserBehavior.PopSuspend();
		}

		protected override void OnNodeUnHighlighted()
		{
            this.Browser.BrowserBehavior.PushSuspend();

			this.UnHighlightObject();
			
			this.Browser.BrowserBehavior.PopSuspend();
		}

        /// <summary>
        /// The query event first gathers a menu source for a trigger naming this browser and node;
        /// then the menu is shown at the text's extents.
        /// </summary>
        public override void ShowContextMenu()
        {
            var menuSource = this.HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
            var trigger = new ContextMenuHeadsUpDisplayTrigger(this.Browser, this);
            var querySource = new ContextMenuEventQuerySourceContext(trigger, base.HeadsUpDisplay.Window);
            menuSource.FireQuerySource(querySource);
            var showMenuContext = new ContextMenuEventShowContext(this.TreeNodeText.Extents, querySource.Source, trigger, this.Browser.Window);
            menuSource.FireShow(showMenuContext);
        }

		#endregion

        #region privates

        /// <summary>
        /// Returns null when the document lacks a selection or highlight set, or when no path
        /// exists. An empty path still yields a PathedObject.
        /// </summary>
        protected PathedObject GetRealtedObject()
        {
            var doc = this.HeadsUpDisplay.Document as IllustrationDocument;

            if (doc.SelectionSet == null || doc.HighlightSet == null)
                return null;

            var pathItems = GetPathForNode(doc);

            if (pathItems == null)
                return null;

            var root = new PathedObject(pathItems);

            return root;
        }

        /// <summary>
        /// Gives an empty array when the active sheet is not a 3D model sheet or its model has no
        /// component instance, and gives null when GeneratePath does.
        /// </summary>
        private object[] GetPathForNode(IllustrationDocument doc)
        {
            if (doc == null)
                return null;

            var activeSheetOf3D = doc.ActiveModelSheet as ModelSheet3D;

            if (activeSheetOf3D == null || activeSheetOf3D.Model.ComponentInstance == null)
                return new object[0];

            var path = GeneratePath();

            if (path == null)
                return null;

            // Order is importent
            path.Add(doc.ActiveModelSheet as IllustrationSheet);
            path.Add(doc.ActiveModelSheet.Scene.TopNode);
            // After reversal the order is scene top node, then sheet, then the generated items
            // from the root down to this node.
            path.Reverse();
            
            return path.ToArray();
        }

        #endregion
    }
}
