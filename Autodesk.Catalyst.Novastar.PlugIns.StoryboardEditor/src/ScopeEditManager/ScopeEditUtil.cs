/*
 * Static helpers that build lists of snapshots relative to a given snapshot entry. The scope can
 * be the storyboard selection set, the other entries of the snapshot's own storyboard, the entries
 * before or after it there, or the whole of the document's active sheet. Storyboard entries found
 * in a sequence are expanded recursively by the private walkers, so nested storyboards contribute
 * their snapshots in sequence order. Each public method creates a fresh list for its out
 * parameter, and the walkers append to it by ref. The document-wide preceding and following walks
 * stop at the first entry holding the given snapshot. The following walk runs from the end
 * backward, so its list is in reverse order.
 */
using System.Collections.Generic;
using System.Windows;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts;
using Autodesk.Catalyst.Components.Controls.Objects;
using DrawingImaging = System.Drawing.Imaging;
using Autodesk.Catalyst.Components.Display.Attributes;
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager
{
    class ScopeEditUtil
    {
        /// <summary>
        /// Builds the selected snapshots.
        /// </summary>
        public static void BuildSelectedSnapshots(Document doc, SnapshotSequenceEntry activedSnapshot, out List<Snapshot> scopedSnapshots)
        {
            scopedSnapshots = new List<Snapshot>();

            // The selection set is looked up by a fixed name and cast directly, so a set of
            // another type under that name throws; a null result is handled by the check below.
            StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)doc.SelectionSets["Catalyst-SelectionSet-Storyboard"];

            if (selectionSet != null && selectionSet.Count > 0)
            {
                foreach (TypedPathedObject<object, object> tp in selectionSet)
                {
                    if (tp.Object is SnapshotSequenceEntry)
                    {
                        SnapshotSequenceEntry ss = tp.Object as SnapshotSequenceEntry;
                        // Compared by entry reference, so only the active entry itself is skipped,
                        // not other entries holding the same snapshot.
                        if (ss != null && ss != activedSnapshot)
                        {
                            scopedSnapshots.Add(ss.Snapshot);
                        }

                    }
                    if (tp.Object is StoryboardSequenceEntry)
                    {
                        StoryboardSequenceEntry ste = tp.Object as StoryboardSequenceEntry;
                        if (ste != null)
                        {
                            // With a null stop snapshot, every snapshot in the selected storyboard
                            // is added, including the active one. A snapshot may appear twice if
                            // both it and its storyboard are selected.
                            ScopeEditUtil.BuildAllSnapshots(ste, null, ref scopedSnapshots);
                        }
                    }
                }
            }
        }

        public static void BuildAllSnapshotsWithinStoryboard(SnapshotSequenceEntry snapshot, out List<Snapshot> scopedSnapshots)
        {
            scopedSnapshots = new List<Snapshot>();

            List<Snapshot> precedingSnapshots = null;
            List<Snapshot> followingSnaphots = null;

            // Preceding entries first, then following ones, so the combined list keeps sequence
            // order and leaves out only the given entry.
            ScopeEditUtil.PrecedingSnapshotsWithinStoryboard(snapshot, out precedingSnapshots);
            ScopeEditUtil.FollowingSnapshotsWithinStoryboard(snapshot, out followingSnaphots);

            scopedSnapshots.AddRange(precedingSnapshots);
            scopedSnapshots.AddRange(followingSnaphots);
        }

        /// <summary>
        /// This method give the snapshots preceding the given one within current storyboard
        /// </summary>
        public static void PrecedingSnapshotsWithinStoryboard(SnapshotSequenceEntry snapshot, out List<Snapshot> results)
        {

            results = new List<Snapshot>();
            // Only the sequence of the storyboard directly holding this entry is searched, not the
            // whole document.
            StoryboardSequenceEntry ssEntry = snapshot.Parent;
            Sequence sequence = ssEntry.Storyboard.Sequence;
            int index = sequence.IndexOf(snapshot);

            // Covers the entries strictly before the given one; nested storyboards among them are
            // expanded in full.
            for (int i = 0; i < index; i++)
            {
                SequenceEntry se = sequence.ElementAt(i);
                SnapshotSequenceEntry ssse = se as SnapshotSequenceEntry;
                if (ssse != null)
                {
                    results.Add(ssse.Snapshot);
                }

                StoryboardSequenceEntry stsse = se as StoryboardSequenceEntry;

                if (stsse != null)
                {
                    ScopeEditUtil.BuildAllSnapshots(stsse, null, ref results);
                }

            }

        }

        /// <summary>
        /// This method give the snapshots following the given one within current storyboard
        /// </summary>
        public static void FollowingSnapshotsWithinStoryboard(SnapshotSequenceEntry snapshot, out List<Snapshot> results)
        {
            results = new List<Snapshot>();
            StoryboardSequenceEntry ssEntry = snapshot.Parent;
            Sequence sequence = ssEntry.Storyboard.Sequence;
            int index = sequence.IndexOf(snapshot);

            // Starts just after the given entry. Example: in [A, X, B, C] with X at index 1, the
            // loop collects B and then C.
            index++;
            while (index < sequence.Count)
            {
                SequenceEntry se = sequence.ElementAt(index++);

                SnapshotSequenceEntry ssse = se as SnapshotSequenceEntry;

                if (ssse != null)
                {
                    results.Add(ssse.Snapshot);
                }

                StoryboardSequenceEntry stsse = se as StoryboardSequenceEntry;

                if (stsse != null)
                {
                    ScopeEditUtil.BuildAllSnapshots(stsse, null, ref results);
                }

            }

        }


        /// <summary>
        /// This method give the snapshots within current document
        /// </summary>
        public static void BuildAllSnapshotsWithinDocument(Document doc, SnapshotSequenceEntry snapshot, out List<Snapshot> results)
        {
            results = new List<Snapshot>();
            // Document-wide walks start at the active sheet's root storyboard entry, not at the
            // snapshot's parent, so they span every storyboard nested under the sheet.
            StoryboardSequenceEntry entryStoryboard = doc.ActiveSheet.StoryboardSequenceEntry;
            // The stop snapshot here excludes the given snapshot by Snapshot identity wherever it
            // appears, rather than ending the walk.
            ScopeEditUtil.BuildAllSnapshots(entryStoryboard, snapshot.Snapshot, ref results);
        }

        /// <summary>
        /// This method give the snapshots preceding the given one within current document
        /// </summary>
        public static void PrecedingSnapshotsWithinDocument(Document doc, SnapshotSequenceEntry snapshot, out List<Snapshot> results)
        {
            results = new List<Snapshot>();
            StoryboardSequenceEntry entryStoryboard = doc.ActiveSheet.StoryboardSequenceEntry;
            ScopeEditUtil.PrecedingSnapshots(entryStoryboard, snapshot.Snapshot, ref results);
        }

        /// <summary>
        /// This method give the snapshots following the given one within current document
        /// </summary>
        public static void FollowingSnapshotsWithinDocument(Document doc, SnapshotSequenceEntry snapshot, out List<Snapshot> results)
        {
            results = new List<Snapshot>();
            StoryboardSequenceEntry entryStoryboard = doc.ActiveSheet.StoryboardSequenceEntry;
            ScopeEditUtil.FollowingSnapshots(entryStoryboard, snapshot.Snapshot, ref results);
        }




        /// <summary>
        /// Recursion depth equals how deeply storyboards are nested; snapshots equal to
        /// StopSnapshot are skipped and the walk continues.
        /// </summary>
        private static void BuildAllSnapshots(StoryboardSequenceEntry topEntry, Snapshot StopSnapshot, ref List<Snapshot> results)
        {
            foreach (SequenceEntry entry in topEntry.Storyboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry ss = entry as SnapshotSequenceEntry;
                    Snapshot snp = ss.Snapshot;
                    if (snp != StopSnapshot)
                    {
                        results.Add(snp);
                    }

                }
                else if (entry is StoryboardSequenceEntry)
                {
                    StoryboardSequenceEntry ste = entry as StoryboardSequenceEntry;
                    BuildAllSnapshots(ste, StopSnapshot, ref results);
                }
            }
        }

        /// <summary>
        /// Returns false as soon as the stop snapshot is reached, and every recursive level passes
        /// that straight up, so the whole walk ends there. True means the stop snapshot was not
        /// found in this subtree; if it is never found, the entire tree is collected.
        /// </summary>
        private static bool PrecedingSnapshots(StoryboardSequenceEntry topEntry, Snapshot StopSnapshot, ref List<Snapshot> results)
        {
            foreach (SequenceEntry entry in topEntry.Storyboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry ss = entry as SnapshotSequenceEntry;
                    Snapshot snp = ss.Snapshot;
                    if (snp == StopSnapshot)
                    {
                        return false;
                    }
                    results.Add(snp);

                }
                else if (entry is StoryboardSequenceEntry)
                {
                    StoryboardSequenceEntry ste = entry as StoryboardSequenceEntry;
                    bool b = PrecedingSnapshots(ste, StopSnapshot, ref results);
                    if (!b)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static bool FollowingSnapshots(StoryboardSequenceEntry topEntry, Snapshot StopSnapshot, ref List<Snapshot> results)
        {
            // Walks the sequence from last to first. Example: [A, X, B, C] with X as the stop
            // snapshot yields C and then B, which is reverse sequence order.
            int index = topEntry.Storyboard.Sequence.Count - 1;
            while (index >= 0)
            {
                SequenceEntry entry = topEntry.Storyboard.Sequence.ElementAt(index--);
                if (entry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry ss = entry as SnapshotSequenceEntry;
                    Snapshot snp = ss.Snapshot;
                    if (snp == StopSnapshot)
                    {
                        return false;
                    }
                    results.Add(snp);

                }
                else if (entry is StoryboardSequenceEntry)
                {
                    StoryboardSequenceEntry ste = entry as StoryboardSequenceEntry;
                    // Nested storyboards are also walked backward, and finding the stop snapshot
                    // inside one ends the outer walk too.
                    bool b = FollowingSnapshots(ste, StopSnapshot, ref results);
                    if (!b)
                    {
                        return false;
                    }
                }
            }

            return true;
        }


    }

}
