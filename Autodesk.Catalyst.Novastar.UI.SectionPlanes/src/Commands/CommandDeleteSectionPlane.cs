/*
 * Removes each SectionPlane in the selection, each through its own committed transaction. Enabled
 * allows the command as soon as one plane is selected. OnExecute filters the selection with
 * CollectElements, stops drawing, runs DeleteSectionPlanes and resumes drawing afterward. For
 * every plane, snapshots are collected before a TransactionForDeleteSectionPlane is built and
 * updated after its commit. The removed entries finally leave the selection and highlight sets.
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

    class CommandDeleteSectionPlane : CommandForModel
    {
        public CommandDeleteSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Statics.DeleteSectionPlaneCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteSectionPlane; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            get
            {
                // No document, a null selection set or an empty one disables the command without
                // inspecting any entries.
                if (base.ModelDocument == null || base.ModelDocument.SelectionSet == null || base.ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                // if the selection contains any Section Planes, we're good to go...
                foreach (PathedObject pathedObject in base.ModelDocument.SelectionSet)
                {
                    // The first SectionPlane found ends the scan; other selected objects do not
                    // matter.
                    if (pathedObject.Object is SectionPlane)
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
            TypedPathedObjectSet<object> sectionPlaneSet = null;
            // The out set is always freshly created, never null, even when no plane is selected.
            CollectElements(out sectionPlaneSet);

            // don't do anything if there are no items to process
            if (sectionPlaneSet.Count == 0)
            {
                return;
            }

            // do it
            base.ModelDocument.DrawSuspend();
            DeleteSectionPlanes(sectionPlaneSet);
            base.ModelDocument.DrawResume(true);
        }

        private void DeleteSectionPlanes(TypedPathedObjectSet<object> sectionPlaneSet)
        {
            if (sectionPlaneSet.Count == 0)
            {
                return;
            }

            // ActiveSheet must be a ModelSheet3D here, since its Model's ComponentDefinition
            // provides the SectionPlanes collection passed to each transaction.
            ModelSheet3D sheetModel = base.ModelDocument.ActiveSheet as ModelSheet3D;
            TransactionManager manager = base.ModelDocument.Application.TransactionManager;

            foreach (PathedObject pathedObject in sectionPlaneSet)
            {
                var sectionPlane = pathedObject.Object as SectionPlane;

                // collect snapshots of affected objects
                List<Snapshot> snapshots = SectionPlaneUtility.CollectSnapshots(sectionPlane, this.ModelDocument);

                // The plane's Parent is read here, before the commit removes the plane, and is
                // passed with a false flag.
                Transaction transaction = new TransactionForDeleteSectionPlane(manager, sheetModel.Model.ComponentDefinition.SectionPlanes, sectionPlane.Parent, sectionPlane, false);
                transaction.UserName = base.UserName;
                sectionPlane._StorageChangeState(Autodesk.Catalyst.Components.Interfaces.Storage.StorageObjectStates.Altered);

                // Start and Commit run per plane, so two selected planes yield two transactions,
                // and snapshots are refreshed after each commit.
                manager.StartTransaction(this.ModelDocument, transaction);
                transaction.Commit();

                // update notification of last affecting snapshots
                SectionPlaneUtility.UpdateSnapshots(snapshots);
            }

            // update ancillary sets
            base.ModelDocument.SelectionSet.RemoveSet(sectionPlaneSet);
            // The deleted entries are removed from both sets only after the loop, since the loop
            // walks the collected set.
            base.ModelDocument.HighlightSet.RemoveSet(sectionPlaneSet);
        }

        private void CollectElements(out TypedPathedObjectSet<object> sectionPlaneSet)
        {
            sectionPlaneSet = new TypedPathedObjectSet<object>();

            foreach (PathedObject pathedObject in base.ModelDocument.SelectionSet)
            {
                // Non-plane entries fall out of the as-cast. The whole PathedObject is kept so
                // that RemoveSet later matches the selection's own entries.
                SectionPlane sectionPlane = pathedObject.Object as SectionPlane;
                if (sectionPlane != null)
                {
                    sectionPlaneSet.Add(pathedObject);
                }
            }
        }
    }
}
