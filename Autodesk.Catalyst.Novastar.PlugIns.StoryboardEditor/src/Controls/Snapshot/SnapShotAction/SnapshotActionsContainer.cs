/*
 * Draws a snapshot entry's actions as a vertical stack of ActionControls inside a fixed-height
 * area of the snapshot image. It adds a vertical scroll bar when the stack is taller than that
 * area. Each Draw rebuilds the control set from the entry's current actions, reusing existing
 * controls by action key, and syncs each control's selected state from the storyboard selection
 * set. Controls only partly inside the area are drawn under a clipping rectangle. Clicks, double
 * clicks and mouse-ups go to the owning SnapshotAction, and the container itself cannot be
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
	/// <summary>
	/// Container children act and special content that can be selected individually
	/// </summary>
	public class SnapshotActionsContainer : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
	{
		/// <summary>
		/// This is the gap between stacked controls and between the scroll bar and the controls,
		/// and it is also the basis for MARGIN.
		/// </summary>
		internal static readonly int SPACING = 4;

		/// <summary>
		/// 	Render related padding, must match on both scroll control and container control
		/// </summary>
		private static readonly Margins MARGIN =
			new Margins(SnapshotActionsContainer.SPACING / 2, SnapshotActionsContainer.SPACING, SnapshotActionsContainer.SPACING, SnapshotActionsContainer.SPACING / 2);

		/// <summary>
		/// The visible height for the stack is the normal AV image height minus MARGIN.Top and
		/// MARGIN.Bottom. Stacks taller than this get the scroll bar.
		/// </summary>
		private static readonly Size ACTION_CONTROLS_SIZE = new Size(
			PlugIn.Statics.SnapshotAVImageNormal.Width,
			PlugIn.Statics.SnapshotAVImageNormal.Height - SnapshotActionsContainer.MARGIN.Bottom - SnapshotActionsContainer.MARGIN.Top
		);

		private VerticalScrollBar mVerticalScrollBar;

		private SnapshotAction mSnapshot;
		/// <summary>
		/// The dictionary is keyed by action and replaced on every Draw, so it always matches the
		/// actions from the last draw.
		/// </summary>
		private Dictionary<Autodesk.Catalyst.Components.Interfaces.Actions.Action, ActionControl> mActionControls = new Dictionary<Autodesk.Catalyst.Components.Interfaces.Actions.Action, ActionControl>();

		/// <summary>
		/// Set during Draw and read by OnMouseWheel, so wheel scrolling works only after a draw
		/// that needed the bar.
		/// </summary>
		private bool mShowScrollBar;


		public SnapshotActionsContainer(HeadsUpDisplay headsUpDisplay, SnapshotAction snapshot, SnapshotSequenceEntry snapshotSequenceEntry)
			: base(headsUpDisplay)
		{
			this.mVerticalScrollBar = new VerticalScrollBar(headsUpDisplay);
			this.mVerticalScrollBar.ScrollUnitPixel = 24;

			this.mSnapshot = snapshot;

			foreach (var action in snapshotSequenceEntry.Actions)
			{
				this.mActionControls.Add(action, new ActionControl(headsUpDisplay, snapshot, this, action));
			}


			//override the snapshotAction images to ones is more fit our need here
			SetImages(PlugIn.Statics.SnapshotAVImageNormalHighlighted, PlugIn.Statics.SnapshotAVImageNormal);
		}

		#region internal method

		internal void OnMouseWheel(MouseEventContext context)
		{
			HUDs.StoryboardEditor storyboardEditor = this.HeadsUpDisplay as HUDs.StoryboardEditor;
			Point clientPoint = storyboardEditor.Document.DefaultWindow.PointToClientWindow(context.ScreenCursorPosition);

			if (this.mShowScrollBar)
			{
				// The event is marked handled only when the bar is shown and the cursor is inside
				// the container; otherwise it passes on.
				if (this.Extents.Contains(clientPoint))
				{
					// Multiplication comes before integer division. One forward notch (delta 120)
					// with 3 scroll lines gives -3 units, and a delta of 40 gives -1.
					this.mVerticalScrollBar.UnitScroll(-context.MouseEventArgs.Delta * SystemInformation.MouseWheelScrollLines / 120);
					context.Handled = true;
				}
			}
		}

		#endregion internal method

		#region internal property

		internal SnapshotAction SnapshotAction
		{
			get { return this.mSnapshot; }
		}

		internal List<ActionControl> ActionControls
		{
			get
			{
				// A new list is built on each call, so changing it does not affect the container's
				// controls.
				List<ActionControl> snapshotActionControls = new List<ActionControl>();
				foreach (var actionControl in this.mActionControls.Values)
				{
					snapshotActionControls.Add(actionControl);
				}

				return snapshotActionControls;
			}
		}

		internal Point ActionsStartPosition
		{
			get
			{
				Rectangle extents = this.Extents;
				// This X matches the X that Draw uses for controls, and it includes the scroll bar
				// width even when the bar is hidden. Y ignores the scroll offset.
				return new Point(extents.X + SnapshotActionsContainer.MARGIN.Left + this.mVerticalScrollBar.Extents.Width + SnapshotActionsContainer.SPACING,
					this.Extents.Top + SnapshotActionsContainer.MARGIN.Top);
			}
		}
		#endregion internal property

		#region override methods

		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			//change the images based on the appearance
			if (this.mSnapshot.ShowTiming)
			{
				if (this.mSnapshot.Selected)
				{
					SetImages(PlugIn.Statics.SnapshotADVImageSelectedHighlighted, PlugIn.Statics.SnapshotADVImageSelected);
				}
				else
				{
					SetImages(PlugIn.Statics.SnapshotADVImageNormalHighlighted, PlugIn.Statics.SnapshotADVImageNormal);
				}
			}
			else
			{
				if (this.mSnapshot.Selected)
				{
					SetImages(PlugIn.Statics.SnapshotAVImageSelectedHighlighted, PlugIn.Statics.SnapshotAVImageSelected);
				}
				else
				{
					SetImages(PlugIn.Statics.SnapshotAVImageNormalHighlighted, PlugIn.Statics.SnapshotAVImageNormal);

				}
			}

			ModelHeadsUpDisplayDrawContext mhudContext = context as ModelHeadsUpDisplayDrawContext;
			// Other context types stop here, after the images are chosen but before anything is
			// drawn.
			if (mhudContext == null)
			{
				return;
			}

			base.Draw(context);

			SnapshotSequenceEntry snapshotSequenceEntry = this.mSnapshot.SequenceEntry as SnapshotSequenceEntry;
			this.mShowScrollBar = false;

			int actionControlX = Extents.Left + MARGIN.Left;
			int actionControlY = 0;
			int eachControlHeightWithSpacing = ActionControl.Size.Height + SPACING;
			// Every control counts its trailing spacing. For example, 5 actions of height 20 give
			// 5 × 24 = 120, and the bar appears if the visible height is below 120.
			int totalHeight = snapshotSequenceEntry.Actions.Count * (eachControlHeightWithSpacing);

			if (totalHeight > ACTION_CONTROLS_SIZE.Height)
			{
				this.mShowScrollBar = true;
				this.mVerticalScrollBar.ScrollContentHeight = totalHeight;

				Point scrollBarPosition = new Point(actionControlX, this.Extents.Top + MARGIN.Top);
				// The bar sits at the left edge of the area, at full visible height, and keeps its
				// own width.
				this.mVerticalScrollBar.Extents = new Rectangle(scrollBarPosition, new Size(this.mVerticalScrollBar.Extents.Width, SnapshotActionsContainer.ACTION_CONTROLS_SIZE.Height));
				this.mVerticalScrollBar.ControlExtents = this.mVerticalScrollBar.Extents;
				// ScrollDelta is subtracted from the start Y below, which shifts every control up
				// by the scrolled amount.
				actionControlY = this.mVerticalScrollBar.ScrollDelta;

				// Pushing the bar as a hit-test item lets it receive mouse hits for what it draws.
				mhudContext.PushHitTestItem(this.mVerticalScrollBar);
				this.mVerticalScrollBar.Draw(mhudContext);
				mhudContext.PopHitTestItem();
			}

			bool dirty = snapshotSequenceEntry.ActionsDirty;
			if (dirty)
			{
				// Actions of a dirty entry are drawn at 0.05 multiplied opacity. This push must be
				// matched by the pop after the loop.
				mhudContext.PushAttribute(new OpacityAttribute(0.05f, OpacityBlendingMode.Multiplied));
			}


			// The scroll bar width is always reserved, so controls do not shift sideways when the
			// bar appears.
			int actionControlWithScrollBarX = actionControlX + this.mVerticalScrollBar.Extents.Width + SPACING;
			int actionControlWithScrollBarY = this.Extents.Y + MARGIN.Top - actionControlY;
			Dictionary<Autodesk.Catalyst.Components.Interfaces.Actions.Action, ActionControl> tempActionControls = new Dictionary<Autodesk.Catalyst.Components.Interfaces.Actions.Action, ActionControl>();
			int top = this.Extents.Top + MARGIN.Top;
			int bottom = top + SnapshotActionsContainer.ACTION_CONTROLS_SIZE.Height;

			foreach (var action in snapshotSequenceEntry.Actions)
			{
				ActionControl ac = null;
				if (!this.mActionControls.TryGetValue(action, out ac))
				{
					// Only new actions get new controls. Controls for removed actions drop out
					// when the dictionary is replaced after the loop.
					ac = new ActionControl(this.HeadsUpDisplay, this.mSnapshot, this, action);
				}

				//save in the temp dictionary
				tempActionControls.Add(action, ac);

				//update selection
				StoryboardSelectionSet activeSelectionSet = this.HeadsUpDisplay.Document.SelectionSets[HUDs.StoryboardEditor.STORYBOARD_SELECTION_SET_NAME] as StoryboardSelectionSet;
				if (activeSelectionSet != null)
				{
					PathedObject actionPathedObject = ActionSelectionController.BuildPathedObjectForAction(ac.SnapshotSequenceEntry, ac.Action);

					// A control is selected when the pathed object built for its action is in the
					// storyboard selection set.
					ac.Selected = (activeSelectionSet.Contains(actionPathedObject));
				}

				ac.SetLocation(new Point(actionControlWithScrollBarX, actionControlWithScrollBarY));

				//render the action control within the boundary, using the clippingRectangle to achieve the desirable effect
				//offset for next control
				actionControlWithScrollBarY += eachControlHeightWithSpacing;

				// Controls with no vertical overlap with the visible area are laid out but not
				// drawn.
				if (ac.Extents.Bottom > top && ac.Extents.Top < bottom)
				{
					if (ac.Extents.Top < top && ac.Extents.Bottom > top)
					{
						// A control straddling the top edge is clipped from the top down to its
						// bottom. For example, top 90 and bottom 110 with an area top of 100 keep
						// 100 to 110.
						mhudContext.PushAttribute(new ClippingRectangleAttribute(new Rectangle(ac.Extents.X, top, ac.Extents.Width, ac.Extents.Bottom - top)));
						ac.Draw(context);
						mhudContext.PopAttribute();
					}
					else if (ac.Extents.Top < bottom && ac.Extents.Bottom > bottom)
					{
						// A control straddling the bottom edge is clipped from its top down to the
						// area's bottom.
						mhudContext.PushAttribute(new ClippingRectangleAttribute(new Rectangle(ac.Extents.X, ac.Extents.Y, ac.Extents.Width, bottom - ac.Extents.Top)));
						ac.Draw(context);
						mhudContext.PopAttribute();
					}
					else
					{
						ac.Draw(context);
					}
				}
			}
			this.mActionControls = tempActionControls;

			if (dirty)
			{
				mhudContext.PopAttribute();
			}
		}

		public override void OnMouseEventClick(MouseEventContext context)
		{
			base.OnMouseEventClick(context);
			// The base handler runs first, then the event is forwarded to the owning snapshot.
			this.mSnapshot.OnMouseEventClick(context);
		}

		public override void OnMouseEventDoubleClick(MouseEventContext context)
		{
			base.OnMouseEventDoubleClick(context);
			this.mSnapshot.OnMouseEventDoubleClick(context);
		}

		public override void OnMouseEventUp(MouseEventContext context)
		{
			base.OnMouseEventUp(context);
			this.mSnapshot.OnMouseEventUp(context);
		}

		/// <summary>
		/// Only the individual action controls take part in selection; the container never does.
		/// </summary>
		public override bool IsSelectable
		{
			get { return false; }
		}

		#endregion override methods
	}

}
