using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Model.Transactions
{
    /// <summary>
    /// Transtion for SectionCutter.
    /// </summary>
    public class TransactionForDeleteSectionPlane : TransactionForDeleteSectionGroup
    {
        private SectionPlane mSectionPlane;
        private bool mGroupChanged;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transactionManager">Transaction Manager.</param>
        /// <param name="sectionPlane">The section plane.</param>
        /// <param name="sectionGroup">The group the plane is a member of.</param>
        /// <param name="sectionPlanes">The group of sections the plane belongs to.</param>
        /// <param name="groupChanged">Whethe the sectionPlane's sectionGroup has been changed.</param>
        public TransactionForDeleteSectionPlane(TransactionManager transactionManager,
            SectionPlanes sectionPlanes,
            SectionGroup sectionGroup,
            SectionPlane sectionPlane,
            bool groupChanged = false)
            : base(transactionManager, sectionPlanes, sectionGroup)
        {
            mSectionPlane = sectionPlane;
            mGroupChanged = groupChanged;
        }
        /// <summary>
        /// Undo deleteadd section plane.
        /// </summary>
        public override void Undo()
        {
            // Undo brings the plane, and the group if it was removed too, back to committed
            // storage before adding them again, the reverse of Redo.
            mSectionPlane._StorageChangeState(Interfaces.Storage.StorageObjectStates.STATE_COMMITTED);
            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.STATE_COMMITTED);
                // The group is added back to its parent before the plane is added to the group.
                mParent.Add(mSectionGroup);
            }
            mSectionGroup.Add(mSectionPlane);
            List<Snapshot> snapshots = SectionPlaneUtility.CollectSnapshots(mSectionPlane, mSectionPlane.Document);
            SectionPlaneUtility.UpdateSnapshots(snapshots);
            base.Document.SelectionSet.Add(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }
        /// <summary>
        /// Redo deleteadd section plane.
        /// </summary>
        public override void Redo()
        {
            
            // Snapshots are collected before the plane is set to flotsam, while they can still be
            // found from the plane, and refreshed once the state changes.
            List<Snapshot> snapshots = SectionPlaneUtility.CollectSnapshots(mSectionPlane, mSectionPlane.Document);
            mSectionPlane._StorageChangeState(Interfaces.Storage.StorageObjectStates.STATE_FLOTSAM);
            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.STATE_FLOTSAM);
            }
            SectionPlaneUtility.UpdateSnapshots(snapshots);
            base.Document.SelectionSet.Remove(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }
        /// <summary>
        /// Transaction Size.
        /// </summary>
        public override uint Size
        {
            // This transaction reports a size of zero to the transaction manager.
            get { return 0; }
        }
        /// <summary>
        /// Commit.
        /// </summary>
        public override void Commit()
        {
            Redo();
            TransactionManager.CommitTransaction(this);
        }
        /// <summary>
        /// Abort.
        /// </summary>
        public override void Abort()
        {
            // Aborting runs Undo first, so the scene is put back before the manager drops the
            // transaction.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
        /// <summary>
        /// Function when undoing this transaction during discard.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
