/*
 * Shows the active storyboard's sequence as a horizontal strip of entry controls, with transitions
 * in a row above and a shared description box below. PerformLayout runs PositionVisibleControls,
 * which rebuilds SequenceEntryControls in sequence order. It reuses existing controls keyed by
 * their entry and creates controls only for entries that are shown and inside the visible area. It
 * then anchors the description box to the selected controls and fills it from the selection. Draw
 * repeats this layout on every call before painting. Finishing a text edit in the box writes the
 * text to every selected snapshot, storyboard or transition inside one multi-transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Transition;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views
{
	public class StoryboardDetailView : StoryboardView
    {
        /// <summary>
        /// Undo label passed to StartMultiTransaction when a description edit is committed.
        /// </summary>
        private static readonly string UNDONAME = Properties.Resources.TxnModifyDescription;
        /// <summary>
        /// Text shown when the selected entries' descriptions differ; an edit whose trimmed text
        /// equals it is never written back.
        /// </summary>
        private static readonly string DESCRIPTIONVARY = Properties.Resources.DescriptionVary;

        /// <summary>
        /// Vertical gap between the transition row and the entry row below it.
        /// </summary>
        private int SPACE_FOR_TRANSITION    = 2;
        /// <summary>
        /// Extra gap added above the description box when captions are shown.
        /// </summary>
        private int SPACE_FOR_DESCRIPTION   = 3;

        /// <summary>
        /// Created once in the constructor; its TextEndEdit event drives the write-back of
        /// descriptions.
        /// </summary>
        private DescriptionControl mDescriptionControl = null;
        /// <summary>
        /// Set by PerformLayout and read by Draw; true only when captions are on and at least one
        /// selected control was laid out.
        /// </summary>
        private bool mShowDescription = false;

        public StoryboardDetailView(HUDs.StoryboardEditor storyboardEditor)
            : base(storyboardEditor)
        {
            mDescriptionControl = new DescriptionControl(HeadsUpDisplay);

            mDescriptionControl.TextEndEdit += new EventHandler(mDescriptionControl_TextEndEdit);

            // The drop indicator keeps its image width but is 4 taller than a storyboard detail
            // control.
            DropIndicator.SetSize(new System.Drawing.Size(DropIndicator.DefaultImage.Width, StoryboardDetail.DEFAULT_STORYBOARDDETAIL_SIZE.Height + 4));
        }

        public HUDs.StoryboardEditor StoryboardEditor
        {
            get { return (HeadsUpDisplay as HUDs.StoryboardEditor); }
        }

        public bool ShowCaption
        {
            // False when the display is not a StoryboardEditor, so captions are then never laid
            // out.
            get { return StoryboardEditor != null && StoryboardEditor.ShowCaption; }
        }

        /// <summary>
        /// Layout runs first so that SequenceEntryControls matches the current sequence before the
        /// active snapshot's control is marked; only the first matching control is activated.
        /// </summary>
        public override void ActivateView()
        {
            base.ActivateView();

            PerformLayout();

            foreach (SequenceEntryControl sequenceEntryControl in SequenceEntryControls)
            {
                SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

                if (snapshotSequenceEntry != null && snapshotSequenceEntry.Snapshot == ActiveSnapshot)
                {
                    sequenceEntryControl.Activated = true;
                    break;
                }
            }

            // Selection state is refreshed after activation, and the edit scope restore runs last,
            // only when this view is the editor's active view.
            UpdateSelectedState();
            ResetEditScope();
        }


        /// <summary>
        /// Controls are positioned first because GatherAnchorsForSelectedControls reads their
        /// Extents and Selected flags and the description box's Top, all set by
        /// PositionVisibleControls.
        /// </summary>
        public override void PerformLayout()
        {
            PositionVisibleControls();

            if (ShowCaption)
            {
                if (mDescriptionControl != null)
                {
                    var anchors = GatherAnchorsForSelectedControls();
                    mDescriptionControl.Anchors.Clear();
                    mDescriptionControl.Anchors.AddRange(anchors);

                    // With captions on but nothing selected and laid out, the box is hidden and
                    // its text is left unchanged.
                    mShowDescription = anchors.Count > 0;

                    if (mShowDescription)
                    {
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
        /// Only model draw contexts are handled; any other context draws nothing, not even the base
        /// view.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                // Layout is redone on every draw, so scrolling and sequence changes show without a
                // separate layout call.
                PerformLayout();

                base.Draw(context);

                DrawSequenceEntryControls(modelContext);

                if (mShowDescription)
                {
                    // The box is pushed as the hit-test item while it draws, so hits inside it
                    // resolve to the box.
                    modelContext.PushHitTestItem(mDescriptionControl);
                    mDescriptionControl.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }
            }
        }

        protected override void snapshotEvents_OnSnapshotActivated(SnapshotEventContext context)
        {
            // Acts only in the After phase, and only on the first control whose snapshot entry
            // matches the activated snapshot.
            if (context.Timing == EventContextTiming.After)
            {
                foreach (SequenceEntryControl sequenceEntryControl in SequenceEntryControls)
                {
                    if (sequenceEntryControl.SequenceEntry is SnapshotSequenceEntry && (sequenceEntryControl.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot)
                    {
                        SnapshotDetail snapshotDetail = sequenceEntryControl as SnapshotDetail;
                        snapshotDetail.Activated = true;
                        break;
                    }
                }
            }
        }

        protected override void snapshotEvents_OnSnapshotDeactivated(SnapshotEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                foreach (SequenceEntryControl sequenceEntryControl in SequenceEntryControls)
                {
                    // A control is left active while its snapshot is still ActiveSnapshot, even
                    // when a deactivation event arrives for it.
                    if (sequenceEntryControl.SequenceEntry is SnapshotSequenceEntry && (sequenceEntryControl.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot && ActiveSnapshot != context.Snapshot)
                    {
                        SnapshotDetail snapshotDetail = sequenceEntryControl as SnapshotDetail;
                        snapshotDetail.Activated = false;
                        break;
                    }
                }
            }
        }

        protected override void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventUnSelect(context);

            // Clears the box only when this document's storyboard selection has become empty after
            // a sequence entry was unselected.
            if (context.SelectionSet is StoryboardSelectionSet &&
                context.Selection.PathedObject != null &&
                context.Selection.PathedObject.Object is SequenceEntry &&
                context.Sender == HeadsUpDisplay.Document &&
                context.Timing == EventContextTiming.After &&
                context.SelectionSet.Count == 0)
            {
                mDescriptionControl.Description = string.Empty;
            }
        }

        /// <summary>
        /// Handles the end of a text edit in the description box. Each selected entry whose
        /// description differs gets its own transaction for its type, added to the
        /// multi-transaction before the change and committed after it. Entries of other types are
        /// skipped, and so is text that trims to the placeholder.
        /// </summary>
        private void mDescriptionControl_TextEndEdit(object sender, EventArgs e)
        {
            string description = mDescriptionControl.Description;

            StoryboardSelectionSet selectionSet = HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            // Returns before any transaction starts, so a missing or empty selection leaves no
            // open multi-transaction.
            if (selectionSet == null || selectionSet.Count <= 0)
            {
                return;
            }

            TransactionManager transactionManager = HeadsUpDisplay.Application.TransactionManager;
            // Everything added until EndMultiTransaction is grouped under UNDONAME.
            transactionManager.StartMultiTransaction(HeadsUpDisplay.Document, UNDONAME, null, false);

            foreach (PathedObject pathedObject in selectionSet)
            {
                SnapshotSequenceEntry snapshotSequenceEntry = pathedObject.Object as SnapshotSequenceEntry;
                if (snapshotSequenceEntry != null)
                {
                    if (snapshotSequenceEntry.Snapshot != null &&
                        snapshotSequenceEntry.Snapshot.Description != description &&
                        description.Trim() != DESCRIPTIONVARY)
                    {
                        var transaction = new TransactionForSnapshot(transactionManager, snapshotSequenceEntry.Snapshot);
                        transactionManager.AddToMultiTransaction(transaction, false);

                        snapshotSequenceEntry.Snapshot.Description = description;

                        transaction.Commit();
                    }

                    // Each branch ends with continue, so the remaining type checks are skipped
                    // once the entry's type is known.
                    continue;
                }

                StoryboardSequenceEntry storyboardSequenceEntry = pathedObject.Object as StoryboardSequenceEntry;
                if (storyboardSequenceEntry != null)
                {
                    if (storyboardSequenceEntry.Storyboard != null &&
                        storyboardSequenceEntry.Storyboard.Description != description &&
                        description.Trim() != DESCRIPTIONVARY)
                    {
                        var transaction = new TransactionForStoryboard(transactionManager, storyboardSequenceEntry.Storyboard);
                        transactionManager.AddToMultiTransaction(transaction, false);

                        storyboardSequenceEntry.Storyboard.Description = description;

                        transaction.Commit();
                    }

                    continue;
                }

                TransitionSequenceEntry transitionSequenceEntry = pathedObject.Object as TransitionSequenceEntry;
                if (transitionSequenceEntry != null &&
                    transitionSequenceEntry.Transition != null &&
                    transitionSequenceEntry.Transition.Description != description &&
                    description.Trim() != DESCRIPTIONVARY)
                {
                    var transaction = new TransactionForTransition(transactionManager, transitionSequenceEntry.Transition);
                    transactionManager.AddToMultiTransaction(transaction, false);

                    transitionSequenceEntry.Transition.Description = description;

                    transaction.Commit();
                }
            }
            // Ends the multi-transaction even when no entry changed.
            transactionManager.EndMultiTransaction(null);
        }
        protected override void mSequenceEvents_OnSequenceEntryRemoved(SequenceEventContext context)
        {
        }

        /// <summary>
        /// Lays out the active storyboard's sequence from left to right. Non-transition entries
        /// advance the anchor. Each transition sits in the row above, centered on the gap before
        /// the next entry. Old controls go into a dictionary keyed by entry so
        /// LayoutSequenceEntryControl can reuse them. The list is then cleared and refilled in
        /// sequence order, and Extents is recomputed.
        /// </summary>
        private void PositionVisibleControls()
        {
            int width = 0;
            Point anchorPoint = MaxAllowableBounds.Location;
            if (ShowHorizontalScrollbar)
            {
                // Scrolling shifts the start of the strip left by the scroll delta.
                anchorPoint.Offset(-HorizontalScrollBar.ScrollDelta, 0);
            }

            // The transition row keeps the original top. Entries start lower, by the transition
            // height plus SPACE_FOR_TRANSITION.
            int transitionTop = anchorPoint.Y;

            anchorPoint.Offset(0, TransitionControl.DEFAULT_TRANSITION_SIZE.Height + SPACE_FOR_TRANSITION);

            Dictionary<SequenceEntry, SequenceEntryControl> sequenceEntryControls = new Dictionary<SequenceEntry, SequenceEntryControl>();
            foreach (SequenceEntryControl control in SequenceEntryControls)
            {
                // Dictionary.Add throws on a duplicate key, so each entry may own at most one
                // control in the list.
                sequenceEntryControls.Add(control.SequenceEntry, control);
            }
            {
                // The first transition is centered on the left edge of the first entry.
                int transitionLeft = anchorPoint.X - TransitionControl.DEFAULT_TRANSITION_SIZE.Width / 2;

                SequenceEntryControls.Clear();

                SequenceEntry lastSequenceEntry = ActiveStoryboard.Sequence.Last;

                int sequenceEntryCount = ActiveStoryboard.Sequence.Count;
                for (int i = 0; i < sequenceEntryCount; i++)
                { 
                    SequenceEntry sequenceEntry = ActiveStoryboard.Sequence.ElementAt(i);

                    // A hidden snapshot or storyboard is skipped together with the transition
                    // right after it. For example, in A, T1, B (hidden), T2, C, the entries B and
                    // T2 are skipped, so T1 ends up centered between A and C.
                    if ((sequenceEntry is SnapshotSequenceEntry && (sequenceEntry as SnapshotSequenceEntry).Snapshot.Hidden) ||
                        (sequenceEntry is StoryboardSequenceEntry && (sequenceEntry as StoryboardSequenceEntry).Storyboard.Hidden))
                    {
                        if (i + 1 < sequenceEntryCount && ActiveStoryboard.Sequence.ElementAt(i + 1) is TransitionSequenceEntry)
                        {
                            ++i;
                        }
                        continue;
                    }

                    bool isTransitionSequenceEntry = sequenceEntry is TransitionSequenceEntry;

                    Point anchor = anchorPoint;
                    if (isTransitionSequenceEntry)
                    {
                        anchor = new Point(transitionLeft, transitionTop);
                    }

                    Size controlDefaultSize = GetControlDefaultSize(sequenceEntry);
                    Rectangle bounds = new Rectangle(anchor, controlDefaultSize);

                    bool isTransitionShow = true;
                    // A transition is shown only if a visible snapshot follows it, either directly
                    // or inside a visible nested storyboard. Otherwise its control is dropped.
                    if (isTransitionSequenceEntry && !HasSnapshotBehind(i + 1, ActiveStoryboard.Sequence))
                    {
                        isTransitionShow = false;
                    }
                    LayoutSequenceEntryControl(sequenceEntry, sequenceEntryControls, bounds, isTransitionShow);

                    // Only non-transition entries advance. For example, an entry at X=0 with width
                    // W moves the anchor to W+SPACING and places the next transition's left at
                    // W+SPACING/2 minus half the transition width, which centers it in the gap.
                    if (!isTransitionSequenceEntry)
                    {
                        anchorPoint.Offset(bounds.Width + SPACING, 0);

                        width += (bounds.Width + SPACING);
                        transitionLeft = anchorPoint.X - SPACING / 2 - TransitionControl.DEFAULT_TRANSITION_SIZE.Width / 2;
                    }

                    // A visible storyboard entry that is not last and is followed by a visible
                    // snapshot gets its own last transition drawn in the gap after it.
                    if (sequenceEntry is StoryboardSequenceEntry && !(sequenceEntry as StoryboardSequenceEntry).Storyboard.Hidden && sequenceEntry != lastSequenceEntry
                        && HasSnapshotBehind(i + 1, ActiveStoryboard.Sequence))
                    {
                        AddAdditionTransitionForStoryboard(sequenceEntry as StoryboardSequenceEntry, sequenceEntryControls, new Point(transitionLeft, transitionTop));
                    }

                    // When the storyboard entry is last, that transition's control is removed
                    // instead, because no entry follows it.
                    if (sequenceEntry is StoryboardSequenceEntry && !(sequenceEntry as StoryboardSequenceEntry).Storyboard.Hidden && sequenceEntry == lastSequenceEntry)
                    {
                        RemoveTransitionForStoryboard(sequenceEntry as StoryboardSequenceEntry, sequenceEntryControls);
                    }
                }

                // Removes the spacing added after the last laid-out entry.
                width -= SPACING;
                {
                    // The strip height uses the snapshot detail height plus the transition row and
                    // its gap.
                    int height = SnapshotDetail.DEFAULT_SNAPSHOTDETAIL_SIZE.Height +
                        TransitionControl.DEFAULT_TRANSITION_SIZE.Height + /*PADDING for transition*/SPACE_FOR_TRANSITION;
                    {
                        // Reserves the scrollbar's height plus 2 at the bottom.
                        int heightOfScrollBar = HorizontalScrollBar.Extents.Height + /*PADDING of ScrollBar*/2;

                        if( ShowCaption )
                        {
                            Point captionLoc = MaxAllowableBounds.Location;

                            // The description box sits below the strip at full width, and the view
                            // is widened to at least the box's width.
                            height += SPACE_FOR_DESCRIPTION;

                            captionLoc.Offset(0, height);
                            mDescriptionControl.SetLocation(captionLoc);
                            mDescriptionControl.SetWidth(MaxAllowableBounds.Width);
                            width = width <= mDescriptionControl.Extents.Width ? mDescriptionControl.Extents.Width : width;

                            // The total height is top padding + strip + description box +
                            // scrollbar + bottom padding.
                            int maxHeight = PADDING.Top + height + mDescriptionControl.Extents.Height + heightOfScrollBar + PADDING.Bottom;
                            Extents = new Rectangle(Extents.X, Extents.Y, width + PADDING.Left + PADDING.Right, maxHeight);
                        }
                        else
                        {
                            int maxHeight = PADDING.Top + height + heightOfScrollBar + PADDING.Bottom;
                            Extents = new Rectangle(Extents.X, Extents.Y, width + PADDING.Left + PADDING.Right, maxHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reuses or creates the entry's control when the entry is shown and its rectangle is
        /// visible, moves it, and appends it to SequenceEntryControls. Otherwise it drops any
        /// existing control from the list and the dictionary. A reused control is only moved, and
        /// its Activated and Selected state is not re-read.
        /// </summary>
        private void LayoutSequenceEntryControl(SequenceEntry sequenceEntry, Dictionary<SequenceEntry, SequenceEntryControl> container, Rectangle rectangle, bool isShow)
        {
            SequenceEntryControl control = null;

            container.TryGetValue(sequenceEntry, out control);
            if (isShow && IsVisible(rectangle))
            {
                if (control == null)
                {
                    control = CreateControl(sequenceEntry);

                    if (sequenceEntry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntry as SnapshotSequenceEntry;

                        // A new snapshot control starts active when its entry is the active
                        // sheet's active snapshot entry.
                        control.Activated = (snapshotSequenceEntry == (HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry);

                        // ShowOnControl stays true while the snapshot has a control and is set
                        // false when that control is dropped.
                        snapshotSequenceEntry.Snapshot.ShowOnControl = true;
                    }

                    container.Add(sequenceEntry, control);

                    StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
                    // A new control starts selected if its entry is in the storyboard selection
                    // set.
                    if (selectionSet.Contains(new PathedObject(sequenceEntry)))
                    {
                        control.Selected = true;
                    }
                }

                control.SetLocation(rectangle.Location);
                SequenceEntryControls.Add(control);
            }
            else
            {
                if (control != null)
                {
                    SequenceEntryControls.Remove(control);

                    // Removing the entry from the dictionary means it gets a new control if it
                    // comes back into view.
                    container.Remove(sequenceEntry);

                    if (sequenceEntry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntry as SnapshotSequenceEntry;

                        snapshotSequenceEntry.Snapshot.ShowOnControl = false;
                    }
                }
            }
        }

        /// <summary>
        /// Places the nested storyboard's last transition, if any, at the given point in the
        /// transition row, always treated as shown.
        /// </summary>
        private void AddAdditionTransitionForStoryboard(StoryboardSequenceEntry storyboardSequenceEntry, Dictionary<SequenceEntry, SequenceEntryControl> container, Point location)
        {
            TransitionSequenceEntry transitionSequenceEntry = storyboardSequenceEntry.Storyboard.LastTransitionSequenceEntry;
            if (transitionSequenceEntry != null)
            {
                Size controlDefaultSize = GetControlDefaultSize(transitionSequenceEntry);

                Rectangle bounds = new Rectangle(location, controlDefaultSize);

                LayoutSequenceEntryControl(transitionSequenceEntry, container, bounds, true);
            }
        }

        /// <summary>
        /// Drops the control of the storyboard's last transition from the list and dictionary, if
        /// it has one.
        /// </summary>
        private void RemoveTransitionForStoryboard(StoryboardSequenceEntry storyboardSequenceEntry, Dictionary<SequenceEntry, SequenceEntryControl> container)
        {
            TransitionSequenceEntry transitionSequenceEntry = storyboardSequenceEntry.Storyboard.LastTransitionSequenceEntry;
            if (transitionSequenceEntry != null)
            {
                SequenceEntryControl control = null;

                container.TryGetValue(transitionSequenceEntry, out control);
                if (control != null)
                {
                    SequenceEntryControls.Remove(control);

                    container.Remove(transitionSequenceEntry);
                }
            }
        }

        /// <summary>
        /// Returns null for entry types other than snapshot, storyboard and transition.
        /// </summary>
        private SequenceEntryControl CreateControl(SequenceEntry entry)
        {
            SequenceEntryControl control = null;

            if (entry is SnapshotSequenceEntry)
            {
                control = new SnapshotDetail(HeadsUpDisplay, entry as SnapshotSequenceEntry);
            }
            else if (entry is StoryboardSequenceEntry)
            {
                control = new StoryboardDetail(HeadsUpDisplay, entry as StoryboardSequenceEntry);
            }
            else if (entry is TransitionSequenceEntry)
            {
                control = new TransitionControl(HeadsUpDisplay, entry as TransitionSequenceEntry);
            }

            return (control);
        }

        /// <summary>
        /// Returns Size.Empty for any other entry type.
        /// </summary>
        private static Size GetControlDefaultSize(SequenceEntry sequenceEntry)
        {
            if (sequenceEntry is SnapshotSequenceEntry)
            {
               return SnapshotDetail.DEFAULT_SNAPSHOTDETAIL_SIZE;
            }

            if (sequenceEntry is StoryboardSequenceEntry)
            {
               return StoryboardDetail.DEFAULT_STORYBOARDDETAIL_SIZE;
            }

            if (sequenceEntry is TransitionSequenceEntry)
            {
               return TransitionControl.DEFAULT_TRANSITION_SIZE;
            }

           return Size.Empty;
        }

        /// <summary>
        /// A control that IsPartiallyVisible reports false for is drawn without clipping. One that
        /// crosses the right edge is clipped to the part left of it: with bounds ending at 500 and
        /// a control at X=450, width 100, the clip is 50 wide. One that crosses the left edge is
        /// clipped to start at the left edge. The hit-test item is pushed for every control, drawn
        /// or not.
        /// </summary>
        private void DrawSequenceEntryControls(ModelHeadsUpDisplayDrawContext drawContext)
        {
            foreach (SequenceEntryControl control in SequenceEntryControls)
            {
                drawContext.PushHitTestItem(control);

                if (!IsPartiallyVisible(control.Extents))
                {
                    control.Draw(drawContext);
                }
                else if (control.Extents.Left < MaxAllowableBounds.Right && control.Extents.Right > MaxAllowableBounds.Right)
                {
                    drawContext.PushAttribute(new ClippingRectangleAttribute(new Rectangle(control.Extents.X, control.Extents.Y, MaxAllowableBounds.Right - control.Extents.Left, control.Extents.Height)));
                    control.Draw(drawContext);
                    drawContext.PopAttribute();
                }
                else if (control.Extents.Left < MaxAllowableBounds.Left && control.Extents.Right > MaxAllowableBounds.Left)
                {
                    drawContext.PushAttribute(new ClippingRectangleAttribute(new Rectangle(MaxAllowableBounds.Location.X, control.Extents.Y, control.Extents.Right - MaxAllowableBounds.Left, control.Extents.Height)));
                    control.Draw(drawContext);
                    drawContext.PopAttribute();
                }

                drawContext.PopHitTestItem();
            }
        }

        /// <summary>
        /// Each anchor is the horizontal center of a selected control at the description box's top.
        /// Controls at X=10 and X=100, each 80 wide, give anchors at 50 and 140.
        /// </summary>
        private List<Point> GatherAnchorsForSelectedControls()
        {
            int top = mDescriptionControl.Extents.Top;

            var anchors = SequenceEntryControls.Where(control => control.Selected).Select((control) => new Point(control.Extents.X + control.Extents.Width / 2, top));
            return anchors.ToList();
        }

        /// <summary>
        /// Builds the text for the description box from the selection. The first snapshot,
        /// storyboard or transition sets the text, and any later one with a different description
        /// switches it to the placeholder. Other object types are ignored, and a missing or empty
        /// selection leaves the current text unchanged.
        /// </summary>
        private void UpdateDescription()
        {
            StoryboardSelectionSet selectionSet = HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            if (selectionSet == null)
            {
                return;
            }
            if (selectionSet.Count == 0)
            {
                return;
            }


            string description = string.Empty;

            bool initialized = false;
            foreach (PathedObject obj in selectionSet)
            {
                SnapshotSequenceEntry snapshotSequenceEntry = obj.Object as SnapshotSequenceEntry;
                if (snapshotSequenceEntry != null)
                {
                    if (!initialized)
                    {
                        description = snapshotSequenceEntry.Snapshot.Description;
                        initialized = true;
                    }
                    else if (description != snapshotSequenceEntry.Snapshot.Description)
                    {
                        description = DESCRIPTIONVARY;
                    }
                }

                StoryboardSequenceEntry storyboardSequenceEntry = obj.Object as StoryboardSequenceEntry;
                if (storyboardSequenceEntry != null)
                {
                    if (!initialized)
                    {
                        description = storyboardSequenceEntry.Storyboard.Description;
                        initialized = true;
                    }
                    else if (description != storyboardSequenceEntry.Storyboard.Description)
                    {
                        description = DESCRIPTIONVARY;
                    }
                }

                TransitionSequenceEntry transitionSequenceEntry = obj.Object as TransitionSequenceEntry;
                if (transitionSequenceEntry != null)
                {
                    if (!initialized)
                    {
                        description = transitionSequenceEntry.Transition.Description;
                        initialized = true;
                    }
                    else if (description != transitionSequenceEntry.Transition.Description)
                    {
                        description = DESCRIPTIONVARY;
                    }
                }
            }

            mDescriptionControl.Description = description;
        }

        /// <summary>
        /// Returns true when a visible snapshot exists at or after from. Visible storyboards are
        /// searched from their first entry, recursively, and hidden storyboards are not entered.
        /// For example, from index 3 in a sequence whose only later entry is a visible storyboard
        /// holding one visible snapshot, the result is true.
        /// </summary>
        private bool HasSnapshotBehind(int from, Autodesk.Catalyst.Components.Framework.Objects.Sequence seq)
        {
            for (int i = from; i < seq.Count; ++i)
            {
                SequenceEntry sequenceEntry = seq.ElementAt(i);

                if (sequenceEntry is SnapshotSequenceEntry && !(sequenceEntry as SnapshotSequenceEntry).Snapshot.Hidden)
                {
                    return true;
                }

                if (sequenceEntry is StoryboardSequenceEntry && !(sequenceEntry as StoryboardSequenceEntry).Storyboard.Hidden)
                {
                    StoryboardSequenceEntry storyboardSequenceEntry = sequenceEntry as StoryboardSequenceEntry;

                    if (HasSnapshotBehind(0, storyboardSequenceEntry.Storyboard.Sequence))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Restores the saved snapshot scope only when this is the editor's active view and a
        /// restore is pending; clearing the flag makes the restore happen once.
        /// </summary>
        private void ResetEditScope()
        {
            HUDs.StoryboardEditor storyboardHUD = HeadsUpDisplay as HUDs.StoryboardEditor;
            if(storyboardHUD != null && storyboardHUD.ActiveView == this && storyboardHUD.NeedRestoreScope)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(storyboardHUD.ScopeEditType);
                ScopeEditManager.ScopeEditManager.Instance.StopAtFirstAction = false;
                storyboardHUD.NeedRestoreScope = false;
            }
        }

    }
}
