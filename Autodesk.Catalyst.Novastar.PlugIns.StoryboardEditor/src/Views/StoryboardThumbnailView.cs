/*
 * Lays out a storyboard's sequence entries as a horizontal strip of thumbnail controls in a
 * heads-up display, with an optional shared description box beneath the selected thumbnails. Each
 * draw runs PerformLayout. That call places the thumbnails, creating controls for entries scrolled
 * into view and removing those scrolled out. It then anchors the description box to the selected
 * thumbnails and refreshes its text from the storyboard selection set. Snapshot activation events
 * and view activation keep each thumbnail's Activated flag in step with the active snapshot, while
 * finishing a description edit writes the text back to the selected objects inside one
 * multi-transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views
{
    /// <summary>
    /// Shows StoryboardThumbnail in HUD screen form.
    /// </summary>
    public class StoryboardThumbnailView : StoryboardView
    {
        private DescriptionControl mDescriptionControl;
        /// <summary>
        /// Vertical gap added below the thumbnail row before the description box is placed.
        /// </summary>
        private readonly int SPACE_FOR_DESCRIPTION = 3;
        /// <summary>
        /// Set by PerformLayout and read by Draw: true only while captions are enabled and at least
        /// one thumbnail is selected.
        /// </summary>
        private bool mShowDescription;
        /// <summary>
        /// Name given to the multi-transaction that groups all description changes made by one
        /// edit.
        /// </summary>
        static readonly string UNDONAME = Resources.TxnModifyDescription;
        /// <summary>
        /// Placeholder text shown when selected entries have differing descriptions; an edit whose
        /// trimmed text equals it is never written back.
        /// </summary>
        static readonly string DESCRIPTIONVARY = Resources.DescriptionVary;

        /// <summary>
        /// Construct the view with the type of the storyboard editor.
        /// </summary>
        /// <param name="storyboardEditor">Type of the storyboard editor.</param>
        public StoryboardThumbnailView(HUDs.StoryboardEditor storyboardEditor)
            : base(storyboardEditor)
        {
            mDescriptionControl = new DescriptionControl(HeadsUpDisplay);
            // Committing description edits depends on this subscription; without it, edited text
            // would stay only in the control.
            mDescriptionControl.TextEndEdit += mDescriptionControl_TextEndEdit;
            // The drop indicator keeps its image width but is 4 taller than a storyboard
            // thumbnail.
            DropIndicator.SetSize(new Size(DropIndicator.DefaultImage.Width, StoryboardThumbnail.DEFAULT_STORYBOARDTHUMBNAIL_SIZE.Height + 4));
        }

        /// <summary>
        /// Gets the type of the storyboard editor.
        /// </summary>
        public HUDs.StoryboardEditor StoryboardEditor
        {
            get { return HeadsUpDisplay as HUDs.StoryboardEditor; }
        }
        /// <summary>
        /// Gets whether to show the caption or not.
        /// </summary>
        public bool ShowCaption
        {
            get {
                // False when the display is not a StoryboardEditor, so a view hosted elsewhere
                // never shows captions or the description box.
                return (StoryboardEditor != null) && (StoryboardEditor.ShowCaption);
            }
        }

        /// <summary>
        /// Activate the view and mark the control of the active snapshot as activated.
        /// </summary>
        public override void ActivateView()
        {
            base.ActivateView();
            // Layout runs first so that controls exist for the entries currently in view before
            // activation is marked on them.
            PerformLayout();
            foreach (var control in SequenceEntryControls)
            {
                var sequenceentry = control.SequenceEntry as SnapshotSequenceEntry;
                // Only the first control showing the active snapshot is marked; the loop stops
                // there.
                if (sequenceentry != null && (sequenceentry.Snapshot == ActiveSnapshot))
                {
                    control.Activated = true;
                    break;
                }
            }

            UpdateSelectedState();

            // Runs after selection state is refreshed and acts only if the editor asked for its
            // scope to be restored.
            ResetEditScope();
        }

        /// <summary>
        /// Layout the object and draw with new layout.
        /// </summary>
        public override void PerformLayout()
        {
            // Thumbnail extents and the description box's location must be current before anchors
            // are gathered from them below.
            PositionVisibleControls();

            if (ShowCaption)
            {
                if (mDescriptionControl != null)
                {
                    // One anchor per selected thumbnail; an empty list hides the description box.
                    var anchors = GatherAnchorsForSelectedControls();

                    mDescriptionControl.Anchors.Clear();
                    mDescriptionControl.Anchors.AddRange(anchors);

                    mShowDescription = anchors.Count > 0;

                    if (mShowDescription)
                    {
                        // Text is refreshed only while the box is shown, so a hidden box keeps its
                        // last text.
                        UpdateDescription();
                    }
                }
            }
            else
            {
                mShowDescription = false;
            }

            base.PerformLayout();
        }

        /// <summary>
        /// Draw the HUD object as the new layout.
        /// </summary>
        /// <param name="context">Draw context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            var modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                // Layout is recomputed on every draw, so scrolling or selection changes take
                // effect without a separate layout call.
                PerformLayout();

                base.Draw(context);

                // Thumbnails are drawn after the base view, so they appear on top of whatever it
                // draws.
                DrawSequenceEntryControls(modelContext);

                if (mShowDescription)
                {
                    // The description box is pushed as a hit-test item around its own drawing, so
                    // clicks inside it are routed to it rather than to the thumbnails.
                    modelContext.PushHitTestItem(mDescriptionControl);

                    mDescriptionControl.Draw(modelContext);

                    modelContext.PopHitTestItem();
                }
            }
        }

        /// <summary>
        /// Called when the snapshot activated.
        /// </summary>
        /// <param name="context">The snapshot event.</param>
        protected override void snapshotEvents_OnSnapshotActivated(SnapshotEventContext context)
        {
            // Only the after-action timing is handled, so the flags reflect the snapshot that is
            // already active.
            if (context.Timing == EventContextTiming.AfterAction)
            {
                foreach (var control in SequenceEntryControls)
                {
                    if(control.SequenceEntry is SnapshotSequenceEntry)
                    {

                        // Every snapshot thumbnail is updated: the one for the activated snapshot
                        // is set and all others are cleared, so at most the matching controls stay
                        // activated.
                        if ( (control.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot)
                        {
                            SnapshotThumbnail controlSnapshot = control as SnapshotThumbnail;
                            controlSnapshot.Activated = true;
                        }
                        else
                        {
                            SnapshotThumbnail controlSnapshot = control as SnapshotThumbnail;
                            controlSnapshot.Activated = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the snapshot deactivated.
        /// </summary>
        /// <param name="context">The snapshot event.</param>
        protected override void snapshotEvents_OnSnapshotDeactivated(SnapshotEventContext context)
        {
            if (context.Timing == EventContextTiming.AfterAction)
            {
                foreach (var control in SequenceEntryControls)
                {
                    // Clears only the first control for the deactivated snapshot, and only if that
                    // snapshot is not still the active one.
                    if (control.SequenceEntry is SnapshotSequenceEntry && (control.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot && (ActiveSnapshot != context.Snapshot))
                    {
                            SnapshotThumbnail controlSnapshot = control as SnapshotThumbnail;
                            controlSnapshot.Activated = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Get notified when an object is deselected from the selection set.
        /// Clear the description when the storyboard selection set becomes empty.
        /// </summary>
        /// <param name="context">The event context passed in</param>
        protected override void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventUnSelect(context);

            // Clears the text only after the last storyboard entry of this document has been
            // removed from the selection; UpdateDescription returns early on an empty set and
            // would otherwise leave stale text.
            if ((context.SelectionSet is StoryboardSelectionSet) &&
                (context.Selection.PathedObject != null) &&
                (context.Selection.PathedObject.Object is SequenceEntry) &&
                (context.Sender == HeadsUpDisplay.Document) &&
                (context.Timing == EventContextTiming.AfterAction) &&
                (context.SelectionSet.Count == 0))
            {
                mDescriptionControl.Description = string.Empty;
            }
        }

        /// <summary>
        /// Handles the event triggered when editing of the description text ends.
        /// </summary>
        /// <param name="sender">The object from which the event originated.</param>
        /// <param name="e">The event data.</param>
        private void mDescriptionControl_TextEndEdit(object sender, EventArgs e)
        {
            string strDescription = mDescriptionControl.Description;
            StoryboardSelectionSet selectionSet = HeadsUpDisplay.Document.SelectionSets[
                "Catalyst-SelectionSet-Storyboard"]
                as StoryboardSelectionSet;
            // Returning before StartMultiTransaction means an empty or missing selection opens no
            // transaction at all.
            if ((null == selectionSet) || (0 >= selectionSet.Count))
            {
                return;
            }

            TransactionManager transManager = HeadsUpDisplay.Application.TransactionManager;
            // All description changes below are collected under this one multi-transaction, which
            // is closed once after the loop.
            transManager.StartMultiTransaction(
                HeadsUpDisplay.Document,
                UNDONAME,
                null,
                false);
            foreach (PathedObject pathObj in selectionSet)
            {
                var sequenceEntry = pathObj.Object as SnapshotSequenceEntry;
                if (sequenceEntry != null)
                {
                    // Skipped when the snapshot is null, already has this text, or the text is the
                    // mixed-values placeholder; the placeholder check stops it from overwriting
                    // differing descriptions with the placeholder itself.
                    if ((sequenceEntry.Snapshot != null) &&
                        (sequenceEntry.Snapshot.Description != strDescription) &&
                        (strDescription.Trim() != DESCRIPTIONVARY))
                    {
                        // Each change gets its own snapshot transaction added to the
                        // multi-transaction before the description is set and then committed.
                        var originalTransaction =
                            new TransactionForSnapshot(transManager, sequenceEntry.Snapshot);
                        transManager.AddToMultiTransaction(originalTransaction, false);
                        sequenceEntry.Snapshot.Description = strDescription;
                        originalTransaction.Commit();
                    }
                }
                else
                {
                    // Storyboard entries follow the same pattern as snapshots, with a storyboard
                    // transaction.
                    var storyboardSequenceEntry =
                        pathObj.Object as StoryboardSequenceEntry;
                    if (storyboardSequenceEntry != null)
                    {
                        if ((storyboardSequenceEntry.Storyboard != null) &&
                            (storyboardSequenceEntry.Storyboard.Description != strDescription) &&
                            (strDescription.Trim() != DESCRIPTIONVARY))
                        {
                            var originalTransaction =
                                new TransactionForStoryboard(transManager,
                                    storyboardSequenceEntry.Storyboard);
                            transManager.AddToMultiTransaction(originalTransaction, false);
                            storyboardSequenceEntry.Storyboard.Description = strDescription;
                            originalTransaction.Commit();
                        }
                    }
                    else
                    {
                        // Transition entries follow the same pattern; entries of any other type
                        // are left unchanged.
                        var transitionSequenceEntry =
                            pathObj.Object as TransitionSequenceEntry;
                        if ((transitionSequenceEntry != null) && (transitionSequenceEntry.Transition != null)
                            && (transitionSequenceEntry.Transition.Description != strDescription)
                            && (strDescription.Trim() != DESCRIPTIONVARY))
                        {
                            var originalTransaction =
                                new TransactionForTransition(transManager,
                                    transitionSequenceEntry.Transition);
                            transManager.AddToMultiTransaction(originalTransaction, false);
                            transitionSequenceEntry.Transition.Description = strDescription;
                            originalTransaction.Commit();
                        }
                    }
                }

            }

            // Closes the multi-transaction opened above, including when no entry was changed.
            transManager.EndMultiTransaction(null);
        }

        /// <summary>
        /// Layout the SequenceEntryControls
        /// </summary>
        private void PositionVisibleControls()
        {
            int totalWidth = 0;
            // Thumbnails start at the left edge of the allowed bounds and shift left by the scroll
            // delta when the scrollbar is shown.
            var bounds = MaxAllowableBounds;
            int xOffSet = bounds.Left;

            if(ShowHorizontalScrollbar)
            {
                xOffSet -= HorizontalScrollBar.ScrollDelta;
            }

            // Entries that already have a control; compared with the storyboard sequence to decide
            // which controls to add, move or remove.
            Set<SequenceEntry> HUDsequenceEntries = GetHUDSequenceEntries(SequenceEntryControls);
            Dictionary<SequenceEntry, SequenceEntryControl> dicts = new Dictionary<SequenceEntry, SequenceEntryControl>();

            foreach (var seControl in SequenceEntryControls)
            {
                // Dictionary.Add throws on a duplicate key, so each control must have a distinct
                // sequence entry.
                dicts.Add(seControl.SequenceEntry, seControl);
            }
            // Entries are walked in sequence order, and totalWidth accumulates their slots. For
            // example, with left edge 10, no scroll, thumbnail width W and spacing S, the first
            // visible entry is placed at x 10 and the second at 10 + W + S. Hidden entries take no
            // slot.
            foreach (var entry in ActiveStoryboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry )
                {
                    if (!(entry as SnapshotSequenceEntry).Snapshot.Hidden)
                    {
                        Rectangle potentialBounds = new Rectangle(new Point(totalWidth  + xOffSet, Extents.Y + StoryboardView.PADDING.Top), SnapshotThumbnail.DEFAULT_SNAPSHOTTHUMBNAIL_SIZE);
                        // The slot is counted whether or not the thumbnail is in view, so
                        // positions and total width cover the whole sequence.
                        totalWidth += SnapshotThumbnail.DEFAULT_SNAPSHOTTHUMBNAIL_SIZE.Width + SPACING;

                        if (IsVisible(potentialBounds)) 
                        {
                            // AddSnapshotThumbnail returns false when a control already exists; in
                            // that case the control is moved and keeps its size.
                            if (!AddSnapshotThumbnail(entry as SnapshotSequenceEntry, HUDsequenceEntries, potentialBounds.Location))
                            {
                                // If the control already exists, update its layout.
                                if (HUDsequenceEntries.Contains(entry))
                                {
                                    dicts[entry].Extents = new Rectangle(potentialBounds.Location, 
                                        new Size(dicts[entry].Extents.Width, dicts[entry].Extents.Height)); 
                                }
                            }
                        }
                        else
                        {
                            // An entry scrolled out of view loses its control, and its snapshot is
                            // marked as not shown on a control.
                            if (HUDsequenceEntries.Contains(entry))
                            {
                                SequenceEntryControls.Remove(dicts[entry]);
                                SnapshotSequenceEntry ss = entry as SnapshotSequenceEntry;
                                ss.Snapshot.ShowOnControl = false;
                            }
                        }
                    }
                }
                
                else if( entry is StoryboardSequenceEntry)
                {
                    if (!(entry as StoryboardSequenceEntry).Storyboard.Hidden)
                    {
                        // Storyboard entries use the snapshot thumbnail size for the visibility
                        // test but advance by the storyboard thumbnail width.
                        Rectangle potentialBounds = new Rectangle(new Point(totalWidth + xOffSet, Extents.Y + StoryboardView.PADDING.Top), SnapshotThumbnail.DEFAULT_SNAPSHOTTHUMBNAIL_SIZE);
                        totalWidth += StoryboardThumbnail.DEFAULT_STORYBOARDTHUMBNAIL_SIZE.Width + SPACING;

                        if (IsVisible(potentialBounds))
                        {
                            if (!AddStoryboardThumbnail(entry as StoryboardSequenceEntry, HUDsequenceEntries, potentialBounds.Location))
                            {
                                // If the control already exists, update its layout.
                                if (HUDsequenceEntries.Contains(entry))
                                {
                                    dicts[entry].Extents = new Rectangle(potentialBounds.Location,
                                        new Size(dicts[entry].Extents.Width, dicts[entry].Extents.Height));
                                }
                            }
                        }
                        else
                        {
                            if (HUDsequenceEntries.Contains(entry))
                            {
                                // Storyboard entries scrolled out of view lose their control; no
                                // ShowOnControl flag is involved for them.
                                SequenceEntryControls.Remove(dicts[entry]);
                            }
                        }
                    }
                }
            }
            // Removes the spacing added after the last slot.
            totalWidth -= SPACING;
            int height = SnapshotThumbnail.DEFAULT_SNAPSHOTTHUMBNAIL_SIZE.Height;
            // Room for the horizontal scrollbar plus 2.
            int scrollHeight = HorizontalScrollBar.Extents.Height + 2;
            if (ShowCaption)
            {
                // Place the description below the thumbnails and widen the view to fit it.
                Point position = MaxAllowableBounds.Location;
                height = height + SPACE_FOR_DESCRIPTION;
                position.Offset(0, height);
                mDescriptionControl.SetLocation(position);
                mDescriptionControl.SetWidth(MaxAllowableBounds.Width);
                // The view is at least as wide as the description box, which spans the full
                // allowed width.
                totalWidth = (totalWidth > mDescriptionControl.Extents.Width) ? totalWidth : mDescriptionControl.Extents.Width;

                // Height is the top padding, the thumbnail row with its description gap, the
                // description box, the scrollbar and the bottom padding.
                height =  + StoryboardView.PADDING.Top
                    + height
                    + mDescriptionControl.Extents.Height
                    + scrollHeight
                    + StoryboardView.PADDING.Bottom;
            }
            else
            {
                height = StoryboardView.PADDING.Top
                    + height
                    + scrollHeight
                    + StoryboardView.PADDING.Bottom;
            }

            // Left and right padding are added to the strip width; the view keeps its current
            // origin.
            Extents = new Rectangle(Extents.X, Extents.Y, totalWidth + StoryboardView.PADDING.Left + StoryboardView.PADDING.Right, height);
        }

        /// <summary>
        /// Draw all of the SequenceEntryControls
        /// </summary>
        /// <param name="drawContext">Context on which to draw the sequence entries.</param>
        void DrawSequenceEntryControls(ModelHeadsUpDisplayDrawContext drawContext)
        {
            foreach (var sequenceEntryControl in SequenceEntryControls)
            {
                drawContext.PushHitTestItem(sequenceEntryControl);
                // Controls that IsPartiallyVisible rejects are drawn unclipped; the others are
                // clipped at whichever edge of the allowed bounds they cross.
                if (!IsPartiallyVisible(sequenceEntryControl.Extents))
                {
                    sequenceEntryControl.Draw(drawContext);
                }
                else
                {
                    // Crossing the right edge: the clip keeps the part from the control's left
                    // edge up to the bounds' right edge.
                    if (sequenceEntryControl.Extents.Left < MaxAllowableBounds.Right
                        && sequenceEntryControl.Extents.Right > MaxAllowableBounds.Right)
                    {
                        drawContext.PushAttribute(
                            new ClippingRectangleAttribute(
                                new Rectangle(sequenceEntryControl.Extents.X, sequenceEntryControl.Extents.Y, MaxAllowableBounds.Right - sequenceEntryControl.Extents.Left, sequenceEntryControl.Extents.Height)));
                        sequenceEntryControl.Draw(drawContext);
                        drawContext.PopAttribute();
                    }
                    else if (sequenceEntryControl.Extents.Left < MaxAllowableBounds.Left
                        && sequenceEntryControl.Extents.Right > MaxAllowableBounds.Left)
                    {
                        drawContext.PushAttribute(
                            new ClippingRectangleAttribute(
                                new Rectangle(MaxAllowableBounds.Location.X, sequenceEntryControl.Extents.Y, sequenceEntryControl.Extents.Right - MaxAllowableBounds.Left, sequenceEntryControl.Extents.Height)));
                        sequenceEntryControl.Draw(drawContext);
                        drawContext.PopAttribute();
                    }
                }
                drawContext.PopHitTestItem();
            }
        }

        /// <summary>
        /// Returns true only when a new control was created; false tells the caller the entry
        /// already has a control to reposition.
        /// </summary>
        private bool AddSnapshotThumbnail(SnapshotSequenceEntry snapshotSequenceEntry, Set<SequenceEntry> hudSequenceEntries, Point position)
        {
            bool added = false;
            if (!hudSequenceEntries.Contains(snapshotSequenceEntry))
            {
                var control = new SnapshotThumbnail(HeadsUpDisplay, snapshotSequenceEntry);

                control.Extents = new Rectangle(position, control.Extents.Size);

                // The new thumbnail starts activated when its entry is the active sheet's active
                // snapshot entry, since activation events that fired earlier could not reach a
                // control that did not exist yet.
                control.Activated = (snapshotSequenceEntry == (HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry);

                SequenceEntryControls.Add(control);
                // If the snap shot is visible on storyboard, set showOnControl to true
                snapshotSequenceEntry.Snapshot.ShowOnControl = true;

                added = true;

                StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets[
                    "Catalyst-SelectionSet-Storyboard"];
                // A newly created control copies its selected state from the storyboard selection
                // set, so selection survives scrolling out of view and back.
                if (selectionSet.Contains(new PathedObject(snapshotSequenceEntry)))
                {
                    control.Selected = true;
                }

            }
            return added;
        }

        /// <summary>
        /// Same as AddSnapshotThumbnail but for storyboard entries, without activation or
        /// ShowOnControl handling.
        /// </summary>
        private bool AddStoryboardThumbnail(StoryboardSequenceEntry storyboardSequenceEntry, Set<SequenceEntry> hudSequenceEntries, Point position)
        {
            bool added = false;
            if (!hudSequenceEntries.Contains(storyboardSequenceEntry))
            {
                var control = new StoryboardThumbnail(HeadsUpDisplay, storyboardSequenceEntry);

                control.Extents = new Rectangle(position, control.Extents.Size);

                SequenceEntryControls.Add(control);

                added = true;

                StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets[
                    "Catalyst-SelectionSet-Storyboard"];
                if (selectionSet.Contains(new PathedObject(storyboardSequenceEntry)))
                {
                    control.Selected = true;
                }
            }
            return added;
        }

        /// <summary>
        /// Gather all anchors from selected controls.
        /// </summary>
        /// <returns>The list of anchors(Point).</returns>
        private List<Point> GatherAnchorsForSelectedControls()
        {
            // All anchors share the description box's top edge as their y value.
            int offset = mDescriptionControl.Extents.Top;
            var anchors = from control in SequenceEntryControls
                          where control.Selected
                          select new Point(control.Extents.X + (control.Extents.Width / 2), offset);

            return anchors.ToList();
        }
        /// <summary>
        /// Update description according to selected sequence entry control.
        /// </summary>
        private void UpdateDescription()
        {
            StoryboardSelectionSet selectionSet = HeadsUpDisplay.Document.SelectionSets[
                "Catalyst-SelectionSet-Storyboard"]
                as StoryboardSelectionSet;
            if ((null == selectionSet) || (0 == selectionSet.Count))
            {
                return;
            }

            string strDescription = string.Empty;
            // Marks whether a first description has been taken yet.
            bool bFirst = false;

            // The first recognised entry sets the text, and any later entry whose description
            // differs switches it to the placeholder. For example, descriptions "A", "A", "B"
            // yield "A" and then the placeholder. Entries of other types are ignored.
            foreach (PathedObject pathObj in selectionSet)
            {
                var sequenceEntry = pathObj.Object as SnapshotSequenceEntry;
                if (sequenceEntry != null)
                {
                    if (!bFirst)
                    {
                        strDescription = sequenceEntry.Snapshot.Description;
                        bFirst = true;
                    }
                    else if (strDescription != sequenceEntry.Snapshot.Description)
                    {
                        strDescription = DESCRIPTIONVARY;
                    }
                }

                var storyboardSequenceEntry = pathObj.Object as StoryboardSequenceEntry;
                if (storyboardSequenceEntry != null)
                {
                    if (!bFirst)
                    {
                        strDescription = storyboardSequenceEntry.Storyboard.Description;
                        bFirst = true;
                    }
                    else if (strDescription != storyboardSequenceEntry.Storyboard.Description)
                    {
                        strDescription = DESCRIPTIONVARY;
                    }
                }

                var transitionSequenceEntry = pathObj.Object as TransitionSequenceEntry;
                if (transitionSequenceEntry != null)
                {
                    if (!bFirst)
                    {
                        strDescription = transitionSequenceEntry.Transition.Description;
                        bFirst = true;
                    }
                    else if (strDescription != transitionSequenceEntry.Transition.Description)
                    {
                        strDescription = DESCRIPTIONVARY;
                    }
                }
            }

            mDescriptionControl.Description = strDescription;
        }

        /// <summary>
        /// Reset ScopeEditType to original type.
        /// </summary>
        private void ResetEditScope()
        {
            var currentStoryboardEditor = HeadsUpDisplay as HUDs.StoryboardEditor;
            // Make sure the ScopeEditType we are resetting are the right one
            if (currentStoryboardEditor != null && currentStoryboardEditor.ActiveView == this
                && currentStoryboardEditor.NeedRestoreScope)
            {
                // Restores the snapshot scope type saved on the editor, then clears
                // StopAtFirstAction and the restore flag so this runs once per request.
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(currentStoryboardEditor.ScopeEditType);
                ScopeEditManager.ScopeEditManager.Instance.StopAtFirstAction = false;
                currentStoryboardEditor.NeedRestoreScope = false;
            }
        }
    }
}
