using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects
{
    /// <summary>
    /// What a web site publish takes from the document: the storyboards to publish (all of the
    /// sheet's or the current one), their entries in play order and how long each shows.
    /// </summary>
    public class FlashPublishHelper
    {
        private readonly FlashPublishOptions mOptions;
        private readonly Application mApplication;
        private readonly List<StoryboardSequenceEntry> mStoryboardSequenceEntries = new List<StoryboardSequenceEntry>();
        private readonly Dictionary<SequenceEntry, double> mDurations = new Dictionary<SequenceEntry, double>();

        public FlashPublishHelper(FlashPublishOptions options, Application application)
        {
            mOptions = options;
            mApplication = application;

            IllustrationSheet sheet = (IllustrationSheet)application.ActiveDocument.ActiveSheet;
            if (options.PublishContent == ContentType.Storyboard)
            {
                mStoryboardSequenceEntries.Add(sheet.ActiveStoryboardSequenceEntry);
            }
            else
            {
                mStoryboardSequenceEntries.AddRange(sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>());
            }

            foreach (StoryboardSequenceEntry storyboardEntry in mStoryboardSequenceEntries)
            {
                List<SequenceEntry> entries = new List<SequenceEntry>();
                PrepareFrames(storyboardEntry.Storyboard, entries);
                foreach (SequenceEntry entry in entries)
                {
                    SnapshotSequenceEntry snapshot = entry as SnapshotSequenceEntry;
                    TransitionSequenceEntry transition = entry as TransitionSequenceEntry;
                    mDurations[entry] = snapshot != null ? snapshot.Snapshot.Duration : transition != null ? transition.Transition.Duration : 0;
                }
            }
        }

        public FlashPublishOptions FlashPublishOptions
        {
            get { return mOptions; }
        }

        /// <summary>
        /// The folder the site is written to, ending with a separator.
        /// </summary>
        public string OutputFolderName
        {
            get
            {
                string folder = mOptions.FolderName ?? string.Empty;
                return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            }
        }

        public List<StoryboardSequenceEntry> StoryboardSequenceEntries
        {
            get { return mStoryboardSequenceEntries; }
        }

        /// <summary>
        /// How long each snapshot and transition of the published storyboards shows, in seconds.
        /// </summary>
        public Dictionary<SequenceEntry, double> SequenceEntriesToNewDurations
        {
            get { return mDurations; }
        }

        /// <summary>
        /// The length of all the published storyboards together, in seconds.
        /// </summary>
        public double AllDuration
        {
            get { return mDurations.Values.Sum(); }
        }

        /// <summary>
        /// The snapshots and transitions of the storyboard in play order, those of the storyboards in it
        /// in their place.
        /// </summary>
        public void PrepareFrames(Storyboard storyboard, List<SequenceEntry> sequenceEntries)
        {
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                StoryboardSequenceEntry storyboardEntry = entry as StoryboardSequenceEntry;
                if (storyboardEntry != null)
                {
                    PrepareFrames(storyboardEntry.Storyboard, sequenceEntries);
                }
                else
                {
                    sequenceEntries.Add(entry);
                }
            }
        }

        /// <summary>
        /// The first snapshot of the storyboard; with recursive, one in a storyboard within it counts.
        /// </summary>
        public SnapshotSequenceEntry FindFirstSnapshot(Storyboard storyboard, bool recursive)
        {
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry)
                {
                    return (SnapshotSequenceEntry)entry;
                }
                StoryboardSequenceEntry storyboardEntry = entry as StoryboardSequenceEntry;
                if (recursive && storyboardEntry != null)
                {
                    SnapshotSequenceEntry first = FindFirstSnapshot(storyboardEntry.Storyboard, true);
                    if (first != null)
                    {
                        return first;
                    }
                }
            }
            return null;
        }
    }
}
