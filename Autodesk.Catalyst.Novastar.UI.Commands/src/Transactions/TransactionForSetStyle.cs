/*
 * Keeps what is needed to undo and redo a change of an owner's style handle and its
 * overridden-property flags. The constructor snapshots the state before the change, Commit must be
 * called after the change to snapshot the new state, and Undo and Redo apply one snapshot or the
 * other. Every snapshot and every apply goes through Copy, so the record and the owner never share
 * one dictionary.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    /// <summary>
    /// Records that an owner was given another style: made before, it keeps the owner's style and
    /// overrides; committed after, the ones it got.
    /// </summary>
    public class TransactionForSetStyle : Transaction
    {
        private IStyleOwner mStyleOwner;
        private IStyleHandle mStyleBefore;
        private IStyleHandle mStyleAfter;
        /// <summary>
        /// This is null when the owner had no dictionary, and it is restored as null.
        /// </summary>
        private Dictionary<string, bool> mPropertiesBefore;
        private Dictionary<string, bool> mPropertiesAfter;

        public TransactionForSetStyle(TransactionManager transactionMgr, IllustrationDocument doc, IStyleOwner styleOwner)
            : base(transactionMgr, doc)
        {
            mStyleOwner = styleOwner;
            mStyleBefore = styleOwner.GetStyleHandle();
            mPropertiesBefore = Copy(styleOwner.OverriddenProperties);
        }

        private static Dictionary<string, bool> Copy(Dictionary<string, bool> properties)
        {
            // Null stays null rather than becoming empty, so an owner that had no overrides gets
            // none back.
            return properties == null ? null : new Dictionary<string, bool>(properties);
        }

        public override void Undo()
        {
            mStyleOwner.SetStyleHandle(mStyleBefore);
            // A fresh copy on each apply keeps later edits to the owner's dictionary from changing
            // this record, so repeated Undo gives the same state.
            mStyleOwner.OverriddenProperties = Copy(mPropertiesBefore);
        }

        public override void Redo()
        {
            mStyleOwner.SetStyleHandle(mStyleAfter);
            mStyleOwner.OverriddenProperties = Copy(mPropertiesAfter);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // The after-state is whatever the owner holds when Commit runs, and that is what Redo
            // brings back.
            mStyleAfter = mStyleOwner.GetStyleHandle();
            mPropertiesAfter = Copy(mStyleOwner.OverriddenProperties);
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
