/*
 * Displays one storyboard snapshot in the detail view as a heads-up-display item built from child
 * items. Along the top are a status control, an editable duration text block and a duration
 * control; an image sits below them and a text strip below that, with keyframe indicators in the
 * top-left corner and a bubble notifier in the bottom-right. The constructor builds the children,
 * PerformLayout places them relative to this item's Extents and resyncs the duration, and Draw
 * runs layout and then draws each child inside its own hit-test scope. Typed durations are parsed;
 * invalid or negative input raises an error dialog, while a valid changed value goes through the
 * duration command. A left click on an unselected item only selects it, and a right click selects
 * it and opens the context menu.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Localization;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary> StoryboardEditor -> SnapshotDetail. </summary>
    public class SnapshotDetail : SnapshotSequenceEntryControl
    {
        /// <summary> The spacing between any two elements of the snapshot detail.</summary>
        private const int SPACE_BETWEEN_ELEMENTS = 0;

        /// <summary> The duration control. </summary>
        private SnapshotDuration mDurationControl;

        /// <summary> Duration text block.</summary>
        private InPlaceEditControl mDurationTextBlock;

        /// <summary> The status control. </summary>
        private SnapshotStatusControl mStatusControl;

        /// <summary> The snapshot detail image. </summary>
        private SnapshotDetailImage mSnapshotDetailImage;

        /// <summary> The snapshot text. </summary>
        private SnapshotDetaillText mSnapshotText;

        /// <summary> The snapshot thumbnail bubbleNotifier. </summary>
        private SnapshotBubbleNotifier mSnapshotThumbnailBubbleNotifier;

        /// <summary> The key frame indicator thumbnail. </summary>
        private KeyFrameDetail mKeyFrameIndicatorThumbnail;

        /// <summary> The scope edit key frame indicator thumbnail. </summary>
        private KeyFrameDetail mScopeEditKeyFrameIndicatorThumbnail;

        /// <summary> Default snapshot detail size same as the bitmap size.</summary>
        public static Size DEFAULT_SNAPSHOTDETAIL_SIZE = new Size(
                                Statics.SnapshotDVImageNormal.Width,
                                Statics.SnapshotDVImageNormal.Height + Statics.SnapshotDVNameNormal.Height + Statics.SnapshotDVTopLeftNormal.Height);

        /// <summary> The duration text count when user input. </summary>
        private static int MAX_DURATION_TEXT_COUNT = 24;

        /// <summary>The vertical padding. </summary>
        private static readonly Margins PADDING = new Margins(2, 2, 2, 2);

        /// <summary> The initializes a new instance of the <see cref="SnapshotDetail"/> class.</summary>
        /// <param name="headsUpDisplay">The heads up display.</param>
        /// <param name="snapshotSequenceEntry">The snapshot sequence entry.</param>
        public SnapshotDetail(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntry snapshotSequenceEntry)
            : base(headsUpDisplay, snapshotSequenceEntry)
        {
            // The duration control starts from the snapshot's current duration, and the status
            // control from its visibility flag.
            this.mDurationControl = new SnapshotDuration(headsUpDisplay, this, this.Snapshot.Duration);
            this.mStatusControl = new SnapshotStatusControl(
                headsUpDisplay,
                this,
                this.Snapshot.Visible);

            this.mSnapshotDetailImage = new SnapshotDetailImage(headsUpDisplay, this);
            this.mSnapshotText = new SnapshotDetaillText(headsUpDisplay, this);
            this.mKeyFrameIndicatorThumbnail = new KeyFrameDetail(this.HeadsUpDisplay);
            this.mScopeEditKeyFrameIndicatorThumbnail = new KeyFrameDetail(this.HeadsUpDisplay);
            // Two keyframe indicators are kept; this one gets the scope-edit images and is drawn
            // only when the item is not activated.
            this.mScopeEditKeyFrameIndicatorThumbnail.resetImages(PlugIn.Statics.ScopeEditKeyframeForDetailView);
            this.mSnapshotThumbnailBubbleNotifier = new SnapshotBubbleNotifier(headsUpDisplay, this);

            // DEFAULT_SNAPSHOTDETAIL_SIZE is the width of the normal image bitmap by the summed
            // heights of the image, name and top-left bitmaps.
            this.SetSize(DEFAULT_SNAPSHOTDETAIL_SIZE);

            // Created last, so mDurationTextBlock is null until here; PerformLayout and Draw
            // dereference it and must not run before the constructor finishes.
            this.InitializeDurationTextBlock();
        }

        /// <summary> Gets the item's original size.</summary>
        protected override Size Size
        {
            get
            {
                // Returns the shared static size, so the value is valid even when the base
                // constructor reads Size before this class's fields are assigned.
                return DEFAULT_SNAPSHOTDETAIL_SIZE;
            }
        }

        /// <summary>Performs the Layout for the list item. </summary>
        public override void PerformLayout()
        {
            base.PerformLayout();

            // When the snapshot's duration differs from the duration control's value, the control
            // is brought back to it through OverrideValue.
            if (this.mDurationControl.Value != this.Snapshot.Duration)
            {
                this.mDurationControl.OverrideValue(this.Snapshot.Duration);
                this.mDurationTextBlock.Text = this.Snapshot.Duration.ToString();
            }

            // The text is reset from the snapshot's duration on every layout, and Draw runs layout
            // each time it draws.
            this.mDurationTextBlock.Text = this.Snapshot.Duration.ToString();
            var lPadding = new Point(this.Extents.Location.X, this.Extents.Location.Y);
            lPadding.Offset(PADDING.Left, PADDING.Top);
            this.mStatusControl.SetLocation(this.Extents.Location);
            // The duration control is right-aligned on the top row: its X is Extents.Right minus
            // its own width.
            this.mDurationControl.SetLocation(new Point(this.Extents.Right - this.mDurationControl.Extents.Size.Width, this.Extents.Y));
            // The text block fills the gap between the status control and the duration control.
            // Example: Extents X 0 and width 100, status width 20 and duration control width 30
            // put the duration control at X 70 and the text block at X 20 with width 50.
            var textBlockWidth = this.mDurationControl.Extents.Left - this.mStatusControl.Extents.Right;
            this.mDurationTextBlock.SetLocation(new Point(this.mStatusControl.Extents.X + this.mStatusControl.Extents.Width, this.mStatusControl.Extents.Y));
            this.mDurationTextBlock.SetWidth(textBlockWidth);
            this.mDurationTextBlock.MaxWidth = textBlockWidth;
            this.mDurationTextBlock.Selected = this.Selected;
            // The image goes directly under the top row, and the text strip directly under the
            // image.
            this.mSnapshotDetailImage.SetLocation(new Point(this.Extents.X, this.Extents.Y + this.mStatusControl.Extents.Height));
            this.mSnapshotText.SetLocation(new Point(this.Extents.X, this.Extents.Y + this.mStatusControl.Extents.Height + this.mSnapshotDetailImage.Extents.Height));
            // Both keyframe indicators share the top-left corner over the status control; Draw
            // shows at most one of them.
            this.mKeyFrameIndicatorThumbnail.SetLocation(this.Extents.Location);
            this.mScopeEditKeyFrameIndicatorThumbnail.SetLocation(this.Extents.Location);
            // Bottom-right corner: the notifier's own width and height are subtracted from the
            // item's right and bottom edges.
            this.mSnapshotThumbnailBubbleNotifier.SetLocation(new Point(
                                this.Extents.Location.X + this.Extents.Width - this.mSnapshotThumbnailBubbleNotifier.Extents.Width,
                                this.Extents.Location.Y + this.Extents.Height - this.mSnapshotThumbnailBubbleNotifier.Extents.Height));
        }

        /// <summary> Draws the object to a modelHeadsUpDisplayDrawContext.</summary>
        /// <param name="context">The context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a model draw context is handled; any other context draws nothing.
            ModelHeadsUpDisplayDrawContext modelHeadsUpDisplayDrawContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelHeadsUpDisplayDrawContext != null)
            {
                // Layout runs first so children are placed from the current Extents and duration.
                this.PerformLayout();
                base.Draw(modelHeadsUpDisplayDrawContext);
                HeadsUpDisplayItem[] opaqueItems = { this.mStatusControl, this.mDurationTextBlock, this.mDurationControl, 
                                                      this.mSnapshotDetailImage, this.mSnapshotText  };
                // Reports whether an opacity attribute was pushed for the listed children; the
                // matching pop below happens only when it is true.
                bool pooPopOpacity = modelHeadsUpDisplayDrawContext.PushOpaqueIfChildActive(opaqueItems);

                // An entry held by a cut clipboard is drawn at 0.01 opacity. The same condition is
                // evaluated again after drawing to pop this attribute, so pushes and pops balance
                // only if the clipboard state is unchanged during drawing.
                if (this.HeadsUpDisplay.Application.Clipboard.IsCut && this.HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
                {
                    modelHeadsUpDisplayDrawContext.PushAttribute(new OpacityAttribute(0.01f, OpacityBlendingMode.Normal));
                }

                // Draw everything
                modelHeadsUpDisplayDrawContext.PushHitTestItem(this.mSnapshotDetailImage);
                // Each child is drawn between PushHitTestItem and PopHitTestItem so hits on its
                // drawing go to that child; the order is image, text, status, duration text,
                // duration control, later ones drawn over earlier.
                this.mSnapshotDetailImage.Draw(modelHeadsUpDisplayDrawContext);
                modelHeadsUpDisplayDrawContext.PopHitTestItem();

                modelHeadsUpDisplayDrawContext.PushHitTestItem(this.mSnapshotText);
                this.mSnapshotText.Draw(modelHeadsUpDisplayDrawContext);
                modelHeadsUpDisplayDrawContext.PopHitTestItem();

                modelHeadsUpDisplayDrawContext.PushHitTestItem(this.mStatusControl);
                this.mStatusControl.Draw(modelHeadsUpDisplayDrawContext);
                modelHeadsUpDisplayDrawContext.PopHitTestItem();

                modelHeadsUpDisplayDrawContext.PushHitTestItem(this.mDurationTextBlock);
                this.mDurationTextBlock.Draw(modelHeadsUpDisplayDrawContext);
                modelHeadsUpDisplayDrawContext.PopHitTestItem();

                modelHeadsUpDisplayDrawContext.PushHitTestItem(this.mDurationControl);
                this.mDurationControl.Draw(modelHeadsUpDisplayDrawContext);
                modelHeadsUpDisplayDrawContext.PopHitTestItem();

                if (pooPopOpacity)
                {
                    modelHeadsUpDisplayDrawContext.PopAttribute();  // popping Opacity
                }

                if (this.HeadsUpDisplay.Application.Clipboard.IsCut && this.HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
                {
                    modelHeadsUpDisplayDrawContext.PopAttribute();  // popping Opacity
                }

                // Indicators and the notifier are drawn after the opacity attributes are popped,
                // so neither the cut nor the active-child opacity applies to them. Activated
                // entries show the normal keyframe indicator; others show the scope-edit indicator
                // only when the scope edit manager exists and reports one for this entry.
                if (this.Activated)
                {
                    this.mKeyFrameIndicatorThumbnail.Draw(context);
                }
                else
                {
                    // add scope edit key frame indicator
                    SnapshotSequenceEntry snapshotSequenceEntry = this.SequenceEntry as SnapshotSequenceEntry;
                    if (snapshotSequenceEntry != null
                        && ScopeEditManager.ScopeEditManager.Instance != null
                        && ScopeEditManager.ScopeEditManager.Instance.IsShowScopeEditIndicator(snapshotSequenceEntry))
                    {
                        this.mScopeEditKeyFrameIndicatorThumbnail.Draw(context);
                    }
                }

                // Drawn last, over everything else in the item.
                this.mSnapshotThumbnailBubbleNotifier.Draw(modelHeadsUpDisplayDrawContext);
            }
        }

        /// <summary> InPlaceEditControl endEdit event: Set attempt to set a negative duration.</summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event Args</param>
        private void mInPlaceEditControl_TextEndEdit(object sender, EventArgs e)
        {
            double durationValue = this.Snapshot.Duration;
            // The starting value is replaced by the parse output. Example: text 2.5 with a
            // duration of 2 executes the duration command with 2.5; text -1, or text that does not
            // parse, leaves the duration unchanged.
            if (!LocalizationUtils.ParseNumberFromLocaleString(this.mDurationTextBlock.Text, out durationValue) || durationValue < 0)
            {
                // Invalid input!
                if (!this.mDurationTextBlock.NeedCallBackValidation)
                {
                    // The error dialog appears here only when NeedCallBackValidation is false;
                    // either way the method returns without changing the duration.
                    TaskDialog td = new TaskDialog("");
                    td.MainIcon = TaskDialogIcon.Error;
                    td.MainInstruction = Properties.Resources.FailMessegeInvalidInputMainInstruction;
                    td.WindowTitle = Properties.Resources.FailMessegeInvalidInputTitle;
                    td.AllowDialogCancellation = true;
                    td.CommonButtons = TaskDialogCommonButtons.OK;
                    td.DefaultButton = 1;
                    // The dialog is owned by the application's main MDI window.
                    IntPtr hwnd = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
                    td.Show(hwnd);
                }

                return;
            }

            // An unchanged value executes no command; a changed one is applied through the
            // duration command looked up by its identifier, not by assigning Snapshot.Duration.
            if (this.Snapshot.Duration != durationValue)
            {
                Command durationCommand = this.HeadsUpDisplay.Application.CommandManager.Commands[PlugIn.Globals.DurationCommand];
                durationCommand.Execute(durationValue);
            }
        }

        /// <summary> InPlaceEditControl statsChangedEdit event: check validation of user input.</summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event Args</param>
        private void mDurationTextBlock_TextChangedEdit(object sender, EventArgs e)
        {
            // Runs on each text change with the same parse and sign check as end of edit, but
            // shows the dialog regardless of NeedCallBackValidation and never changes the
            // duration.
            double durationValue = this.Snapshot.Duration;
            if (!LocalizationUtils.ParseNumberFromLocaleString(this.mDurationTextBlock.Text, out durationValue) || durationValue < 0)
            {
                TaskDialog td = new TaskDialog("");
                td.MainIcon = TaskDialogIcon.Error;
                td.MainInstruction = Properties.Resources.FailMessegeInvalidInputMainInstruction;
                td.WindowTitle = Properties.Resources.FailMessegeInvalidInputTitle;
                td.AllowDialogCancellation = true;
                td.CommonButtons = TaskDialogCommonButtons.OK;
                td.DefaultButton = 1;
                IntPtr hwnd = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
                td.Show(hwnd);
            }
        }

        /// <summary>InPlaceEditControl Clicked event: when click it, get into the edit mode.</summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="context">The context.</param>
        private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            // Example: a left click on an unselected item only selects it; a later left click on
            // the now selected item enters edit mode.
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                if (!Selected)
                {
                    this.Select();
                    return;
                }

                this.mDurationTextBlock.BeginEdit();
            }
        }

        /// <summary>  InPlaceEditControl MouseUp event: Right click to show context menu.</summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="context">The MouseEvent context.</param>
        private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
        {
            // A right click selects the item if needed, then ShowContextMenu uses a
            // multi-selection source when more than one entry is selected.
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!Selected)
                {
                    Select();
                }

                ShowContextMenu();
            }
        }

        /// <summary> Inits the time slide box.</summary>
        private void InitializeDurationTextBlock()
        {
            // Called once from the constructor, after the other children and the size are set.
            this.mDurationTextBlock = new InPlaceEditControl(this.HeadsUpDisplay);
            this.mDurationTextBlock.Text = this.Snapshot.Duration.ToString();
            this.mDurationTextBlock.Readonly = false;
            this.mDurationTextBlock.SizeFixed = true;
            this.mDurationTextBlock.AutoEllipsis = false;
            this.mDurationTextBlock.Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Center;
            this.mDurationTextBlock.VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Middle;
            // Typed input is capped at MAX_DURATION_TEXT_COUNT, 24 characters.
            this.mDurationTextBlock.SetMaxInputCount = true;
            this.mDurationTextBlock.MaxInputCount = MAX_DURATION_TEXT_COUNT;
            // The seven images cover selected and unselected states in active, highlighted and
            // normal forms plus the edit state; selected active and selected normal use the same
            // bitmap.
            this.mDurationTextBlock.ImageForSelectedActive = PlugIn.Statics.SnapshotDVTopMiddleSelected;
            this.mDurationTextBlock.ImageForSelectedHighlight = PlugIn.Statics.SnapshotDVTopMiddleSelectedHighlighted;
            this.mDurationTextBlock.ImageForSelectedNormal = PlugIn.Statics.SnapshotDVTopMiddleSelected;
            this.mDurationTextBlock.ImageForUnselectedActive = PlugIn.Statics.SnapshotDVTopMiddleNormal;
            this.mDurationTextBlock.ImageForUnselectedHighlight = PlugIn.Statics.SnapshotDVTopMiddleHighlighted;
            this.mDurationTextBlock.ImageForUnselectedNormal = PlugIn.Statics.SnapshotDVTopMiddleNormal;
            this.mDurationTextBlock.ImageForSelectedEditText = PlugIn.Statics.SnapshotDVTopMiddleSelectedEdit;

            // Height matches the normal top-middle bitmap.
            this.mDurationTextBlock.SetHeight(PlugIn.Statics.SnapshotDVTopMiddleNormal.Height);
            this.mDurationTextBlock.UniqueIdentifier = PlugIn.Globals.SnapshotDurationText;
            this.mDurationTextBlock.Border = new Margins(0, 0, 2, 0);
            // Handlers are attached only after every property is set.
            this.AdviseEditControlEvents();
        }

        /// <summary> Advise edit control events.</summary>
        private void AdviseEditControlEvents()
        {
            // Attaches the four handlers for end of edit, text change, click and mouse up.
            this.mDurationTextBlock.TextEndEdit += this.mInPlaceEditControl_TextEndEdit;
            this.mDurationTextBlock.TextChangedEdit += this.mDurationTextBlock_TextChangedEdit;
            this.mDurationTextBlock.Click += this.mInPlaceEditControl_Click;
            this.mDurationTextBlock.MouseUp += this.mInPlaceEditControl_MouseUp;
        }

        /// <summary> Un advise edit control events.</summary>
        private void UnAdviseEditControlEvents()
        {
            // Detaches the same four handlers that AdviseEditControlEvents attaches.
            this.mDurationTextBlock.TextEndEdit -= this.mInPlaceEditControl_TextEndEdit;
            this.mDurationTextBlock.TextChangedEdit -= this.mDurationTextBlock_TextChangedEdit;
            this.mDurationTextBlock.Click -= this.mInPlaceEditControl_Click;
            this.mDurationTextBlock.MouseUp -= this.mInPlaceEditControl_MouseUp;
        }
    }
}
