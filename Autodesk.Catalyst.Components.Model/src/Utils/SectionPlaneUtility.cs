using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// Helpers of the section plane commands and transactions.
    /// </summary>
    public static class SectionPlaneUtility
    {
        /// <summary>
        /// The path by which a section group is selected: its owner, the owner's section groups and
        /// the group.
        /// </summary>
        public static PathedObject BuildPathedObject(SectionGroup sectionGroup)
        {
            PathedObject path = new PathedObject();
            if (sectionGroup.Owner != null)
            {
                path.Push(sectionGroup.Owner);
                path.Push(sectionGroup.Owner.SectionPlanes);
            }
            path.Push(sectionGroup);
            return path;
        }

        /// <summary>
        /// The path by which a section plane is selected: that of its group, then the plane.
        /// </summary>
        public static PathedObject BuildPathedObject(SectionPlane sectionPlane)
        {
            PathedObject path = sectionPlane.Parent != null ? BuildPathedObject(sectionPlane.Parent) : new PathedObject();
            path.Push(sectionPlane);
            return path;
        }

        /// <summary>
        /// The snapshots of the document's storyboard, with those of its sub-storyboards, whose
        /// thumbnails may show the object.
        /// </summary>
        public static List<Snapshot> CollectSnapshots<T>(T sectionObject, ModelDocument document)
        {
            List<Snapshot> snapshots = new List<Snapshot>();
            if (document == null || document.ActiveModelSheet == null)
                return snapshots;
            StoryboardSequenceEntry entry = document.ActiveModelSheet.StoryboardSequenceEntry;
            if (entry != null && entry.Storyboard != null)
            {
                CollectSnapshots(entry.Storyboard, snapshots);
            }
            return snapshots;
        }

        private static void CollectSnapshots(Storyboard storyboard, List<Snapshot> snapshots)
        {
            foreach (var item in storyboard.Sequence)
            {
                SnapshotSequenceEntry snapshotEntry = item as SnapshotSequenceEntry;
                if (snapshotEntry != null && snapshotEntry.Snapshot != null && !snapshots.Contains(snapshotEntry.Snapshot))
                {
                    snapshots.Add(snapshotEntry.Snapshot);
                }
                StoryboardSequenceEntry storyboardEntry = item as StoryboardSequenceEntry;
                if (storyboardEntry != null && storyboardEntry.Storyboard != null)
                {
                    CollectSnapshots(storyboardEntry.Storyboard, snapshots);
                }
            }
        }

        /// <summary>
        /// Redraws the thumbnails of the snapshots.
        /// </summary>
        public static void UpdateSnapshots(List<Snapshot> snapshots)
        {
            if (snapshots == null)
                return;
            foreach (Snapshot snapshot in snapshots)
            {
                snapshot.UpdateThumbnail(true);
            }
        }

        /// <summary>
        /// The base name followed by the lowest number that no plane of the groups is named with
        /// yet, such as "Front 2" when "Front 1" exists.
        /// </summary>
        public static string GetDefaultName(SectionPlanes sectionPlanes, string baseName)
        {
            HashSet<string> names = new HashSet<string>();
            if (sectionPlanes != null)
            {
                foreach (SectionGroup group in sectionPlanes)
                {
                    names.Add(group.DisplayName);
                    foreach (SectionPlane plane in group)
                    {
                        names.Add(plane.DisplayName);
                    }
                }
            }
            int number = 1;
            while (names.Contains(baseName + " " + number))
            {
                number++;
            }
            return baseName + " " + number;
        }

        /// <summary>
        /// The section groups of the model of the active document's active 3D sheet, or null.
        /// </summary>
        public static SectionPlanes GetSectionPlanes(Application application)
        {
            ModelDocument document = application != null ? application.ActiveDocument as ModelDocument : null;
            ModelSheet3D sheet = document != null ? document.ActiveModelSheet as ModelSheet3D : null;
            if (sheet == null || sheet.Model == null || sheet.Model.ComponentDefinition == null)
                return null;
            return sheet.Model.ComponentDefinition.SectionPlanes;
        }

        /// <summary>
        /// True when a shown group with a shown plane cuts the instance at the path: a group with no
        /// list of instances cuts them all.
        /// </summary>
        public static bool IsClippedBySectionPlane(SectionPlanes sectionPlanes, PathedObject instancePath)
        {
            if (sectionPlanes == null || instancePath == null)
                return false;
            foreach (SectionGroup group in sectionPlanes)
            {
                if (!group.Visibility || !HasVisiblePlane(group))
                    continue;
                if (group.IncludedInstances == null)
                    return true;
                foreach (PathedStorageObject included in group.IncludedInstances)
                {
                    if (SameObjects(included, instancePath))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any of the instances is cut.
        /// </summary>
        public static bool IsClippedBySectionPlane(SectionPlanes sectionPlanes, PathedObjectSet instancePaths)
        {
            if (instancePaths == null)
                return false;
            foreach (PathedObject path in instancePaths)
            {
                if (IsClippedBySectionPlane(sectionPlanes, path))
                    return true;
            }
            return false;
        }

        private static bool HasVisiblePlane(SectionGroup group)
        {
            foreach (SectionPlane plane in group)
            {
                if (plane.Visibility)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the instances on two paths, whatever else the paths hold.
        /// </summary>
        private static bool SameObjects(PathedObject a, PathedObject b)
        {
            List<object> la = new List<object>();
            List<object> lb = new List<object>();
            foreach (object o in a) if (o is ComponentInstance) la.Add(o);
            foreach (object o in b) if (o is ComponentInstance) lb.Add(o);
            if (la.Count == 0 || la.Count != lb.Count)
                return false;
            for (int i = 0; i < la.Count; i++)
            {
                if (!ReferenceEquals(la[i], lb[i]))
                    return false;
            }
            return true;
        }
    }
}
