/*
 * Shows one snapshot of the storyboard and its child controls: status, an editable duration box, a
 * duration control, a bubble notifier, an active keyframe indicator, the actions container and the
 * name text. PerformLayout positions the children and Draw calls it before drawing them. The
 * status and duration row is laid out and drawn only when the hosting StoryboardEditor has
 * ShowTiming on, which also makes the reported height taller. Duration text is parsed with locale
 * rules; invalid or negative input raises an error dialog, while a valid changed value runs the
 * duration command. Left clicks select, right mouse-up selects and opens the context menu, and a
 * double click selects and runs the activate-snapshot command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    using Components = Autodesk.Catalyst.Components;
    using Interfaces = Autodesk.Catalyst.Components.Interfaces;
    using Display = Autodesk.Catalyst.Components.Display;
    public class SnapshotAction : SnapshotSequenceEntryControl
    {
        /// <summary>
        /// Width comes from the snapshot image; height is the snapshot image plus the name strip
        /// beneath it.
        /// </summary>
        public static Size DEFAULT_SNAPSHOTACTION_SIZE = new Size( 
            Statics.SnapshotAVImageNormal.Width, 
            Statics.SnapshotAVImageNormal.Height + Statics.SnapshotAVNameNormal.Height );

        /// <summary>
        /// Adds the height of the duration strip image, the same image InitializeDurationTextBlock
        /// uses for the duration box height, on top of the plain size.
        /// </summary>
        public static Size DEFAULT_SNAPSHOTACTION_DETAIL_SIZE = new Size(
            Statics.SnapshotAVImageNormal.Width,
            Statics.SnapshotADVTopMiddleNormal.Height + DEFAULT_SNAPSHOTACTION_SIZE.Height);

        private SnapshotStatusControl mStatusControl;
        private InPlaceEditControl mDurationTextBlock;
        private SnapshotDuration mDurationControl;
        /// <summary>
        /// Caps how many characters can be typed into the duration box.
        /// </summary>
        private static int MAX_DURATION_TEXT_COUNT = 24;
        private SnapshotBubbleNotifier mSnapshotBubbleNotifier;
        private KeyFrameAction mActiveIndicator;
        private SnapshotActionsContainer mSnapshotActions;
        private SnapshotActionText mSnapshotName;

        public SnapshotAction(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntry snapshotSequenceEntry)
            : base(headsUpDisplay, snapshotSequenceEntry)
        {
            mStatusControl = new SnapshotStatusControl(headsUpDisplay, this, snapshotSequenceEntry.Snapshot.Visible);
            
            InitializeDurationTextBlock();
            mDurationControl = new SnapshotDuration(headsUpDisplay, this, snapshotSequenceEntry.Snapshot.Duration);
            mSnapshotBubbleNotifier = new SnapshotBubbleNotifier(headsUpDisplay, this);
            mActiveIndicator = new KeyFrameAction(headsUpDisplay);
            mSnapshotActions = new SnapshotActionsContainer( headsUpDisplay, this, snapshotSequenceEntry );
            mSnapshotName = new SnapshotActionText( headsUpDisplay, this );

            // Size always reports DEFAULT_SNAPSHOTACTION_SIZE as well; the extra timing height is
            // applied only through Extents.
            SetSize(new Size(DEFAULT_SNAPSHOTACTION_SIZE.Width, DEFAULT_SNAPSHOTACTION_SIZE.Height));
        }

        internal void OnMouseWheel( MouseEventContext context ) {
            // Wheel input is passed straight to the actions container, which handles it alone.
            mSnapshotActions.OnMouseWheel( context );
        }

        public StoryboardEditor.HUDs.StoryboardEditor StoryboardEditor
        {
            // The 'as' cast gives null when the display is another kind of HUD; ShowTiming then
            // reads false.
            get { return HeadsUpDisplay as StoryboardEditor.HUDs.StoryboardEditor; }
        }

        public bool ShowTiming
        {
            get { return null != StoryboardEditor && StoryboardEditor.ShowTiming; }
        }

        public List<ActionControl> ActionControls
        {
            get { return mSnapshotActions.ActionControls; }
        }

        internal Point ActionsStartPosition
        {
            get { return mSnapshotActions.ActionsStartPosition; }
        }

        public override Rectangle Extents
        {
            get
            {
                Rectangle extents = base.Extents;
                // The height is recomputed on every read from ShowTiming, so any height stored
                // through the setter is ignored; only the location and width of base.Extents carry
                // over.
                extents.Height = ShowTiming ? DEFAULT_SNAPSHOTACTION_DETAIL_SIZE.Height : DEFAULT_SNAPSHOTACTION_SIZE.Height;
                return extents;
            }
            set
            {
                base.Extents = value;
            }
        }

        public override void PerformLayout()
        {
            // The duration control and the text are re-synced from the snapshot on each layout, so
            // changes made elsewhere show on the next Draw.
            if (mDurationControl.Value != Snapshot.Duration)
            {
                mDurationControl.OverrideValue(Snapshot.Duration);
            }
            mDurationTextBlock.Text = Snapshot.Duration.ToString();
            int y = Extents.Y;
            // Timing row: status at the top-left, duration text right of it, duration control
            // right of the text, all on the top edge. For example, a 20-pixel status puts the text
            // at X+20; y then drops by the status height so the actions sit below the row.
            if (ShowTiming)
            {
                mStatusControl.SetLocation(Extents.Location);
                mDurationTextBlock.SetLocation(new Point(mStatusControl.Extents.Right, Extents.Y));
                mDurationTextBlock.Selected = Selected;
                mDurationControl.SetLocation( new Point( mDurationTextBlock.Extents.Right, Extents.Y ) );
                y += mStatusControl.Extents.Height;
            }
            mSnapshotActions.SetLocation( new Point( Extents.X, y ) );
            // The name sits directly under the actions container, so it moves down whenever the
            // timing row is shown.
            mSnapshotName.SetLocation( new Point( Extents.X, mSnapshotActions.Extents.Bottom ) );

            // The indicator's images and position are set only while activated; Draw also skips it
            // otherwise.
            if (Activated)
            {
                if (ShowTiming)
                {
                    mActiveIndicator.SetImages(Statics.KeyframeForActionDetailView, Statics.KeyframeForActionDetailView);
                }
                else
                {
                    mActiveIndicator.SetImages(Statics.KeyframeForActionView, Statics.KeyframeForActionView);
                }
                mActiveIndicator.SetLocation(Extents.Location);
            }

            // Anchors the notifier to the bottom-right corner: with Right 200, Bottom 120 and a
            // 16x16 notifier it lands at (184,104). Bottom uses the overridden Extents height, so
            // the notifier follows the timing toggle.
            Point bubbleNotifierLocation = new Point(Extents.Right - mSnapshotBubbleNotifier.Extents.Width,
                                                Extents.Bottom - mSnapshotBubbleNotifier.Extents.Height);
            mSnapshotBubbleNotifier.SetLocation(bubbleNotifierLocation);
            base.PerformLayout();
        }
        
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            // Only model drawing contexts are handled; any other context draws nothing.
            if (modelContext == null)
                return;
            PerformLayout();
            base.Draw(context);
            // A cut entry is drawn almost invisible by pushing a 0.01 override opacity. The
            // identical check below pops it again, and both checks must agree or the attribute
            // stack is left unbalanced.
            if (HeadsUpDisplay.Application.Clipboard.IsCut && HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
            {
                modelContext.PushAttribute(new OpacityAttribute(0.01f, OpacityBlendingMode.Override));
            }

            if (ShowTiming)
            {
                // Each child is drawn between PushHitTestItem and PopHitTestItem so that hits on
                // its geometry resolve to that child.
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
            modelContext.PushHitTestItem( mSnapshotActions );
            mSnapshotActions.Draw( modelContext );
            modelContext.PopHitTestItem();
            modelContext.PushHitTestItem( mSnapshotName );
            mSnapshotName.Draw( modelContext );
            modelContext.PopHitTestItem();

            if (HeadsUpDisplay.Application.Clipboard.IsCut && HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
            {
                modelContext.PopAttribute();
            }
            // The active indicator and bubble notifier are drawn after the opacity pop, so they
            // stay fully visible on a cut entry.
            if (Activated)
            {
                mActiveIndicator.Draw(context);
            }
            mSnapshotBubbleNotifier.Draw(modelContext);
        }

        /// <summary>
        /// Generic selection is refused; the mouse handlers call Select() directly instead.
        /// </summary>
        public override bool IsSelectable
        {
            get 
            {
                return false;
            }
        }

        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            // The entry is selected before the command runs; a missing command is silently
            // skipped.
            Select();
            Command activateStoryboardActionCommand;

            activateStoryboardActionCommand = HeadsUpDisplay.Application.CommandManager.Commands[Globals.ActivateSnapshotCommand];
            if (null != activateStoryboardActionCommand)
            {
                activateStoryboardActionCommand.Execute();
            }
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            // The base handler runs first; only a right button then selects the entry if needed
            // and opens the context menu.
            base.OnMouseEventUp(context);
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!(Selected))
                {
                    Select();
                }
                ShowContextMenu();
            }
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Select();
            }
        }

        protected override Size Size
        {
            get
            {
                // This is the fixed unexpanded size, whatever ShowTiming says.
                return DEFAULT_SNAPSHOTACTION_SIZE;
            }
        }

        /// <summary>
        /// Runs when duration editing ends. Text that fails to parse or is negative shows an error
        /// dialog unless NeedCallBackValidation is set, then returns without changing anything.
        /// Zero is accepted.
        /// </summary>
        void mInPlaceEditControl_TextEndEdit(object sender, EventArgs e)
        {
            double duration = Snapshot.Duration;

            if (!LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out duration) || duration < 0.0)
            {
                if (!mDurationTextBlock.NeedCallBackValidation)
                {
                    Components.Controls.Objects.TaskDialog td = new Components.Controls.Objects.TaskDialog("");
                    td.MainIcon = Interfaces.Controls.Objects.TaskDialogIcon.Error;
                    td.MainInstruction = Properties.Resources.FailMessegeInvalidInputMainInstruction;
                    td.WindowTitle = Properties.Resources.FailMessegeInvalidInputTitle;
                    td.AllowDialogCancellation = true;
                    td.CommonButtons = Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;
                    td.DefaultButton = Components.Controls.Objects.TaskDialog.Button.Ok;
                    IntPtr parentHandle = Application.ApplicationInstance.MDIParent.Window.Handle;
                    td.Show(parentHandle);
                }
                return;
            }

            // The command runs only on a real change, so retyping 2.5 over a duration of 2.5
            // issues nothing. The command is not null-checked here, unlike in
            // OnMouseEventDoubleClick.
            if (Snapshot.Duration != duration)
            {
                var storyboardActionDurationCommand = HeadsUpDisplay.Application.CommandManager.Commands[Globals.DurationCommand];
                storyboardActionDurationCommand.Execute(duration);
            }
        }

        /// <summary>
        /// Runs on text changes during editing and shows the error dialog for each invalid value
        /// without checking NeedCallBackValidation. It never applies a value; only TextEndEdit does
        /// that.
        /// </summary>
        void mDurationTextBlock_TextChangedEdit(object sender, EventArgs e)
        {
            double duration = Snapshot.Duration;
            if (!LocalizationUtils.ParseNumberFromLocaleString(mDurationTextBlock.Text, out duration) || duration < 0.0)
            {
                Components.Controls.Objects.TaskDialog td = new Components.Controls.Objects.TaskDialog("");
                td.MainIcon = Interfaces.Controls.Objects.TaskDialogIcon.Error;
                td.MainInstruction = Properties.Resources.FailMessegeInvalidInputMainInstruction;
                td.WindowTitle = Properties.Resources.FailMessegeInvalidInputTitle;
                td.AllowDialogCancellation = true;
                td.CommonButtons = Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;
                td.DefaultButton = Components.Controls.Objects.TaskDialog.Button.Ok;
                IntPtr parentHandle = Application.ApplicationInstance.MDIParent.Window.Handle;
                td.Show(parentHandle);
            }
        }

        /// <summary>
        /// The first left click on an unselected entry only selects it; a left click on an already
        /// selected entry starts editing.
        /// </summary>
        private void mInPlaceEditControl_Click(Object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (!Selected)
                {
                    Select();
                    return;
                }

                mDurationTextBlock.BeginEdit();
            }
        }

        private void mInPlaceEditControl_MouseUp(Object sender, MouseEventContext context)
        {
            // Same right-button behaviour as OnMouseEventUp, for clicks that land on the duration
            // box.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!(Selected))
                {
                    Select();
                }
                ShowContextMenu();
            }
        }

        private void InitializeDurationTextBlock()
        {
            // Called from the constructor before the other children exist; the box starts with the
            // snapshot's current duration as text.
            mDurationTextBlock = new InPlaceEditControl(base.HeadsUpDisplay);
            mDurationTextBlock.Text = Snapshot.Duration.ToString();
            mDurationTextBlock.Readonly = false;
            mDurationTextBlock.SizeFixed = true;
            mDurationTextBlock.AutoEllipsis = false;
            mDurationTextBlock.Alignment = Display.Geometry.Text.TextAlignment.CenterJustified;
            mDurationTextBlock.VerticalAlignment = Display.Geometry.Text.VerticalTextAlignment.Bottom;
            mDurationTextBlock.SetMaxInputCount = true;
            mDurationTextBlock.MaxInputCount = MAX_DURATION_TEXT_COUNT;
            // One image per selection, highlight and edit state, all from the duration strip set
            // whose height DEFAULT_SNAPSHOTACTION_DETAIL_SIZE adds.
            mDurationTextBlock.ImageForSelectedActive = Statics.SnapshotADVTopMiddleSelected;
            mDurationTextBlock.ImageForSelectedHighlight = Statics.SnapshotADVTopMiddleSelectedHighlighted;
            mDurationTextBlock.ImageForSelectedNormal = Statics.SnapshotADVTopMiddleSelected;
            mDurationTextBlock.ImageForUnselectedActive = Statics.SnapshotADVTopMiddleNormal;
            mDurationTextBlock.ImageForUnselectedHighlight = Statics.SnapshotADVTopMiddleHighlighted;
            mDurationTextBlock.ImageForUnselectedNormal = Statics.SnapshotADVTopMiddleNormal;
            mDurationTextBlock.ImageForSelectedEditText = Statics.SnapshotADVTopMiddleSelectedEdit;

            // The fixed box size matches the strip image, so the duration control laid out to its
            // right starts at a known offset.
            mDurationTextBlock.SetHeight(Statics.SnapshotADVTopMiddleNormal.Height);
            mDurationTextBlock.SetWidth(Statics.SnapshotADVTopMiddleNormal.Width);

            mDurationTextBlock.UniqueIdentifier = Globals.SnapshotDurationText;
            mDurationTextBlock.Border = new Components.Core.Math.Margins(0, 0, 2, 0);
            AdviseEditControlEvents();
        }
        private void AdviseEditControlEvents()
        {
            // Wires the four handlers above; UnAdviseEditControlEvents removes the same four,
            // which works because delegates compare equal by target and method.
            mDurationTextBlock.TextEndEdit += new EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.TextChangedEdit += new EventHandler(mDurationTextBlock_TextChangedEdit);
            mDurationTextBlock.Click += new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp += new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
        }

        private void UnAdviseEditControlEvents()
        {
            mDurationTextBlock.TextEndEdit -= new EventHandler(mInPlaceEditControl_TextEndEdit);
            mDurationTextBlock.TextChangedEdit -= new EventHandler(mDurationTextBlock_TextChangedEdit);
            mDurationTextBlock.Click -= new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mDurationTextBlock.MouseUp -= new Components.OverlayControls.Controls.InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
        }
    }
}
