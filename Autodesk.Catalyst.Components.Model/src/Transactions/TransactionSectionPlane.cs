/*
 * Undoable transactions for section groups: excluding every instance, including every instance,
 * and deleting a group together with its section planes. Each transaction records in its
 * constructor what it must restore, makes its change in Redo, and reverses it in Undo, which
 * UndoForDiscard and Abort also call. The include and exclude transactions call the manager's
 * CommitTransaction before Redo, while the delete transaction runs Redo first; all of them report
 * a Size of zero.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Core.Math;


namespace Autodesk.Catalyst.Components.Model.Transactions
{
    /// <summary>
    /// Records the group's included instances when built, so Undo can put them back after Redo
    /// calls ExcludeAll. Null IncludedInstances leaves mInitialInstances null, which Undo treats as
    /// a group that was including everything.
    /// </summary>
    public class TransactionForSectionGroupExcludeAll : Transaction
    {
        private SavedSelection mInitialInstances = null;
        private SectionGroup mSectionGroup;

        public TransactionForSectionGroupExcludeAll(TransactionManager txnManager,
                                       Document doc,
                                       SectionGroup sectionGroup)
                                       : base(txnManager, doc)
        {
            this.mSectionGroup = sectionGroup;
            if (mSectionGroup != null)
            {
                if (mSectionGroup.IncludedInstances != null)
                {
                    // Filled at construction, before Commit runs Redo, so it reflects the group as
                    // it was before the change.
                    List<PathedStorageObject> objs = new List<PathedStorageObject>();
                    foreach (var pathed in mSectionGroup.IncludedInstances)
                    {
                        objs.Add(pathed);
                    }
                    mInitialInstances = new SavedSelection(doc, objs);
                }
            }
        }

        public SectionGroup SectionGroup => mSectionGroup;
        public SavedSelection InitialInstances => mInitialInstances;

        public override void Undo()
        {
            // A null record means IncludedInstances was null when the transaction was made, and
            // that state is restored with IncludeAll.
            if (mInitialInstances == null)
            {
                this.mSectionGroup.IncludeAll();
                return;
            }

            //Undo if group was not empty and it was not including all instances
            if (mInitialInstances.Count > 0)
            {
                foreach (var pathed in mInitialInstances)
                {
                   this.mSectionGroup.Add(pathed);
                }
            }
        }

        public override void UndoForDiscard()
        {
            // Discarding reverses the change exactly as Undo does.
            Undo();
        }

        public override void Redo()
        {
            this.mSectionGroup.ExcludeAll();
        }

        public override uint Size => 0U;

        public override void Commit()
        {
            // The manager receives the transaction before the group is changed by Redo.
            TransactionManager.CommitTransaction(this);
            Redo();
        }

        public override void Abort()
        {
            // The group is restored before the manager is told of the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// Reuses the base constructor's record and its Commit and Abort order, but makes the change
    /// IncludeAll and reverses the meaning of the null and empty cases in Undo.
    /// </summary>
    public class TransactionForSectionGroupIncludeAll : TransactionForSectionGroupExcludeAll
    {
        public TransactionForSectionGroupIncludeAll(TransactionManager txnManager,
                                       Document doc,
                                       SectionGroup sectionGroup)
                                       : base(txnManager, doc, sectionGroup)
        {
        }

        public override void Redo()
        {
            this.SectionGroup.IncludeAll();
        }

        public override void Undo()
        {
            // Null here means the group was already including everything, so there is nothing to
            // restore.
            if (InitialInstances == null)
            {
                return;
            }
            // An empty record means nothing was included before, so ExcludeAll returns the group
            // to that state.
            if (InitialInstances.Count == 0)
            {
                SectionGroup.ExcludeAll();
                return;
            }

            if (InitialInstances != null)
            {
                foreach (var pathed in InitialInstances)
                {
                    SectionGroup.Add(pathed);
                }
            }
        }
    }

    //Delete undoable section plane group transaction
    public class TransactionForDeleteSectionGroup : Transaction
    {
        protected SectionGroup mSectionGroup;

        protected SectionPlanes mParent;

        /// <summary>
        /// Planes are listed at construction because Redo marks them Deleted; Undo uses this list
        /// to add them back.
        /// </summary>
        private List<SectionPlane> mOldSectionPlanes;

        public TransactionForDeleteSectionGroup(TransactionManager transactionManager,
                                       SectionPlanes sectionPlanes,
                                       SectionGroup sectionGroup) :
                                       base(transactionManager, sectionPlanes.Document)
        {
            mSectionGroup = sectionGroup;
            mParent = sectionPlanes;
            // Both sectionPlanes and sectionGroup are read here, so neither may be null; the list
            // starts sized to the group's current Count.
            mOldSectionPlanes = new List<SectionPlane>(mSectionGroup.Count);

            foreach (var sp in mSectionGroup)
            {
                mOldSectionPlanes.Add(sp);
            }
        }

        public override void Undo()
        {
            //Mark as new to for proper event notification when re added to the sectionPlane group
            mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.New);
            // The group is added back to its parent before its planes, so each plane joins a group
            // that is already in place.
            mParent.Add(mSectionGroup);
            
            foreach (var sp in mOldSectionPlanes)
            {
                //Mark as new to for proper event notification when re added to the section plane group
                sp._StorageChangeState(Interfaces.Storage.StorageObjectStates.New);
                mSectionGroup.Add(sp);
            }

            // Snapshots that refer to this group are gathered and refreshed only after the group
            // and its planes are back, so they see the restored state.
            List<Snapshot> sectionGroupSnapshots = SectionPlaneUtility.CollectSnapshots<SectionGroup>(mSectionGroup, mSectionGroup.Document);
            SectionPlaneUtility.UpdateSnapshots(sectionGroupSnapshots);

            //Restore the selection set with last deleted sectionGroup
            var groupToSelect = SectionPlaneUtility.BuildPathedObject(mSectionGroup);
            Document.SelectionSet.Add(groupToSelect);
            Document.HighlightSet.Add(groupToSelect);
        }

        public override void Redo()
        {
            // Snapshots are gathered while the group and planes still hold their live states, and
            // refreshed only after the Deleted marks are set.
            List<Snapshot> sectionGroupSnapshots = SectionPlaneUtility.CollectSnapshots<SectionGroup>(mSectionGroup, mSectionGroup.Document);
            foreach (var sp in mOldSectionPlanes)
            {
                // Planes are marked Deleted before their group, the reverse of the order Undo
                // restores them in.
                sp._StorageChangeState(Interfaces.Storage.StorageObjectStates.Deleted);
            }
            mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.Deleted);

            SectionPlaneUtility.UpdateSnapshots(sectionGroupSnapshots);

            //Clear selection set,highlight with deleted sectionGroup
            var groupToDeselect = SectionPlaneUtility.BuildPathedObject(mSectionGroup);
            Document.SelectionSet.Remove(groupToDeselect);
            Document.HighlightSet.Remove(groupToDeselect);
        }

        public override uint Size => 0U;

        public override void Commit()
        {
            // Unlike the include and exclude transactions, the change is applied before the
            // manager receives the transaction.
            Redo();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Restores the group and planes before the manager is told of the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
