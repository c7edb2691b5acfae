/*
 * Sets which instances a section group cuts, as an undoable transaction. The constructor copies
 * both the new list and the group's current inclusions, so later changes to the caller's list or
 * to the group do not change what Redo and Undo apply. Redo and Undo each rebuild the group's
 * inclusions from scratch and then refresh its clipping.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    /// <summary>
    /// Undoable edit that makes a section group cut exactly the given instances. The instances it
    /// cut before are captured at construction, so Undo can give them back (none captured means it
    /// cut them all).
    /// </summary>
    public class TransactionForSectionGroupRedefineComponents : Transaction
    {
        private SectionGroup mSectionGroup;
        private List<PathedStorageObject> mInitialInstances;
        private List<PathedStorageObject> mInstances;

        public TransactionForSectionGroupRedefineComponents(TransactionManager transactionManager, Document document,
            SectionGroup sectionGroup, List<PathedStorageObject> instances)
            : base(transactionManager, document)
        {
            mSectionGroup = sectionGroup;
            // The caller's list is copied, so changing it after construction does not affect Redo.
            mInstances = new List<PathedStorageObject>(instances);
            // A group with no included-instance list leaves mInitialInstances null, and Undo then
            // includes everything again.
            if (null != sectionGroup.IncludedInstances)
            {
                mInitialInstances = new List<PathedStorageObject>();
                foreach (PathedStorageObject pathed in sectionGroup.IncludedInstances)
                {
                    mInitialInstances.Add(pathed);
                }
            }
        }

        public override void Redo()
        {
            Include(mInstances);
        }

        public override void Undo()
        {
            if (null == mInitialInstances)
                mSectionGroup.IncludeAll();
            else
                Include(mInitialInstances);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override uint Size => 0U;

        public override void Commit()
        {
            // The transaction is handed to the manager first and only then applied through Redo;
            // Abort does the reverse, undoing first and then telling the manager.
            TransactionManager.CommitTransaction(this);
            Redo();
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void Include(List<PathedStorageObject> instances)
        {
            // Everything is excluded before the list is added, so the group ends up cutting
            // exactly these instances; an empty list leaves it cutting nothing.
            mSectionGroup.ExcludeAll();
            foreach (PathedStorageObject pathed in instances)
            {
                mSectionGroup.Add(pathed);
            }
            // Clipping is updated once, after all instances have been added.
            mSectionGroup.UpdateClipping();
        }
    }
}
