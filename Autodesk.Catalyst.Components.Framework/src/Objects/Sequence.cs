/*
 * An ordered list of entries owned by a storyboard, where an entry is a snapshot, a transition or
 * a nested storyboard whose own Sequence holds its children, so numbering, reversal and filtering
 * recurse through a tree. The list stores storage handles, and enumeration unwraps them into
 * entries, which IndexOf and ElementAt walk linearly. Adds, inserts and removals fire before and
 * after events, renumber visible snapshot and storyboard entries into dotted outline numbers
 * derived from their parent's number, and mark the affected snapshots' actions dirty. Save and
 * Load persist the owning storyboard handle and the handle list.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

#endregion

namespace Autodesk.Catalyst.Components.Framework.Objects {
    public class Sequence : StorageObject, IEnumerable<SequenceEntry> {
        /// <summary>
        /// Predicate for FilterSnapshot; a snapshot entry is collected when it returns true.
        /// </summary>
        public delegate bool Filter(SnapshotSequenceEntry entry);

        private StorageObjectHandle<Storyboard> mStoryboard;

        /// <summary>
        /// Holds handles rather than entries, so reading code goes through GetEnumerator, which
        /// yields the wrapped entries.
        /// </summary>
        private LinkedList<StorageObjectHandle<SequenceEntry>> mSequenceEntries;

        #region CTORs

        /// <summary>
        /// Storage activation constructor: the storyboard handle stays unset until Load, and Load
        /// also replaces this empty list.
        /// </summary>
        public Sequence(IRegisteredTypeActivationContext context)
            : base(context) {
            mSequenceEntries = new LinkedList<StorageObjectHandle<SequenceEntry>>();
        }

        public Sequence(Storyboard storyboard)
            : base(storyboard._StorageProvider) {
            mStoryboard = storyboard;
            mSequenceEntries = new LinkedList<StorageObjectHandle<SequenceEntry>>();
        }
        #endregion

        internal LinkedList<StorageObjectHandle<SequenceEntry>> SequenceEntries {
            get { return mSequenceEntries; }
            set { mSequenceEntries = value; }
        }

        public int Count {
            get { return mSequenceEntries.Count; }
        }

        public Storyboard Storyboard {
            get { return mStoryboard; }
        }

        /// <summary>
        /// Creates a storyboard in the owning storyboard's document and appends it; a null or empty
        /// name is replaced by a default in the next overload.
        /// </summary>
        public StoryboardSequenceEntry AddStoryboardSequenceEntry(string name, StoryboardSequenceEntry parent) {
            Storyboard storyboard = new Storyboard(Storyboard.Document);
            storyboard.Name = name;

            return AddStoryboardSequenceEntry(storyboard, parent);
        }

        public StoryboardSequenceEntry AddStoryboardSequenceEntry(Storyboard storyboard, StoryboardSequenceEntry parent) {
            // A null or empty name gets a default storyboard name generated from this sequence.
            if (storyboard.Name == null || storyboard.Name == string.Empty) {
                storyboard.Name = DefaultNameGenerator.GetDefaultStoryboardName(this);
            }

            StoryboardSequenceEntry entry = new StoryboardSequenceEntry(storyboard, parent);

            Add(entry);

            return entry;
        }

        public StoryboardSequenceEntry AddStoryboardSequenceEntry(Storyboard storyboard, SequenceEntry addAfter, StoryboardSequenceEntry parent) {
            // When addAfter is not in this list, the storyboard is appended at the end instead.
            if (!mSequenceEntries.Contains(addAfter)) {
                return AddStoryboardSequenceEntry(storyboard, parent);
            }

            // E.g. with addAfter at index 2, the new storyboard entry is inserted at index 3.
            int index = IndexOf(addAfter);

            StoryboardSequenceEntry entry = new StoryboardSequenceEntry(storyboard, parent);

            Insert(entry, index + 1);

            return entry;
        }

        /// <summary>
        /// Unlike the storyboard overload, a default name is applied here; the snapshot is prepared
        /// before it is wrapped and appended.
        /// </summary>
        public SnapshotSequenceEntry AddSnapshotSequenceEntry(string name, StoryboardSequenceEntry parent) {
            Snapshot snapshot = new Snapshot(Storyboard.Document);

            if (name == null || name == string.Empty) {
                // Put in default name
                snapshot.DisplayName = DefaultNameGenerator.GetDefaultSnapshotName(this);
            } else {
                snapshot.DisplayName = name;
            }

            snapshot.PrepareSavedSnapshot();

            SnapshotSequenceEntry entry = new SnapshotSequenceEntry(snapshot, parent);

            Add(entry);

            return entry;
        }

        public SnapshotSequenceEntry AddSnapshotSequenceEntry(Snapshot snapshot, StoryboardSequenceEntry parent) {
            SnapshotSequenceEntry entry = new SnapshotSequenceEntry(snapshot, parent);

            Add(entry);

            return entry;
        }

        public SnapshotSequenceEntry AddSnapshotSequenceEntry(Snapshot snapshot, SequenceEntry addAfter, StoryboardSequenceEntry parent) {
            if (!mSequenceEntries.Contains(addAfter)) {
                return AddSnapshotSequenceEntry(snapshot, parent);
            }

            // E.g. for [A, T, B] with addAfter A at index 0, the next entry T is a transition, so
            // the snapshot goes to index 2, giving [A, T, S, B].
            int index = IndexOf(addAfter);

            SnapshotSequenceEntry entry = new SnapshotSequenceEntry(snapshot, parent);

            // When addAfter is followed by its transition, the snapshot goes after that transition
            // (index + 2); otherwise it goes directly after addAfter (index + 1).
            Insert(entry, FindNext(addAfter) is TransitionSequenceEntry ? index + 2 : index + 1);

            return entry;
        }

        /// <summary>
        /// Wraps a newly created Transition of the given duration in the storyboard's document and
        /// appends it.
        /// </summary>
        public TransitionSequenceEntry AddTransitionSequenceEntry(double duration, StoryboardSequenceEntry parent) {
            TransitionSequenceEntry entry = new TransitionSequenceEntry(new Transition(Storyboard.Document) { Duration = duration }, parent);

            Add(entry);

            return entry;
        }

        public TransitionSequenceEntry AddTransitionSequenceEntry(StoryboardSequenceEntry parent) {
            return AddTransitionSequenceEntry(1.0, parent);          
        }

        /// <summary>
        /// Wraps an existing Transition instead of creating one; Reverse uses this to reattach a
        /// carried transition under another storyboard.
        /// </summary>
        public TransitionSequenceEntry AddTransitionSequenceEntry(Transition transition, StoryboardSequenceEntry parent) {
            TransitionSequenceEntry newEntry = new TransitionSequenceEntry(transition, parent);
            Add(newEntry);

            return newEntry;
        }

        /// <summary>
        /// Unlike the snapshot overload, the transition always goes directly after addAfter,
        /// without skipping a following transition.
        /// </summary>
        public TransitionSequenceEntry AddTransitionSequenceEntry(double duration, SequenceEntry addAfter,
                                                          StoryboardSequenceEntry parent) {
            if (!mSequenceEntries.Contains(addAfter)) {
                return AddTransitionSequenceEntry(duration, parent);
            }

            int index = IndexOf(addAfter);

            TransitionSequenceEntry entry = new TransitionSequenceEntry(new Transition(Storyboard.Document) { Duration = duration }, parent);

            Insert(entry, index + 1);

            return entry;
        }

        /// <summary>
        /// Appends and numbers only the new entry rather than the whole tree, because an entry
        /// added at the end does not shift the numbers of the entries before it.
        /// </summary>
        internal void Add(SequenceEntry item) {
            SequenceEvents se = Storyboard.Document.Application.EventManager.SequenceEvents;

            se.FireSequenceEntryAdded(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.BeforeOperation));
            mSequenceEntries.AddLast(item);
            // Generate number, parent can be null here
            GenerateNumber(item);
            se.FireSequenceEntryAdded(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.AfterOperation));

            // Mark actions dirty
            if (item is SnapshotSequenceEntry) {
                SnapshotSequenceEntry ssequenceEntry = item as SnapshotSequenceEntry;
                ssequenceEntry.ActionsDirty = true;
                if (ssequenceEntry.NextSnapshotEntry != null) {
                    ssequenceEntry.NextSnapshotEntry.ActionsDirty = true;
                }
            } else if (item is StoryboardSequenceEntry) {
                StoryboardSequenceEntry bsequenceEntry = item as StoryboardSequenceEntry;

                // For a storyboard entry, its first snapshot and the snapshot after it are marked;
                // a storyboard with no snapshot marks nothing.
                bool nullCheck = bsequenceEntry.FirstSnapshotEntry == null;
                if (!nullCheck) {
                    bsequenceEntry.FirstSnapshotEntry.ActionsDirty = true;
                    if (bsequenceEntry.NextSnapshotEntry != null) {
                        bsequenceEntry.NextSnapshotEntry.ActionsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts at a zero-based position from 0 to Count: 0 puts the entry at the front, any
        /// other index links it after the element at index - 1, and Count appends it. Unlike Add,
        /// it renumbers the whole subtree, because the entries after the new one shift.
        /// </summary>
        public void Insert(SequenceEntry item, int index) {
            SequenceEvents se = Storyboard.Document.Application.EventManager.SequenceEvents;

            se.FireSequenceEntryAdded(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.BeforeOperation));

            if (index == 0) {
                mSequenceEntries.AddFirst(item);
            } else {
                // Find locates the list node that holds the preceding entry; e.g. index 3 finds
                // the element at 2 and links the new entry after it.
                mSequenceEntries.AddAfter(mSequenceEntries.Find(ElementAt(index - 1)), item);
            }

            RegenerateNumbers(this);

            se.FireSequenceEntryAdded(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.AfterOperation));

            if (item is SnapshotSequenceEntry) {
                SnapshotSequenceEntry ssequenceEntry = item as SnapshotSequenceEntry;
                ssequenceEntry.ActionsDirty = true;
                if (ssequenceEntry.NextSnapshotEntry != null) {
                    ssequenceEntry.NextSnapshotEntry.ActionsDirty = true;
                }
            } else if (item is StoryboardSequenceEntry) {
                StoryboardSequenceEntry bsequenceEntry = item as StoryboardSequenceEntry;

                bool nullCheck = bsequenceEntry.FirstSnapshotEntry == null;
                if (!nullCheck) {
                    bsequenceEntry.FirstSnapshotEntry.ActionsDirty = true;
                    if (bsequenceEntry.NextSnapshotEntry != null) {
                        bsequenceEntry.NextSnapshotEntry.ActionsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the entry and sets its storage state to deleted-undoable.
        /// </summary>
        public void Remove(SequenceEntry item) {
            Remove(item, true);
        }

        /// <summary>
        /// With fireStateChangeEvent false, the entry's storage state is left alone; Reverse uses
        /// this when it moves a transition entry to another sequence.
        /// </summary>
        public void Remove(SequenceEntry item, bool fireStateChangeEvent) {
            // The following snapshot is captured before the entry is unlinked, so it can still be
            // marked dirty after removal.
            SnapshotSequenceEntry nextSnapshotEntry = item.NextSnapshotEntry;

            SequenceEvents se = Storyboard.Document.Application.EventManager.SequenceEvents;

            se.FireSequenceEntryRemoved(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.BeforeOperation));

            mSequenceEntries.Remove(item);

            // Regenerate numbers because this is an ordered list
            RegenerateNumbers(this);

            se.FireSequenceEntryRemoved(new SequenceEventContext(Storyboard.Document, this, item, EventContextTiming.AfterOperation));

            if (fireStateChangeEvent) {
                item._StorageChangeState(StorageObjectStates.DeletedUndoable);
            }

            if (nextSnapshotEntry != null) {
                nextSnapshotEntry.ActionsDirty = true;
            }
        }

        /// <summary>
        /// Numbers one entry by counting the visible snapshot and storyboard entries in this list
        /// up to and including it; transitions and hidden entries neither get a number nor take
        /// one. Nothing happens when the entry has no parent or the parent's number is empty. E.g.
        /// for visible entries [S1, T, S2, new], S1 raises the count to 2, T is skipped, S2 raises
        /// it to 3, and new gets 3.
        /// </summary>
        private void GenerateNumber(SequenceEntry sequenceEntry) {
            StoryboardSequenceEntry parent = null;

            if (sequenceEntry is SnapshotSequenceEntry || sequenceEntry is StoryboardSequenceEntry) {
                parent = sequenceEntry.Parent;
                if (parent != null) {
                    string parentNumber = parent.Number;
                    if (parentNumber != string.Empty) {
                        int index = 1;

                        foreach (SequenceEntry item in mSequenceEntries) {
                            if ((item is SnapshotSequenceEntry && !(item as SnapshotSequenceEntry).Snapshot.Hidden) ||
                                (item is StoryboardSequenceEntry && !(item as StoryboardSequenceEntry).Storyboard.Hidden)) {
                                if (item == sequenceEntry) {
                                    break;
                                }
                                index++;
                            }
                        }
                        
                        SetNumber(sequenceEntry, index);
                    }
                }
            }
        }

        /// <summary>
        /// Numbers the visible snapshot and storyboard entries 1, 2, 3 in order within each
        /// sequence, and recurses into a nested storyboard right after numbering it, so its
        /// children build on the number it has just been given. Entries without a parent still use
        /// up an index but get no number.
        /// </summary>
        private void RegenerateNumbers(Sequence sequence) {
            int index = 1;

            foreach (SequenceEntry item in sequence) {
               if ((item is SnapshotSequenceEntry && !(item as SnapshotSequenceEntry).Snapshot.Hidden) || 
                    item is StoryboardSequenceEntry && !(item as StoryboardSequenceEntry).Storyboard.Hidden) {
                    if (item.Parent != null) {
                        SetNumber(item, index);
                    }
                    index++;
                    if (item is StoryboardSequenceEntry) {
                        RegenerateNumbers((item as StoryboardSequenceEntry).Storyboard.Sequence);
                    }
                }
            }
        }

        /// <summary>
        /// Callers pass only snapshot or storyboard entries, and the final else relies on that.
        /// </summary>
        private void SetNumber(SequenceEntry sequenceEntry, int index) {
            string parentNumber = sequenceEntry.Parent.Number;
            string newNumber = string.Empty;

            // A parent numbered "0" marks the top level, so numbers stay undotted: parent "0" with
            // index 2 gives "2", while parent "2" with index 3 gives "2.3".
            if (parentNumber == "0") {
                newNumber = index.ToString();
            } else {
                newNumber = parentNumber + "." + index.ToString();
            }

            if (sequenceEntry is SnapshotSequenceEntry) {
                (sequenceEntry as SnapshotSequenceEntry).Number = newNumber;
            } else {
                (sequenceEntry as StoryboardSequenceEntry).Number = newNumber;
            }
        }

        /// <summary>
        /// Applies the new order only when the given list has the same, nonzero count; items that
        /// are not SequenceEntry are dropped. No add or remove events are fired and no actions are
        /// marked dirty, but the subtree is renumbered.
        /// </summary>
        public void Reorder(System.Collections.IList items) {
            if (items == null || items.Count == 0 || items.Count != mSequenceEntries.Count) {
                return;
            }

            mSequenceEntries.Clear();

            for (int i = 0; i < items.Count; i++) {
                if (items[i] is SequenceEntry) {
                    mSequenceEntries.AddLast(items[i] as SequenceEntry);
                }
            }

            // Regenerate numbers when the ordering is done.
            RegenerateNumbers(this);
        }

        /// <summary>
        /// Zero-based position found with Equals over the unwrapped entries, walking from the
        /// front; -1 when item is null or absent.
        /// </summary>
        public int IndexOf(SequenceEntry item) {
            int index = -1;

            if (item == null) {
                return index;
            }

            // Have to get the enumerator in order to deal with the storage wrapper
            IEnumerator<SequenceEntry> itemEnum = GetEnumerator();
            while (itemEnum.MoveNext()) {
                index++;
                SequenceEntry entry = itemEnum.Current;
                if (item.Equals(entry)) {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Zero-based lookup that walks from the front on every call; it returns null when index is
        /// negative or at least Count.
        /// </summary>
        public SequenceEntry ElementAt(int index) {
            int currentIndex = 0;

            // Have to get the enumerator in order to deal with the storage wrapper
            IEnumerator<SequenceEntry> itemEnum = GetEnumerator();
            while (itemEnum.MoveNext()) {
                SequenceEntry entry = itemEnum.Current;
                if (currentIndex == index) {
                    return entry;
                }
                currentIndex++;
            }

            return null;
        }

        /// <summary>
        /// Reverses this list by pushing each scanned entry to the front, but transitions are
        /// repositioned rather than simply reversed. Each snapshot is pushed together with the
        /// transition carried at that moment, so the transition ends up just after it; a scanned
        /// transition becomes the carried one for the next snapshot. For a nested storyboard, its
        /// last inner transition is removed from its own sequence, a new entry reusing the
        /// currently carried Transition is appended there, and the removed one becomes the carried
        /// transition. Snapshots are marked dirty, and parents and numbers are fixed at the end.
        /// </summary>
        public void Reverse() {
            if (mSequenceEntries.Count == 0) {
                return;
            }

            // Make a copy of the current list
            List<SequenceEntry> items = new List<SequenceEntry>();
            IEnumerator<StorageObjectHandle<SequenceEntry>> itemEnum = mSequenceEntries.GetEnumerator();
            while (itemEnum.MoveNext()) {
                items.Add(itemEnum.Current);
            }

            // Start at the first one, the first one should be a storyboard
            StoryboardSequenceEntry parent = items[0].Parent;
            // The carried transition starts as the last transition anywhere in the tree, searched
            // from the end into nested storyboards.
            TransitionSequenceEntry lastTransition = GetLastTransitionSequenceEntry(this);

            mSequenceEntries.Clear();

            TransitionSequenceEntry currentTransition = null;
            int i = -1;
            // E.g. [S1, T1, S2, T2] starts carrying T2: S1 gives [S1, T2], T1 becomes the carried
            // transition, S2 gives [S2, T1, S1, T2], and T2 is carried but not added again.
            while (++i < items.Count) {
                if (items[i] is StoryboardSequenceEntry) {
                    mSequenceEntries.AddFirst(items[i]);

                    // Recurse into the storyboard
                    StoryboardSequenceEntry storyboardSequenceEntry = items[i] as StoryboardSequenceEntry;
                    currentTransition = GetLastTransitionSequenceEntry(storyboardSequenceEntry.Storyboard.Sequence);

                    // Move ownership of the transition to the next/last procceeded storyboard
                    // Keep in mind we don't own the transition so we can't just switch the parent
                    if (currentTransition != null) {
                        // Delete it so we don't own it anymore
                        currentTransition.Parent.Storyboard.Sequence.Remove(currentTransition, false);

                        // Insert the last transition, it'll be a new TransitionSequenceEntry that
                        // has the same data. We need to do this since we don't own it (remember this
                        // is referenced elsewhere)
                        currentTransition.Parent.Storyboard.Sequence.AddTransitionSequenceEntry(lastTransition.Transition,
                                                                                           currentTransition.Parent);

                        // Set the current transition as the last transition
                        lastTransition = currentTransition;
                    }
                } else if (items[i] is SnapshotSequenceEntry) {
                    // Append the transition first since it would come after
                    mSequenceEntries.AddFirst(lastTransition);

                    // Append snapshot sequence entry
                    mSequenceEntries.AddFirst(items[i]);
                    (items[i] as SnapshotSequenceEntry).ActionsDirty = true;
                } else if (items[i] is TransitionSequenceEntry) { // Loop through the transition next time
                    lastTransition = items[i] as TransitionSequenceEntry;
                }
            }

            // Reassigns the parent of each transition in the tree: the ones at the top take the
            // first original entry's parent, and nested ones take their enclosing storyboard
            // entry.
            ReviseParent(this, parent);
            RegenerateNumbers(this);
        }

        /// <summary>
        /// Only transitions change parent; snapshot and storyboard entries keep theirs, and the
        /// recursion passes each storyboard entry down as the parent for its own sequence.
        /// </summary>
        private void ReviseParent(Sequence sequence, StoryboardSequenceEntry parent) {
            foreach (SequenceEntry item in sequence) {
                if (item is TransitionSequenceEntry) {
                    item.Parent = parent;
                } else if (item is StoryboardSequenceEntry) {
                    ReviseParent((item as StoryboardSequenceEntry).Storyboard.Sequence, item as StoryboardSequenceEntry);
                }
            }
        }

        /// <summary>
        /// Scans from the end and descends into nested storyboards, so a transition inside a later
        /// storyboard is found before an earlier top-level one; returns null when there is none or
        /// the sequence is null. Each ElementAt call walks from the front.
        /// </summary>
        private TransitionSequenceEntry GetLastTransitionSequenceEntry(Sequence sequence) {
            if (sequence == null) {
                return null;
            }

            for (int i = sequence.Count - 1; i >= 0; i--) {
                if (sequence.ElementAt(i) is TransitionSequenceEntry) {
                    return (sequence.ElementAt(i) as TransitionSequenceEntry);
                }

                if (sequence.ElementAt(i) is StoryboardSequenceEntry) {
                    StoryboardSequenceEntry storyboardSequenceEntry = (sequence.ElementAt(i) as StoryboardSequenceEntry);

                    TransitionSequenceEntry transition = GetLastTransitionSequenceEntry(storyboardSequenceEntry.Storyboard.Sequence);

                    if (transition != null) {
                        return transition;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Null for an empty list; otherwise the first handle is cast back to its entry.
        /// </summary>
        public SequenceEntry First {
            get {
                return mSequenceEntries.First == null ? null : (SequenceEntry)mSequenceEntries.First.Value;
            }
        }

        public SequenceEntry Last {
            get {
                return mSequenceEntries.Last == null ? null : (SequenceEntry)mSequenceEntries.Last.Value;
            }
        }

        /// <summary>
        /// Returns the immediate neighbour of any kind, including transitions; null for the first
        /// entry, or for a null or absent item.
        /// </summary>
        public SequenceEntry FindPrevious(SequenceEntry item) {
            if (item != null) {
                LinkedListNode<StorageObjectHandle<SequenceEntry>> node = mSequenceEntries.Find(item);
                if (node != null && node.Previous != null) {
                    return node.Previous.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Same as FindPrevious in the other direction; null for the last entry.
        /// </summary>
        public SequenceEntry FindNext(SequenceEntry item) {
            if (item != null) {
                LinkedListNode<StorageObjectHandle<SequenceEntry>> node = mSequenceEntries.Find(item);
                if (node != null && node.Next != null) {
                    return node.Next.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the handles in list order in a new array, so changes to the array leave the list
        /// unchanged.
        /// </summary>
        public StorageObjectHandle<SequenceEntry>[] CopyTo() {
            var list = new StorageObjectHandle<SequenceEntry>[Count];
            mSequenceEntries.CopyTo(list, 0);
            return list;
        }

        public static Sequence CloneForCopy(Sequence original) {
            Sequence sequence = new Sequence(original.Storyboard);

            foreach (SequenceEntry entry in original) {
            }

            return sequence;            
        }

        /// <summary>
        /// Collects matching snapshots depth-first in list order, recursing into nested storyboards
        /// and skipping any storyboard or sequence that is null; transitions are ignored. Results
        /// are appended to the caller's list, which must be non-null.
        /// </summary>
        public void FilterSnapshot(Filter filter, ref List<SnapshotSequenceEntry> result) {
            foreach (SequenceEntry item in this) {
                if (item is SnapshotSequenceEntry) {
                    var entry = (item as SnapshotSequenceEntry);

                    if (filter(entry)) {
                        result.Add(entry);
                    }
                } else if (item is StoryboardSequenceEntry) {
                    var entry = (item as StoryboardSequenceEntry);
                    Storyboard subStoryboard = entry.Storyboard;
                    if (subStoryboard != null) {
                        Sequence subSequence = subStoryboard.Sequence;
                        if (subSequence != null) {
                            subSequence.FilterSnapshot(filter, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base fields go inside a pushed StorageObject scope, then the storyboard handle and
        /// the handle list; Load reads them back under the same names.
        /// </summary>
        public override void Save(IStorageContext context) {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Storyboard", mStoryboard);
            context.CurrentStream.SaveLinkedListHandles("SequenceEntries", mSequenceEntries);
        }

        public override void Load(IStorageContext context) {
            // Only version 0 is read; any other version leaves the fields as the activation
            // constructor set them.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version) {
                case 0:
                    context.CurrentStream.PushBase("StorageObject");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadHandle("Storyboard", out mStoryboard);
                    // Replaces the empty list created by the activation constructor with the
                    // stored handles.
                    context.CurrentStream.LoadLinkedListHandles("SequenceEntries", out mSequenceEntries);
                    break;
            }
        }

        #region IEnumerable<SequenceEntry> Members

        /// <summary>
        /// Wraps the handle enumerator so callers see entries; IndexOf, ElementAt and the foreach
        /// loops in this class all go through it.
        /// </summary>
        public IEnumerator<SequenceEntry> GetEnumerator() {
            return new StorageObjectHandleEnumerator<SequenceEntry>(mSequenceEntries.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion
    }
}
