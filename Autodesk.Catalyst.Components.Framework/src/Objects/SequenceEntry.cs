/*
 * Models the entries of a storyboard's sequence and the transitions between snapshots. Every entry
 * keeps a handle to the storyboard entry above it, and a StoryboardSequenceEntry wraps a
 * Storyboard whose Sequence holds further entries. The entries therefore form a tree whose root
 * has no parent. Play order comes from walking this tree: NextSnapshotEntry scans forward in the
 * parent's sequence, climbs when a level runs out and descends into nested storyboards through
 * FirstSnapshotEntry, and AheadOf follows that chain. Snapshot entries carry the actions that lead
 * to them; these are not stored and are flagged dirty on creation and on load. Each class saves
 * its base part first, under the base's name, and then its own handles and values.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// An entry of a storyboard's sequence: a snapshot, the transition to the next snapshot, or
    /// a nested storyboard. Each entry knows the storyboard entry it belongs to (its parent).
    /// </summary>
    public abstract class SequenceEntry : StorageObject
    {
        /// <summary>
        /// A null handle stands for no parent, which is the case for the top storyboard entry.
        /// </summary>
        private StorageObjectHandle<StoryboardSequenceEntry> mParent;

        protected SequenceEntry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected SequenceEntry(IStorageProvider provider, StoryboardSequenceEntry parent)
            : base(provider)
        {
            // Goes through the property, so a null parent leaves the handle null.
            Parent = parent;
        }

        public StoryboardSequenceEntry Parent
        {
            get { return mParent == null ? null : mParent.Target; }
            set { mParent = value == null ? null : (StorageObjectHandle<StoryboardSequenceEntry>)value; }
        }

        public abstract Document Document { get; }

        /// <summary>
        /// The sequence the entry is in: its parent storyboard's.
        /// </summary>
        public Sequence Sequence
        {
            // Null for the top entry. Otherwise it is the parent storyboard's sequence, which is
            // the one that holds this entry.
            get { return Parent == null ? null : Parent.Storyboard.Sequence; }
        }

        /// <summary>
        /// The snapshot entry played after this one, looking on through the enclosing
        /// storyboards; null at the end.
        /// </summary>
        public SnapshotSequenceEntry NextSnapshotEntry
        {
            get
            {
                // Starts at this entry and climbs one level per pass. At each level only the
                // entries after the current one are examined.
                SequenceEntry entry = this;
                while (entry.Parent != null)
                {
                    Sequence sequence = entry.Parent.Storyboard.Sequence;
                    // If the entry is not found, IndexOf gives -1. The index >= 0 test then ends
                    // the scan at once, and the search climbs to the parent.
                    int index = sequence.IndexOf(entry);
                    for (int i = index + 1; index >= 0 && i < sequence.Count; i++)
                    {
                        // Transition entries are neither snapshots nor storyboards, so the scan
                        // steps over them.
                        SequenceEntry next = sequence.ElementAt(i);
                        if (next is SnapshotSequenceEntry)
                        {
                            return (SnapshotSequenceEntry)next;
                        }
                        StoryboardSequenceEntry nested = next as StoryboardSequenceEntry;
                        // A nested storyboard counts only if some snapshot lies within it, so
                        // empty ones are passed over.
                        if (nested != null && nested.FirstSnapshotEntry != null)
                        {
                            return nested.FirstSnapshotEntry;
                        }
                    }
                    // For example, take a top sequence [S1, transition, B] where B holds [S2].
                    // From S1 the scan skips the transition and returns S2 through B. From S2
                    // nothing follows inside B, so the search climbs to B and finds nothing after
                    // it at the top. It then climbs to the root, which has no parent, and returns
                    // null.
                    entry = entry.Parent;
                }
                return null;
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            // Only the parent handle is stored at this level. Derived classes push the
            // SequenceEntry base name, call this method and then write their own fields.
            context.CurrentStream.SaveHandle("Parent", mParent);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Parent", out mParent);
        }
    }

    /// <summary>
    /// A storyboard within a sequence (the top storyboard of a sheet has no parent).
    /// </summary>
    public class StoryboardSequenceEntry : SequenceEntry
    {
        private StorageObjectHandle<Storyboard> mStoryboard;
        private string mNumber = string.Empty;

        public StoryboardSequenceEntry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Gives the entry the storyboard's storage provider and links it under parent, which is
        /// null for a top entry.
        /// </summary>
        public StoryboardSequenceEntry(Storyboard storyboard, StoryboardSequenceEntry parent)
            : base(storyboard._StorageProvider, parent)
        {
            mStoryboard = storyboard;
        }

        public Storyboard Storyboard
        {
            get { return mStoryboard; }
        }

        public override Document Document
        {
            get { return Storyboard.Document; }
        }

        /// <summary>
        /// The entry's number in the outline ("2", "2.1"); the top storyboard is "0".
        /// </summary>
        public string Number
        {
            get { return mNumber; }
            set { mNumber = value ?? string.Empty; }
        }

        public string Title
        {
            get { return Storyboard.Name; }
            // Title and Visible pass straight through to the storyboard, so setting them changes
            // the storyboard itself.
            set { Storyboard.Name = value; }
        }

        public bool Visible
        {
            get { return Storyboard.Visible; }
            set { Storyboard.Visible = value; }
        }

        /// <summary>
        /// The storyboard's thumbnail: that of its first entry.
        /// </summary>
        public System.Drawing.Bitmap Thumbnail
        {
            get { return Storyboard.Thumbnail; }
        }

        /// <summary>
        /// A storyboard shows while any of its entries shows.
        /// </summary>
        public void UpdateVisibility()
        {
            // Starts false, so a storyboard with no entries, or with only transitions, becomes
            // hidden.
            bool visible = false;
            foreach (SequenceEntry entry in Storyboard.Sequence)
            {
                // Looks only one level down and reads each nested storyboard's stored flag. Nested
                // storyboards must therefore be updated first for a change deep inside to reach
                // this one.
                if ((entry is SnapshotSequenceEntry && ((SnapshotSequenceEntry)entry).Visible)
                    || (entry is StoryboardSequenceEntry && ((StoryboardSequenceEntry)entry).Visible))
                {
                    visible = true;
                    break;
                }
            }
            Storyboard.Visible = visible;
        }

        /// <summary>
        /// Whether the storyboard entry is this one or nested in it.
        /// </summary>
        public bool ContainStoryboard(StoryboardSequenceEntry storyboard)
        {
            // Compares by reference first. The search then recurses depth first through every
            // nested storyboard, so the whole branch is visited when there is no match.
            if (this == storyboard)
            {
                return true;
            }
            foreach (SequenceEntry entry in Storyboard.Sequence)
            {
                StoryboardSequenceEntry nested = entry as StoryboardSequenceEntry;
                if (nested != null && nested.ContainStoryboard(storyboard))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first snapshot entry of the storyboard, looking into nested storyboards.
        /// </summary>
        public SnapshotSequenceEntry FirstSnapshotEntry
        {
            get
            {
                foreach (SequenceEntry entry in Storyboard.Sequence)
                {
                    if (entry is SnapshotSequenceEntry)
                    {
                        return (SnapshotSequenceEntry)entry;
                    }
                    StoryboardSequenceEntry nested = entry as StoryboardSequenceEntry;
                    // An empty nested storyboard is skipped and the search goes on to later
                    // entries. The result is null when the tree below holds no snapshot at all.
                    if (nested != null && nested.FirstSnapshotEntry != null)
                    {
                        return nested.FirstSnapshotEntry;
                    }
                }
                return null;
            }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Storyboard", mStoryboard);
            context.CurrentStream.SaveString("Number", mNumber);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Storyboard", out mStoryboard);
            context.CurrentStream.LoadString("Number", out mNumber);
        }
    }

    /// <summary>
    /// A snapshot within a sequence, with the actions that lead to it from the snapshot before.
    /// </summary>
    public class SnapshotSequenceEntry : SequenceEntry
    {
        private StorageObjectHandle<Snapshot> mSnapshot;
        private string mNumber = string.Empty;
        /// <summary>
        /// Starts true, and Load sets it true again, because Save never writes the actions. After
        /// construction or loading the list is empty and flagged out of date.
        /// </summary>
        private bool mActionsDirty = true;
        private List<Autodesk.Catalyst.Components.Interfaces.Actions.Action> mActions = new List<Autodesk.Catalyst.Components.Interfaces.Actions.Action>();

        public SnapshotSequenceEntry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public SnapshotSequenceEntry(Snapshot snapshot, StoryboardSequenceEntry parent)
            : base(snapshot._StorageProvider, parent)
        {
            mSnapshot = snapshot;
        }

        public Snapshot Snapshot
        {
            get { return mSnapshot; }
        }

        public override Document Document
        {
            get { return Snapshot.Document; }
        }

        public string Number
        {
            get { return mNumber; }
            set { mNumber = value ?? string.Empty; }
        }

        public string Title
        {
            get { return Snapshot.DisplayName; }
            set { Snapshot.DisplayName = value; }
        }

        public bool Visible
        {
            get { return Snapshot.Visible; }
            set { Snapshot.Visible = value; }
        }

        public System.Drawing.Bitmap Thumbnail
        {
            get { return Snapshot.Thumbnail; }
        }

        /// <summary>
        /// The actions that lead from the previous snapshot to this one.
        /// </summary>
        public List<Autodesk.Catalyst.Components.Interfaces.Actions.Action> Actions
        {
            get { return mActions; }
        }

        /// <summary>
        /// Set when the actions no longer fit the snapshots (an entry was added, moved or removed
        /// before this one).
        /// </summary>
        public bool ActionsDirty
        {
            get { return mActionsDirty; }
            set { mActionsDirty = value; }
        }

        /// <summary>
        /// Moves an action of this entry to the end of another entry's actions.
        /// </summary>
        public void MoveActionTo(SnapshotSequenceEntry target, Autodesk.Catalyst.Components.Interfaces.Actions.Action action)
        {
            // Does nothing when the target is this entry or when the action is not held.
            // List.Remove drops only the first occurrence, which is then appended to the end of
            // the target's list.
            if (target != this && mActions.Remove(action))
            {
                target.mActions.Add(action);
            }
        }

        /// <summary>
        /// Whether this entry is played before the other one.
        /// </summary>
        public bool AheadOf(SnapshotSequenceEntry other)
        {
            // Follows the play order from the snapshot after this one and returns true once other
            // is met. It returns false when other is this entry, comes earlier or is null, because
            // the chain ends at null. Each step climbs the tree again, so the cost grows with the
            // distance between the entries.
            SnapshotSequenceEntry next = NextSnapshotEntry;
            while (next != null)
            {
                if (next == other)
                {
                    return true;
                }
                next = next.NextSnapshotEntry;
            }
            return false;
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Snapshot", mSnapshot);
            context.CurrentStream.SaveString("Number", mNumber);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Snapshot", out mSnapshot);
            context.CurrentStream.LoadString("Number", out mNumber);
            // Save never writes the actions, so a loaded entry is marked dirty here even if it was
            // clean when saved.
            mActionsDirty = true;
        }
    }

    /// <summary>
    /// The transition between two snapshots of a sequence.
    /// </summary>
    public class TransitionSequenceEntry : SequenceEntry
    {
        private StorageObjectHandle<Transition> mTransition;

        public TransitionSequenceEntry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TransitionSequenceEntry(Transition transition, StoryboardSequenceEntry parent)
            : base(transition._StorageProvider, parent)
        {
            mTransition = transition;
        }

        public Transition Transition
        {
            get { return mTransition; }
        }

        public override Document Document
        {
            // The entry's document is its transition's. An entry made through the activation
            // context has no transition until Load fills the handle.
            get { return Transition.Document; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Transition", mTransition);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("SequenceEntry");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Transition", out mTransition);
        }
    }

    /// <summary>
    /// How the view moves from one snapshot to the next: how long it takes and how it speeds.
    /// </summary>
    public class Transition : StorageObject
    {
        private StorageObjectHandle<Document> mDocument;
        /// <summary>
        /// A new transition lasts one second with smooth acceleration until these values are
        /// changed.
        /// </summary>
        private double mDuration = 1.0;
        private TransitionAcceleration mAcceleration = TransitionAcceleration.Smooth;
        private string mDescription = string.Empty;

        public Transition(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Transition(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public double Duration
        {
            get { return mDuration; }
            set { mDuration = value; }
        }

        public TransitionAcceleration Acceleration
        {
            get { return mAcceleration; }
            set { mAcceleration = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value ?? string.Empty; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveDouble("Duration", mDuration);
            // The acceleration is stored as a 32-bit integer. Load reads it into a local and casts
            // it back to the enum after all the fields have been read.
            context.CurrentStream.SaveInt32("Acceleration", (int)mAcceleration);
            context.CurrentStream.SaveString("Description", mDescription);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            int acceleration;
            context.CurrentStream.LoadHandle("Document", out mDocument);
            context.CurrentStream.LoadDouble("Duration", out mDuration);
            context.CurrentStream.LoadInt32("Acceleration", out acceleration);
            context.CurrentStream.LoadString("Description", out mDescription);
            mAcceleration = (TransitionAcceleration)acceleration;
        }
    }
}
