/*
 * Three migrators, each exposed as a static shared instance, upgrade a stored Callout and return
 * early for any other object. The first resizes every leader's arrowhead from the callout's line
 * weight. The second raises line weights below 1 to 1. The third collects every snapshot reachable
 * from the active model sheet's storyboard and runs the callout's manual text enhancement once per
 * snapshot.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Annotations.Objects;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    public class CalloutMigrator : Migrator
    {
        public static CalloutMigrator Instance = new CalloutMigrator();

        public CalloutMigrator()
            : base()
        {
            
        }

        public override void Migrate(IStorageObject storageObject)
        {
            if (!(storageObject is Callout))
                return;

            var callout = storageObject as Callout;

            // Arrowheads for callouts were incorrectly scaled in older documents.
            foreach (var lead in callout.Leaders)
            {
                // The arrowhead size is recomputed from the callout's line weight, so every
                // leader's arrowhead follows the callout's current weight.
                lead.ArrowHead.UpdateSizeUsingLineWeight(callout.LineWeight);
            }
        }
    }


    public class CalloutMigratorRemoveHalfWidthLine : Migrator
    {
        public static CalloutMigratorRemoveHalfWidthLine Instance = new CalloutMigratorRemoveHalfWidthLine();

        public CalloutMigratorRemoveHalfWidthLine():base()
        {

        }

        public override void Migrate(IStorageObject storageObject)
        {
            Callout callout = storageObject as Callout;

            if (callout == null)
                return;

            // A weight of 0.5 becomes 1; weights of 1 or more are left as they are.
            if (callout.LineWeight < 1)
            {
                callout.LineWeight = 1;
            }
        }
    }

    public class CalloutMigratorManualTextEnhancement : Migrator
    {
        public static CalloutMigratorManualTextEnhancement Instance = new CalloutMigratorManualTextEnhancement();

        public CalloutMigratorManualTextEnhancement():base()
        {

        }

        public override void Migrate(IStorageObject storageObject)
        {
            Callout callout = storageObject as Callout;
            if (callout == null)
                return;

            // Without a document there are no snapshots to gather, so the callout is left
            // unchanged.
            if (callout.Document == null)
                return;

            List<Framework.Objects.Snapshot> allSnapshots = GetAllSnapshots(callout.Document);
            foreach (Framework.Objects.Snapshot snapshot in allSnapshots)
            {
                // Runs once per snapshot, in the depth-first order in which GetSnapshots collected
                // them.
                callout.DoManualTextEnhancement(snapshot);
            }
        }

        internal List<Framework.Objects.Snapshot> GetAllSnapshots(Model.Objects.ModelDocument doc)
        {
            List<Framework.Objects.Snapshot> allSnapshots = new List<Framework.Objects.Snapshot>();
            // A null document gives an empty list rather than an error.
            if (doc != null)
            {
                // The search starts only from the active model sheet's storyboard.
                GetSnapshots(doc.ActiveModelSheet.StoryboardSequenceEntry.Storyboard, ref allSnapshots);
            }
            return allSnapshots;
        }

        internal void GetSnapshots(Framework.Objects.Storyboard storyboard, ref List<Framework.Objects.Snapshot> snapshots)
        {
            // Walks the sequence in order. Snapshot entries are appended as they are met, and
            // nested storyboard entries are searched recursively at their position, so a nested
            // snapshot lands between its outer neighbours.
            foreach (var item in storyboard.Sequence)
            {
                Framework.Objects.SnapshotSequenceEntry storyboardItemData = item as Framework.Objects.SnapshotSequenceEntry;
                if (storyboardItemData != null)
                {
                    snapshots.Add(storyboardItemData.Snapshot);
                }
                Framework.Objects.StoryboardSequenceEntry subStoryboardItemData = item as Framework.Objects.StoryboardSequenceEntry;
                if (subStoryboardItemData != null)
                {
                    GetSnapshots(subStoryboardItemData.Storyboard, ref snapshots);
                }
            }
        }
    }
}
