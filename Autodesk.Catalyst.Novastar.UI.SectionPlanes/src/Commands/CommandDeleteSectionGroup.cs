/*
 * Deletes each SectionGroup found in the document's selection. Enabled turns the command on once
 * the selection holds at least one group. OnExecute gathers the group entries with
 * CollectElements, suspends drawing, runs DeleteSectionGroups and then resumes drawing. Each group
 * gets its own TransactionForDeleteSectionGroup, which is started and committed through the
 * application's TransactionManager between snapshot collection and snapshot update. The deleted
 * entries are then dropped from the selection and highlight sets.
 */
namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Transactions;
    using Autodesk.Catalyst.Components.Model.Utils;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Utility;

    class CommandDeleteSectionGroup : CommandForModel
    {
        public CommandDeleteSectionGroup(Components.Framework.Objects.Application application)
            : base(application)
        {
            // The name is copied onto every transaction this command creates.
            UserName = Statics.DeleteSectionGroupCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSectionGroup; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            get
            {
                // A missing document, a null selection or an empty one all disable the command
                // before any object is inspected.
                if (base.ModelDocument == null || base.ModelDocument.SelectionSet == null || base.ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                // If the selection contains any Section Groups, we're good to go...
                foreach (PathedObject pathedObject in base.ModelDocument.SelectionSet)
                {
                    // Mixed selections qualify: a selection of one SectionPlane and one
                    // SectionGroup returns true when the scan reaches the group.
                    if (pathedObject.Object is SectionGroup)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        protected override void OnExecute()
        {
            // collect items
            TypedPathedObjectSet<object> sectionGroupSet = null;
            CollectElements(out sectionGroupSet);

            // don't do anything if there are no items to process
            if (sectionGroupSet.Count == 0)
            {
                return;
            }

            // Do it
            base.ModelDocument.DrawSuspend();
            DeleteSectionGroups(sectionGroupSet);
            base.ModelDocument.DrawResume(true);
        }

        private void DeleteSectionGroups(TypedPathedObjectSet<object> sectionGroupSet)
        {
            if (sectionGroupSet.Count == 0)
            {
                return;
            }

            // The active sheet is expected to be a ModelSheet3D; its model's component definition
            // holds the SectionPlanes collection that each transaction is built on.
            ModelSheet3D sheetModel = base.ModelDocument.ActiveSheet as ModelSheet3D;
            TransactionManager manager = base.ModelDocument.Application.TransactionManager;

            foreach (PathedObject pathedObject in sectionGroupSet)
            {
                var sectionGroup = pathedObject.Object as SectionGroup;

                // collect snapshots of affected objects
                List<Snapshot> snapshots = SectionPlaneUtility.CollectSnapshots(sectionGroup, this.ModelDocument);

                // Snapshots are taken above, before this transaction removes the group, and
                // refreshed below only after Commit returns.
                Transaction transaction = new TransactionForDeleteSectionGroup(manager, sheetModel.Model.ComponentDefinition.SectionPlanes, sectionGroup);
                transaction.UserName = base.UserName;
                sectionGroup._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Altered);

                // One transaction is started and committed per group, so three selected groups
                // produce three separate transactions.
                manager.StartTransaction(this.ModelDocument, transaction);
                transaction.Commit();

                // update notification of last affecting snapshots
                SectionPlaneUtility.UpdateSnapshots(snapshots);
            }

            // update ancillary sets
            base.ModelDocument.SelectionSet.RemoveSet(sectionGroupSet);
            // Selection and highlight are edited only after the loop, because the loop enumerates
            // the collected set, not SelectionSet itself.
            base.ModelDocument.HighlightSet.RemoveSet(sectionGroupSet);
        }

        private void CollectElements(out TypedPathedObjectSet<object> sectionGroupSet)
        {
            sectionGroupSet = new TypedPathedObjectSet<object>();

            foreach (PathedObject pathedObject in base.ModelDocument.SelectionSet)
            {
                // The as-cast drops every entry that is not a group. The PathedObject is stored,
                // not the group, so RemoveSet can later match the selection's entries.
                SectionGroup sectionGroup = pathedObject.Object as SectionGroup;
                if (sectionGroup != null)
                {
                    sectionGroupSet.Add(pathedObject);
                }
            }
        }
    }
}
