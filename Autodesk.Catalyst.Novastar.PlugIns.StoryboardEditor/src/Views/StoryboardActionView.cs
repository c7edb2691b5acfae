/*
 * Hosts the action-level view of a storyboard editor. It lays out one control per visible sequence
 * entry, draws them with a caption bar, and keeps the storyboard selection set in step with model
 * selection and with action add, update and remove events. PerformLayout rebuilds
 * SequenceEntryControls through PositionVisibleControls and LayoutSequenceEntryControl, and Draw
 * calls it before painting each frame. Event handlers are wired in the constructor through Advise
 * and unwired through UnAdvise once the owning document closes. The two subscription lists must
 * stay in step. Description edits from the caption control are written back to the selected
 * snapshots, storyboards and transitions inside one multi-transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Drawing;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Display.Attributes;

using CCFrameworkEvents = Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Transition;
using AE=Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.Components.Dimensions;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views
{
    public class StoryboardActionView : StoryboardView
    {
        #region Private Members

        /// <summary>
        /// Caption editor shown below the entry row. Its anchors point at the selected controls,
        /// and its TextEndEdit event writes the typed text back to the selected entries.
        /// </summary>
        private DescriptionControl mDescriptionControl;
        /// <summary>
        /// Recomputed by each PerformLayout. It is true only when captions are enabled and at least
        /// one control is selected, and Draw paints the description control only when it is set.
        /// </summary>
        private bool mShowDescription;
        /// <summary>
        /// Tracks selection of single actions inside a snapshot. It is cleared whenever a whole
        /// sequence entry is selected, so only one of the two controllers is active at a time.
        /// </summary>
        private ActionSelectionController mActionSelectionController = new ActionSelectionController();
        /// <summary>
        /// Tracks selection of whole sequence entries. It is cleared whenever a single action is
        /// selected through the other controller.
        /// </summary>
        private ActionSequenceEntrySelectionController mActionSequenceEntrySelectionController = new ActionSequenceEntrySelectionController();
        /// <summary>
        /// Vertical gap in pixels between the transition row and the entry controls when timing is
        /// shown. It is used both when offsetting controls and when totalling the view height.
        /// </summary>
        private int SPACE_FOR_TRANSITION = 2;
        /// <summary>
        /// Extra vertical gap in pixels added above the caption control when captions are shown.
        /// </summary>
        private int SPACE_FOR_DESCRIPTION = 3;

        #endregion    // Private Members

        #region Constructor/Destructor

        /// <summary>
        /// Builds the caption control on the same heads-up display, gives the drop indicator the
        /// action-specific image, and subscribes to application events so the view reacts to
        /// selection, document close and action changes.
        /// </summary>
        public StoryboardActionView(HUDs.StoryboardEditor storyboardEditor)
            : base(storyboardEditor)
        {
            mDescriptionControl = new DescriptionControl(HeadsUpDisplay);
            mDescriptionControl.TextEndEdit += new EventHandler(mDescriptionControl_TextEndEdit);

            DropIndicator.SetImages(global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.DropIndicatorForAction, global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.DropIndicatorForAction);

            // Subscriptions made here stay live until UnAdvise runs, which
            // documentEvents_OnDocumentEventClosed triggers for this view's document.
            Advise();
        }
        
        /// <summary>
        /// Subscribes to pre-select, un-pre-select, document-closed and action add/remove/update
        /// events. Every handler added here has a matching removal in UnAdvise, and any new
        /// subscription needs one too so the handlers stop firing after the document closes.
        /// </summary>
        private void Advise()
        {
            CCFrameworkEvents.SelectionEvents se = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            //Select
            se.OnSelectionEventPreSelect += selectionEvents_OnSelectionEventPreSelect;            
            se.OnSelectionEventUnPreSelect += selectionEvents_OnSelectionEventUnPreSelect;            
            se.OnSelectionEventUnPreSelectPermitted += selectionEvents_OnSelectionEventUnPreSelectPermitted;

            DocumentEvents de = HeadsUpDisplay.Application.EventManager.DocumentEvents;
            de.OnDocumentEventClosed += documentEvents_OnDocumentEventClosed;

            // Watch for action add/remove/update.
            ActionEvents te = HeadsUpDisplay.Application.EventManager.ActionEvents;
            te.OnActionAdded += new ActionEventHandler(actionEvents_OnActionAdded);
            te.OnActionRemoved += new ActionEventHandler(actionEvents_OnActionRemoved);
            te.OnActionUpdated += new ActionEventHandler(actionEvents_OnActionUpdated);
        }

        /// <summary>
        /// When the dialog is remove, but the view don't remove
        /// All the event should unwired.
        /// </summary>
        internal void UnAdvise()
        {
            // Mirrors Advise one for one. Removing a handler that was never added has no effect on
            // a .NET event, so calling this more than once does no harm.
            CCFrameworkEvents.SelectionEvents se = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            se.OnSelectionEventPreSelect -= selectionEvents_OnSelectionEventPreSelect;
            se.OnSelectionEventUnPreSelect -= selectionEvents_OnSelectionEventUnPreSelect;
            se.OnSelectionEventUnPreSelectPermitted -= selectionEvents_OnSelectionEventUnPreSelectPermitted;

            DocumentEvents de = HeadsUpDisplay.Application.EventManager.DocumentEvents;
            de.OnDocumentEventClosed -= documentEvents_OnDocumentEventClosed;

            ActionEvents te = HeadsUpDisplay.Application.EventManager.ActionEvents;
            te.OnActionAdded -= actionEvents_OnActionAdded;
            te.OnActionRemoved -= actionEvents_OnActionRemoved;
            te.OnActionUpdated -= actionEvents_OnActionUpdated;
        }
        
        #endregion    // Constructor/Destructor

        #region Public Methods and Properties

        /// <summary>
        /// Returns null when the hosting display is not a StoryboardEditor, and the caption and
        /// timing flags below then read as false.
        /// </summary>
        public HUDs.StoryboardEditor StoryboardEditor
        {
            get 
            {
                return HeadsUpDisplay as HUDs.StoryboardEditor;
            }
        }

        /// <summary>
        /// Controls whether the description control is laid out, anchored and drawn, and whether
        /// the view height includes room for it.
        /// </summary>
        public bool ShowCaption
        {
            get
            {
                return StoryboardEditor != null && StoryboardEditor.ShowCaption;
            }
        }

        /// <summary>
        /// When true, transition controls are laid out on a row above the entries, and snapshots
        /// and storyboards use their larger detail sizes.
        /// </summary>
        public bool ShowTiming
        {
            get
            {
                return StoryboardEditor != null && StoryboardEditor.ShowTiming;
            }
        }        

        #endregion    // Public Methods and Properties

        /// <summary>
        /// Switches to single-action selection. The entry controller is cleared first so an entry
        /// and an action are never both held as the current selection.
        /// </summary>
        public void Select(SnapshotSequenceEntry snapshotEntry, Autodesk.Catalyst.Components.Interfaces.Actions.Action action)
        {
            // If this is a View with concept of action. Use ActionSelecionController to control this action.
            mActionSequenceEntrySelectionController.Clear();
            mActionSelectionController.Select(snapshotEntry, action);            
        }

        /// <summary>
        /// 
        /// By default, we select the Snapshot not the action
        /// </summary>
        /// <param name="willSelected"></param>
        public override void Select(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.SequenceEntryControl willSelected)
        {
            // If this is not actionview. Select the snapshot.
            mActionSelectionController.Clear();
            mActionSequenceEntrySelectionController.Select(willSelected.SequenceEntry);
        }


        /// <summary>
        /// Looks up the storyboard selection set by its fixed key. The as-cast yields null if the
        /// set under that key is another type, which callers such as OnHandleModelSelectionEvent
        /// check for.
        /// </summary>
        public StoryboardSelectionSet StoryboardSelectionSet
        {
            get
            {
                return HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            }
        }

        public override void UpdateSelectedState()
        {
            base.UpdateSelectedState();
        }

        /// <summary>
        /// Order matters here. The controllers are cleared first, layout then rebuilds the
        /// controls, and only then is selected state applied to the controls that now exist. The
        /// edit scope is reset last.
        /// </summary>
        public override void ActivateView()
        {
            base.ActivateView();

            mActionSelectionController.Clear();
            mActionSequenceEntrySelectionController.Clear();

            PerformLayout();
            UpdateSelectedState();

            // Reset active scope.
            ResetEditScope();
        }

        /// <summary>
        /// Performs layout
        /// </summary>
        public override void PerformLayout()
        {
            // Must run first: it rebuilds SequenceEntryControls and their Extents, which
            // GatherAnchorsForSelectedControls reads for the anchor points.
            PositionVisibleControls();
            if (ShowCaption)
            {
                if (mDescriptionControl != null)
                {
                    // One anchor per selected control, at that control's horizontal centre. With
                    // no selection the list is empty and the caption stays hidden.
                    List<Point> anchors = GatherAnchorsForSelectedControls();

                    mDescriptionControl.Anchors.Clear();
                    mDescriptionControl.Anchors.AddRange(anchors);

                    // The description text is gathered only while anchors exist. Otherwise the
                    // control keeps its previous text but is not drawn.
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
        /// Draws the snapshot bar
        /// </summary>
        /// <param name="context"></param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model draw contexts are handled. Any other context draws nothing, not even the
            // base view.
            ModelHeadsUpDisplayDrawContext modelCtx = context as ModelHeadsUpDisplayDrawContext;
            if (modelCtx != null)
            {
                // Perform any needed layout
                PerformLayout();

                base.Draw(context);

                // Draw snapshot controls.
                DrawSequenceEntryControls(modelCtx);

                // Draw required controls.
                if (mShowDescription)
                {
                    // The caption is pushed as a hit-test item around its own draw, so mouse hits
                    // over it resolve to the description control rather than the view.
                    modelCtx.PushHitTestItem(mDescriptionControl);
                    mDescriptionControl.Draw(modelCtx);
                    modelCtx.PopHitTestItem();
                }
            }
        }

        /// <summary>
        /// Only action controls can start a drag, and only when their action is already in the
        /// storyboard selection set. Dragging a whole snapshot or storyboard control is refused in
        /// this view.
        /// </summary>
        internal override bool IsDragAllowed(StoryboardSelectionSet sbSelectionSet, SequenceEntryControl draggedControl)
        {
            return draggedControl is Controls.Snapshot.SnapShotAction.ActionControl && sbSelectionSet.Contains(new PathedObject((draggedControl as Controls.Snapshot.SnapShotAction.ActionControl).Action));
        }

        /// <summary>
        /// Collects the on-screen action controls for every selected action. An action can appear
        /// in more than one snapshot control, and the Contains check keeps each control in the list
        /// once.
        /// </summary>
        internal override List<HeadsUpDisplayItem> GetDragItems(StoryboardSelectionSet sbSelectionSet)
        {
            List<HeadsUpDisplayItem> items = new List<HeadsUpDisplayItem>();

            foreach (PathedObject childPath in sbSelectionSet)
            {
                Autodesk.Catalyst.Components.Interfaces.Actions.Action action = childPath.Object as Autodesk.Catalyst.Components.Interfaces.Actions.Action;
                if (action != null)
                {
                    foreach (SequenceEntryControl control in SequenceEntryControls)
                    {
                        SnapshotAction snapshotControl = control as SnapshotAction;
                        if (snapshotControl != null)
                        {
                            foreach (ActionControl actionControl in snapshotControl.ActionControls)
                            {
                                if (actionControl.Action.Equals(action) && !items.Contains(actionControl))
                                {
                                    items.Add(actionControl);
                                }
                            }
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Chooses the drop effect for the control under the pointer. A drop is refused when the
        /// target entry already owns one of the selected actions, or when the caller reports the
        /// position was adjusted. Otherwise the effect is Move, and with no target control it is
        /// None.
        /// </summary>
        internal override DragDropEffects GetDragDropEffects(StoryboardSelectionSet sbSelectionSet, StoryboardSequenceEntry rootStoryboard, bool bPositionAdjusted, HeadsUpDisplayItem hdi, ref Autodesk.Catalyst.Components.OverlayControls.Controls.Control control, ref StoryboardDropPosition dropPosition)
        {

            DragDropEffects effect = DragDropEffects.None;
            if (control != null)
            {
                bool bAllowDrag = false;
                SequenceEntryControl seControl = control as SequenceEntryControl;

                foreach (PathedObject childPath in sbSelectionSet)
                {
                    Autodesk.Catalyst.Components.Interfaces.Actions.Action action = childPath.Object as Autodesk.Catalyst.Components.Interfaces.Actions.Action;
                    if (action != null)
                    {
                        // The first element of an action's path is the sequence entry that owns
                        // it. Comparing it with the target control's entry detects a drop back
                        // onto the same snapshot.
                        SequenceEntry seSelected = childPath.First as SequenceEntry;

                        if (seSelected == seControl.SequenceEntry)
                        {
                            bAllowDrag = true;
                            break;
                        }
                    }
                }


                // Despite its name, bAllowDrag being true blocks the drop: the selection already
                // lives in the target entry.
                if (bAllowDrag == true || bPositionAdjusted == true)
                {
                    effect = DragDropEffects.None;
                }
                else
                {
                    effect = DragDropEffects.Move;
                }
            }

            return effect;
        }

        /// <summary>
        /// Updates auto-scroll and the drop indicator while dragging. Scrolling happens before the
        /// effect check, so the view still scrolls near its edges even when the drop is refused.
        /// </summary>
        internal override void OnDragOver(Point clientPos, Point storyboardClientPos, Autodesk.Catalyst.Components.OverlayControls.Controls.Control control, DragDropEffects allowEffect, ref StoryboardDropPosition dropPosition)
        {
            // Check for current mouse information to see if need scrolling
            AutoScroll(clientPos);

            // If effect not allow cancel drag.
            if (allowEffect == DragDropEffects.None)
            {
                return;
            }

            // Check for actions (can't drag into overlay of storyboard
            if (control is Controls.Storyboard.StoryboardSequenceEntryControl)
            {
                // Nested storyboard controls cannot take a drop in this view, so the indicator is
                // hidden for them.
                this.ShowDropIndicator = false;
                return;
            }
            else
            {
                this.ShowDropIndicator = true;
            }

			// NOTE:  This distance from drop indicator to control MUST be the same as what the Snapshot Action Control uses to display it's drop indicator
			int dropIndicatorOffset = 4;

            // If the drag is over entire action, use the actions control instead and set drop indicator there.
            if (control is ActionControl)
            {
                control = (control as ActionControl).SnapshotControl;
            }

            /// when the drop over the entire Snapshot control. For any point in this range,
            /// Whether it is one Action above or side action, the drop indicator always on 
            /// the up-left corner of Actions. So it is easy to use followed code.
            SnapshotAction snapshotControl;
            snapshotControl = control as SnapshotAction;
            if (snapshotControl != null)
            {
                // Drops are always placed Before, with the indicator at the top-left of the action
                // list. It moves 4 pixels left, and up by half the container spacing plus half the
                // indicator's height, so it sits centred in the gap above the first action.
                dropPosition = Objects.StoryboardDropPosition.Before;
                Point position = snapshotControl.ActionsStartPosition;
                position.Offset(-dropIndicatorOffset, -SnapshotActionsContainer.SPACING / 2 - DropIndicator.Extents.Height / 2);
                DropIndicator.SetLocation(position);
            }
        }

        #region Protected Methods

        /// <summary>
        /// After the base handling, a model deselection is mirrored onto the storyboard actions
        /// owned by the deselected component.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventUnSelect(context);
            OnHandleModelSelectionEvent(context, false);
        }

        /// <summary>
        /// After the base handling, a model selection is mirrored onto the actions owned by the
        /// selected component. The caption text is then cleared if the storyboard selection no
        /// longer holds any sequence entry.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventSelect(context);
            OnHandleModelSelectionEvent(context, true);

            /// When we select fast/slow combined class. Component selected first, context.Selection.PathedObject
            /// always get null. So we should give c descrption feild a default value.
            if (context.SelectionSet is StoryboardSelectionSet && context.Selection.PathedObject != null && context.Selection.PathedObject.Object is SequenceEntry &&
                context.Sender == HeadsUpDisplay.Document && context.Timing == EventContextTiming.AfterProcessing)
            {
                bool selectFirstLedItem = false;
                // Scans the whole set for any sequence entry. If the set holds only actions, no
                // entry description applies and the caption is blanked.
                foreach (PathedObject childPath in context.SelectionSet)
                {
                    //We can note directly use context.Selection.PathedObject.Object is SequenceEntry, it always return true.
                    if (childPath.Object is SequenceEntry)
                    {
                        selectFirstLedItem = true;
                        break;
                    }
                }
                if (!selectFirstLedItem)
                {
                    mDescriptionControl.Description = string.Empty;
                }
            }
        }        
        
        /// <summary>
        /// After a snapshot is activated, marks the first control showing that snapshot as
        /// activated. Controls for other snapshots are left as they are.
        /// </summary>
        protected override void snapshotEvents_OnSnapshotActivated(SnapshotEventContext context)
        {
            if (context.Timing == EventContextTiming.AfterProcessing)
            {
                foreach (SequenceEntryControl sequencEntryControl in SequenceEntryControls)
                {
                    if (sequencEntryControl.SequenceEntry is SnapshotSequenceEntry && (sequencEntryControl.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot)
                    {
                        SnapshotAction snapShotControl = sequencEntryControl as SnapshotAction;
                        snapShotControl.Activated = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the activated flag on the matching control. It does nothing if the deactivated
        /// snapshot is still the view's ActiveSnapshot, so an active snapshot's control never shows
        /// as inactive.
        /// </summary>
        protected override void snapshotEvents_OnSnapshotDeactivated(SnapshotEventContext context)
        {
            if (context.Timing == EventContextTiming.AfterProcessing)
            {
                foreach (SequenceEntryControl sequencEntryControl in SequenceEntryControls)
                {
                    if (sequencEntryControl.SequenceEntry is SnapshotSequenceEntry && (sequencEntryControl.SequenceEntry as SnapshotSequenceEntry).Snapshot == context.Snapshot && ActiveSnapshot != context.Snapshot)
                    {
                        SnapshotAction snapShotControl = sequencEntryControl as SnapshotAction;
                        snapShotControl.Activated = false;
                        break;
                    }
                }
            }            
        }

        /// <summary>
        /// Overrides the base handler with no action and no base call. Removing a sequence entry
        /// therefore leaves the action selection in this view untouched.
        /// </summary>
        protected override void mSequenceEvents_OnSequenceEntryRemoved(SequenceEventContext context)
        {
            // The implementation is different with base implementation.
            // Not clear action selection in the Action view.

            return;
        }

        /// <summary>
        /// Handles the wheel only when this view is the active view of the active storyboard
        /// editor. Each snapshot action control gets the wheel first, and only if none handles it
        /// does the view scroll horizontally.
        /// </summary>
        [EventHandlerPriority(192)]
        protected override void MouseEvents_OnMouseEventWheel(MouseEventContext context)
        {
            HUDs.StoryboardEditor steHUD=HeadsUpDisplay.Window.HeadsUpDisplays.ActiveHeadsUpDisplay as HUDs.StoryboardEditor;
            if (steHUD == null || steHUD.ActiveView != this)
            {
                return;
            }

            SnapshotAction snapShotAction = null;
            foreach (SequenceEntryControl seItem in SequenceEntryControls)
            {
                snapShotAction = seItem as SnapshotAction;
                if (snapShotAction != null)
                {
                    // The first control that marks the context handled ends the loop, so at most
                    // one snapshot action scrolls per wheel notch and the event does not reach the
                    // horizontal scrollbar.
                    snapShotAction.OnMouseWheel(context);
                    if (context.Handled)
                    {
                        // If a the action scroll it, get wheel event.
                        // Return not bubble the event to parent class.
                        return;
                    }
                }
            }
            // When wheel ocurrs, and view is active view.
            if (ShowHorizontalScrollbar)
            {
                // Converts the wheel delta into scrollbar units. One notch has a delta of 120, so
                // with 3 scroll lines that gives -120 * 3 / 120 = -3, scrolling left by three
                // units. Wheeling toward the user gives +3.
                HorizontalScrollBar.UnitScroll((-context.MouseEventArgs.Delta * SystemInformation.MouseWheelScrollLines) / 120);
                context.Handled = true;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lays the items out using max width
        /// </summary>
        private void PositionVisibleControls()
        {
            int width = 0;
            Point ptPos = MaxAllowableBounds.Location;
            if (ShowHorizontalScrollbar)
            {
                // Shifts the start point left by the scroll amount. Controls scrolled past the
                // left edge get negative offsets, and IsVisible later drops them.
                ptPos.Offset(-HorizontalScrollBar.ScrollDelta, 0);
            }
            // Saved before the timing offset below. Transitions are placed at this row while
            // entries are pushed down beneath them.
            int ypos = ptPos.Y; // The y position needs to stay the same pretty much all the time

            if (ShowTiming)
            {
                // With timing shown, entries drop below the transition row by the transition
                // height plus SPACE_FOR_TRANSITION.
                ptPos.Offset(0, TransitionControl.DEFAULT_TRANSITION_SIZE.Height + SPACE_FOR_TRANSITION);
            }

            /// Matching control and sequenceEntries
			Dictionary<SequenceEntry, SequenceEntryControl> controlContainer = new Dictionary<SequenceEntry, SequenceEntryControl>();

            foreach (SequenceEntryControl control in SequenceEntryControls)
            {
                if (!controlContainer.ContainsKey(control.SequenceEntry))
                {
                    controlContainer.Add(control.SequenceEntry, control);
                }
            }
            
            // The first transition is centred on the starting x, half its width to the left.
            int transitionX = ptPos.X - TransitionControl.DEFAULT_TRANSITION_SIZE.Width / 2;
            SequenceEntryControls.Clear();

            // Used below to tell a trailing storyboard, which gets no extra transition, from one
            // followed by other entries.
            SequenceEntry last = ActiveStoryboard.Sequence.Last;

            /// Layout the sequenceEntryControls
            for (int i = 0, n = ActiveStoryboard.Sequence.Count; i < n; i++)
            {
                SequenceEntry entry = ActiveStoryboard.Sequence.ElementAt(i);

                // Hidden snapshots and storyboards get no control. The transition right after them
                // is skipped as well, by advancing i, so no orphan transition is laid out.
                if (entry is SnapshotSequenceEntry && (entry as SnapshotSequenceEntry).Snapshot.Hidden ||
                    entry is StoryboardSequenceEntry && (entry as StoryboardSequenceEntry).Storyboard.Hidden)
                {
                    if (i + 1 < n && ActiveStoryboard.Sequence.ElementAt(i + 1) is TransitionSequenceEntry)
                        i++;
                    continue;
                }

				Boolean isTransition = entry is TransitionSequenceEntry;

                // Without timing, transitions are skipped entirely, so their controls are not
                // re-added to SequenceEntryControls.
                if (!isTransition || ShowTiming)
                {
                    Point controlPos = ptPos;

                    // Transitions use the saved transitionX and the top row rather than the
                    // running position. They do not advance ptPos, so they overlap the gap between
                    // entries.
                    if (isTransition)
                        controlPos = new Point(transitionX, ypos);

                    Size defSize = GetControlDefaultSize(entry);

                    Rectangle rect = new Rectangle(controlPos, defSize);

                    Boolean isShow = true;

                    /// We don't need transition controls anymore. But to keep the whole items layout
                    if (isTransition && !HasSnapshotBehind(i + 1, ActiveStoryboard.Sequence))
                        isShow = false;

                    LayoutSequenceEntryControl(entry, controlContainer, rect, isShow);

                    if (!isTransition)
                    {
                        // Advances past the control plus SPACING. The next transition is centred
                        // in that gap: its x is the new position minus half the spacing minus half
                        // the transition width.
                        ptPos.Offset(rect.Width + SPACING, 0);
                        width += rect.Width + SPACING; // Sum up x up to max width and count spacing
                        transitionX = ptPos.X - SPACING / 2 - TransitionControl.DEFAULT_TRANSITION_SIZE.Width / 2;
                    }

                    if (ShowTiming)
                    {
                        // Check if we need an extra transition if the sbe is last AND snapshots follow (will be drawn after last action of storyboard)
                        if (entry is StoryboardSequenceEntry && entry != last && HasSnapshotBehind(i + 1, ActiveStoryboard.Sequence))
                        {
                            AddAdditionTransitionForStoryboard(entry as StoryboardSequenceEntry, controlContainer, new Point(transitionX, ypos));
                        }

                        /// Remove last transition If hidden
                        if (entry is StoryboardSequenceEntry && entry == last)
                            RemoveTransitionForStoryboard(entry as StoryboardSequenceEntry, controlContainer);
                    }
                }
            }

            // Removes the trailing SPACING added after the last control, so width spans from the
            // first control's left edge to the last control's right edge.
            width -= SPACING;

            /// Caculate the height
            int height;
            int transitionHeight = 0;
            if (ShowTiming)
                transitionHeight = TransitionControl.DEFAULT_TRANSITION_SIZE.Height + SnapshotAction.DEFAULT_SNAPSHOTACTION_DETAIL_SIZE.Height + SPACE_FOR_TRANSITION;
			else
				transitionHeight = SnapshotAction.DEFAULT_SNAPSHOTACTION_SIZE.Height;

            // Reserves the horizontal scrollbar's height plus 2 pixels below the content.
            int scrollbarHeight = HorizontalScrollBar.Extents.Height + 2;

            if (ShowCaption)
            {
                // The caption sits below the entry rows, after the extra SPACE_FOR_DESCRIPTION,
                // and spans the full allowable width.
                Point captionPos = MaxAllowableBounds.Location;
                transitionHeight += SPACE_FOR_DESCRIPTION;
                captionPos.Offset(0, transitionHeight);
                mDescriptionControl.SetLocation(captionPos);
                mDescriptionControl.SetWidth(MaxAllowableBounds.Width);
                // The content width is raised to at least the caption width, so a wide caption
                // keeps the view from shrinking below it.
                width = (width > mDescriptionControl.Extents.Width) ? width : mDescriptionControl.Extents.Width;

                height = PADDING.Top + transitionHeight + mDescriptionControl.Extents.Height + scrollbarHeight + PADDING.Bottom;
            }
            else
            {
                height = PADDING.Top + transitionHeight + scrollbarHeight + PADDING.Bottom;
            }

            // Only width and height change. The view keeps its current X and Y, and padding on
            // both sides is added to the width.
            Extents = new Rectangle(Extents.X, Extents.Y, width + PADDING.Left + PADDING.Right, height);
        }

        /// <summary>
        /// Layout an sequenceEntryControl to container, located as rectangle.
        /// </summary>
        /// <param name="sequenceEntry">The sequenceEntry to be layout</param>
        /// <param name="container">The owner of current control.</param>
        /// <param name="rectangle">The position, size of current control.</param>
        private void LayoutSequenceEntryControl(SequenceEntry sequenceEntry, Dictionary<SequenceEntry, SequenceEntryControl> container, Rectangle rectangle, bool isShow)
        {
            SequenceEntryControl snapShotButton = null;
            container.TryGetValue(sequenceEntry, out snapShotButton);

            if (isShow && IsVisible(rectangle))
            {
                if (snapShotButton == null)
                {
                    // New controls take their activated flag from the active sheet's active
                    // snapshot entry and their selected flag from the storyboard selection. Reused
                    // controls keep the flags they already have.
                    snapShotButton = CreateControl(sequenceEntry);

                    // Set activated flag of sequenceEntryControl.
                    if (sequenceEntry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry snapSeq = sequenceEntry as SnapshotSequenceEntry;
                        snapShotButton.Activated = snapSeq == (HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
                        // Marks the snapshot as currently represented by a control. The flag is
                        // cleared again when the control is removed below.
                        snapSeq.Snapshot.ShowOnControl = true;
                    }

                    // Adding to the shared map lets later lookups in the same layout pass, such as
                    // RemoveTransitionForStoryboard, find this control.
                    container.Add(sequenceEntry, snapShotButton);

                    // Update selected state of sequenceEntryControl.
                    StoryboardSelectionSet sbSelectionSet = HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
                    if (sbSelectionSet.Contains(new PathedObject(sequenceEntry)))
                    {
                        snapShotButton.Selected = true;
                    }
                }

                //Update the location
                snapShotButton.SetLocation(rectangle.Location);
                SequenceEntryControls.Add(snapShotButton);
            }
            else if (snapShotButton != null)
            {
                // Removing it here matters because SequenceEntryControls was cleared before
                // layout, so this mainly drops a control added earlier in the same pass.
                SequenceEntryControls.Remove(snapShotButton);
                container.Remove(sequenceEntry);

                // update show on control
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry snapSeq = sequenceEntry as SnapshotSequenceEntry;
                    snapSeq.Snapshot.ShowOnControl = false;
                }
            }
        }

        // Add transition for storyboard
        private void AddAdditionTransitionForStoryboard(StoryboardSequenceEntry storyboardSequenceEntry,
                                                        Dictionary<SequenceEntry, SequenceEntryControl> container,
                                                        Point location)
        {
            TransitionSequenceEntry transition = storyboardSequenceEntry.Storyboard.LastTransitionSequenceEntry;

            if (transition != null)
            {
                Rectangle rect = new Rectangle(location, GetControlDefaultSize(transition));

                LayoutSequenceEntryControl(transition, container, rect, true);
            }
        }

        /// <summary>
        /// Removes the storyboard's last transition control from the list and the map if one was
        /// laid out earlier in this pass.
        /// </summary>
        private void RemoveTransitionForStoryboard(StoryboardSequenceEntry storyboardSequenceEntry,
                                                   Dictionary<SequenceEntry, SequenceEntryControl> container)
        {
            TransitionSequenceEntry transition = storyboardSequenceEntry.Storyboard.LastTransitionSequenceEntry;

            if (transition != null)
            {
                SequenceEntryControl control = null;
                container.TryGetValue(transition, out control);
                if (control != null)
                {
                    SequenceEntryControls.Remove(control);
                    container.Remove(transition);

                }
            }

        }

        /// <summary>
        /// Create dedicated control for sequenceEntry.
        /// </summary>
        /// <param name="entry">The sequenceEntry which be created.</param>
        /// <returns></returns>
        private SequenceEntryControl CreateControl(SequenceEntry entry)
        {
            SequenceEntryControl control = null;
            if (entry is SnapshotSequenceEntry)
            {
                control = new SnapshotAction(HeadsUpDisplay, entry as SnapshotSequenceEntry);
            }
            // transitions are stll show but hidden.
            else if (entry is StoryboardSequenceEntry)
            {
                control = new StoryboardAction(HeadsUpDisplay, entry as StoryboardSequenceEntry);
            }
            else if (entry is TransitionSequenceEntry)
            {
                control = new TransitionControl(HeadsUpDisplay, entry as TransitionSequenceEntry);
            }

            return control;
        }

        /// <summary>
        /// Picks the default size by entry type and timing mode. Any other type returns Size.Empty,
        /// which gives a zero rectangle.
        /// </summary>
        private System.Drawing.Size GetControlDefaultSize(SequenceEntry sequenceEntry)
        {

            if (sequenceEntry is SnapshotSequenceEntry)
            {
                if (!ShowTiming)
                {
                    return SnapshotAction.DEFAULT_SNAPSHOTACTION_SIZE;
                }
                else
                {
                    return SnapshotAction.DEFAULT_SNAPSHOTACTION_DETAIL_SIZE;
                }
            }
            else if (sequenceEntry is StoryboardSequenceEntry)
            {
                if (!ShowTiming)
                {
                    return StoryboardAction.DEFAULT_STORYBOARDACTION_SIZE;
                }
                else
                {
                    return StoryboardAction.DEFAULT_STORYBOARDACTION_DETAIL_SIZE;
                }
            }
            else if (sequenceEntry is TransitionSequenceEntry)
            {
                return TransitionControl.DEFAULT_TRANSITION_SIZE;
            }

            return System.Drawing.Size.Empty;
        }

        /// <summary>
        /// Draws all of the snapshot sequenceEntry controls
        /// </summary>
        /// <param name="drawContext">The draw context</param>
        private void DrawSequenceEntryControls(ModelHeadsUpDisplayDrawContext drawContext)
        {
            // Small optimization for times when focus is changing
            List<SequenceEntryControl> clonedSequenceEntryControls = new List<SequenceEntryControl>();

            clonedSequenceEntryControls.AddRange(SequenceEntryControls);

            foreach (SequenceEntryControl control in clonedSequenceEntryControls)
            {
                drawContext.PushHitTestItem(control);
                // Controls not partly visible are drawn whole. Controls crossing an edge are
                // clipped to the part inside MaxAllowableBounds. For example, a control spanning x
                // 90 to 130 with a right bound of 100 is clipped to width 100 − 90 = 10.
                if (!IsPartiallyVisible(control.Extents))
                {
                    control.Draw(drawContext);
                }
                else
                {
                    // Crosses the right edge: the clip starts at the control's left and stops at
                    // the bound.
                    if (control.Extents.Left < MaxAllowableBounds.Right && control.Extents.Right > MaxAllowableBounds.Right)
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
                }

                // Each control is its own hit-test item, so pushes and pops stay balanced
                // whichever branch draws.
                drawContext.PopHitTestItem();
            }


        }

        /// <summary>
        /// Mirrors a model component's selection onto the cross-selectable actions it owns in the
        /// active model sheet's storyboard. It ignores other documents, paths that are not
        /// component instances, and times when action-level selection is active.
        /// </summary>
        private void OnHandleModelSelectionEvent(SelectionEventContext context, bool selected)
        {
            if (context.Document != HeadsUpDisplay.Document)
            {
                return;
            }

            if (StoryboardSelectionSet == null)
            {
                return;
            }

            PathedObject roundPath = PathedObjectUtility.EnsurePathForModel(context.Selection.PathedObject);

            if (null == roundPath || !(roundPath.Object is ComponentInstance))
            {
                return;
            }
            

            IllustrationDocument illustrationDocument = HeadsUpDisplay.Document as IllustrationDocument;
            if (null != illustrationDocument
                && null != illustrationDocument.ActiveModelSheet
                && null != illustrationDocument.ActiveModelSheet.StoryboardSequenceEntry)
            {
                bool bChanged = false;
                // Skipped while the action controller is active, so a selection started from an
                // action does not feed back into action selection.
                if(! mActionSelectionController.Active)
                    bChanged = UpdateSelectionForAction( 
                        illustrationDocument.ActiveModelSheet.StoryboardSequenceEntry, 
                        roundPath.Object as ComponentInstance, selected );

                // Only additions set bChanged. When any action was added, snapshot and storyboard
                // entries are taken out so the storyboard selection holds actions instead of whole
                // entries.
                if (bChanged)
                {
                    // Get a temp container for storyboard entries that are selected
                    List<PathedObject> stBoardPathes = new List<PathedObject>();

                    foreach(PathedObject selectedPath in StoryboardSelectionSet)
                    {
                        if(selectedPath.Object is SnapshotSequenceEntry || selectedPath.Object is StoryboardSequenceEntry)
                            stBoardPathes.Add(selectedPath);
                    }

                    // Remove those stBorad pathes insure that the StoryboardSelectionSet contains only actions after this function.
                    foreach (PathedObject stPath in stBoardPathes)
                    {
                        StoryboardSelectionSet.Remove( stPath );
                    }
                }
            }

        }

        /// <summary>
        /// Walks a storyboard's sequence recursively, into nested storyboards, adding or removing
        /// the path of every cross-selectable action owned by the instance. It returns true only if
        /// at least one path was added. Removals do not count as a change.
        /// </summary>
        private bool UpdateSelectionForAction(StoryboardSequenceEntry storyboardEntry, ComponentInstance matchInstance, bool selected)
        {            
            bool changed = false;

            if (null != storyboardEntry.Storyboard && null != storyboardEntry.Storyboard.Sequence)
            {
                foreach (SequenceEntry entry in storyboardEntry.Storyboard.Sequence)
                {
                    if (entry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;

                        foreach (Autodesk.Catalyst.Components.Interfaces.Actions.Action action in snapshotEntry.Actions)
                        {
                            if (action.CrossSelectionEnabled && action.Owner == matchInstance)
                            {
                                Autodesk.Catalyst.Components.Core.Utility.PathedObject actionPath = ActionSelectionController.BuildPathedObjectForAction(snapshotEntry, action);
                                if (StoryboardSelectionSet != null)
                                {
                                    if (selected)
                                    {
                                        if (!StoryboardSelectionSet.Contains(actionPath))
                                        {
                                            StoryboardSelectionSet.Add(actionPath);
                                            changed = true;
                                        }
                                    }
                                    else if (StoryboardSelectionSet.Contains(actionPath))
                                    {
                                        StoryboardSelectionSet.Remove(actionPath);
                                    }
                                }
                            }
                        }
                    }
                    else if (entry is StoryboardSequenceEntry)
                    {
						bool tempChanged = UpdateSelectionForAction(entry as StoryboardSequenceEntry, matchInstance, selected);
                        // Both operands are evaluated before the OR, so nested storyboards are
                        // always updated even after a change has been found.
                        changed = changed || tempChanged;
                    }
                }
            }
            return changed;
        }

        // Gather the anchors of the selected snapshots/storyboards so the Description Control can display them visually
		// (via a line below this view control)
        private List<System.Drawing.Point> GatherAnchorsForSelectedControls()
        {
            int y = mDescriptionControl.Extents.Top;

			IEnumerable<Point> points = from control in SequenceEntryControls
									  where control.Selected
									  select new Point(control.Extents.X + control.Extents.Width / 2, y);
										
            return points.ToList();
        }

        /// <summary>
        /// This Update sets the current description of the selected items in storyboard view.
        /// If multi descriptions are selected, it shows the "Various" Flage, if no description,
        /// empty text is shown.
        /// </summary>
        private void UpdateDescription()
        {
            // Check if we have a selected Storyboard
            StoryboardSelectionSet sbSelectionSet = HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            if (sbSelectionSet == null)
            {
                return;
            }
            if (sbSelectionSet.Count == 0)
            {
                return;
            }

            string descriptionCollected = string.Empty;
            // When we begin loop, we said there is not any item was collected
            bool isEmptyCollection = false;
            // Loop all selected Sequenceentry, to gether the description
            foreach (PathedObject childPath in sbSelectionSet)
            {
                SnapshotSequenceEntry snapseqentry = childPath.Object as SnapshotSequenceEntry;
                if (snapseqentry != null)
                {
                    if (!isEmptyCollection)
                    {
                        descriptionCollected = snapseqentry.Snapshot.Description;
                        isEmptyCollection = true;
                    }
                    else if (descriptionCollected != snapseqentry.Snapshot.Description)
                    {
                        // After switching to the marker, later entries are compared with the
                        // marker text. For example, descriptions A, A, B give A, A, then the
                        // marker, and the marker stays for any further entry.
                        descriptionCollected = DESCRIPTIONVARY;
                    }
                }

                StoryboardSequenceEntry stbdseqentry = childPath.Object as StoryboardSequenceEntry;
                if (stbdseqentry != null)
                {
                    if (!isEmptyCollection)
                    {
                        descriptionCollected = stbdseqentry.Storyboard.Description;
                        isEmptyCollection = true;
                    }
                    else if (descriptionCollected != stbdseqentry.Storyboard.Description)
                    {
                        descriptionCollected = DESCRIPTIONVARY;
                    }
                }

                TransitionSequenceEntry tsseqentry = childPath.Object as TransitionSequenceEntry;
                if (tsseqentry != null)
                {
                    if (!isEmptyCollection)
                    {
                        descriptionCollected = tsseqentry.Transition.Description;
                        isEmptyCollection = true;
                    }
                    else if (descriptionCollected != tsseqentry.Transition.Description)
                    {
                        descriptionCollected = DESCRIPTIONVARY;
                    }
                }            
            }

            mDescriptionControl.Description = descriptionCollected;
        }

        /// <summary>
        /// Reports whether any visible snapshot appears at or after index from. A visible nested
        /// storyboard is searched from its start, so a snapshot inside it counts too.
        /// </summary>
        private bool HasSnapshotBehind(int from, Autodesk.Catalyst.Components.Framework.Objects.Sequence seq)
        {
            for (int i = from; i < seq.Count; i++)
            {
                SequenceEntry seqEntry = seq.ElementAt(i);

                if (seqEntry is SnapshotSequenceEntry &&
                    !(seqEntry as SnapshotSequenceEntry).Snapshot.Hidden)
                    return true;
                else if (seqEntry is StoryboardSequenceEntry &&
                         !(seqEntry as StoryboardSequenceEntry).Storyboard.Hidden)
                {
                    StoryboardSequenceEntry sbSeqEntry = seqEntry as StoryboardSequenceEntry;
                    if (HasSnapshotBehind(0, sbSeqEntry.Storyboard.Sequence))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reset the active scope. When StoryboardEditor actived. 
        /// </summary>
        private void ResetEditScope()
        {
            HUDs.StoryboardEditor storyboardEditor = HeadsUpDisplay as HUDs.StoryboardEditor;
            if (storyboardEditor != null && storyboardEditor.ActiveView == this && !storyboardEditor.NeedRestoreScope)
            {
                // Restore scope edit type and active scope.
                ScopeEditType scopeEditType = ScopeEditManager.ScopeEditManager.Instance.CurrentScopeEditType;
                storyboardEditor.ScopeEditType = scopeEditType;
                storyboardEditor.NeedRestoreScope = true;

                switch (scopeEditType)
                {
                    case ScopeEditType.FollowingSnapshotsWithinStoryboard:
                    case ScopeEditType.FollowingSnapshotsWithinDocument:
                        //No need to do anything here.
                        break;
                    default:
                        //For every other scope type, Set it to default scope:Snapshots in Current Storyboard.
                        ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.FollowingSnapshotsWithinStoryboard);
                        break;
                }
                // set the stop at first action
                ScopeEditManager.ScopeEditManager.Instance.StopAtFirstAction = true;
            }
        }

        /// <summary>
        /// Finds the action controls whose cross-selectable action is owned by the component in
        /// pathObj. A ComponentInstance owner is compared directly with the path's object. An
        /// occurrence owner's path is first converted to a component scene path and compared with
        /// pathObj.
        /// </summary>
        private List<ActionControl> GetSelectedActionControls(PathedObject pathObj)
        {
            List<ActionControl> result = new List<ActionControl>();
            foreach (SequenceEntryControl seControl in SequenceEntryControls)
            {
                SnapshotAction snapShotControl = seControl as SnapshotAction;

                if (null != snapShotControl)
                {
                    foreach (ActionControl actionControl in snapShotControl.ActionControls)
                    {
                        if (actionControl.Action.CrossSelectionEnabled)
                        {
                            ComponentInstance owner = actionControl.Action.Owner as ComponentInstance;
                            ComponentInstanceOccurrence ownerOcc = actionControl.Action.Owner as ComponentInstanceOccurrence;
                            if (owner != null)
                            {
                                if (owner == pathObj.Object)
                                {
                                    result.Add(actionControl);
                                }
                            }
                            else if( ownerOcc != null )
                            {
                                PathedObject ownerPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath( ownerOcc.Path );
                                if( ownerPath == pathObj )
                                {
                                    result.Add(actionControl);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        #region Event handles for PreSelect feature

        /// <summary>
        /// Vetoes un-pre-selection while the mouse is over a pre-selected action control of the
        /// same component, so its highlight is not dropped while the pointer is still on it.
        /// </summary>
        void selectionEvents_OnSelectionEventUnPreSelectPermitted(SelectionEventQueryContext context)
        {
            /// If the event is not from current document
            if (context.Document != HeadsUpDisplay.Document)
            {
                return;
            }

            /// If the current view is not visible. return directly
            if (!HeadsUpDisplay.IsShowing())
            {
                return;
            }

            PathedObject path = PathedObjectUtility.EnsurePathForModel(context.Selection.PathedObject);

            /// If path is null, so select this path is not for a ComponentInstance.
            /// Then the snapshot action highlight state will not changed.
            if (null == path || !(path.Object is ComponentInstance))
            {
                return;
            }

            /// Get actions for the component.
            /// If the unselected path is a child of a leaf category, let action controls under this action control
            /// responsable the UnPreSelect request
            List<ActionControl> actionControls = GetSelectedActionControls(path);
            foreach (ActionControl actionCtrl in actionControls)
            {
                // Checked only when a mouse context is present. Without it the un-pre-select stays
                // permitted.
                if (actionCtrl.PreSelected && context.MouseEventContext != null)
                {
                    // If the point in current control's range. It should not be Permitted.
                    if (actionCtrl.Extents.Contains(context.MouseEventContext.MouseEventArgs.Location))
                    {
                        context.IsPermitted = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pre-select highlight on the component's action controls and redraws the
        /// active document so the change shows at once.
        /// </summary>
        void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            /// If the event is not from current document
            if (context.Document != HeadsUpDisplay.Document)
            {
                return;
            }

            /// If the current view is not visible. return directly
            if (!HeadsUpDisplay.IsShowing())
            {
                return;
            }

            PathedObject path = PathedObjectUtility.EnsurePathForModel(context.Selection.PathedObject);

            /// If path is null, so select this path is not for a ComponentInstance.
            /// Then the snapshot action highlight state will not changed.
            if (null == path || !(path.Object is ComponentInstance))
            {
                return;
            }

            /// Get actions for the component
            List<ActionControl> actionControls = GetSelectedActionControls(path);
            foreach (ActionControl actionCtrl in actionControls)
            {
                actionCtrl.PreSelected = false;
            }
            Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.Draw();
        }

        /// <summary>
        /// Highlights every action control owned by the pre-selected component, then redraws the
        /// active document.
        /// </summary>
        void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            /// If the event is not from current document
            if (context.Document != HeadsUpDisplay.Document)
            {
                return;
            }

            /// If the current view is not visible. return directly
            if (!HeadsUpDisplay.IsShowing())
            {
                return;
            }

            PathedObject path = PathedObjectUtility.EnsurePathForModel(context.Selection.PathedObject);

            /// If path is null, so select this path is not for a ComponentInstance.
            /// Then the snapshot action highlight state will not changed.
            if (null == path || !(path.Object is ComponentInstance))
            {
                return;
            }

            /// Get actions for the component
            List<ActionControl> actionControls = GetSelectedActionControls(path);
            foreach (ActionControl actionCtrl in actionControls)
            {
                actionCtrl.PreSelected = true;
            }
            Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.Draw();
        }

        /// <summary>
        /// With Ctrl held over an action control, and with at least one item already selected, asks
        /// for additive selection. Without Ctrl the behaviour is left unchanged.
        /// </summary>
        void selectionEvents_OnSelectionEventQueryMultiselect(SelectionEventQueryMultiselectContext context)
        {
            if (context.Document != HeadsUpDisplay.Document)
            {
                return;
            }

            if (context.Selection.PathedObject.Object is Controls.Snapshot.SnapShotAction.ActionControl)
            {
                bool controlPressed = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;
                if (!controlPressed)
                {
                    return;
                }
                int selectionCount = HeadsUpDisplay.Document.SelectionSet.Count;
                if (selectionCount >= 1)
                {
                    context.MultiselectBehavior = SelectionEventQueryMultiselectContext.Behavior.SelectAdditive;
                }
            }
        }

        #endregion

        /// <summary>
        /// Document closed, remove all the event wired.
        /// </summary>
        /// <param name="context"></param>
        void documentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.AfterProcessing)
            {
                /// Check that this document is the document that is being closed.
                /// If so, all the event should unwired.
                if (context.Document == HeadsUpDisplay.Document)
                {
                    UnAdvise();
                }
            }
        }

		/// <summary>
		/// Resource text used as the undo name for description edits.
		/// </summary>
		private static readonly String UNDONAME = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources.TxnModifyDescription;
		/// <summary>
		/// Resource marker shown when the selected entries have different descriptions. Edits whose
		/// trimmed text equals it are not written back.
		/// </summary>
		private static readonly String DESCRIPTIONVARY = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources.DescriptionVary;

        #endregion

        #region EventHandlers
        /// <summary>
        /// This is a callback for DescriptionControl, which occurs when an edit session ends.
        /// We want to set the description on any selected snapshots or storyboards or transitions
        /// The TransactionManager is used to undo, redo each description change separately
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mDescriptionControl_TextEndEdit(object sender, EventArgs e)
        {
            string descr = mDescriptionControl.Description;
            StoryboardSelectionSet sbSelectionSet = HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;

            if (sbSelectionSet == null || sbSelectionSet.Count <= 0)
            {
                return;
            }

            TransactionManager transactionManager = HeadsUpDisplay.Application.TransactionManager;

            // Begin recording undo/redo for each description change
            transactionManager.StartMultiTransaction(HeadsUpDisplay.Document, UNDONAME);

            foreach (PathedObject childPath in sbSelectionSet)
            {
                SnapshotSequenceEntry snapseqentry = childPath.Object as SnapshotSequenceEntry;
                if (snapseqentry != null)
                {
                    // Skipping the DESCRIPTIONVARY marker means leaving a mixed selection's
                    // caption untouched does not overwrite all those entries with the marker.
                    if (snapseqentry.Snapshot != null && snapseqentry.Snapshot.Description != descr && descr.Trim() != DESCRIPTIONVARY)
                    {
                        TransactionForSnapshot tss = new TransactionForSnapshot(transactionManager, snapseqentry.Snapshot);
                        transactionManager.AddToMultiTransaction(tss);
                        snapseqentry.Snapshot.Description = descr;
                        tss.Commit();
                    }
                }
                else
                {
                    StoryboardSequenceEntry stbseqentry = childPath.Object as StoryboardSequenceEntry;
                    if (stbseqentry != null)
                    {
                        if (stbseqentry.Storyboard != null && stbseqentry.Storyboard.Description != descr && descr.Trim() != DESCRIPTIONVARY)
                        {
                            TransactionForStoryboard tss = new TransactionForStoryboard(transactionManager, stbseqentry.Storyboard);
                            transactionManager.AddToMultiTransaction(tss);
                            stbseqentry.Storyboard.Description = descr;
                            tss.Commit();
                        }
                    }
                    else
                    {
                        TransitionSequenceEntry tsseqentry = childPath.Object as TransitionSequenceEntry;
                        if (tsseqentry != null && tsseqentry.Transition != null && tsseqentry.Transition.Description != descr && descr.Trim() != DESCRIPTIONVARY)
                        {
                            TransactionForTransition tss = new TransactionForTransition(transactionManager, tsseqentry.Transition);
                            transactionManager.AddToMultiTransaction(tss);
                            tsseqentry.Transition.Description = descr;
                            tss.Commit();
                        }
                    }
                }
            }

            // Finish the recordings
            transactionManager.EndMultiTransaction();
        }

        /// <summary>
        /// When an action is replaced and its component is selected in the model, swaps the old
        /// action's path in the storyboard selection for the new one. This keeps the
        /// cross-selection pointing at the current action object.
        /// </summary>
        void actionEvents_OnActionUpdated(ActionEventContext context)
        {
            if (context.Document == HeadsUpDisplay.Document &&
                context.Timing == EventContextTiming.AfterProcessing &&
                (context.SnapshotSequenceEntry != null) &&
                (context.InitialAction != null) &&
                (context.FinalAction != null) &&
                (StoryboardSelectionSet != null))
            {
                if (context.FinalAction.Owner is ComponentInstance && context.FinalAction.CrossSelectionEnabled)
                {
                    PathedObject componentPath = ActionSelectionController.BuildPathedObjectForComponentInstance(context.FinalAction.Owner as ComponentInstance);
                    if (HeadsUpDisplay.Document.SelectionSet.Contains(componentPath))
                    {
                        PathedObject initialActionPath = ActionSelectionController.BuildPathedObjectForAction(context.SnapshotSequenceEntry, context.InitialAction);
                        PathedObject actionPath = ActionSelectionController.BuildPathedObjectForAction(context.SnapshotSequenceEntry, context.FinalAction);
                        if (StoryboardSelectionSet.Contains(initialActionPath))
                        {
                            StoryboardSelectionSet.Remove(initialActionPath);
                        }
                        if (!StoryboardSelectionSet.Contains(actionPath))
                        {
                            StoryboardSelectionSet.Add(actionPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the pathed object of an action from the storyboard selection after the action is removed.
        /// </summary>
        /// <param name="context"></param>
        void actionEvents_OnActionRemoved(ActionEventContext context)
        {
            if (context.Document == HeadsUpDisplay.Document &&
                context.Timing == EventContextTiming.AfterProcessing &&
                (context.SnapshotSequenceEntry != null) &&
                (context.FinalAction != null) &&
                (StoryboardSelectionSet != null))
            {
                PathedObject actionPath = ActionSelectionController.BuildPathedObjectForAction(context.SnapshotSequenceEntry, context.FinalAction);
                if (StoryboardSelectionSet.Contains(actionPath))
                {
                    StoryboardSelectionSet.Remove(actionPath);
                }
            }
        }

        /// <summary>
        /// When the document added a action. If the action is bound to a selected component,
        /// update the co-selection state of action to selected.
        /// </summary>
        /// <param name="context"></param>
        void actionEvents_OnActionAdded(ActionEventContext context)
        {
            if (context.Document == HeadsUpDisplay.Document &&
                context.Timing == EventContextTiming.AfterProcessing &&
                (context.SnapshotSequenceEntry != null) &&
                (context.FinalAction != null) &&
                (StoryboardSelectionSet != null))
            {
                if (context.FinalAction.Owner is ComponentInstance && context.FinalAction.CrossSelectionEnabled)
                {
                    PathedObject componentPath = ActionSelectionController.BuildPathedObjectForComponentInstance(context.FinalAction.Owner as ComponentInstance);
                    if (HeadsUpDisplay.Document.SelectionSet.Contains(componentPath))
                    {
                        PathedObject actionPath = ActionSelectionController.BuildPathedObjectForAction(context.SnapshotSequenceEntry, context.FinalAction);
                        if (!StoryboardSelectionSet.Contains(actionPath))
                        {
                            StoryboardSelectionSet.Add(actionPath);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
