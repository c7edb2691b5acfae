/*
 * Puts a 2D view instance in the annotation browser tree as a checkable node with one layer-group
 * child. The node is visible only while at least one child is visible. When that result changes,
 * the node's check box is rebuilt from its children. Ticking or unticking the node writes the view
 * instance's Visibility, but the new state is not pushed down to the child.
 */
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Utilities;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Browser
{
	public class TwoDViewNode : AnnotationNode
	{
		/// <summary>
		/// View instance this node stands for; the constructor sets it before LoadChildren reads
		/// it.
		/// </summary>
		private readonly TwoDViewInstance mViewInstance;
		/// <summary>
		/// Layer-group child, created once and reused on every later LoadChildren call.
		/// </summary>
		public           TwoDViewLayerGroupNode child;
		/// <summary>
		/// Visibility result from the last Show read. It starts true, so a first read that finds no
		/// visible child rebuilds the check state at once.
		/// </summary>
		bool mLastShowState = true; 

		public TwoDViewNode(BrowserHUD browserHUD, TwoDViewInstance viewInstance) : base(browserHUD, viewInstance)
		{
			mViewInstance = viewInstance;

			Tag = viewInstance;

			Text = viewInstance.DisplayName;


			Icon = Globals.Icon2DInstance;

			// Must run after mViewInstance is assigned, because the child group is built from it.
			LoadChildren();
		}

		public TwoDViewInstance ViewInstance => mViewInstance;


		public override bool Show
		{
			get
			{
				bool showOverride = false;
				// With no children, showOverride stays false and the node reports hidden.
				if (Children != null && Children.Count > 0)
				{
					foreach (ModelNode node in Children)
					{
						if (node.Show)
						{
							showOverride = true;
							break;
						}
					}
				}

				// Rebuilds the check box only when visibility flips. For example, going from true
				// to false after the last visible child hides recomputes CheckState once, and
				// later reads that also give false skip it.
				if (mLastShowState != showOverride)
				{
					CheckState = GetCheckStateByChildren(this);
				}

				mLastShowState = showOverride;
				return showOverride;
			}
		}


		protected override void OnCheckStateChange()
		{
			// A gray (mixed) or unset state leaves the view's visibility as it is.
			if (mCheckState == null || mCheckState == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Gray)
				return;

			// Visibility is written only when it would actually change, so re-ticking a visible
			// view sets nothing.
			if (mCheckState == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Checked &&
			    ViewInstance.Visibility == false)
			{
				ViewInstance.Visibility = true;
			}
			else if (mCheckState == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Unchecked &&
			         mViewInstance.Visibility == true)
			{
				ViewInstance.Visibility = false;
			}
		}

		protected override Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState InitializeCheckState()
		{
			return ViewInstance.Visibility == false
				           ? Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Unchecked
				           : Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Checked;
		}

		/// <summary>
		/// Left empty so that changing this node's check state does not overwrite the child layer
		/// group's own states.
		/// </summary>
		protected override void PropigateCheckStateToChildren()
		{
		}


		public override void LoadChildren()
		{
			base.LoadChildren();

			// Reuses the cached group, so reloading re-adds the same child object instead of
			// building a new one.
			if(child==null)
				child = new TwoDViewLayerGroupNode(Browser, mViewInstance);

			AddChild(child);
		}
	}
}
