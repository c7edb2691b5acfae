/*
 * A persisted storyboard belonging to a document. It owns a Sequence of snapshot, transition and
 * nested-storyboard entries, plus name, description and visibility flags. Its duration is either
 * an explicit override or, when the override is -1, computed by walking the sequence and summing
 * the non-hidden parts. Construction and loading both subscribe to the owning document's open and
 * close events, and the close handler unsubscribes once that document has closed. Save and Load
 * write and read the same named fields, with Load handling three stored versions.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Utilities;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public class Storyboard : StorageObject
    {
        string mName = string.Empty;
        string mDescription = string.Empty;
        bool mVisible = true;
        /// <summary>
        /// Document and Sequence are held as storage handles and cast back to objects through the
        /// Document and Sequence properties.
        /// </summary>
        StorageObjectHandle<Document> mDocument;
        StorageObjectHandle<Sequence> mSequence;
        SequenceEvents mSequenceEntryEvents;
        SnapshotEvents mSnapshotEvents;
        /// <summary>
        /// -1 means no override: Duration then falls back to ActualDuration and IsOverride is
        /// false; any other value, including 0, counts as an explicit override.
        /// </summary>
        double mDuration = -1;
        bool mHidden = false;
        StoryboardPlaybackManager mStoryboardPlaybackManager;

        /// <summary>
        /// Used when the storage system activates the object: no document, sequence or event
        /// subscription is set here; Load fills them in and calls Advice.
        /// </summary>
        public Storyboard(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// The new storyboard passes itself to the Sequence constructor, caches the application's
        /// sequence and snapshot event objects, then subscribes to document events; Name and
        /// Description stay empty.
        /// </summary>
        public Storyboard(Document document) : base(document._StorageProvider)
        {
            mDocument = (StorageObjectHandle<Document>)document;
            mSequence = (StorageObjectHandle<Sequence>)new Sequence(this);

            mSequenceEntryEvents = document.Application.EventManager.SequenceEvents;
            mSnapshotEvents = document.Application.EventManager.SnapshotEvents;

            // Must come after mDocument is assigned, because Advice reaches the event manager
            // through this.Document.
            Advice();
        }

        public Storyboard(Document document, string name, string description, Bitmap thumbnail) : base(document._StorageProvider)
        {
            mName = name;
            mDescription = description;
            mDocument = (StorageObjectHandle<Document>)document;
            mSequence = (StorageObjectHandle<Sequence>)new Sequence(this);

            mSequenceEntryEvents = document.Application.EventManager.SequenceEvents;
            mSnapshotEvents = document.Application.EventManager.SnapshotEvents;

            Advice();
        }

        /// <summary>
        /// Advice and Unadvice must use the same handler methods, since removing from an event only
        /// detaches a handler equal to one that was added.
        /// </summary>
        void Advice()
        {
            this.Document.Application.EventManager.DocumentEvents.OnDocumentEventOpened += DocumentEvents_OnDocumentEventOpened;
            this.Document.Application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;
        }

        void Unadvice()
        {
            this.Document.Application.EventManager.DocumentEvents.OnDocumentEventOpened -= DocumentEvents_OnDocumentEventOpened;
            this.Document.Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
        }


        #region Properties

        // properties
        public Sequence Sequence
        {
            get
            {
                return (Sequence)mSequence;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                mDescription = value;
            }
        }

        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                mVisible = value;
            }
        }

        /// <summary>
        /// Setting Hidden to true also clears Visible, but setting it back to false leaves Visible
        /// unchanged, so an unhidden storyboard stays invisible until Visible is set again.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return mHidden;
            }
            set
            {
                mHidden = value;

                if(mHidden)
                    mVisible = false;
            }
        }

        public double Duration
        {
            get
            {
                if (mDuration == -1)
                    return ActualDuration;

                return mDuration;
            }

            set
            {
                mDuration = value;
            }
        }

        public bool IsOverride
        {
            get
            {
                if (mDuration != -1) return true;
                return false;
            }
        }

        /// <summary>
        /// Sums durations in sequence order. A visible snapshot adds its duration, while a hidden
        /// one adds nothing and also suppresses the next transition. Every other transition adds
        /// its duration, except the one equal to LastTransitionSequenceEntry. A non-hidden nested
        /// storyboard adds its own Duration recursively, plus its last transition unless it is this
        /// storyboard's last non-hidden entry. Example: snapshot 2, transition 1, snapshot 3,
        /// trailing transition 0.5 (the last transition) gives 2 + 1 + 3 = 6.
        /// </summary>
        public double ActualDuration
        {
            get
            {
                double lDuration = 0;

                SequenceEntry lLast = LastNonHiddenSequenceEntry;
                // This may be a transition inside a nested storyboard, because
                // FindLastTransitionEntry recurses; then no entry of this sequence equals it, and
                // all of its own transitions count.
                SequenceEntry lTransitionLast = LastTransitionSequenceEntry;
                bool lHidden = false;

                foreach (SequenceEntry lEntry in mSequence.Target)
                {
                    if(lEntry is SnapshotSequenceEntry)
                    {
                        lHidden = false;

                        if ((lEntry as SnapshotSequenceEntry).Snapshot.Hidden)
                        {
                            lHidden = true;
                        }
                        else
                        {
                            lDuration += (lEntry as SnapshotSequenceEntry).Snapshot.Duration;
                        }
                    }

                    if(lEntry is TransitionSequenceEntry && lEntry != lTransitionLast)
                    {
                        if(!lHidden)
                            lDuration += (lEntry as TransitionSequenceEntry).Transition.Duration;

                        lHidden = false;
                    }

                    if (lEntry is StoryboardSequenceEntry)
                    {
                        if ((lEntry as StoryboardSequenceEntry).Storyboard.Hidden)
                        {
                        }
                        else
                        {
                            lHidden = false;

                            lDuration += (lEntry as StoryboardSequenceEntry).Storyboard.Duration;

                            if (lEntry != lLast && (lEntry as StoryboardSequenceEntry).Storyboard.LastTransitionSequenceEntry != null)
                                lDuration += (((lEntry as StoryboardSequenceEntry).Storyboard.LastTransitionSequenceEntry).Transition.Duration);
                        }
                    }
                }

                return lDuration;
            }

        }

        /// <summary>
        /// Taken from the first entry only, when that entry is a snapshot or nested-storyboard
        /// entry; an empty sequence or a leading transition gives null.
        /// </summary>
        public Bitmap Thumbnail
        {
            get
            {
                if (mSequence.Target.Count > 0)
                {
                    if(mSequence.Target.First is SnapshotSequenceEntry)
                    {
                        return (mSequence.Target.First as SnapshotSequenceEntry).Thumbnail;
                    }
                    else if(mSequence.Target.First is StoryboardSequenceEntry)
                    {
                        return (mSequence.Target.First as StoryboardSequenceEntry).Thumbnail;
                    }
                }
                return null;
            }

        }

        #endregion

        public StoryboardPlaybackManager StoryboardPlaybackManager
        {
            get
            {
                // Defer creation of playback manager.
                if(mStoryboardPlaybackManager == null)
                {
                    mStoryboardPlaybackManager = new StoryboardPlaybackManager(this.Document);
                }

                return mStoryboardPlaybackManager;
            }
        }

        #region Sequence
        public Document Document
        {
            get
            {
                return (Document)mDocument;
            }
        }


        public TransitionSequenceEntry LastTransitionSequenceEntry
        {
            get
            {
                return FindLastTransitionEntry(this.Sequence);
            }
        }

        /// <summary>
        /// Walks backward from the end and returns the first non-hidden snapshot or storyboard
        /// entry, or a transition whose immediate predecessor is a non-hidden snapshot. A
        /// transition after a storyboard or a hidden snapshot is passed over, and null is returned
        /// if nothing qualifies.
        /// </summary>
        public SequenceEntry LastNonHiddenSequenceEntry
        {
            get
            {
                if (mSequence != null)
                {
                    SequenceEntry lEntry = mSequence.Target.Last;

                    while (lEntry != null)
                    {
                        if (lEntry is TransitionSequenceEntry)
                        {
                            SnapshotSequenceEntry lPrevious = this.mSequence.Target.FindPrevious(lEntry) as SnapshotSequenceEntry;

                            if (lPrevious != null)
                            {
                                if (!lPrevious.Snapshot.Hidden)
                                    return lEntry;
                            }
                        }
                        else if (lEntry is StoryboardSequenceEntry && !((lEntry as StoryboardSequenceEntry).Storyboard.Hidden) 
                            || lEntry is SnapshotSequenceEntry && !((lEntry as SnapshotSequenceEntry).Snapshot.Hidden))
                        {
                            return lEntry;
                        }

                        lEntry = mSequence.Target.FindPrevious(lEntry); 
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The getter is true if any snapshot entry's Snapshot is dirty or any nested storyboard is
        /// dirty, recursing through nesting; transitions are not consulted. The setter pushes the
        /// value down the same way.
        /// </summary>
        public bool Dirty
        {
            get
            {

                foreach(SequenceEntry lEntry in this.Sequence)
                {
                    if (lEntry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry lPrevious = lEntry as SnapshotSequenceEntry;

                        if(lPrevious.Snapshot.Dirty)
                            return true;
                    }
                    else if(lEntry is StoryboardSequenceEntry)
                    {
                        if((lEntry as StoryboardSequenceEntry).Storyboard.Dirty)
                            return true;
                    }
                }

                return false;
            }

            set
            {
                foreach (SequenceEntry lEntry in this.Sequence)
                {
                    if (lEntry is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry lSnapshotEntry = lEntry as SnapshotSequenceEntry;
                        lSnapshotEntry.Snapshot.Dirty = value;
                    }
                    else if (lEntry is StoryboardSequenceEntry)
                    {
                        (lEntry as StoryboardSequenceEntry).Storyboard.Dirty = value;
                    }
                }
            }
        }

        
        #endregion

        /// <summary>
        /// Back at -1, Duration is computed from the sequence again.
        /// </summary>
        public void ResetOverride()
        {
            mDuration = -1;
        }

        /// <summary>
        /// Copies only name, description and visibility into a storyboard with a fresh Sequence;
        /// Hidden, the duration override and the entries are not carried over.
        /// </summary>
        public Storyboard CloneForCopy()
        {
            return new Storyboard((Document)mDocument) { Name = this.Name, Description = this.Description, Visible = this.Visible };
        }

        #region Event Handling

        /// <summary>
        /// Subscriptions are removed only at the After timing of the close of this storyboard's own
        /// document; closes of other documents are ignored.
        /// </summary>
        void DocumentEvents_OnDocumentEventClosed(Events.DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After && mDocument.Target == context.Document)
            {
                Unadvice();
            }
        }

        void DocumentEvents_OnDocumentEventOpened(Events.DocumentOpenEventContext context)
        {
        }

        #endregion

        #region Persistence

        /// <summary>
        /// The base StorageObject fields are written inside a pushed base scope, then this object's
        /// fields by name; the duration override is not among them.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveHandle("Sequence", mSequence);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveBoolean("Visible", mVisible);

            context.CurrentStream.SaveBoolean("Hidden", mHidden);
        }

        /// <summary>
        /// The stored object version decides which fields exist. Version 0 has neither Visible nor
        /// Hidden and defaults them to true and false, version 1 adds Visible, and version 2 adds
        /// Hidden. Each branch ends with Advice, since an activated object has no document
        /// subscriptions yet. Any other version matches no case, so nothing is read and no
        /// subscription is made.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            IStorageStream lStream = context.CurrentStream;
            ulong lVersion = context.CurrentObject.StorageObjectVersion;
            switch (lVersion)
            {
                // Version 0: Initial version.
                case 0:
                    lStream.PushBase("StorageObject");
                    base.Load(context);
                    lStream.PopBase();

                    lStream.LoadHandle("Document", out mDocument);
                    lStream.LoadHandle("Sequence", out mSequence);
                    lStream.LoadString("Name", out mName);
                    lStream.LoadString("Description", out mDescription);

                    mVisible = true;
                    mHidden = false;

                    Advice();
                    break;

                // Previous version had sequence containing snapshots and snapshot is now unique object
                case 1:
                    lStream.PushBase("StorageObject");
                    base.Load(context);
                    lStream.PopBase();

                    lStream.LoadHandle("Document", out mDocument);
                    lStream.LoadHandle("Sequence", out mSequence);
                    lStream.LoadString("Name", out mName);
                    lStream.LoadString("Description", out mDescription);
                    lStream.LoadBoolean("Visible", out mVisible);

                    mHidden = false;

                    Advice();
                    break;

                // Sequence are SnapshotSequenceEntry and TransitionSequenceEntry
                case 2:
                    lStream.PushBase("StorageObject");
                    base.Load(context);
                    lStream.PopBase();

                    lStream.LoadHandle("Document", out mDocument);
                    lStream.LoadHandle("Sequence", out mSequence);
                    lStream.LoadString("Name", out mName);
                    lStream.LoadString("Description", out mDescription);
                    lStream.LoadBoolean("Visible", out mVisible);
                    lStream.LoadBoolean("Hidden", out mHidden);

                    Advice();

                    break;
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Searches backward for the last transition that directly follows a non-hidden snapshot. A
        /// nested storyboard entry is searched recursively, and its result is returned if found.
        /// Reaching any other entry, such as a trailing snapshot, ends the search with null, so a
        /// sequence ending in a snapshot has no last transition.
        /// </summary>
        TransitionSequenceEntry FindLastTransitionEntry(Sequence sequence)
        {
            SequenceEntry lEntry = sequence.Last;

            while (lEntry != null)
            {
                if (lEntry is TransitionSequenceEntry)
                {
                    SnapshotSequenceEntry lPrevious = sequence.FindPrevious(lEntry) as SnapshotSequenceEntry;

                    if (lPrevious != null)
                    {
                        if (!lPrevious.Snapshot.Hidden)
                        {
                            return lEntry as TransitionSequenceEntry;
                        }
                    }
                    // Skips the transition together with its predecessor when that is a snapshot
                    // and continues from the entry before both; otherwise steps back one entry.
                    lEntry = lPrevious != null ? sequence.FindPrevious(lPrevious) : sequence.FindPrevious(lEntry);
                }
                else if (lEntry is StoryboardSequenceEntry)
                {
                    StoryboardSequenceEntry lStoryboardSequenceEntry = lEntry as StoryboardSequenceEntry;
                    TransitionSequenceEntry lTransitionSequenceEntry = FindLastTransitionEntry(lStoryboardSequenceEntry.Storyboard.Sequence);

                    if (lTransitionSequenceEntry != null)
                        return lTransitionSequenceEntry;

                    lEntry = sequence.FindPrevious(lEntry);
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        #endregion

    }
}
