/*
 * Produces names not yet in use by adding the lowest free number to a prefix. Snapshot names or
 * storyboard names are collected from every sheet of a document, going into nested storyboards
 * recursively, and then passed to GetDefaultName. The parameterless overloads use the sequence of
 * the active document's active sheet. When no document can be found, the list of names is empty,
 * so the prefix followed by 1 is returned.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Properties;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Makes names that are not taken yet: a prefix followed by the lowest free number.
    /// </summary>
    public static class DefaultNameGenerator
    {
        /// <summary>
        /// The prefix with the lowest number from start on that no existing name has; the
        /// number 0 stands for the bare prefix.
        /// </summary>
        public static string GetDefaultName(IEnumerable<string> existingNames, string prefix, int start)
        {
            // Null names are skipped, and duplicates collapse into one. The default string
            // comparer is ordinal and case-sensitive, so "snap1" does not block "Snap1".
            HashSet<string> taken = new HashSet<string>();
            if (existingNames != null)
            {
                foreach (string name in existingNames)
                {
                    if (name != null)
                    {
                        taken.Add(name);
                    }
                }
            }
            // A negative start is treated as 0. The loop stops only when it finds a free
            // candidate, which always happens because the set is finite. For example, with
            // {"Snap", "Snap1", "Snap2"} and start 0, it tries "Snap", "Snap1" and "Snap2", then
            // returns "Snap3".
            for (int i = start < 0 ? 0 : start; ; i++)
            {
                string candidate = i == 0 ? prefix : prefix + i;
                if (!taken.Contains(candidate))
                {
                    return candidate;
                }
            }
        }

        /// <summary>
        /// A name for a copy: the source name without its number, numbered anew.
        /// </summary>
        public static string GetCopyDefaultName(IEnumerable<string> existingNames, string sourceName)
        {
            // Only trailing digits are removed. For example, "Box12" becomes "Box" and then "Box1"
            // if that name is free, while "Box12a" keeps all its digits. A null source, or a name
            // made only of digits, gives an empty prefix and so a plain "1", "2" and so on.
            string prefix = (sourceName ?? string.Empty).TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            return GetDefaultName(existingNames, prefix, 1);
        }

        public static string GetDefaultSnapshotName(Sequence sequence)
        {
            // Names are collected from the whole document of the sequence's storyboard, not just
            // from this sequence.
            return GetDefaultName(CollectNames(sequence == null ? null : sequence.Storyboard.Document, true), Resources.SnapshotName, 1);
        }

        public static string GetDefaultSnapshotName()
        {
            return GetDefaultSnapshotName(ActiveSequence());
        }

        public static string GetDefaultStoryboardName(Sequence sequence)
        {
            return GetDefaultName(CollectNames(sequence == null ? null : sequence.Storyboard.Document, false), Resources.StoryboardName, 1);
        }

        public static string GetDefaultStoryboardName()
        {
            return GetDefaultStoryboardName(ActiveSequence());
        }

        private static Sequence ActiveSequence()
        {
            Application application = Application.ApplicationInstance;
            Document document = application == null ? null : application.ActiveDocument;
            // Returns null when any link in the chain is missing, which leads to an empty name
            // list further on.
            if (document == null || document.ActiveSheet == null || document.ActiveSheet.StoryboardSequenceEntry == null)
            {
                return null;
            }
            return document.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence;
        }

        /// <summary>
        /// The names of the document's snapshots, or of its storyboards.
        /// </summary>
        private static List<string> CollectNames(Document document, bool snapshots)
        {
            List<string> names = new List<string>();
            if (document == null)
            {
                return names;
            }
            // Only sheets that have a storyboard entry add names.
            foreach (Sheet sheet in document.Sheets)
            {
                if (sheet.StoryboardSequenceEntry != null)
                {
                    CollectNames(sheet.StoryboardSequenceEntry.Storyboard, snapshots, names);
                }
            }
            return names;
        }

        private static void CollectNames(Storyboard storyboard, bool snapshots, List<string> names)
        {
            // Storyboard names are collected only in storyboard mode and snapshot names only in
            // snapshot mode. Nested storyboards are entered in both modes.
            if (!snapshots)
            {
                names.Add(storyboard.Name);
            }
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
                if (snapshotEntry != null && snapshots)
                {
                    names.Add(snapshotEntry.Snapshot.DisplayName);
                }
                StoryboardSequenceEntry storyboardEntry = entry as StoryboardSequenceEntry;
                if (storyboardEntry != null)
                {
                    CollectNames(storyboardEntry.Storyboard, snapshots, names);
                }
            }
        }
    }
}
