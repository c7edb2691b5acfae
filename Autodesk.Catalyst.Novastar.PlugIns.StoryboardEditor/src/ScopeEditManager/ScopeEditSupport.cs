/*
 * Tracks scope-edit sessions for one document and, when a session ends, carries the trait changes
 * made to the active snapshot over to a set of other snapshots chosen by the current scope type.
 * Advise subscribes to sequence and scope-edit events, and UnAdvise removes them. Setting
 * CurrentScopeEditType rebuilds the scoped list and lookup dictionary, and sequence add and remove
 * events keep them current. The outermost begin event stores a transient clone of the active
 * snapshot and can open transactions. The matching end compares that clone with the snapshot's
 * current traits and applies the differences to the scoped snapshots, while abort discards the
 * clone.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

// In place Snapshot Edit Support


using Resources = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager
{
    /// <summary>
    /// Encapsulates ScopeEdit functionality for StoryboardEditor.
    /// It is intended that the main ScopeEdit class will host an instance of this
    /// class, but may also directly use its public interface.
    /// </summary>
    class ScopeEditSupport
    {
        private Application mApplication;
        private Document mDocument;
        /// <summary>
        /// Baseline for a session: a transient clone of the active snapshot taken at the outermost
        /// begin. Both end and abort clear it and set it to null.
        /// </summary>
        private TraitLayer mInitialTraitLayer;
        /// <summary>
        /// Last active sequence entry seen; CheckScopeEditType compares the sheet's current active
        /// entry against it to detect a switch.
        /// </summary>
        private SnapshotSequenceEntry mActiveSnapshotSequence;

        /// <summary>
        /// Set when begin opened a multi-transaction, so that exactly one of end or abort closes
        /// it.
        /// </summary>
        private bool mMultiTransactionStarted;
        /// <summary>
        /// Nesting depth of begin events for this document; only the transition 0 to 1 sets up and
        /// only the return to 0 applies or aborts.
        /// </summary>
        private int mScopeEditActiveCount;

        /// <summary>
        /// Ordered scoped snapshots, iterated by ApplyToScopedSnapshots; StopAtFirstAction depends
        /// on this order.
        /// </summary>
        private List<Snapshot> mScopedSnapshots;
        /// <summary>
        /// Maps each scoped snapshot to itself for fast IsScoped lookups; it must always hold the
        /// same snapshots as mScopedSnapshots.
        /// </summary>
        private Dictionary<Snapshot, Snapshot> mScopedSnapshotDic;
        /// <summary>
        /// SnapshotOnly means no other snapshot is affected and both scoped collections stay empty.
        /// </summary>
        private ScopeEditType mScopeEditType = ScopeEditType.SnapshotOnly;

        /// <summary>
        /// Created at begin when the client asks for transactions, and committed at end after the
        /// scoped changes are applied.
        /// </summary>
        private TransactionForTraitSystemState mTransactionForTraitSystemState;
        private TransactionForSnapshot mTransactionForSnapshot;

        #region Construction

        /// <summary>
        /// Subscribes to nothing; Advise must be called before any events are handled.
        /// </summary>
        public ScopeEditSupport(Application app, Document doc)
        {
            Application = app;
            Document = doc;

            mScopedSnapshots = new List<Snapshot>();
            mScopedSnapshotDic = new Dictionary<Snapshot, Snapshot>();
        }
        #endregion

        #region Access Functions

        public Application Application
        {
            get { return mApplication; }
            set { mApplication = value; }
        }

        public Document Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        #endregion

        #region Abstract Functions

        /// <summary>
        /// Call UnAdvise against the same Application to detach; the handlers are instance methods,
        /// so the event sources keep this object reachable until then.
        /// </summary>
        public void Advise()
        {
            var sequencEvents = Application.EventManager.SequenceEvents;
            sequencEvents.OnSequenceEntryRemoved += sequenceEvents_OnSequenceEntryRemoved;
            sequencEvents.OnSequenceEntryAdded += sequenceEvents_OnSequenceEntryAdded;

            var scopeEvents = Application.EventManager.ScopeEditEvents;
            scopeEvents.OnScopeEditEventBegin += scopeEvents_OnBeginScopeEdit;
            scopeEvents.OnScopeEditEventEnd += scopeEvents_OnEndScopeEdit;
            scopeEvents.OnScopeEditEventAbort += scopeEvents_OnScopeEditEventAbort;
        }

        public void UnAdvise()
        {
            var sequencEvents = Application.EventManager.SequenceEvents;
            sequencEvents.OnSequenceEntryRemoved -= sequenceEvents_OnSequenceEntryRemoved;
            sequencEvents.OnSequenceEntryAdded -= sequenceEvents_OnSequenceEntryAdded;

            var scopeEvents = Application.EventManager.ScopeEditEvents;
            scopeEvents.OnScopeEditEventBegin -= scopeEvents_OnBeginScopeEdit;
            scopeEvents.OnScopeEditEventEnd -= scopeEvents_OnEndScopeEdit;
            scopeEvents.OnScopeEditEventAbort -= scopeEvents_OnScopeEditEventAbort;
        }

        public ScopeEditType CurrentScopeEditType
        {
            get
            {
                return mScopeEditType;
            }
            // The setter always re-records the active entry and rebuilds the scoped collections,
            // even when the value is unchanged. The sequence-added handler relies on this by
            // assigning the current value.
            set
            {
                mScopeEditType = value;

                RecordLatestReactActivedSnapshot();
                CollectScopedSnapshots();
            }
        }

        /// <summary>
        /// True only when scoping is on, the entry is not null, it is not the active entry, and its
        /// snapshot is scoped. CheckScopeEditType may reset the type to SnapshotOnly first, which
        /// empties the collections, so IsScoped then returns false.
        /// </summary>
        public bool IsShowScopeEditIndicator(SnapshotSequenceEntry snapSequenceEntry)
        {
            if (CurrentScopeEditType == ScopeEditType.SnapshotOnly)
            {
                return false;
            }

            CheckScopeEditType();

            if (snapSequenceEntry == null)
            {
                return false;
            }

            // Assumes the active sheet is an IllustrationSheet; the active entry itself never gets
            // the indicator.
            SnapshotSequenceEntry activeEntry = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
            if (activeEntry == null || activeEntry == snapSequenceEntry)
            {
                return false;
            }
           
            return IsScoped(snapSequenceEntry.Snapshot);
        }

        /// <summary>
        /// Looks up the dictionary rather than scanning the list.
        /// </summary>
        public bool IsScoped(Snapshot snapshot)
        {
            return mScopedSnapshotDic.ContainsKey(snapshot);
        }

        /// <summary>
        /// Returns the live list, so callers see later rebuilds and removals.
        /// </summary>
        public List<Snapshot> ScopedSnapshots
        {
            get
            {
                return mScopedSnapshots;
            }
        }

        /// <summary>
        /// Chooses between the ordered, stop-early propagation and the apply-to-all propagation in
        /// ApplyToScopedSnapshots.
        /// </summary>
        public bool StopAtFirstAction
        {
            get;
            set;
        }

        #endregion

        #region Component Events

        /// <summary>
        /// Acts only after the removal has completed and only for this document, dropping the
        /// removed snapshot from both collections together.
        /// </summary>
        void sequenceEvents_OnSequenceEntryRemoved(SequenceEventContext context)
        {
            if (context.Timing != EventContextTiming.AfterOperationCompleted)
            {
                return;
            }
            if (context.Document != mDocument)
            {
                return;
            }
            SnapshotSequenceEntry seqEntry = context.SequenceEntry as SnapshotSequenceEntry;
            if (seqEntry != null && IsScoped(seqEntry.Snapshot))
            {
                mScopedSnapshots.Remove(seqEntry.Snapshot);
                mScopedSnapshotDic.Remove(seqEntry.Snapshot);
            }
        }

        /// <summary>
        /// Reassigning the current type rebuilds the scope, so a newly added entry can become
        /// scoped.
        /// </summary>
        void sequenceEvents_OnSequenceEntryAdded(SequenceEventContext context)
        {
            if (context.Timing != EventContextTiming.AfterOperationCompleted)
            {
                return;
            }
            if (context.Document != mDocument)
            {
                return;
            }

            CurrentScopeEditType = mScopeEditType;
        }

        /// <summary>
        /// Events for another document or a hidden one are ignored before the counter changes. End
        /// and abort apply the same checks.
        /// </summary>
        void scopeEvents_OnBeginScopeEdit(ScopeEditEventContext context)
        {
            if (Application.ActiveDocument != Document)
            {
                return;
            }

            if (!Document.Visible)
            {
                return;
            }

            // Example: two nested begins raise the count to 2 and only the first sets up; the
            // first end lowers it to 1 and returns, the second reaches 0 and applies.
            mScopeEditActiveCount++;
            if (mScopeEditActiveCount > 1)
            {
                return;
            }

            TraitSystem ts = Document.ActiveSheet.TraitSystem;
            Snapshot latestSnapShot = ts.ActiveTraitLayer as Snapshot;
            // With no Snapshot as the active layer no baseline is kept, so the matching end finds
            // mInitialTraitLayer null and applies nothing.
            if (latestSnapShot == null)
            {
                return;
            }

            // When the client asks for transactions, a multi-transaction is opened once and the
            // state and snapshot transactions are created before the edit; end commits them.
            if (context.ClientDoTransaction)
            {
                TransactionManager manager = Application.TransactionManager;

                if (!mMultiTransactionStarted)
                {
                    manager.StartMultiTransaction(
                        Document,
                        Resources.TxnCameraChange,
                        null,
                        false);
                    mMultiTransactionStarted = true;
                }
                mTransactionForTraitSystemState = new TransactionForTraitSystemState(manager, Document, ts);
                mTransactionForSnapshot = new TransactionForSnapshot(manager, latestSnapShot);
            }

            // The clone is the baseline that ApplyToScopedSnapshots compares the edited snapshot
            // against.
            mInitialTraitLayer = latestSnapShot.TransientClone();
        }

        void scopeEvents_OnScopeEditEventAbort(ScopeEditEventContext context)
        {
            if (Application.ActiveDocument != Document)
            {
                return;
            }

            if (!Document.Visible)
            {
                return;
            }

            // Only the abort that brings the count back to 0 tears the session down.
            mScopeEditActiveCount--;
            if (mScopeEditActiveCount != 0)
            {
                return;
            }

            if (context.ClientDoTransaction)
            {
                if (mMultiTransactionStarted)
                {
                    mMultiTransactionStarted = false;
                    // The multi-transaction the begin opened is given up with the edit.
                    Application.TransactionManager.AbortMultiTransaction();
                }
            }
            // Both transaction objects are released without being committed, whether or not the
            // client asked for transactions.
            if (mTransactionForTraitSystemState != null)
            {
                mTransactionForTraitSystemState = null;
            }
            if (mTransactionForSnapshot != null)
            {
                mTransactionForSnapshot = null;
            }

            if (mInitialTraitLayer != null)
            {
                mInitialTraitLayer.Clear();
            }

            mInitialTraitLayer = null;
        }

        /// <summary>
        /// Only the end that brings the count back to 0 applies the session.
        /// </summary>
        void scopeEvents_OnEndScopeEdit(ScopeEditEventContext context)
        {
            if (Application.ActiveDocument != Document)
            {
                return;
            }

            if (!Document.Visible)
            {
                return;
            }

            mScopeEditActiveCount--;
            if (mScopeEditActiveCount != 0)
            {
                return;
            }

            TraitSystem ts = Document.ActiveSheet.TraitSystem;
            TransactionManager manager = Application.TransactionManager;

            Snapshot latestSnapShot = ts.ActiveTraitLayer as Snapshot;
            if (latestSnapShot == null)
            {
                return;
            }
            // The active snapshot is marked dirty even when a later check returns before any
            // propagation.
            latestSnapShot.Dirty = true;

            // If the client asked for transactions but begin created none, nothing is propagated.
            if (context.ClientDoTransaction && (mTransactionForTraitSystemState == null))
            {
                return;
            }
            if (mInitialTraitLayer == null)
            {
                return;
            }
            // Propagation runs first, so its own trait-change transaction is started and committed
            // before the state and snapshot transactions.
            DoScopeEdit();

            if (context.ClientDoTransaction)
            {
                manager.StartTransaction(Document, mTransactionForTraitSystemState);
                mTransactionForTraitSystemState.Commit();

                manager.StartTransaction(Document, mTransactionForSnapshot);
                mTransactionForSnapshot.Commit();

                if (mMultiTransactionStarted)
                {
                    mMultiTransactionStarted = false;
                    manager.EndMultiTransaction(null, (TransactionManager.TransactingUnitLevel)(-1));
                }
                mTransactionForTraitSystemState = null;
                mTransactionForSnapshot = null;
            }

            if (mInitialTraitLayer != null)
            {
                mInitialTraitLayer.Clear();
                mInitialTraitLayer = null;
            }
        }

        #endregion

        #region Private Functions


        /// <summary>
        /// Asks ScopeEditUtil for the candidate snapshots of the current type, then clears both
        /// collections and refills them. SnapshotOnly just clears; a type with no case leaves the
        /// candidate list empty, which also ends with empty collections.
        /// </summary>
        private void CollectScopedSnapshots()
        {
            List<Snapshot> scopedSnapshot = new List<Snapshot>();
            SnapshotSequenceEntry activeSequenceEntry = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
            switch (mScopeEditType)
            {
                case ScopeEditType.SnapshotOnly:
                    {
                        ClearUpScopedSnapshots();
                        return;
                    }
                case ScopeEditType.SelectedSnapshots:
                    {
                        ScopeEditUtil.BuildSelectedSnapshots(mDocument, activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.PrecedingSnapshotsWithinStoryboard:
                    {
                        ScopeEditUtil.PrecedingSnapshotsWithinStoryboard(activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.PrecedingSnapshotsWithinDocument:
                    {
                        ScopeEditUtil.PrecedingSnapshotsWithinDocument(mDocument, activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.FollowingSnapshotsWithinStoryboard:
                    {
                        ScopeEditUtil.FollowingSnapshotsWithinStoryboard(activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.FollowingSnapshotsWithinDocument:
                    {
                        ScopeEditUtil.FollowingSnapshotsWithinDocument(mDocument, activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.AllSnapshotsWithinStoryboard:
                    {
                        ScopeEditUtil.BuildAllSnapshotsWithinStoryboard(activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
                case ScopeEditType.AllSnapshotsWithinDocument:
                    {
                        ScopeEditUtil.BuildAllSnapshotsWithinDocument(mDocument, activeSequenceEntry, out scopedSnapshot);
                        break;
                    }
            }

            ClearUpScopedSnapshots();

            foreach (Snapshot item in scopedSnapshot)
            {
                // Detail-view snapshots are scoped only for AllSnapshotsWithinDocument. Example:
                // candidates A, D, B with D a DetailViewSnapshot give A, B for any other type.
                if (mScopeEditType != ScopeEditType.AllSnapshotsWithinDocument && item is DetailViewSnapshot)
                {
                    continue;
                }

                mScopedSnapshots.Add(item);
                // Dictionary.Add throws on a repeated key, so the candidate list must not contain
                // a snapshot twice.
                mScopedSnapshotDic.Add(item, item);
            }
        }

        /// <summary>
        /// Drawing is suspended while changes are applied, and finally resumes it even if applying
        /// throws.
        /// </summary>
        private void DoScopeEdit()
        {
            if ((CurrentScopeEditType != ScopeEditType.SnapshotOnly) && (mInitialTraitLayer != null))
            {
                try
                {
                    Document.DrawSuspend();
                    ApplyToScopedSnapshots();
                }
                finally
                {                    
                    Document.DrawResume(false);
                }
            }
        }

        /// <summary>
        /// Compares the baseline stack with the active entry's snapshot and sorts the differences
        /// into added, changed and removed traits. It then records per-snapshot changes in one
        /// trait-change transaction, which it starts and commits. Nothing happens when the active
        /// layer is a detail view or when no trait differs.
        /// </summary>
        private void ApplyToScopedSnapshots()
        {
            if (Document.ActiveSheet.TraitSystem.ActiveTraitLayer is DetailViewSnapshot)
            {
                return;
            }

            TraitLayerStack prevTLS = new TraitLayerStack(mInitialTraitLayer);
            SnapshotSequenceEntry seqEntry = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
            TraitLayerStack nextTLS = new TraitLayerStack(seqEntry.Snapshot, false);

            ITraitOwner to = Document.ActiveSheet as ITraitOwner;
            TraitSystemScopeEditComparer traitComparer = new TraitSystemScopeEditComparer();

            // The comparer fills AddedTraits, ChangedTraits and RemovedTraits from the difference
            // between the two stacks.
            to.TraitSystem.CompareTraitLayerStacks(prevTLS, nextTLS, traitComparer);

            if (traitComparer.AddedTraits.Count == 0 &&
                 traitComparer.ChangedTraits.Count == 0 &&
                 traitComparer.RemovedTraits.Count == 0)
            {
                return;
            }

            TransactionForTraitChange transactionForTraitChange = new TransactionForTraitChange(
                Application.ApplicationInstance.TransactionManager, Document);

            // Ordered mode: each trait walks the scoped snapshots in list order and stops at the
            // first snapshot that already holds its own value. Snapshots before that point get the
            // change and later ones are left alone.
            if (StopAtFirstAction)
            {
                // Every scoped snapshot gets an empty entry first, so the indexing below finds one
                // even for snapshots a break never reaches.
                foreach (Snapshot snap in ScopedSnapshots)
                {
                    transactionForTraitChange.Changes.Add(snap, new TraitChanges());
                }

                foreach (ITrait traitAdded in traitComparer.AddedTraits)
                {
                    foreach (Snapshot snap in ScopedSnapshots)
                    {
                        ITrait traitCopy = null;
                        if (snap.TryGetValue(traitAdded, out traitCopy) && traitCopy != null)
                        {
                            // An added trait stops at the first snapshot already holding a
                            // non-null copy; earlier snapshots receive it as added.
                            break;
                        }
                        else
                        {
                            transactionForTraitChange.Changes[snap].Added.Add(traitAdded);
                        }
                    }
                }

                foreach (ITrait traitRemoved in traitComparer.RemovedTraits)
                {
                    foreach (Snapshot snap in ScopedSnapshots)
                    {
                        ITrait traitCopy = null;
                        bool result = snap.TryGetValue(traitRemoved, out traitCopy);
                        if (result)
                        {
                            // A snapshot blocks the removal only if its non-null value differs
                            // from the removed value. Example: removing value 5 from A=5, B=7, C
                            // gives A a removal, stops at B and leaves C untouched.
                            result = (traitCopy != null && traitCopy.Value != null && !traitCopy.Value.Equals(traitRemoved.Value));
                        }
                        if (result)
                        {
                            break;
                        }
                        else
                        {
                            transactionForTraitChange.Changes[snap].Removed.Add(traitRemoved);
                        }
                    }
                }

                foreach (ITrait traitChanged in traitComparer.ChangedTraits)
                {
                    foreach (Snapshot snap in ScopedSnapshots)
                    {
                        ITrait traitCopy = null;
                        if (snap.TryGetValue(traitChanged, out traitCopy))
                        {
                            ITrait traitCopy2 = null;
                            bool result = mInitialTraitLayer.TryGetValue(traitChanged, out traitCopy2);
                            if (result)
                            {
                                // The snapshot's value is compared with the baseline, not with the
                                // new value. Example: baseline 1 changed to 2, A=1, B=3 gives A a
                                // before/after pair and stops at B.
                                result = (traitCopy2 != null && traitCopy2.Value != null && traitCopy != null && traitCopy.Value != null && !traitCopy.Value.Equals(traitCopy2.Value));
                            }
                            if (result)
                            {
                                break;
                            }
                            else
                            {
                                transactionForTraitChange.Changes[snap].BeforeChanged.Add(traitCopy);
                                transactionForTraitChange.Changes[snap].AfterChanged.Add(traitChanged);
                            }
                        }
                        else
                        {
                            // A snapshot lacking a changed trait receives it as added, and the
                            // walk continues.
                            transactionForTraitChange.Changes[snap].Added.Add(traitChanged);
                        }
                    }
                }
            }
            else
            {
                // Apply-to-all mode: every scoped snapshot gets every difference. An added or
                // changed trait already present as a non-null copy becomes a before/after pair,
                // otherwise it is added; removals are always recorded.
                foreach (Snapshot snap in ScopedSnapshots)
                {
                    transactionForTraitChange.Changes.Add(snap, new TraitChanges());

                    foreach (ITrait traitAdded in traitComparer.AddedTraits)
                    {
                        ITrait traitCopy = null;
                        bool result = snap.TryGetValue(traitAdded, out traitCopy);
                        if (result)
                        {
                            result = (traitCopy != null);
                        }
                        if (result)
                        {
                            transactionForTraitChange.Changes[snap].BeforeChanged.Add(traitCopy);
                            transactionForTraitChange.Changes[snap].AfterChanged.Add(traitAdded);
                        }
                        else
                        {
                            transactionForTraitChange.Changes[snap].Added.Add(traitAdded);
                        }
                    }

                    foreach (ITrait traitRemoved in traitComparer.RemovedTraits)
                    {
                        transactionForTraitChange.Changes[snap].Removed.Add(traitRemoved);
                    }

                    foreach (ITrait traitChanged in traitComparer.ChangedTraits)
                    {
                        ITrait traitCopy = null;
                        bool result = snap.TryGetValue(traitChanged, out traitCopy);
                        if (result)
                        {
                            result = (traitCopy != null);
                        }
                        if (result)
                        {
                            transactionForTraitChange.Changes[snap].BeforeChanged.Add(traitCopy);
                            transactionForTraitChange.Changes[snap].AfterChanged.Add(traitChanged);
                        }
                        else
                        {
                            transactionForTraitChange.Changes[snap].Added.Add(traitChanged);
                        }
                    }
                }
            }

            // One transaction carries the changes for all scoped snapshots.
            Application.ApplicationInstance.TransactionManager.StartTransaction(Document, transactionForTraitChange);
            transactionForTraitChange.Commit();
        }

        /// <summary>
        /// The first call only records the active entry. Later calls reset the type to SnapshotOnly
        /// when the active entry has changed, which clears the scoped collections and re-records
        /// the entry through the setter.
        /// </summary>
        private void CheckScopeEditType()
        {
            if (mActiveSnapshotSequence == null)
            {
                SnapshotSequenceEntry activeSequenceEntry = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
                mActiveSnapshotSequence = activeSequenceEntry;
            }
            else
            {
                SnapshotSequenceEntry activeSequenceEntry = (mDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry;
                if (activeSequenceEntry != mActiveSnapshotSequence)
                {
                    mActiveSnapshotSequence = activeSequenceEntry;
                    CurrentScopeEditType = ScopeEditType.SnapshotOnly;
                }
            }
        }

        /// <summary>
        /// Leaves the recorded entry unchanged when the active sheet is not an IllustrationSheet.
        /// </summary>
        private void RecordLatestReactActivedSnapshot()
        {
            IllustrationSheet sheet = mDocument.ActiveSheet as IllustrationSheet;
            if (sheet != null)
            {
                mActiveSnapshotSequence = sheet.ActiveSnapshotSequenceEntry;
            }
        }

        /// <summary>
        /// Clears both collections together so they stay matched.
        /// </summary>
        private void ClearUpScopedSnapshots()
        {
            mScopedSnapshots.Clear();
            mScopedSnapshotDic.Clear();
        }

        #endregion
    }
}
