using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// The 3D sheet of an illustration document. One snapshot is active at a time: its trait layer
    /// is the one the sheet's trait system shows and edits. A new sheet starts on a snapshot of
    /// its own, outside every storyboard, with the sheet's root storyboard entry active. Detail
    /// views keep their snapshots in a storyboard of their own.
    /// </summary>
    public class IllustrationSheet : ModelSheet3D
    {
        private StorageObjectHandle<SnapshotSequenceEntry> mActiveSnapshotSequenceEntry;
        private StorageObjectHandle<StoryboardSequenceEntry> mActiveStoryboardSequenceEntry;
        private StorageObjectHandle<StoryboardSequenceEntry> mDetailViewStoryboardSequenceEntry;
        private StorageObjectHandle<SnapshotSequenceEntry> mBaseSnapshotSequenceEntry;
        private StorageObjectHandle<PublishArea> mPublishArea;

        public IllustrationSheet(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public IllustrationSheet(IllustrationDocument document)
            : base(document)
        {
            mDetailViewStoryboardSequenceEntry = new StoryboardSequenceEntry(new Storyboard(document), null);
        }

        public override void InitializeNew()
        {
            base.InitializeNew();
            mBaseSnapshotSequenceEntry = new SnapshotSequenceEntry(new Snapshot(Document), StoryboardSequenceEntry);
            mActiveStoryboardSequenceEntry = StoryboardSequenceEntry;
            ActivateSnapshotSequenceEntry(mBaseSnapshotSequenceEntry, false);
        }

        #region Active snapshot and storyboard
        public SnapshotSequenceEntry ActiveSnapshotSequenceEntry
        {
            get { return mActiveSnapshotSequenceEntry; }
            set { ActivateSnapshotSequenceEntry(value, false); }
        }

        /// <summary>
        /// The storyboard the user works in; the sheet's root entry when none is.
        /// </summary>
        public StoryboardSequenceEntry ActiveStoryboardSequenceEntry
        {
            get { return mActiveStoryboardSequenceEntry; }
            set
            {
                StoryboardSequenceEntry previous = mActiveStoryboardSequenceEntry;
                if (previous == value)
                    return;
                StoryboardEvents events = Application.EventManager.StoryboardEvents;
                if (previous != null)
                    events.FireStoryboardDeactivated(new StoryboardEventContext(Document, this, previous.Storyboard, EventContextTiming.After));
                mActiveStoryboardSequenceEntry = value;
                if (value != null)
                    events.FireStoryboardActivated(new StoryboardEventContext(Document, this, value.Storyboard, EventContextTiming.After));
            }
        }

        public StoryboardSequenceEntry DetailViewStoryboardSequenceEntry
        {
            get { return mDetailViewStoryboardSequenceEntry; }
        }

        /// <summary>
        /// Makes the snapshot of the entry the sheet's active trait layer, its storyboard the
        /// active one, and tells the snapshot events. With animate, the trait system moves to the
        /// snapshot over the snapshot's duration.
        /// </summary>
        public void ActivateSnapshotSequenceEntry(SnapshotSequenceEntry entry, bool animate)
        {
            if (entry == null)
                return;
            SnapshotSequenceEntry previous = mActiveSnapshotSequenceEntry;
            SnapshotEvents events = Application.EventManager.SnapshotEvents;
            if (previous != null && previous != entry)
                events.FireSnapshotDeactivated(new SnapshotEventContext(Document, this, previous.Snapshot, EventContextTiming.After));

            mActiveSnapshotSequenceEntry = entry;
            if (animate)
                TraitSystem.ActivateTraitLayer(entry.Snapshot, entry.Snapshot.Duration);
            else
                TraitSystem.ActivateTraitLayer(entry.Snapshot);
            if (entry.Parent != null)
                ActiveStoryboardSequenceEntry = entry.Parent;

            events.FireSnapshotActivated(new SnapshotEventContext(Document, this, entry.Snapshot, EventContextTiming.After));
        }

        /// <summary>
        /// Every snapshot of the sheet: the first one, those of all storyboards at any depth, and
        /// those of the detail views.
        /// </summary>
        public List<Snapshot> CollectAllSnapshots()
        {
            List<Snapshot> snapshots = new List<Snapshot>();
            if (mBaseSnapshotSequenceEntry != null)
                snapshots.Add(((SnapshotSequenceEntry)mBaseSnapshotSequenceEntry).Snapshot);
            Collect(StoryboardSequenceEntry, snapshots);
            Collect(mDetailViewStoryboardSequenceEntry, snapshots);
            return snapshots.Where(snapshot => snapshot != null).Distinct().ToList();
        }

        private static void Collect(StoryboardSequenceEntry storyboardEntry, List<Snapshot> snapshots)
        {
            if (storyboardEntry == null)
                return;
            foreach (SequenceEntry entry in storyboardEntry.Storyboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry)
                    snapshots.Add(((SnapshotSequenceEntry)entry).Snapshot);
                else if (entry is StoryboardSequenceEntry)
                    Collect((StoryboardSequenceEntry)entry, snapshots);
            }
        }
        #endregion

        /// <summary>
        /// The part of the view that is published, or null.
        /// </summary>
        public PublishArea PublishArea
        {
            get { return mPublishArea; }
            set { mPublishArea = value; }
        }

        /// <summary>
        /// False for a sheet read from a file that kept no publish area.
        /// </summary>
        public bool IsSupportPublishAreaWhenLoad { get; private set; } = true;

        #region Storage
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("ModelSheet3D");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("ActiveSnapshotSequenceEntry", mActiveSnapshotSequenceEntry);
            context.CurrentStream.SaveHandle("ActiveStoryboardSequenceEntry", mActiveStoryboardSequenceEntry);
            context.CurrentStream.SaveHandle("DetailViewStoryboardSequenceEntry", mDetailViewStoryboardSequenceEntry);
            context.CurrentStream.SaveHandle("BaseSnapshotSequenceEntry", mBaseSnapshotSequenceEntry);
            context.CurrentStream.SaveHandle("PublishArea", mPublishArea);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("ModelSheet3D");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle("ActiveSnapshotSequenceEntry", out mActiveSnapshotSequenceEntry);
            context.CurrentStream.LoadHandle("ActiveStoryboardSequenceEntry", out mActiveStoryboardSequenceEntry);
            context.CurrentStream.LoadHandle("DetailViewStoryboardSequenceEntry", out mDetailViewStoryboardSequenceEntry);
            context.CurrentStream.LoadHandle("BaseSnapshotSequenceEntry", out mBaseSnapshotSequenceEntry);
            context.CurrentStream.LoadHandle("PublishArea", out mPublishArea);
            IsSupportPublishAreaWhenLoad = mPublishArea != null;
        }
        #endregion
    }
}
