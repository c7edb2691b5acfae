/*
 * Builds the detail-view tile for one storyboard entry: a left edge, a center image and a right
 * edge, with a status control and a duration control on the top row, an editable duration text box
 * in the gap between them, a name text under the image and a key-frame marker. Draw calls
 * PerformLayout every time, which places each child relative to this control's Extents and syncs
 * the duration display and its override state with Storyboard. Draw then renders each child inside
 * its own hit-test scope, made translucent while the entry is in a cut clipboard. Duration text is
 * checked as it is typed and, when editing ends, sent to the duration command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Localization;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display.Attributes;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail;
using StoryboardEditor = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    using Components = Autodesk.Catalyst.Components;
	public class StoryboardDetail : StoryboardSequenceEntryControl
	{
		#region Controls
		private StoryboardDuration mDurationControl;
		private Autodesk.Catalyst.Components.OverlayControls.Controls.InPlaceEditControl mDurationTextBlock;
		private StoryboardStatusControl mStatusControl;
		private StoryboardDetailText mStoryboardText;
		protected StoryboardDetailImage mStoryboardDetailImage;
		protected StoryboardDetailLeft mStoryboardDetailLeft;
		protected StoryboardDetailRight mStoryboardDetailRight;
		private KeyFrameDetail mKeyFrameDetail;
		#endregion


		#region Static Constants
		private static readonly Margins PADDING = new Margins(2, 2, 2, 2);
		/// <summary>
		/// Width is the sum of the left, image and right normal images' widths, and height is the
		/// left image's height; for example, widths 10, 100 and 10 give a 120-pixel-wide tile.
		/// </summary>
		public static Size DEFAULT_STORYBOARDDETAIL_SIZE = new Size((StoryboardEditor.PlugIn.Statics.StoryboardDVLeftNormal.Width + StoryboardEditor.PlugIn.Statics.StoryboardDVImageNormal.Width + StoryboardEditor.PlugIn.Statics.StoryboardDVRightNormal.Width), StoryboardEditor.PlugIn.Statics.StoryboardDVLeftNormal.Height);
		private const int SPACE_BETWEEN_ELEMENTS = 0;
		#endregion


		#region Constructors
		public StoryboardDetail(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntry storyboardSequenceEntry)
			: base(headsUpDisplay, storyboardSequenceEntry)
		{
			// The duration and status controls take their starting values from Storyboard here;
			// later duration changes are picked up in PerformLayout.
			this.mDurationControl = new StoryboardDuration(headsUpDisplay, this, this.Storyboard.Duration);
			this.mStatusControl = new StoryboardStatusControl(headsUpDisplay, this, this.Storyboard.Visible);
			this.mStoryboardText = new StoryboardDetailText(headsUpDisplay, this);
			this.mStoryboardDetailImage = new StoryboardDetailImage(headsUpDisplay, this);
			this.mStoryboardDetailLeft = new StoryboardDetailLeft(headsUpDisplay, this);
			this.mStoryboardDetailRight = new StoryboardDetailRight(headsUpDisplay, this);
			// The key-frame marker gets no reference to this control and is drawn only while
			// ContainActiveSnapshot is true.
			this.mKeyFrameDetail = new KeyFrameDetail(headsUpDisplay);

			// Creates mDurationTextBlock and hooks its events; PerformLayout and Draw dereference
			// it, so it has to exist once construction ends.
			InitializeDurationTextBlock();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The reported size is always the fixed image-based size, whatever the children measure.
		/// </summary>
		protected override Size Size { get { return DEFAULT_STORYBOARDDETAIL_SIZE; } }

		#endregion Properties



		#region Methods



		/// <summary>
		/// Calls all sub components PerformLayout to set their position
		/// and tetermines the size of the control
		/// </summary>
		public override void PerformLayout()
		{
			// Call our base control.
			base.PerformLayout();

			// Layout our images

			this.mStoryboardDetailLeft.SetLocation(Extents.Location);
			this.mStoryboardDetailImage.SetLocation(new Point(Extents.Location.X + mStoryboardDetailLeft.Extents.Width, Extents.Location.Y));
			this.mStoryboardDetailRight.SetLocation(new Point(this.mStoryboardDetailImage.Extents.Location.X + mStoryboardDetailImage.Extents.Width, Extents.Location.Y));

			// The duration control is only overridden when its value has drifted from
			// Storyboard.Duration.
			if (mDurationControl.Value != this.Storyboard.Duration)
			{
				this.mDurationControl.OverrideValue(this.Storyboard.Duration);
				//check current value for update
				this.mDurationTextBlock.Text = this.Storyboard.Duration.ToString();
			}

			// Basically reset the value back to the real value if we are not in override state.
			if (Storyboard.IsOverride)
				mDurationControl.ApplyOverrideValue();
			else
				mDurationControl.RemoveOverrideValue();

			// The text is reassigned on every layout, so after layout it always shows
			// Storyboard.Duration.
			this.mDurationTextBlock.Text = Storyboard.Duration.ToString();

			// Layout our status control.
			Point point = this.Extents.Location;
			// The status control sits just right of the left edge on the top row.
			point.Offset(this.mStoryboardDetailLeft.Extents.Width, 0); //pos right after left
			this.mStatusControl.SetLocation(point);

			// The duration control is right-aligned against the inner side of the right edge; for
			// example, Right 220, control width 30 and edge width 10 give X = 180.
			this.mDurationControl.SetLocation(new Point(this.Extents.Right - this.mDurationControl.Extents.Size.Width - this.mStoryboardDetailRight.Extents.Width, this.Extents.Y));

			// The text box fills the gap between the status control and the duration control;
			// status right at 60 and duration left at 180 give a width of 120.
			int width = mDurationControl.Extents.Left - mStatusControl.Extents.Right;
			this.mDurationTextBlock.SetLocation(new Point(this.mStatusControl.Extents.X + this.mStatusControl.Extents.Width, this.Extents.Y));
			this.mDurationTextBlock.SetWidth(width);

			this.mDurationTextBlock.MaxWidth = width;
			// The selection state is copied so the text box picks its selected or unselected
			// images.
			this.mDurationTextBlock.Selected = this.Selected;

			// The image is moved below the status row, so the top row and the image do not
			// overlap.
			this.mStoryboardDetailImage.SetLocation(new Point(mStoryboardDetailImage.Extents.X, this.Extents.Y + mStatusControl.Extents.Height));
			this.mStoryboardText.SetLocation(new Point(this.Extents.X + this.mStoryboardDetailLeft.Extents.Width, this.Extents.Y + mStatusControl.Extents.Height + this.mStoryboardDetailImage.Extents.Height));
			this.mKeyFrameDetail.SetLocation(Extents.Location);

			// Extents is rebuilt from the three frame widths and the left height, matching
			// DEFAULT_STORYBOARDDETAIL_SIZE when the images are at their normal size.
			this.Extents = new Rectangle(this.Extents.X, this.Extents.Y, mStoryboardDetailLeft.Extents.Width + mStoryboardDetailImage.Extents.Width + mStoryboardDetailRight.Extents.Width, mStoryboardDetailLeft.Extents.Height);
		}

		/// <summary>
		/// Control draw code
		/// </summary>
		/// <param name="context"></param>
		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			// Only model draw contexts are handled; with any other context nothing is laid out or
			// drawn.
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
			if (modelContext != null)
			{
				this.PerformLayout();

				// Collect up all the components of this control.
				HeadsUpDisplayItem[] headsUpDisplayItems =
					new HeadsUpDisplayItem[]
					{ this.mStoryboardDetailImage, this.mStoryboardDetailLeft, this.mStoryboardDetailRight, this.mStoryboardText, this.mStatusControl, mDurationTextBlock, mDurationControl };
				bool pushedActiveRegion = modelContext.PushOpaqueIfChildActive(headsUpDisplayItems);

				// Start the cut translucency effect.
				if (this.HeadsUpDisplay.Application.Clipboard.IsCut == true && this.HeadsUpDisplay.Application.Clipboard
					.Contains(this.SequenceEntry))
					modelContext.PushAttribute(new OpacityAttribute(0.01f,
						OpacityBlendingMode.Alpha));

				// Components
				modelContext.PushHitTestItem(this.mStoryboardDetailLeft); mStoryboardDetailLeft.Draw(modelContext); modelContext.PopHitTestItem();
				// Each child is drawn between PushHitTestItem and PopHitTestItem so hits on it map
				// to that child; later children in this list paint over earlier ones.
				modelContext.PushHitTestItem(this.mStoryboardDetailImage); mStoryboardDetailImage.Draw(modelContext); modelContext.PopHitTestItem();
				modelContext.PushHitTestItem(this.mStoryboardDetailRight); mStoryboardDetailRight.Draw(modelContext); modelContext.PopHitTestItem();
				modelContext.PushHitTestItem(this.mStoryboardText); mStoryboardText.Draw(modelContext); modelContext.PopHitTestItem();
				modelContext.PushHitTestItem(this.mStatusControl); mStatusControl.Draw(modelContext); modelContext.PopHitTestItem();
				modelContext.PushHitTestItem(this.mDurationTextBlock); mDurationTextBlock.Draw(modelContext); modelContext.PopHitTestItem();
				modelContext.PushHitTestItem(this.mDurationControl); mDurationControl.Draw(modelContext); modelContext.PopHitTestItem();


				// End the translucency effect.
				if (this.HeadsUpDisplay.Application.Clipboard.IsCut == true && this.HeadsUpDisplay.Application.Clipboard
					.Contains(this.SequenceEntry))
					modelContext.PopAttribute();

				// Attributes are popped in reverse of their pushes: the cut opacity first, then
				// the opaque active-region attribute.
				if (pushedActiveRegion) modelContext.PopAttribute();

				//draw the keyframe view detliats
				if (this.ContainActiveSnapshot)
				{
					// The marker is drawn after both attributes are popped and outside any
					// hit-test scope, so it is never translucent and is not hit-tested as a child.
					mKeyFrameDetail.Draw(modelContext);
				}
			}
		}
		#endregion Methods

		#region Callback Methods
		/// <summary>
		/// Commits a finished edit: unparsable or negative text is ignored, and a change smaller
		/// than 1e-8 issues no command, so re-entering 2.5 when Duration is 2.5 does nothing;
		/// otherwise the named duration command receives the value rather than Storyboard being set
		/// here.
		/// </summary>
		private void mInPlaceEditControl_TextEndEdit(object sender, System.EventArgs e)
		{
			//validate the input value is a number 
			double localizedDuration = Storyboard.Duration;
			if (LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out localizedDuration) &&
				localizedDuration >= 0)
			{
				//only trigger command when effect values are actually changed
				if (Math.Abs((double)Storyboard.Duration - (double)localizedDuration) > 0.00000001)

				{
					Command percentCommand = this.HeadsUpDisplay.Application
											 .CommandManager.Commands[StoryboardEditor.PlugIn.Globals.DurationCommand];
					percentCommand.Execute(localizedDuration);
				}
			}
		}

		/// <summary>
		/// This event will check the validation of the user input
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mDurationTextBlock_TextChangedEdit(object sender, System.EventArgs e)
		{
			//validate the input value is a number 
			double localizedDuration = Storyboard.Duration;
			// Runs on each text change; valid non-negative numbers pass silently, anything else
			// shows an error dialog, and the typed text is left as it is.
			if (LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out localizedDuration) &&
				localizedDuration >= 0)
			{
				//do nothing, real effect change happens at end edit
			}
			else
			{
				//dont change the current value, and prompt dialog box to show the message to user 
				TaskDialog dialog = new TaskDialog("");
				dialog.MainIcon = Components.Interfaces.Controls.Objects.TaskDialogIcon.Error;
				dialog.MainInstruction = StoryboardEditor.Properties.Resources.FailMessegeInvalidInputMainInstruction;
				dialog.WindowTitle = StoryboardEditor.Properties.Resources.FailMessegeInvalidInputTitle;
				dialog.AllowDialogCancellation = true;
				dialog.CommonButtons = Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.OK;
				dialog.DefaultButton = (Int32)DialogResult.OK;

				// The application's MDI parent window is passed as the dialog's owner.
				IntPtr hWnd = Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
				dialog.Show(hWnd);
			}
		}

		/// <summary>
		/// A left click on an unselected tile only selects it; a click on an already selected tile
		/// starts editing the duration.
		/// </summary>
		private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
		{
			if (context.MouseEventArgs.Button == MouseButtons.Left)
			{
				if (!this.Selected)
				{
					this.Select();
				}
				else
				{
					mDurationTextBlock.BeginEdit();
				}
			}
		}

		/// <summary>
		/// A right click selects the tile first if needed, so the context menu opens for this
		/// entry.
		/// </summary>
		private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
		{
			if (context.MouseEventArgs.Button == MouseButtons.Right)
			{
				if (!this.Selected)
				{
					this.Select();
				}
				this.ShowContextMenu();
			}
		}
		#endregion Callback Methods


		#region Helper Methods
		/// <summary>
		/// create presentation for tehe duration of this detail view
		/// </summary>
		private void InitializeDurationTextBlock()
		{
			// The box is editable, fixed in size, sized from its images and centered both ways.
			mDurationTextBlock = new Components.OverlayControls.Controls.InPlaceEditControl(this.HeadsUpDisplay);
			mDurationTextBlock.Text = Storyboard.Duration.ToString();
			mDurationTextBlock.Readonly = false;
			mDurationTextBlock.SizeFixed = true;
			mDurationTextBlock.AutoEllipsis = false;
			mDurationTextBlock.UseImageSize = true;
			mDurationTextBlock.Alignment = TextAlignment.Center;
			mDurationTextBlock.VerticalAlignment = VerticalTextAlignment.Center;

			// Active and normal states share the same images; only the highlighted state differs.
			mDurationTextBlock.ImageForSelectedActive = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleSelected;
			mDurationTextBlock.ImageForSelectedHighlight = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleSelectedHighlighted;
			mDurationTextBlock.ImageForSelectedNormal = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleSelected;

			mDurationTextBlock.ImageForUnselectedActive = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleNormal;
			mDurationTextBlock.ImageForUnselectedHighlight = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleNormalHighlighted;
			mDurationTextBlock.ImageForUnselectedNormal = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleNormal;

			mDurationTextBlock.ImageForSelectedEditText = StoryboardEditor.PlugIn.Statics.StoryboardDVTopMiddleSelectedEdit;
			mDurationTextBlock.UniqueIdentifier = StoryboardEditor.PlugIn.Globals.StoryboardDurationText;

			// Specify border, so selection setting is handled going forward.
			mDurationTextBlock.Border = new Margins(0, 0, 2, 0);

			// Initialize event handlers
			AdviseEditControlEvents();
		}

		/// <summary>
		/// Whenver the control is created, make sure to call Advise
		/// </summary>
		private void AdviseEditControlEvents()
		{
			// Hooks four handlers: end of edit, left click, right-button mouse-up and per-change
			// validation.
			mDurationTextBlock.TextEndEdit +=
				new EventHandler(this.mInPlaceEditControl_TextEndEdit);
			mDurationTextBlock.Click +=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_Click);
			mDurationTextBlock.MouseUp +=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_MouseUp);
			mDurationTextBlock.TextChangedEdit +=
				new EventHandler(this.mDurationTextBlock_TextChangedEdit);
		}

		/// <summary>
		/// When destroying this control, make sure to call Unadvise
		/// </summary>
		private void UnAdviseEditControlEvents()
		{
			// Removes the same four handlers; delegates built from the same method and target
			// compare equal, so each -= matches its +=.
			mDurationTextBlock.TextEndEdit -=
				new EventHandler(this.mInPlaceEditControl_TextEndEdit);
			mDurationTextBlock.Click -=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_Click);
			mDurationTextBlock.MouseUp -=
				new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(this.mInPlaceEditControl_MouseUp);
			mDurationTextBlock.TextChangedEdit -=
				new EventHandler(this.mDurationTextBlock_TextChangedEdit);
		}
		#endregion
	}
}
