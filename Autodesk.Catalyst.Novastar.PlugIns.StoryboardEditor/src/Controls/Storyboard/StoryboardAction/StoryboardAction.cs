/*
 * Draws one storyboard sequence entry as a strip of child controls: a left end piece, an optional
 * timing row (status, duration text and duration control), an image, a name text and a right end
 * piece. When the entry contains the active snapshot, a keyframe marker is added. Whether the
 * timing row shows comes from the owning StoryboardEditor HUD, and it switches both the control's
 * height and the end-piece images between two sets. Draw runs PerformLayout every time, then draws
 * each child inside its own hit-test scope. The duration can be typed in place: a finished edit
 * with a valid, changed value runs the duration command, while invalid text brings up an error
 * dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail;
using Autodesk.Catalyst.Components.Core.Localization;
using System;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction
{
    class StoryboardAction : StoryboardSequenceEntryControl
    {
        /// <summary>
        /// The status control starts from Storyboard.Visible and the duration control from
        /// Storyboard.Duration. Both end pieces start with the AV image set, which PerformLayout
        /// swaps for the ADV set when timing is shown. The duration text block is built last, after
        /// the size is set.
        /// </summary>
        public StoryboardAction(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntry storyboardSequenceEntry)
            :base(headsUpDisplay, storyboardSequenceEntry)
        {
            mDurationControl = new StoryboardDuration(headsUpDisplay, this, Storyboard.Duration);
            mStatusControl = new StoryboardStatusControl(headsUpDisplay, this, Storyboard.Visible);
            mStoryboardLeft = new StoryboardActionSide(headsUpDisplay, this, Statics.StoryboardAVLeftNormal, Statics.StoryboardAVLeftSelected);
            mStoryboardImage = new StoryboardActionImage(headsUpDisplay, this);
            mStoryboardRight = new StoryboardActionSide(headsUpDisplay, this, Statics.StoryboardAVRightNormal, Statics.StoryboardAVRightSelected);
            mKeyFrameAction = new KeyFrameAction(headsUpDisplay);
            mStoryboardName = new StoryboardActionText(headsUpDisplay, this);
            SetSize(new Size(DEFAULT_STORYBOARDACTION_SIZE.Width, DEFAULT_STORYBOARDACTION_SIZE.Height));
            InitializeDurationTextBlock();
        }

        /// <summary>
        /// Null when the hosting HUD is not a StoryboardEditor, and ShowTiming is then false.
        /// </summary>
        public HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                return HeadsUpDisplay as HUDs.StoryboardEditor;
            }
        }

        public bool ShowTiming 
        {
            get { return StoryboardEditor != null && StoryboardEditor.ShowTiming; }
        }

        /// <summary>
        /// The height is recomputed from ShowTiming on every read, so any stored height is ignored;
        /// only X, Y and width come from the base extents.
        /// </summary>
        public override Rectangle Extents
        {
            get
            {
                Rectangle extents = base.Extents;
                extents.Height = ShowTiming ? DEFAULT_STORYBOARDACTION_DETAIL_SIZE.Height : DEFAULT_STORYBOARDACTION_SIZE.Height;
                return extents;
            }
            set
            {
                base.Extents = value;
            }
        }

        /// <summary>
        /// Matches the height choice in Extents; both sizes have the same width, so only the height
        /// depends on ShowTiming.
        /// </summary>
        protected override Size Size
        {
            get 
            {
                if (ShowTiming)
                    return DEFAULT_STORYBOARDACTION_DETAIL_SIZE;
                return DEFAULT_STORYBOARDACTION_SIZE; 
            }
        }

        public override void PerformLayout()
        {
            base.PerformLayout();

            // Resyncs the duration control whenever its value differs from the model's duration.
            if (mDurationControl.Value != base.Storyboard.Duration)
            {
                mDurationControl.OverrideValue(Storyboard.Duration);
            }
            
            // The entry's IsOverride flag decides whether the duration control shows its value as
            // overridden.
            if (Storyboard.IsOverride)
            {
                mDurationControl.ApplyOverrideValue();
            }
            else
            {
                mDurationControl.RemoveOverrideValue();
            }

            // The text is reset from the model on each layout, so text left behind by an edit that
            // TextEndEdit rejected is replaced by the stored duration.
            mDurationTextBlock.Text = Storyboard.Duration.ToString();  

            // The detail size takes its height from the ADV left image and the plain size from the
            // AV left image. The end pieces therefore switch to the set that matches the height
            // Extents now reports.
            if (ShowTiming)
            {
                mStoryboardLeft.NormalImage = Statics.StoryboardADVLeftNormal;
                mStoryboardLeft.SelectedImage = Statics.StoryboardADVLeftSelected;
                mStoryboardRight.NormalImage = Statics.StoryboardADVRightNormal;
                mStoryboardRight.SelectedImage = Statics.StoryboardADVRightSelected;
            }
            else
            {
                mStoryboardLeft.NormalImage = Statics.StoryboardAVLeftNormal;
                mStoryboardLeft.SelectedImage = Statics.StoryboardAVLeftSelected;
                mStoryboardRight.NormalImage = Statics.StoryboardAVRightNormal;
                mStoryboardRight.SelectedImage = Statics.StoryboardAVRightSelected;
            }

            // Layout runs left to right: the left piece sits at the control's origin and the
            // middle column starts at its right edge.
            mStoryboardLeft.SetLocation(new Point(Extents.X, Extents.Y));
            int newX = mStoryboardLeft.Extents.Right;
            int newY = Extents.Y;

            // In timing mode the status, duration text and duration control sit in one row at the
            // top, and the image moves down by the status control's height. For example, with the
            // control at (100, 50), a left piece 6 wide and a status control 16 high, the image
            // lands at (106, 66).
            if (ShowTiming)
            {
                mStatusControl.SetLocation(new Point(newX, newY));
                mDurationTextBlock.SetLocation(new Point(mStatusControl.Extents.Right, newY));
                mDurationTextBlock.Selected = Selected;
                mDurationControl.SetLocation(new Point(mDurationTextBlock.Extents.Right, newY));
                newY += mStatusControl.Extents.Height;
            }

            mStoryboardImage.SetLocation(new Point(newX, newY));

            // The name sits directly below the image, in the same column.
            mStoryboardName.SetLocation(new Point(newX, mStoryboardImage.Extents.Bottom));
            // The right piece is aligned to the right edge of the control's extents rather than
            // placed after the image.
            mStoryboardRight.SetLocation(new Point(Extents.Right - mStoryboardRight.Extents.Width, Extents.Y));

            // The keyframe marker is only laid out when the entry contains the active snapshot. It
            // is placed at the control's top-left corner, the same point as the left piece, with
            // images matching the current view.
            if (ContainActiveSnapshot)
            {
                if (ShowTiming)
                {
                    mKeyFrameAction.SetImages(Statics.StoryboardKeyframeForActionDetailView,
                        Statics.StoryboardKeyframeForActionDetailView);
                }
                else
                {
                    mKeyFrameAction.SetImages(Statics.StoryboardKeyframeForActionView,
                        Statics.StoryboardKeyframeForActionView);
                }

                mKeyFrameAction.SetLocation(Extents.Location);
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only a ModelHeadsUpDisplayDrawContext is handled; any other context draws nothing.
            ModelHeadsUpDisplayDrawContext modelContext = (context as ModelHeadsUpDisplayDrawContext);
            if (modelContext != null)
            {
                // An entry that is in a cut on the clipboard is drawn nearly transparent (opacity
                // 0.01). The attribute wraps the base and all child draws and is popped before the
                // keyframe marker.
                if (HeadsUpDisplay.Application.Clipboard.IsCut &&
                    HeadsUpDisplay.Application.Clipboard.Contains(SequenceEntry))
                {
                    modelContext.PushAttribute(
                        new OpacityAttribute(0.01f, OpacityBlendingMode.OpacityAttribute | OpacityBlendingMode.Pattern));
                }
                // Layout runs on every draw, so positions and images follow the current ShowTiming
                // and selection state without a separate layout call.
                PerformLayout();
                // Each part is drawn between PushHitTestItem and PopHitTestItem so that hits on
                // its pixels resolve to that part; every push here has its pop right after the
                // draw.
                modelContext.PushHitTestItem(this);
                base.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.PushHitTestItem(mStoryboardLeft);
                mStoryboardLeft.Draw(context);
                modelContext.PopHitTestItem();

                // Timing children are drawn only in timing mode, matching the places PerformLayout
                // gave them.
                if (ShowTiming)
                {
                    modelContext.PushHitTestItem(mStatusControl);
                    mStatusControl.Draw(modelContext);
                    modelContext.PopHitTestItem();

                    modelContext.PushHitTestItem(mDurationTextBlock);
                    mDurationTextBlock.Draw(modelContext);
                    modelContext.PopHitTestItem();

                    modelContext.PushHitTestItem(mDurationControl);
                    mDurationControl.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }

                modelContext.PushHitTestItem(mStoryboardImage);
                mStoryboardImage.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.PushHitTestItem(mStoryboardRight);
                mStoryboardRight.Draw(context);
                modelContext.PopHitTestItem();

                modelContext.PushHitTestItem(mStoryboardName);
                mStoryboardName.Draw(context);
                modelContext.PopHitTestItem();

                // Pops the opacity attribute pushed above under the same clipboard condition.
                if (HeadsUpDisplay.Application.Clipboard.IsCut &&
                    HeadsUpDisplay.Application.Clipboard.Contains(SequenceEntry))
                {
                    modelContext.PopAttribute();
                }

                // The marker is drawn last, with no hit-test item of its own and after the cut
                // opacity is popped.
                if (ContainActiveSnapshot)
                {
                    mKeyFrameAction.Draw(modelContext);
                }
            }
        }

        /// <summary>
        /// The action itself is never selectable; the duration text handlers and the end pieces
        /// call Select on it instead.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        #region in place edit control

        /// <summary>
        /// Text that does not parse as a number in the current locale, or parses to a negative
        /// value, is dropped and the duration is left unchanged.
        /// </summary>
        void mInPlaceEditControl_TextEndEdit(object sender, System.EventArgs e)
        {
            double newValue = Storyboard.Duration;
            if (!LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out newValue) || newValue < 0)
            {
                return;
            }

            // Only a change larger than 1e-8 runs the duration command found under
            // Globals.DurationCommand. For example, 2.5 against 2.5 does nothing, while 3 against
            // 2.5 executes the command with 3.
            if (Math.Abs(Storyboard.Duration - newValue) > 0.00000001)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Command durationCommand = HeadsUpDisplay.Application.CommandManager.Commands[PlugIn.Globals.DurationCommand];
                durationCommand.Execute(newValue);
            }
        }


        /// <summary>
        /// Shows an error dialog for unparsable or negative text. It neither reverts the text nor
        /// ends the edit; TextEndEdit checks the value again on its own.
        /// </summary>
        private void mDurationTextBlock_TextChangedEdit(object sender, System.EventArgs e)
        {
            double num = Storyboard.Duration;
            if (!LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out num) || num < 0.0)
            {
                TaskDialog dialog = new TaskDialog("");
                dialog.MainIcon = TaskDialogIcon.Error;
                dialog.MainInstruction = Resources.FailMessegeInvalidInputMainInstruction;
                dialog.WindowTitle = Resources.FailMessegeInvalidInputTitle;
                dialog.AllowDialogCancellation = true;
                dialog.CommonButtons = TaskDialogCommonButtons.Ok;
                dialog.DefaultButton = (int)DialogResult.OK;
                // The MDI parent's window handle is used as the dialog's owner window.
                IntPtr uWind = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.MDIParent.Window.Handle;
                dialog.Show(uWind);
            }
        }

        /// <summary>
        /// A left click on an unselected action only selects it; a left click once it is selected
        /// starts editing the duration text.
        /// </summary>
        void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left) 
            {
                
                if (!Selected)
                {
                    Select();

                    return;
                }
                mDurationTextBlock.BeginEdit();
            }
        }

        /// <summary>
        /// A right-button release selects the action if needed before opening its context menu, so
        /// the entry is selected whenever the menu appears.
        /// </summary>
        void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!Selected)
                {
                    Select();
                }
                
                ShowContextMenu();
            }
        }

        #endregion

        /// <summary>
        /// Builds the editable duration text block, sized from the normal top-middle ADV image and
        /// given one image per selection and highlight state. PerformLayout and Draw both use this
        /// field, so it must be built in the constructor before either runs.
        /// </summary>
        private void InitializeDurationTextBlock()
        {
            mDurationTextBlock = new InPlaceEditControl(HeadsUpDisplay);
            mDurationTextBlock.Text = Storyboard.Duration.ToString();
            mDurationTextBlock.Readonly = false;
            mDurationTextBlock.SizeFixed = true;
            mDurationTextBlock.AutoEllipsis = false;
            mDurationTextBlock.Alignment = TextAlignment.Middle;
            mDurationTextBlock.VerticalAlignment = VerticalTextAlignment.Middle;
            
            // Set up the images for text box
            mDurationTextBlock.ImageForSelectedActive = Statics.StoryboardADVTopMiddleSelected;
            mDurationTextBlock.ImageForSelectedHighlight = Statics.StoryboardADVTopMiddleSelectedHighlighted;
            mDurationTextBlock.ImageForSelectedNormal = Statics.StoryboardADVTopMiddleSelected;

            mDurationTextBlock.ImageForUnselectedActive = Statics.StoryboardADVTopMiddleNormal;
            mDurationTextBlock.ImageForUnselectedHighlight = Statics.StoryboardADVTopMiddleHighlighted;
            mDurationTextBlock.ImageForUnselectedNormal = Statics.StoryboardADVTopMiddleNormal;

            mDurationTextBlock.ImageForSelectedEditText = Statics.StoryboardADVTopMiddleSelectedEdit;
            
            mDurationTextBlock.SetHeight(Statics.StoryboardADVTopMiddleNormal.Height);
            mDurationTextBlock.SetWidth(Statics.StoryboardADVTopMiddleNormal.Width);
            mDurationTextBlock.UniqueIdentifier = Globals.StoryboardDurationText;
            mDurationTextBlock.Border = new Margins(0, 0, 2, 0); 
            // Hooks the four edit handlers; UnAdviseEditControlEvents removes the same four.
            AdviseEditControlEvents();
        }


        private void AdviseEditControlEvents()
        {
            mDurationTextBlock.TextEndEdit += new System.EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.Click += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
            mDurationTextBlock.TextChangedEdit += new System.EventHandler(this.mDurationTextBlock_TextChangedEdit);
        }


        /// <summary>
        /// Unsubscribing with new delegate instances works because delegates for the same method on
        /// the same target compare equal.
        /// </summary>
        private void UnAdviseEditControlEvents()
        {
            mDurationTextBlock.TextEndEdit -= new System.EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.Click -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
            mDurationTextBlock.TextChangedEdit -= new System.EventHandler(this.mDurationTextBlock_TextChangedEdit);
        }

        #region Private members
        /// <summary>
        /// Child controls owned by this action; each is created during construction and placed by
        /// PerformLayout.
        /// </summary>
        private StoryboardDuration mDurationControl;
        private InPlaceEditControl mDurationTextBlock;
        private StoryboardStatusControl mStatusControl;
        private StoryboardActionSide mStoryboardLeft;

        private StoryboardActionImage mStoryboardImage;
        private StoryboardActionSide mStoryboardRight;
        private KeyFrameAction mKeyFrameAction;
        private StoryboardActionText mStoryboardName;

        private static readonly Margins PADDING = new Margins(2, 2, 2, 2);

        /// <summary>
        /// The width is the sum of the AV image, left and right widths, and the height is the AV
        /// left image's height. For example, widths of 80, 6 and 6 give a width of 92.
        /// </summary>
        public static Size DEFAULT_STORYBOARDACTION_SIZE =
            new Size(
                Statics.StoryboardAVImageNormal.Width + Statics.StoryboardAVLeftNormal.Width +
                Statics.StoryboardAVRightNormal.Width,
                Statics.StoryboardAVLeftNormal.Height);

        /// <summary>
        /// Same width as the plain size; only the height changes, to the ADV left image's height.
        /// </summary>
        public static Size DEFAULT_STORYBOARDACTION_DETAIL_SIZE = new Size(DEFAULT_STORYBOARDACTION_SIZE.Width,
                                                                           Statics.StoryboardADVLeftNormal.Height);

        #endregion

    }
}
