/*
 * Runs a storyboard presentation: it flattens the sequence tree into a play list of
 * PresenterSnapshot entries, tracks which entry is active, and holds the application in a
 * presenting mode until Exit. Play must come first; it records the start snapshot, hooks document
 * and selection events, suspends commands and interactors, builds the list and queues a
 * PresenterMessage on the presenter window. Pause and Resume take that message off the queue and
 * put it back, JumpTo and PlayNextSnapshot move mActiveSnapshotIndex, and Exit restores the start
 * snapshot and undoes the hooks. Durations under storyboards marked override are scaled down the
 * tree through mSequenceToNewDuration before their entries are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Messages;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Properties;
using Keys = System.Windows.Forms.Keys;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PresenterManager
{
    public class PresenterPlayManager
    {
        private List<PresenterSnapshot> mPlayList;
        private Application mApplication;
        private Document mDocument;
        private Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs.StoryboardPresenter mPresenter;
        /// <summary>
        /// Position of the active entry in mPlayList; -1 outside a presentation, which is what
        /// IsPlaying tests.
        /// </summary>
        private int mActiveSnapshotIndex;
        /// <summary>
        /// Next value given to PresenterSnapshot.Index; it starts at 0 with an empty list and rises
        /// once per added entry, so each Index equals the entry's list position, which JumpTo and
        /// the scroll bar rely on.
        /// </summary>
        private int mTotalIndex = -1;
        private bool mPlayTransition;
        /// <summary>
        /// Message queued on the presenter window during play; null after uninitialize or once Exit
        /// drops it.
        /// </summary>
        private PresenterMessage mPlayMessage;
        private bool mIsPaused;
        /// <summary>
        /// Progress within the current snapshot or transition; BeginPlaySnapshot,
        /// BeginPlayTransition and PlayNextSnapshot reset it to 0.
        /// </summary>
        private double mdParameter;
        /// <summary>
        /// Snapshot active when Play began; Exit reactivates it and its parent storyboard.
        /// </summary>
        private SnapshotSequenceEntry mStartSnapshot;
        //this stack is used to follow up the storyboard sequence entry’s parrent, those who is override will be marked first.
        private Stack<SequenceEntry> mFollowRout;
        //this dictionary store all the parrent storyboard's relatived sequence's modified duration.
        //We do this so that the children can query their's attribute modified without no knowledge about parrent's duration.
        private Dictionary<SequenceEntry, double> mSequenceToNewDuration;

        public PresenterPlayManager(HUDs.StoryboardPresenter storyboardPresenter, Application application, Document document)
        {
            mPresenter = storyboardPresenter;
            mApplication = application;
            mDocument = document;
        }

        /// <summary>
        /// Enters presenting mode from the sheet's active snapshot; with no document or no active
        /// snapshot it returns before attaching anything, so there is nothing for Exit to undo.
        /// </summary>
        public void Play()
        {
            if (mDocument == null)
                return;

            mStartSnapshot = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;

            if (mStartSnapshot == null)
                return;

            // Attached only once playing goes ahead; Exit removes them.
            mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose += DocumentEvents_OnDocumentEventQueryClose;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += DocumentEvents_OnDocumentEventDeactivated;

            // initialize must precede building, as it creates the collections and resets
            // mTotalIndex to 0.
            initialize();

            BuildPlayList(mStartSnapshot);

            // The start snapshot is missing from the list when it is hidden, since
            // AddSequenceSnapshots skips invisible snapshots, or when the list is empty; play then
            // starts at the first entry.
            mActiveSnapshotIndex = GetIndexFromPlayList(mStartSnapshot);

            // adjust invalid active snapshot
            if (mActiveSnapshotIndex < 0)
                mActiveSnapshotIndex = 0;

            // Pause and Resume later remove and re-add this same instance, so its elapsed time
            // carries over.
            mPlayMessage = new PresenterMessage(mDocument.ActiveSheet.TraitSystem, this);

            mPresenter.Window.MessageQueue.Add(mPlayMessage);

            mApplication.EventManager.SelectionEvents.PushSelectionMode(PresenterSelectionMode.Instance);

            // Everything is suspended first and the presenter's own commands and the help-related
            // ones are re-enabled afterwards; reversing the order would suspend them again.
            mApplication.CommandManager.SuspendAll();
            mDocument.Interactors.SuspendAll();

            UpdateHUDCommand(false);
            //enable some commands.

            Command command = null;
            if (mApplication.CommandManager.Commands.TryGetValue(Names.Commands.CommandHelp, out command))
            {
                command.Suspended = false;
            }

            if (mApplication.CommandManager.Commands.TryGetValue(Names.Commands.CommandCIP, out command))
            {
                command.Suspended = false;
            }

            if (mApplication.CommandManager.Commands.TryGetValue(Names.Commands.CommandWhatIsNew, out command))
            {
                command.Suspended = false;
            }

            if (mApplication.CommandManager.Commands.TryGetValue(Names.Commands.CommandAbout, out command))
            {
                command.Suspended = false;
            }

            mApplication.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted += SelectionEvents_OnSelectionEventSelectAreaPermitted;

            // Escape and Space are bound to the exit and pause/resume commands in every hot-key
            // mode; Exit removes both keys.
            mApplication.HotKeyManager.Add(Globals.ExitCommand, Keys.Escape, HotKeyMode.Always);
            mApplication.HotKeyManager.Add(Globals.PauseResumeCommand, Keys.Space, HotKeyMode.Always);
        }

        /// <summary>
        /// Restarts the presentation with a list built only from the given storyboard, without the
        /// entries that follow it in its ancestors; it reuses the hooks, suspended commands and
        /// collections set up by an earlier Play().
        /// </summary>
        public void Play(StoryboardSequenceEntry parentSB)
        {
            if (parentSB == null)
                return;

            if (mPlayMessage != null)
                mPresenter.Window.MessageQueue.Remove(mPlayMessage);

            // uninitialize clears the list and durations, ends dynamic drawing and clears the
            // paused flag; initialize begins dynamic drawing again and sets both indices to 0, so
            // play restarts unpaused at the first entry.
            uninitialize();

            initialize();

            BuildPlayListFromStoryboard(parentSB);

            mPlayMessage = new PresenterMessage(mDocument.ActiveSheet.TraitSystem, this);

            mPresenter.Window.MessageQueue.Add(mPlayMessage);
            HUDs.StoryboardPresenter.TheStoryboardPresenter.UpdateVerticalScrollbar();
        }

        /// <summary>
        /// Denies every area-selection request while presenting; it is registered at the highest
        /// handler priority.
        /// </summary>
        [EventHandlerPriority(EventHandlerPriorities.Highest)]
        private void SelectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            context.IsPermitted = false;
        }

        /// <summary>
        /// The paused flag is set even when no message exists; the message keeps its elapsed time
        /// and is only taken off the queue, so Resume can continue it.
        /// </summary>
        public void Pause()
        {

            mIsPaused = true;

            if (mPlayMessage != null)
            {
                // store elapsed time
                mPlayMessage.StoreElapsedTime();
                mPresenter.Window.MessageQueue.Remove(mPlayMessage);
            }

        }

        public void Resume()
        {
            mIsPaused = false;

            if (mPlayMessage != null)
            {
                mPlayMessage.ResetElapsedTime();
                mPresenter.Window.MessageQueue.Add(mPlayMessage);
            }
        }

        /// <summary>
        /// Makes pSnapshot active and restarts its display time without a transition. With no
        /// message, for example after Exit, the index is left unchanged. While paused the message
        /// is off the queue, so the snapshot's trait layer is activated directly.
        /// </summary>
        public void JumpTo(PresenterSnapshot pSnapshot)
        {
            BeginPlaySnapshot();

            if (mPlayMessage != null)
            {
                mActiveSnapshotIndex = pSnapshot.Index;
                mPlayMessage.reset();
            }

            if (IsPaused)
            {
                JumpToActiveSnapshot();
            }

            // This refresh can move the scroll bar; PresenterVerticalScrollBar raises
            // ScrollForbidden around its own call to JumpTo so it does not react again.
            HUDs.StoryboardPresenter.TheStoryboardPresenter.UpdateVerticalScrollbar();
        }

        /// <summary>
        /// Out-of-range indices are clamped by the indexer, e.g. -3 becomes 0 and 9 with five
        /// entries becomes 4; an empty list yields null and nothing happens.
        /// </summary>
        public void JumpTo(int index)
        {
            PresenterSnapshot pSnapshot = this[index];
            if (pSnapshot != null)
            {
                JumpTo(pSnapshot);
            }
        }

        /// <summary>
        /// If playing, Pause stores the elapsed time and dequeues the message, which is then
        /// dropped; if already paused it is off the queue. The start snapshot and its storyboard
        /// are then reactivated and the hooks from Play undone; UpdateHUDCommand(true) suspends the
        /// presenter commands again after ResumeAll re-enables everything.
        /// </summary>
        public void Exit()
        {
            if (!mIsPaused)
            {
                Pause();
                mPlayMessage = null;
            }

            //come back to the start snapshot.
            if (mStartSnapshot != null)
            {
                (mDocument.ActiveSheet as IllustrationSheet).ActivateSnapshotSequenceEntry(mStartSnapshot, false);
                (mDocument.ActiveSheet as IllustrationSheet).ActiveStoryboardSequenceEntry = mStartSnapshot.Parent;

            }

            mApplication.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted -= SelectionEvents_OnSelectionEventSelectAreaPermitted;
            mApplication.EventManager.SelectionEvents.PopSelectionMode();

            mApplication.CommandManager.ResumeAll();
            mDocument.Interactors.ResumeAll();

            UpdateHUDCommand(true);

            mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose -= DocumentEvents_OnDocumentEventQueryClose;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= DocumentEvents_OnDocumentEventDeactivated;
            mApplication.HotKeyManager.Remove(Keys.Escape);
            mApplication.HotKeyManager.Remove(Keys.Space);

            // Runs last, resetting both indices to -1 and ending dynamic drawing.
            uninitialize();
        }

        public void BeginPlaySnapshot()
        {
            mPlayTransition = false;

            PlayParameter = 0;
        }

        public void BeginPlayTransition()
        {
            mPlayTransition = true;

            PlayParameter = 0;
        }



        /// <summary>
        /// Advances to the next entry and pauses once it is the last: with three entries, moving
        /// from 0 to 1 keeps playing, and moving from 1 to 2 pauses.
        /// </summary>
        public void PlayNextSnapshot()
        {
            mPlayTransition = false;

            mActiveSnapshotIndex++;

            if (mActiveSnapshotIndex >= Count - 1)
                Pause();
            HUDs.StoryboardPresenter.TheStoryboardPresenter.UpdateVerticalScrollbar();
            PlayParameter = 0;
        }




        public int Count
        {
            get
            {
                if (mPlayList == null)
                    return 0;

                return mPlayList.Count;
            }
        }

        /// <summary>
        /// Clamps into range before reading; with an empty or missing list the clamp gives -1, and
        /// the second check returns null before mPlayList is touched.
        /// </summary>
        public PresenterSnapshot this[int index]
        {
            get
            {
                if (index < 0) index = 0;
                if (index >= Count) index = Count - 1;

                if (index < 0 || index >= mPlayList.Count)
                    return null;

                return mPlayList[index];
            }
        }

        public PresenterSnapshot ActivePresenterSnapshot
        {
            get
            {
                if (mPlayList == null)
                    return null;

                if (mActiveSnapshotIndex < 0 || mActiveSnapshotIndex >= Count)
                    return null;

                return mPlayList[mActiveSnapshotIndex];
            }
        }

        /// <summary>
        /// Null when the active entry is the last one.
        /// </summary>
        public PresenterSnapshot NextPresenterSnapshot
        {
            get
            {
                if (mActiveSnapshotIndex + 1 >= Count)
                    return null;

                return mPlayList[mActiveSnapshotIndex + 1];
            }
        }

        public double PlayParameter
        {
            get
            {
                return mdParameter;
            }
            set
            {
                mdParameter = value;
            }
        }

        /// <summary>
        /// Gets if the play parameter corresponds to a play transition.
        /// </summary>
        public bool IsPlayTransition
        {
            get { return mPlayTransition; }
        }

        public bool IsPlaying
        {
            get
            {
                return mActiveSnapshotIndex >= 0;
            }
        }

        /// <summary>
        /// Same test PlayNextSnapshot uses to pause: true once the last entry is active, and also
        /// for an empty list.
        /// </summary>
        public bool IsPlayFinished
        {
            get
            {
                return mActiveSnapshotIndex >= Count - 1;
            }
        }

        public bool IsPaused
        {
            get
            {
                return mIsPaused;
            }
        }

        /// <summary>
        /// Collections are created on first use only, so later calls keep the instances that
        /// uninitialize clears; dynamic drawing begun here on model documents is ended by
        /// uninitialize.
        /// </summary>
        private void initialize()
        {
            if (mFollowRout == null)
                mFollowRout = new Stack<SequenceEntry>();
            if (mSequenceToNewDuration == null)
                mSequenceToNewDuration = new Dictionary<SequenceEntry, double>();

            if (mPlayList == null)
                mPlayList = new List<PresenterSnapshot>();

            mTotalIndex = 0;
            mActiveSnapshotIndex = 0;
            mPlayTransition = false;

            var document = mDocument as ModelDocument;
            if (document != null)
            {
                document.DefaultModelWindow.BeginDynamicDraw();
            }
        }

        /// <summary>
        /// Needs initialize to have run, since the collections are created there.
        /// </summary>
        private void uninitialize()
        {
            mPlayList.Clear();
            mFollowRout.Clear();
            mSequenceToNewDuration.Clear();
            mPlayMessage = null;
            mTotalIndex = -1;
            mActiveSnapshotIndex = -1;
            mPlayTransition = false;
            mIsPaused = false;

            var document = mDocument as ModelDocument;
            if (document != null)
            {
                document.DefaultModelWindow.EndDynamicDraw();
            }
        }

        /// <summary>
        /// Records scaled durations along the storyboard's ancestry. Walking upward it pushes each
        /// storyboard, keeping the outermost one marked override, or stops at the first one already
        /// in mSequenceToNewDuration. It then scales from that ancestor back down to the given
        /// storyboard, so each level's new duration is known before its children are scaled.
        /// </summary>
        private void PreCheckStoryBoardOverridePrent(StoryboardSequenceEntry storyboard)
        {
            //sreach the StoryboardSequenceEntry's parent, make sure we can catch up the override parent.
            if (storyboard == null)
                return;
            SequenceEntry tOverride = null;
            mFollowRout.Clear();
            do
            {
                if (storyboard.Storyboard.IsOverride)
                    tOverride = storyboard;
                mFollowRout.Push(storyboard);
                //found override storyboard  in duration modified storyboard, do thing it over, 
                //because all parent's duration have been modified.
                if (mSequenceToNewDuration.ContainsKey(storyboard))
                {
                    tOverride = storyboard;
                    break;
                }
                storyboard = storyboard.Parent;
            }
            while (storyboard != null);

            //storyboard has no override parent, do nothing about it.
            if (tOverride == null)
            {
                mFollowRout.Clear();
                return;
            }

            //delete all the elements until meet the override parent. 
            while (mFollowRout.Peek() != tOverride)
            {
                mFollowRout.Pop();
            }

            do
            {
                StoryboardSequenceEntry parent = mFollowRout.Peek() as StoryboardSequenceEntry;
                double duration = parent.Storyboard.Duration;
                if (mSequenceToNewDuration.ContainsKey(parent))
                {
                    duration = mSequenceToNewDuration[parent];
                }
                // Example: Duration 20 against an ActualDuration of 10 gives a scaler of 2, so a
                // child snapshot of 3 is recorded as 6 and a child storyboard of 5 as 10, which
                // the next, inner pass uses as its own duration.
                double durationScaler = duration / parent.Storyboard.ActualDuration;
                foreach (SequenceEntry child in parent.Storyboard.Sequence)
                {
                    // Entries already recorded keep their value, so a later pass over the same
                    // chain does not rescale them.
                    if (!mSequenceToNewDuration.ContainsKey(child))
                    {
                        double dur = 0.0f;
                        if (child is TransitionSequenceEntry)
                        {
                            dur = (child as TransitionSequenceEntry).Transition.Duration * durationScaler;
                        }
                        else if (child is SnapshotSequenceEntry)
                        {
                            dur = (child as SnapshotSequenceEntry).Snapshot.Duration * durationScaler;
                        }
                        else if (child is StoryboardSequenceEntry)
                        {
                            dur = (child as StoryboardSequenceEntry).Storyboard.Duration * durationScaler;
                        }
                        mSequenceToNewDuration.Add(child, dur);

                    }
                }
                mFollowRout.Pop();
            }
            while (mFollowRout.Count > 0);
        }

        /// <summary>
        /// Called for each visible nested storyboard met while adding entries. A storyboard with a
        /// recorded duration passes its scaler to its children; one neither recorded nor override
        /// is left alone, so its children keep their own durations; an override one records its own
        /// Duration first.
        /// </summary>
        private void AssignDurationTimeToChildren(StoryboardSequenceEntry storyboard)
        {
            if (storyboard == null)
                return;

            double duration = storyboard.Storyboard.Duration;

            if (mSequenceToNewDuration.ContainsKey(storyboard))
            {
                duration = mSequenceToNewDuration[storyboard];
            }
            else
            {
                if (!storyboard.Storyboard.IsOverride)
                    return;
                else
                    mSequenceToNewDuration.Add(storyboard, duration);
            }

            double durationScaler = duration / storyboard.Storyboard.ActualDuration;
            foreach (SequenceEntry child in storyboard.Storyboard.Sequence)
            {
                double dur = 0.0f;
                if (child is TransitionSequenceEntry)
                {
                    dur = (child as TransitionSequenceEntry).Transition.Duration * durationScaler;
                }
                else if (child is SnapshotSequenceEntry)
                {
                    dur = (child as SnapshotSequenceEntry).Snapshot.Duration * durationScaler;
                }
                else if (child is StoryboardSequenceEntry)
                {
                    dur = (child as StoryboardSequenceEntry).Storyboard.Duration * durationScaler;
                }
                mSequenceToNewDuration.Add(child, dur);
            }

        }

        /// <summary>
        /// Builds the list from the whole storyboard holding the active snapshot, starting at its
        /// first entry, followed by the entries after that storyboard at each ancestor level up to
        /// the sheet's root storyboard. An empty storyboard returns before any ancestor entries are
        /// added.
        /// </summary>
        private void BuildPlayList(SnapshotSequenceEntry activesnapshot)
        {
            StoryboardSequenceEntry parent = activesnapshot.Parent;

            Sequence sequence = parent.Storyboard.Sequence;

            // Durations must be recorded before entries are added, because AddSequenceSnapshots
            // reads them.
            PreCheckStoryBoardOverridePrent(parent);

            if (sequence.Count == 0)
                return;

            int index = 0;

            if (index == -1)
                return;

            // add all series from the sequence

            AddSequenceSnapshots(sequence, index);

            // add all parent series

            BuildParentSnpashots(parent);
        }


        /// <summary>
        /// Unlike BuildPlayList, only the given storyboard's entries and nested storyboards are
        /// added, not the entries after it in its ancestors.
        /// </summary>
        private void BuildPlayListFromStoryboard(StoryboardSequenceEntry parentSB)
        {
            Sequence sequence = parentSB.Storyboard.Sequence;

            PreCheckStoryBoardOverridePrent(parentSB);

            if (sequence.Count == 0)
                return;

            int index = 0;

            AddSequenceSnapshots(sequence, index);

            // children are processed in the message.
        }

        /// <summary>
        /// Recursion stops at the sheet's root storyboard or at an entry without a parent; each
        /// level runs the override pre-check again so the parent's durations are recorded before
        /// its entries are added.
        /// </summary>
        private void BuildParentSnpashots(StoryboardSequenceEntry storyboard)
        {
            if (storyboard == mDocument.ActiveSheet.StoryboardSequenceEntry)
                return;

            StoryboardSequenceEntry parent = storyboard.Parent;

            if (parent == null)
                return;

            // find index where to begin in the parent sequence

            PreCheckStoryBoardOverridePrent(storyboard);


            // A storyboard not found in its parent's sequence ends the walk; otherwise adding
            // starts one past it, as its own entries are already in the list.
            int index = parent.Storyboard.Sequence.IndexOf(storyboard);

            if (index == -1)
                return;

            // add all series from the start of the parent sequence

            AddSequenceSnapshots(parent.Storyboard.Sequence, index = index + 1);

            // add all parent series

            BuildParentSnpashots(parent);

        }

        private void BuildChildSnapshots(StoryboardSequenceEntry childStoryboard)
        {
            // add all series from the child storyboard

            if (childStoryboard.Storyboard.Sequence.Count == 0)
                return;

            AddSequenceSnapshots(childStoryboard.Storyboard.Sequence, 0);
        }

        /// <summary>
        /// Appends, from beginIndex, one PresenterSnapshot per visible snapshot, using a recorded
        /// duration where one exists. pSnapshot is the latest added entry still without a
        /// transition; a transition attaches to it and clears it, so of two consecutive transitions
        /// only the first is kept, and a transition met before any snapshot in this call is
        /// ignored.
        /// </summary>
        private void AddSequenceSnapshots(Sequence sequence, int beginIndex)
        {
            int index = beginIndex;

            PresenterSnapshot pSnapshot = null;

            while (index < sequence.Count)
            {
                SequenceEntry sequenceentry = sequence.ElementAt(index++);

                bool overrideAttr = false;

                if (mSequenceToNewDuration.ContainsKey(sequenceentry))
                {
                    overrideAttr = true;
                }

                // add snapshot to playlist
                SnapshotSequenceEntry snapshot = sequenceentry as SnapshotSequenceEntry;

                if (snapshot != null && snapshot.Snapshot.Visible)
                {
                    // add snapshot
                    pSnapshot = new PresenterSnapshot();

                    pSnapshot.SnapshotSequenceEntry = snapshot;

                    // Post-increment keeps Index equal to the list position.
                    pSnapshot.Index = mTotalIndex++;

                    //set the exchanged attr.
                    if (overrideAttr)
                        pSnapshot.SnapshotDuration = mSequenceToNewDuration[sequenceentry];
                    else
                        pSnapshot.SnapshotDuration = snapshot.Snapshot.Duration;

                    mPlayList.Add(pSnapshot);
                }

                // add transition to playlist; not every snapshot has a transition (e.g. last
                // in a sequence, or followed by a storyboard)

                TransitionSequenceEntry transition = sequenceentry as TransitionSequenceEntry;

                if (transition != null && pSnapshot != null)
                {
                    pSnapshot.TransitionSequenceEntry = transition;
                    if (overrideAttr)
                        pSnapshot.TransitionDuration = mSequenceToNewDuration[sequenceentry];
                    else
                        pSnapshot.TransitionDuration = transition.Transition.Duration;
                    pSnapshot = null;
                }

                // recurse into storyboard

                StoryboardSequenceEntry storyboard = sequenceentry as StoryboardSequenceEntry;

                if (storyboard != null && storyboard.Storyboard.Visible)
                {
                    // Nested durations are assigned before the nested entries are added, and those
                    // entries are added depth first, so nested snapshots sit in the list where the
                    // storyboard stands in its sequence.
                    AssignDurationTimeToChildren(storyboard);
                    BuildChildSnapshots(storyboard);
                }
            }
        }

        /// <summary>
        /// return the index of the PresenterSnapshot contains the snapshot.
        /// </summary>
        /// <param name="snapshot"></param>
        /// <returns></returns>
        private int GetIndexFromPlayList(SnapshotSequenceEntry snapshot)
        {
            // Matches by reference; -1 when the snapshot was not added, such as a hidden one.
            for (int i = 0; i < mPlayList.Count; i++)
            {
                PresenterSnapshot pSnashot = mPlayList[i];

                if (pSnashot.SnapshotSequenceEntry == snapshot)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Needs an active entry, since ActivePresenterSnapshot is null when the index is out of
        /// range.
        /// </summary>
        private void JumpToActiveSnapshot()
        {
            mDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(ActivePresenterSnapshot.SnapshotSequenceEntry.Snapshot);
        }

        /// <summary>
        /// false enables the presenter's five commands for the presentation and true suspends them
        /// again; Play and Exit call it after SuspendAll and ResumeAll respectively.
        /// </summary>
        private void UpdateHUDCommand(bool bSuspended)
        {
            mApplication.CommandManager.Commands[Globals.ExitCommand].Suspended = bSuspended;
            mApplication.CommandManager.Commands[Globals.PauseResumeCommand].Suspended = bSuspended;
            mApplication.CommandManager.Commands[Globals.PauseCommand].Suspended = bSuspended;
            mApplication.CommandManager.Commands[Globals.ResumeCommand].Suspended = bSuspended;
            mApplication.CommandManager.Commands[Globals.PlayFromBeginingCommand].Suspended = bSuspended;
        }

        /// <summary>
        /// Vetoes each close request while presenting and shows a warning owned by the main window.
        /// </summary>
        private void DocumentEvents_OnDocumentEventQueryClose(DocumentEventQueryCloseContext context)
        {
            TaskDialog dialog = new TaskDialog("task dialog cannot close document");

            dialog.CommonButtons = TaskDialogCommonButtons.Ok;
            dialog.DefaultButton = (int)TaskDialogResult.Ok;
            dialog.AllowDialogCancellation = true;
            dialog.MainInstruction = Resources.CanotClosePresentation;
            dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
            dialog.MainIcon = TaskDialogIcon.Custom;
            dialog.WindowTitle = context.Application.ApplicationInformation.Name;
            dialog.PositionRelativeToWindow = true;
            IntPtr nativehandle = context.Document.Application.MDIParent.Window.Handle;
            dialog.Show(nativehandle);
            context.CanClose = false;
        }

        /// <summary>
        /// Hides the presenter once the document has been deactivated, acting only in the After
        /// timing.
        /// </summary>
        [EventHandlerPriority(EventHandlerPriorities.AboveNormal)]
        private void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                if (mPresenter != null)
                    mPresenter.Hide();
            }
        }


    }
}
