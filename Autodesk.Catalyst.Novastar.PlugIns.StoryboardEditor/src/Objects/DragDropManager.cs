/*
 * Connects the storyboard editor's selection and drag-and-drop events so that storyboard entries,
 * snapshots and snapshot actions can be dragged and dropped to reorder them. A drag begins when a
 * selection drag is permitted and started: the storyboard selection set is pruned, checked against
 * the entry under the cursor, and wrapped in a data object that is also kept in a field. The
 * enter, over, leave and drop handlers read that data back, hit-test the heads-up display to find
 * a target control and drop position, and forward feedback to the Windows shell drop-target
 * helper. On drop, the selected entries are moved inside one multi-transaction; each single move
 * is recorded as a move transaction.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using PathedObject = Autodesk.Catalyst.Components.Core.Utility.PathedObject;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    /// <summary>
    /// Call Advice after construction and UnAdvice before disposal; the handlers depend on the
    /// application's active document and its storyboard editor heads-up display.
    /// </summary>
    public class DragDropManager
    {
        private Application mApplication;
        /// <summary>
        /// The data object built for the most recent drag begun by this manager.
        /// GetDragDataFromContext falls back to it when the native data object does not carry the
        /// wrapped form itself.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Events.DataObject mInnerDataObject;

        public DragDropManager(Application application)
        {
            this.mApplication = application;
        }

        /// <summary>
        /// Subscribes every handler in this class. UnAdvice removes the same eight, so any handler
        /// added here must also be removed there.
        /// </summary>
        public void Advice()
        {
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(this.SelectionEvents_OnSelectionEventDragPermitted);
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventDragBegin += new DragEventContextHandler(this.SelectionEvents_OnSelectionEventDragBegin);
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(this.SelectionEvents_OnSelectionEventSelectAreaPermitted);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventQueryPreviewImage += new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventQueryPreviewImage);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventDrop += new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventDrop);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventEnter += new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventEnter);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventLeave += new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventLeave);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventOver += new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventOver);
        }

        /// <summary>
        /// Unsubscribing with a new delegate works because delegate removal matches on target and
        /// method, not on the delegate instance.
        /// </summary>
        public void UnAdvice()
        {
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(this.SelectionEvents_OnSelectionEventDragPermitted);
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventDragBegin -= new DragEventContextHandler(this.SelectionEvents_OnSelectionEventDragBegin);
            this.mApplication.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(this.SelectionEvents_OnSelectionEventSelectAreaPermitted);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventQueryPreviewImage -= new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventQueryPreviewImage);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventDrop -= new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventDrop);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventEnter -= new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventEnter);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventLeave -= new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventLeave);
            this.mApplication.EventManager.DragAndDropEvents.OnDragEventOver -= new DragAndDropEventContextHandler(this.DragAndDropEvents_OnDragEventOver);
        }

        /// <summary>
        /// Removes from the selection set every sequence entry whose parent is not the active
        /// storyboard, leaving only entries that sit directly in the storyboard now shown. Selected
        /// objects that are not sequence entries, such as actions, stay in the set.
        /// </summary>
        private void PreProcessStoryboardSelectionSet(StoryboardSelectionSet selectionset)
        {
            StoryboardSelectionSet storyboardSelectionSet = new StoryboardSelectionSet(this.mApplication, this.mApplication.ActiveDocument);
            StoryboardSequenceEntry activeStoryboardSequenceEntry = (this.mApplication.ActiveDocument.ActiveSheet as IllustrationSheet).ActiveStoryboardSequenceEntry;
            // Matches are collected into a separate set and removed afterwards, so the set being
            // enumerated is not changed during the loop.
            foreach (PathedObject pathedObject in selectionset)
            {
                SequenceEntry sequenceEntry = pathedObject.Object as SequenceEntry;
                if (sequenceEntry != null && sequenceEntry.Parent != activeStoryboardSequenceEntry)
                    storyboardSelectionSet.Add(pathedObject);
            }
            selectionset.RemoveSet(storyboardSelectionSet);
        }

        /// <summary>
        /// Checks for a sequence control under the mouse and lets the active view decide whether
        /// the given selection may be dragged onto it. Returns false when the active heads-up
        /// display is not the storyboard editor or nothing is hit.
        /// </summary>
        private bool TestIfDragInStoryboardPermitted(StoryboardSelectionSet sbSelectionSet)
        {
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor activeHeadsUpDisplay = this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
            if (activeHeadsUpDisplay == null)
                return false;
            Point mousePos = Cursor.Position;
            Point client = this.mApplication.ActiveDocument.MDIChild.PointToClientWindow(mousePos);
            Point location = Point.Empty;
            // Converts the window-client point into the heads-up display's own coordinates. The
            // boolean result is ignored, so a point outside the display is still hit-tested at
            // whatever location comes back.
            activeHeadsUpDisplay.Occupies(client, out location);
            SequenceEntryControl sequenceControl = this.HitTestSequenceControl(activeHeadsUpDisplay, location);
            return sequenceControl != null && activeHeadsUpDisplay.ActiveView.IsDragAllowed(sbSelectionSet, sequenceControl);
        }

        /// <summary>
        /// Gets the dragged storyboard selection set in two steps. First it finds the wrapping
        /// FormsDataObject, then it reads the selection set out of it. Returns null if the native
        /// object is missing, is not a WinForms DataObject, or holds no selection set.
        /// </summary>
        private StoryboardSelectionSet GetDragDataFromContext(DragAndDropEventContext context)
        {
            System.Runtime.InteropServices.ComTypes.IDataObject nativeDataObject = context.DragAndDropArgs.DataObject.NativeDataObject;
            if (nativeDataObject == null)
                return null;
            System.Windows.Forms.DataObject dataObject = nativeDataObject as System.Windows.Forms.DataObject;
            if (dataObject == null)
                return null;
            FormsDataObject formsDataObject = dataObject.GetData(typeof(FormsDataObject)) as FormsDataObject;
            // When the data object does not contain the wrapper as data, the wrapper stored by the
            // drag-begin handler is used instead.
            if (formsDataObject == null)
                formsDataObject = this.mInnerDataObject as FormsDataObject;
            StoryboardSelectionSet storyboardSelectionSet = null;
            if (formsDataObject != null)
                storyboardSelectionSet = formsDataObject.GetData(typeof(StoryboardSelectionSet)) as StoryboardSelectionSet;
            return storyboardSelectionSet;
        }

        /// <summary>
        /// Moves one storyboard entry to a position in another (or the same) storyboard, then
        /// records and commits a move transaction. The transaction joins the multi-transaction
        /// opened by DoDragDrop, so a drop of several entries undoes as one step.
        /// </summary>
        private void DropStoryboard(StoryboardSequenceEntry originalEntry, StoryboardSequenceEntry parentEntry, int targetIndex)
        {
            if (originalEntry == null)
                return;
            StoryboardSequenceEntry withParent = originalEntry;
            StoryboardSequenceEntry parent = originalEntry.Parent;
            StoryboardSequenceEntry targetEntry = parentEntry;
            int targetIndex1 = targetIndex;
            int index = parent.Storyboard.Sequence.IndexOf(originalEntry);
            // The target index was computed before removal. Inside the same parent, removing the
            // entry shifts every later entry one place left. Example: entry at 2, target 5 gives 4
            // after removal.
            if (parent == targetEntry && targetIndex1 > index)
                --targetIndex1;
            // The entry is removed, reparented, then inserted, so it is in exactly one sequence
            // once these three steps are done.
            parent.Storyboard.Sequence.Remove(originalEntry, false);
            withParent.Parent = targetEntry;
            targetEntry.Storyboard.Sequence.Insert(withParent, targetIndex1);
            // Both entry arguments are the same object, and the original parent and index are
            // captured before the move so the transaction can restore them.
            TransactionForMoveSequenceEntry transaction = new TransactionForMoveSequenceEntry(this.mApplication.TransactionManager, originalEntry, withParent, parent, targetEntry, index, targetIndex1);
            this.mApplication.TransactionManager.AddToMultiTransaction(transaction, false);
            transaction.Commit();
        }

        /// <summary>
        /// Moves a snapshot together with the transition entry that follows it. The snapshot is
        /// moved first and the transition is then reinserted directly after it, each as its own
        /// committed move transaction.
        /// </summary>
        private void DropSnapshot(SnapshotSequenceEntry originalEntry, StoryboardSequenceEntry parentEntry, int targetIndex)
        {
            if (originalEntry == null)
                return;
            IllustrationDocument illustrationDocument = this.mApplication.ActiveDocument as IllustrationDocument;
            IllustrationSheet illustrationSheet = illustrationDocument.ActiveSheet as IllustrationSheet;
            // Snapshots are not moved while the active storyboard is the sheet's top-level
            // storyboard entry.
            if (illustrationDocument.ActiveSheet.StoryboardSequenceEntry == illustrationSheet.ActiveStoryboardSequenceEntry)
                return;
            SnapshotSequenceEntry movedEntry = originalEntry;
            SnapshotSequenceEntry withParent = originalEntry;
            StoryboardSequenceEntry parent = withParent.Parent;
            StoryboardSequenceEntry targetEntry = parentEntry;
            int targetIndex1 = targetIndex;
            int index = parent.Storyboard.Sequence.IndexOf(withParent);
            // Same index correction as in DropStoryboard: a later position inside the same parent
            // loses one slot when the snapshot is removed.
            if (parent == targetEntry && targetIndex1 > index)
                --targetIndex1;
            // The transition is taken as the element directly after the snapshot, before anything
            // is removed.
            TransitionSequenceEntry transition = parent.Storyboard.Sequence.ElementAt(index + 1) as TransitionSequenceEntry;
            TransitionSequenceEntry movedTransition = transition;
            StoryboardSequenceEntry transitionParent = parent;
            StoryboardSequenceEntry transitionTarget = targetEntry;
            parent.Storyboard.Sequence.Remove(withParent, false);
            movedEntry.Parent = targetEntry;
            targetEntry.Storyboard.Sequence.Insert(movedEntry, targetIndex1);
            TransactionForMoveSequenceEntry transaction = new TransactionForMoveSequenceEntry(this.mApplication.TransactionManager, withParent, movedEntry, parent, targetEntry, index, targetIndex1);
            this.mApplication.TransactionManager.AddToMultiTransaction(transaction, false);
            transaction.Commit();
            // The transition's index is read only after the snapshot has left the original parent.
            // In the same sequence this is the snapshot's old index, so the transaction records
            // the real position.
            int transitionIndex = transitionParent.Storyboard.Sequence.IndexOf(transition);
            transitionParent.Storyboard.Sequence.Remove(transition, false);
            // Inserting at the moved snapshot's index plus one keeps the pair adjacent. Example:
            // snapshot lands at 4, so its transition goes to 5.
            int transitionTargetIndex = targetEntry.Storyboard.Sequence.IndexOf(movedEntry) + 1;
            movedTransition.Parent = transitionTarget;
            transitionTarget.Storyboard.Sequence.Insert(movedTransition, transitionTargetIndex);
            TransactionForMoveSequenceEntry transitionTransaction = new TransactionForMoveSequenceEntry(this.mApplication.TransactionManager, transition, movedTransition, transitionParent, transitionTarget, transitionIndex, transitionTargetIndex);
            this.mApplication.TransactionManager.AddToMultiTransaction(transitionTransaction, false);
            transitionTransaction.Commit();
        }

        /// <summary>
        /// Applies a drop to the model. If any snapshot actions are selected, only the actions are
        /// moved, and only onto a snapshot target. Otherwise each selected storyboard or snapshot
        /// entry is placed relative to the target. Either way all moves share one
        /// multi-transaction, so a single undo reverts the drop.
        /// </summary>
        private void DoDragDrop(StoryboardSelectionSet dragSource, SequenceEntry dropTarget, StoryboardDropPosition dropPosition)
        {
            if (dragSource.Count == 0 || dropTarget == null)
                return;
            // Entries are processed in the sorted order, and the position logic below keeps that
            // order at the target.
            List<PathedObject> list = SequenceEntrySelectionController.SortStoryboardSelectionSet(dragSource);
            List<SequenceEntry> sequenceEntryList = new List<SequenceEntry>();
            Dictionary<SnapshotSequenceEntry, IList<Autodesk.Catalyst.Components.Interfaces.Actions.Action>> dictionary = new Dictionary<SnapshotSequenceEntry, IList<Autodesk.Catalyst.Components.Interfaces.Actions.Action>>();
            // Splits the selection into movable sequence entries and actions. Actions are grouped
            // by the snapshot at the start of their path, which owns them.
            foreach (PathedObject pathedObject in list)
            {
                SequenceEntry sequenceEntry = pathedObject.Object as SequenceEntry;
                if (sequenceEntry is StoryboardSequenceEntry || sequenceEntry is SnapshotSequenceEntry)
                    sequenceEntryList.Add(sequenceEntry);
                else if (pathedObject.Object is Autodesk.Catalyst.Components.Interfaces.Actions.Action)
                {
                    // The first object on an action's path is taken as its owning snapshot and
                    // used as the grouping key.
                    SnapshotSequenceEntry first = pathedObject.First as SnapshotSequenceEntry;
                    IList<Autodesk.Catalyst.Components.Interfaces.Actions.Action> actionList = null;
                    if (!dictionary.TryGetValue(first, out actionList))
                    {
                        actionList = new List<Autodesk.Catalyst.Components.Interfaces.Actions.Action>();
                        dictionary[first] = actionList;
                    }
                    actionList.Add(pathedObject.Object as Autodesk.Catalyst.Components.Interfaces.Actions.Action);
                }
            }
            // Once any action is selected, the sequence entries collected above are ignored for
            // this drop.
            if (dictionary.Count != 0)
            {
                SnapshotSequenceEntry sequenceEntry = dropTarget as SnapshotSequenceEntry;
                // Actions can only be dropped on a snapshot. Any other target ends the drop
                // without opening a transaction.
                if (sequenceEntry == null)
                    return;
                this.mApplication.TransactionManager.StartMultiTransaction(this.mApplication.ActiveDocument, Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources.DragAndDropActionTransactionName, null, false);
                foreach (KeyValuePair<SnapshotSequenceEntry, IList<Autodesk.Catalyst.Components.Interfaces.Actions.Action>> pair in dictionary)
                {
                    foreach (Autodesk.Catalyst.Components.Interfaces.Actions.Action action in pair.Value)
                        pair.Key.MoveActionTo(sequenceEntry, action);
                }
                this.mApplication.TransactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel.UndoRootStart);
                // The selection set is cleared after the actions are moved; sequence-entry drops
                // keep their selection.
                dragSource.Clear();
            }
            else
            {
                this.mApplication.TransactionManager.StartMultiTransaction(this.mApplication.ActiveDocument, Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources.DragAndDropTranscationName, null, false);
                int targetIndex = 0;
                SequenceEntry parentEntry = null;
                // The target index and parent are recomputed for each entry against the current
                // model, because earlier moves in this loop have already changed the sequences.
                foreach (SequenceEntry originalEntry in sequenceEntryList)
                {
                    switch (dropPosition)
                    {
                        // Before: each entry is inserted at the target's current index. Since the
                        // target does not change, entries A then B land as A, B, target.
                        case StoryboardDropPosition.Before:
                            targetIndex = dropTarget.Parent.Storyboard.Sequence.IndexOf(dropTarget);
                            parentEntry = dropTarget.Parent;
                            break;
                        // In: the entry is appended at the end of the target storyboard's
                        // sequence. Both branches below compute the same count. If the target is
                        // not a storyboard, the index and parent keep their previous values,
                        // starting at 0 and null.
                        case StoryboardDropPosition.In:
                            StoryboardSequenceEntry sequenceEntry1 = dropTarget as StoryboardSequenceEntry;
                            if (sequenceEntry1 != null)
                            {
                                if (sequenceEntry1.Parent == null)
                                {
                                    targetIndex = sequenceEntry1.Storyboard.Sequence.Count;
                                }
                                else
                                {
                                    int count = sequenceEntry1.Storyboard.Sequence.Count;
                                    targetIndex = count;
                                }
                                parentEntry = sequenceEntry1;
                                break;
                            }
                            break;
                        // After: one past a storyboard target, or two past any other target so the
                        // transition that follows a snapshot stays with it. Example: snapshot
                        // target at 3, so insert at 5.
                        case StoryboardDropPosition.After:
                            if (dropTarget is StoryboardSequenceEntry)
                                targetIndex = dropTarget.Parent.Storyboard.Sequence.IndexOf(dropTarget) + 1;
                            else
                                targetIndex = dropTarget.Parent.Storyboard.Sequence.IndexOf(dropTarget) + 2;
                            parentEntry = dropTarget.Parent;
                            // The next entry is placed after the one just moved, so A then B
                            // dropped after T end as T, A, B rather than T, B, A.
                            dropTarget = originalEntry;
                            break;
                    }
                    // The entry's kind decides whether it moves alone or together with its
                    // following transition.
                    if (originalEntry is StoryboardSequenceEntry)
                        this.DropStoryboard(originalEntry as StoryboardSequenceEntry, parentEntry as StoryboardSequenceEntry, targetIndex);
                    else if (originalEntry is SnapshotSequenceEntry)
                        this.DropSnapshot(originalEntry as SnapshotSequenceEntry, parentEntry as StoryboardSequenceEntry, targetIndex);
                }
                this.mApplication.TransactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel.UndoRootStart);
            }
        }

        /// <summary>
        /// Runs the hit test for the drag, then updates the editor view's drop indicator. The
        /// indicator is hidden first and shown again only when a sequence entry control is under
        /// the cursor; the view's OnDragOver may also adjust the drop position by reference.
        /// </summary>
        private DragDropEffects TestHitItemApplyVisualEffect(StoryboardSelectionSet sbSelectionSet, Point cursorPosition, out Autodesk.Catalyst.Components.OverlayControls.Controls.Control control, out StoryboardDropPosition dropPosition)
        {
            DragDropEffects dragdropEffects = this.TestHitItemApplyVisualEffectHelper(sbSelectionSet, cursorPosition, out control, out dropPosition);
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = null;
            // Takes the first storyboard editor among the window's heads-up displays, whether or
            // not it is the active one.
            foreach (HeadsUpDisplay headsUpDisplay in this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
                if (headsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                {
                    storyboardEditor = headsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                    break;
                }
            }
            storyboardEditor.ActiveView.ShowDropIndicator = false;
            if (control != null && control is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.SequenceEntryControl)
            {
                Point client = this.mApplication.ActiveDocument.MDIChild.PointToClientWindow(cursorPosition);
                Point location = Point.Empty;
                storyboardEditor.Occupies(client, out location);
                storyboardEditor.ActiveView.OnDragOver(client, location, control, dragdropEffects, ref dropPosition);
            }
            return dragdropEffects;
        }

        /// <summary>
        /// Finds the control and drop position for the cursor and asks the active view which drag
        /// effect applies. The view receives the control and position by reference and may replace
        /// them, for example with a breadcrumb.
        /// </summary>
        private DragDropEffects TestHitItemApplyVisualEffectHelper(StoryboardSelectionSet sbSelectionSet, Point cursorPosition, out Autodesk.Catalyst.Components.OverlayControls.Controls.Control control, out StoryboardDropPosition dropPosition)
        {
            dropPosition = StoryboardDropPosition.After;
            control = null;
            Point client = this.mApplication.ActiveDocument.MDIChild.PointToClientWindow(cursorPosition);
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = null;
            foreach (HeadsUpDisplay headsUpDisplay in this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
                if (headsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                {
                    storyboardEditor = headsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                    break;
                }
            }
            Point location = Point.Empty;
            storyboardEditor.Occupies(client, out location);
            HeadsUpDisplayItem hitItem = storyboardEditor.GetHitItem(location);
            IllustrationDocument illustrationDocument = this.mApplication.ActiveDocument as IllustrationDocument;
            bool sequenceField = false;
            control = this.HitTestSequenceControl(storyboardEditor, location);
            // The cursor is in a gap between controls. The code probes 4 pixels left and right: a
            // control to the left means dropping after it, one to the right means before it.
            // Example: cursor at x=100 with a thumbnail covering x=96 gives After that thumbnail.
            if (control == null)
            {
                Point point1 = new Point(location.X, location.Y);
                Point point2 = new Point(location.X, location.Y);
                point1.Offset(-4, 0);
                point2.Offset(4, 0);
                Autodesk.Catalyst.Components.OverlayControls.Controls.Control control1 = this.HitTestSequenceControl(storyboardEditor, point1);
                if (control1 != null)
                {
                    control = control1;
                    dropPosition = StoryboardDropPosition.After;
                }
                else
                {
                    control = this.HitTestSequenceControl(storyboardEditor, point2);
                    dropPosition = StoryboardDropPosition.Before;
                }
                // Tells the view that the position came from the gap probe rather than a direct
                // hit. If neither probe hits, the control stays null with position Before.
                sequenceField = true;
            }
            return storyboardEditor.ActiveView.GetDragDropEffects(sbSelectionSet, illustrationDocument.ActiveSheet.StoryboardSequenceEntry, sequenceField, hitItem, ref control, ref dropPosition);
        }

        /// <summary>
        /// Maps a hit heads-up display item to the sequence-entry control that owns it. Which item
        /// kinds are recognised depends on whether the active view is the thumbnail, detail or
        /// action view. Returns null for a null editor, no hit, or any other item kind.
        /// </summary>
        private Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.SequenceEntryControl HitTestSequenceControl(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor, Point storyboardClientPos)
        {
            if (storyboardEditor == null)
                return null;
            HeadsUpDisplayItem hitItem = storyboardEditor.GetHitItem(storyboardClientPos);
            if (hitItem != null)
            {
                // In the thumbnail view, the image and the left and right parts of an entry all
                // resolve to that entry's control, so the whole thumbnail acts as one target.
                if (storyboardEditor.ActiveView is StoryboardThumbnailView)
                {
                    StoryboardThumbnailImage storyboardThumbnailImage = hitItem as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail.StoryboardThumbnailImage;
                    if (storyboardThumbnailImage != null)
                        return storyboardThumbnailImage.StoryboardSequenceEntryControl;
                    Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail.SnapshotThumbnailImage snapshotThumbnailImage = hitItem as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail.SnapshotThumbnailImage;
                    if (snapshotThumbnailImage != null)
                        return snapshotThumbnailImage.SnapshotSequenceEntryControl;
                    StoryboardThumbnailLeft storyboardThumbnailLeft = hitItem as StoryboardThumbnailLeft;
                    if (storyboardThumbnailLeft != null)
                        return storyboardThumbnailLeft.StoryboardSequenceEntryControl;
                    StoryboardThumbnailRight storyboardThumbnailRight = hitItem as StoryboardThumbnailRight;
                    if (storyboardThumbnailRight != null)
                        return storyboardThumbnailRight.StoryboardSequenceEntryControl;
                }
                else if (storyboardEditor.ActiveView is StoryboardDetailView)
                {
                    Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail.SnapshotDetailImage snapshotDetailImage = hitItem as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail.SnapshotDetailImage;
                    if (snapshotDetailImage != null)
                        return snapshotDetailImage.SnapshotSequenceEntryControl;
                    Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail.StoryboardDetailImage storyboardDetailImage = hitItem as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail.StoryboardDetailImage;
                    if (storyboardDetailImage != null)
                        return storyboardDetailImage.StoryboardSequenceEntryControl;
                    StoryboardDetailLeft storyboardDetailLeft = hitItem as StoryboardDetailLeft;
                    if (storyboardDetailLeft != null)
                        return storyboardDetailLeft.StoryboardSequenceEntryControl;
                    StoryboardDetailRight storyboardDetailRight = hitItem as StoryboardDetailRight;
                    if (storyboardDetailRight != null)
                        return storyboardDetailRight.StoryboardSequenceEntryControl;
                }
                else if (storyboardEditor.ActiveView is StoryboardActionView)
                {
                    // In the action view, the header and text resolve to their action control and
                    // the container resolves to its snapshot action; all of these are returned as
                    // sequence entry controls.
                    ActionControlHeader actionControlHeader = hitItem as ActionControlHeader;
                    if (actionControlHeader != null)
                        return actionControlHeader.ActionControl;
                    ActionControlText actionControlText = hitItem as ActionControlText;
                    if (actionControlText != null)
                        return actionControlText.ActionControl;
                    SnapshotActionsContainer actionsContainer = hitItem as SnapshotActionsContainer;
                    if (actionsContainer != null)
                        return actionsContainer.SnapshotAction;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a native drag when a selection drag begins in the storyboard editor. The
        /// selection is pruned to the active storyboard and must be over a draggable target. The
        /// data object is stored for later lookup, the preview image is requested, and only then is
        /// the drag started.
        /// </summary>
        private void SelectionEvents_OnSelectionEventDragBegin(DragEventContext context)
        {
            if (!(this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor))
                return;
            // The storyboard selection set is looked up by its fixed name in the document's
            // selection sets.
            StoryboardSelectionSet sbSelectionSet = this.mApplication.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            if (sbSelectionSet.Count == 0)
                return;
            // Pruning happens before the permission test, so the view judges only entries of the
            // active storyboard.
            this.PreProcessStoryboardSelectionSet(sbSelectionSet);
            if (!this.TestIfDragInStoryboardPermitted(sbSelectionSet))
                return;
            FormsDataObject formsDataObject = new FormsDataObject(new System.Windows.Forms.DataObject(sbSelectionSet));
            // Keeping the wrapper lets GetDragDataFromContext recover the selection even when the
            // native data object does not expose it.
            this.mInnerDataObject = formsDataObject;
            NativeDragAndDropArgs dragAndDropArgs = new NativeDragAndDropArgs(context.Sender, formsDataObject.NativeDataObject);
            DragAndDropEventContext andDropEventContext = new DragAndDropEventContext(this.mApplication, dragAndDropArgs);
            // The preview is queried before the drag starts, so the preview handler can set the
            // drag image in time for the drag itself.
            this.mApplication.EventManager.DragAndDropEvents.FireQueryDragPreviewImage(andDropEventContext);
            this.mApplication.EventManager.DragAndDropEvents.ProcessDragDropBegin(dragAndDropArgs);
        }

        /// <summary>
        /// Grants a drag only when the storyboard editor is active, selections are given, and the
        /// storyboard selection set is non-empty after the loop below.
        /// </summary>
        private void SelectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (!(this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor) || context.Selections == null)
                return;
            // A drag that starts on an action's header or text selects its action control before
            // the storyboard selection set is checked.
            foreach (Autodesk.Catalyst.Components.Framework.Objects.Selection selection in context.Selections)
            {
                if (selection.PathedObject.Object is ActionControlHeader)
                    (selection.PathedObject.Object as ActionControlHeader).ActionControl.Select();
                else if (selection.PathedObject.Object is ActionControlText)
                    (selection.PathedObject.Object as ActionControlText).ActionControl.Select();
            }
            if ((this.mApplication.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet).Count == 0)
                return;
            context.IsPermitted = true;
        }

        /// <summary>
        /// Renders the dragged items into a bitmap cropped to their combined bounds and hands it to
        /// the drag as its preview. Returns without a preview if there is no drag data or no drag
        /// items, or if the combined bounds are empty.
        /// </summary>
        private void DragAndDropEvents_OnDragEventQueryPreviewImage(DragAndDropEventContext context)
        {
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor activeHeadsUpDisplay = this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
            StoryboardView storyboardView = null;
            if (activeHeadsUpDisplay != null)
                storyboardView = activeHeadsUpDisplay.ActiveView;
            StoryboardSelectionSet dragData = this.GetDragDataFromContext(context);
            if (dragData == null)
                return;
            // The view decides which of its items stand for the dragged selection.
            List<HeadsUpDisplayItem> dragItems = storyboardView.GetDragItems(dragData);
            if (dragItems.Count == 0)
                return;
            Rectangle rectangle = Rectangle.Empty;
            // The first extent is taken as-is, because a union with Rectangle.Empty would stretch
            // the bounds to include the origin.
            foreach (Autodesk.Catalyst.Components.OverlayControls.Controls.Control control in dragItems)
                rectangle = rectangle.IsEmpty ? control.Extents : Rectangle.Union(rectangle, control.Extents);
            if (rectangle.IsEmpty)
                return;
            IllustrationDocument document = ((HeadsUpDisplay)activeHeadsUpDisplay).Document as IllustrationDocument;
            // Thumbnails are refreshed first so that the drawn items show current content.
            document.UpdateThumbnails();
            int width = document.DefaultModelWindow.Size.Width;
            int height = document.DefaultModelWindow.Size.Height;
            // Negative offsets are clamped to 0 without shrinking the size. Example: (-10, 5,
            // 50×40) becomes (0, 5, 50×40).
            if (rectangle.X < 0)
                rectangle.X = 0;
            if (rectangle.Y < 0)
                rectangle.Y = 0;
            // The canvas is at least the model window's size and grows to cover the crop
            // rectangle, so Clone does not read outside the image. Example: an 800-wide window
            // with a rectangle ending at 900 gives a 900-wide canvas.
            if (width < rectangle.Width + rectangle.X)
                width = rectangle.Width + rectangle.X;
            if (height < rectangle.Height + rectangle.Y)
                height = rectangle.Height + rectangle.Y;
            Bitmap image = document.DefaultModelWindow.DrawImage((Autodesk.Catalyst.Components.Interfaces.Display.IView)document.ActiveModelSheet.Scene.View, document.ActiveModelSheet, dragItems, width, height);
            // Only the cropped area is kept as a 24-bit copy; the full-size render is disposed at
            // once. The drop handler disposes this preview.
            Bitmap bitmap = image.Clone(rectangle, PixelFormat.Format24bppRgb);
            image.Dispose();
            context.DragAndDropArgs.Preview = bitmap;
        }

        /// <summary>
        /// On each drag move, computes the drop effect and feedback, passes the effect to the shell
        /// helper, replays the position as a mouse move in client coordinates, and redraws the
        /// document. Nothing happens if the drag carries no storyboard selection.
        /// </summary>
        private void DragAndDropEvents_OnDragEventOver(DragAndDropEventContext context)
        {
            Point mousePos = Cursor.Position;
            Win32Point win32Point;
            win32Point.x = mousePos.X;
            win32Point.y = mousePos.Y;
            // A new shell drop-target helper object is created on every call; the shell keeps the
            // drag image state, not this object.
            IDropTargetHelper dropTargetHelper = (IDropTargetHelper)new DragDropHelper();
            StoryboardSelectionSet dragData = this.GetDragDataFromContext(context);
            if (dragData == null)
                return;
            Autodesk.Catalyst.Components.OverlayControls.Controls.Control control = null;
            StoryboardDropPosition dropPosition = StoryboardDropPosition.After;
            // The hit test also updates the view's drop indicator, and its effect becomes the
            // drag's reported effect.
            context.DragAndDropArgs.Effects = this.TestHitItemApplyVisualEffect(dragData, mousePos, out control, out dropPosition);
            dropTargetHelper.DragOver(ref win32Point, (int)context.DragAndDropArgs.Effects);
            Point client = this.mApplication.ActiveDocument.MDIChild.PointToClientWindow(mousePos);
            // A synthetic move with no buttons lets mouse-move listeners, such as hover handling,
            // follow the cursor while the native drag holds the mouse.
            context.Application.EventManager.MouseEvents.FireMouseMove(new MouseEventContext(context.Application, context.Application.EventManager.DragAndDropEvents, new System.Windows.Forms.MouseEventArgs(MouseButtons.None, 1, client.X, client.Y, 1)));
            context.Document.Draw(true);
        }

        /// <summary>
        /// Clears the shell drag image and hides the drop indicator when the cursor leaves. Returns
        /// quietly if no storyboard editor display exists.
        /// </summary>
        private void DragAndDropEvents_OnDragEventLeave(DragAndDropEventContext context)
        {
            ((IDropTargetHelper)new DragDropHelper()).DragLeave();
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = null;
            foreach (HeadsUpDisplay headsUpDisplay in this.mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
                if (headsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                {
                    storyboardEditor = headsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                    break;
                }
            }
            if (storyboardEditor == null)
                return;
            storyboardEditor.ActiveView.ShowDropIndicator = false;
        }

        /// <summary>
        /// Sets the effect to Copy and tells the shell helper the drag entered the document's
        /// client window, so it can show the drag image. The effect stays Copy even when no
        /// storyboard data is found.
        /// </summary>
        private void DragAndDropEvents_OnDragEventEnter(DragAndDropEventContext context)
        {
            context.DragAndDropArgs.Effects = DragDropEffects.Copy;
            Point mousePos = Cursor.Position;
            Win32Point win32Point;
            win32Point.x = mousePos.X;
            win32Point.y = mousePos.Y;
            IDropTargetHelper dropTargetHelper = (IDropTargetHelper)new DragDropHelper();
            StoryboardSelectionSet dragData = this.GetDragDataFromContext(context);
            if (dragData == null)
                return;
            // The helper needs the window handle and native data object to locate and draw the
            // drag image.
            dropTargetHelper.DragEnter(context.Document.DefaultWindow.MDIChild.Window.ClientWindow.Handle, context.DragAndDropArgs.DataObject.NativeDataObject, ref win32Point, (int)context.DragAndDropArgs.Effects);
        }

        /// <summary>
        /// Completes a drop. It repeats the hit test, moves the model if a target and a non-None
        /// effect were found, then reports the final effect to the shell and tidies up the editor.
        /// </summary>
        private void DragAndDropEvents_OnDragEventDrop(DragAndDropEventContext context)
        {
            Point mousePos = Cursor.Position;
            Win32Point win32Point;
            win32Point.x = mousePos.X;
            win32Point.y = mousePos.Y;
            IDropTargetHelper dropTargetHelper = (IDropTargetHelper)new DragDropHelper();
            StoryboardSelectionSet dragData = this.GetDragDataFromContext(context);
            if (dragData == null)
                return;
            Autodesk.Catalyst.Components.OverlayControls.Controls.Control control = null;
            StoryboardDropPosition dropPosition = StoryboardDropPosition.After;
            DragDropEffects effects = this.TestHitItemApplyVisualEffect(dragData, mousePos, out control, out dropPosition);
            // Hit testing is repeated here rather than reusing the last drag-over result, so the
            // drop follows the cursor's final position.
            if (control != null && effects != DragDropEffects.None)
            {
                SequenceEntry dropTarget = null;
                // A breadcrumb carries its storyboard entry in its Tag. Other targets are sequence
                // entry controls holding their entry, and any other control leaves the target
                // null, which DoDragDrop ignores.
                if (control is BreadCrumb)
                    dropTarget = (control as BreadCrumb).Tag as StoryboardSequenceEntry;
                else if (control is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.SequenceEntryControl)
                    dropTarget = (control as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.SequenceEntryControl).SequenceEntry;
                this.DoDragDrop(dragData, dropTarget, dropPosition);
            }
            // The effect is reported even when nothing was moved, so None tells the source the
            // drop was refused.
            context.DragAndDropArgs.Effects = effects;
            dropTargetHelper.Drop(context.DragAndDropArgs.DataObject.NativeDataObject, ref win32Point, (int)context.DragAndDropArgs.Effects);
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = null;
            foreach (HeadsUpDisplay headsUpDisplay in context.Document.DefaultWindow.HeadsUpDisplays)
            {
                if (headsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                {
                    storyboardEditor = headsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                    break;
                }
            }
            // Without a storyboard editor display, the indicator, preview and highlight cleanup
            // below is skipped.
            if (storyboardEditor == null)
                return;
            StoryboardView activeView = storyboardEditor.ActiveView;
            activeView.ShowDropIndicator = false;
            // Releases the cropped preview bitmap created by the preview handler.
            if (context.DragAndDropArgs.Preview != null)
                context.DragAndDropArgs.Preview.Dispose();
            context.Document.HighlightSet.Clear();
        }

        /// <summary>
        /// Rubber-band area selection is allowed only where a drag would not be, so pressing on a
        /// draggable entry starts a drag instead of an area selection.
        /// </summary>
        private void SelectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            StoryboardSelectionSet sbSelectionSet = this.mApplication.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            // The selection set is not pruned here, unlike at drag begin, so the view judges the
            // full storyboard selection.
            context.IsPermitted = !this.TestIfDragInStoryboardPermitted(sbSelectionSet);
        }
    }
}
