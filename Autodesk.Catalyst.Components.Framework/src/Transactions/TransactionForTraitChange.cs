/*
 * Records trait edits per trait layer so that they can be reversed and replayed. The caller fills
 * Changes with one TraitChanges per layer while it edits. Undo takes out the added traits and
 * passes the removed traits and the before-change versions back to each layer through Replace.
 * Redo takes out the removed traits and passes the added traits and the after-change versions
 * through Replace. After each layer is handled it is marked dirty if it is a Snapshot, and once
 * every layer is done the active sheet's flattened layer stack is invalidated. Abort and
 * UndoForDiscard both run Undo; Commit only hands the transaction to its manager.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// The traits changed in one trait layer: those added, those removed, and those changed as
    /// they were before and after (in the same order).
    /// </summary>
    public class TraitChanges
    {
        /// <summary>
        /// The getters hand out these lists themselves rather than copies, so the caller fills them
        /// in place and later edits are seen by Undo and Redo.
        /// </summary>
        private List<ITrait> mAdded = new List<ITrait>();
        private List<ITrait> mRemoved = new List<ITrait>();
        /// <summary>
        /// Undo reads only BeforeChanged and Redo reads only AfterChanged, so each list must hold
        /// the full trait state for its own direction.
        /// </summary>
        private List<ITrait> mBeforeChanged = new List<ITrait>();
        private List<ITrait> mAfterChanged = new List<ITrait>();

        public List<ITrait> Added
        {
            get { return mAdded; }
        }

        public List<ITrait> Removed
        {
            get { return mRemoved; }
        }

        public List<ITrait> BeforeChanged
        {
            get { return mBeforeChanged; }
        }

        public List<ITrait> AfterChanged
        {
            get { return mAfterChanged; }
        }
    }

    /// <summary>
    /// Trait changes made to trait layers (snapshots), recorded by the caller as it makes them:
    /// undo puts back what each layer held before, redo makes the changes again.
    /// </summary>
    public class TransactionForTraitChange : Transaction
    {
        #region Fields

        /// <summary>
        /// Holds one entry per layer, so all the edits made to a layer must go into the same
        /// TraitChanges.
        /// </summary>
        private Dictionary<TraitLayer, TraitChanges> mChanges = new Dictionary<TraitLayer, TraitChanges>();

        #endregion

        #region Constructors

        public TransactionForTraitChange(TransactionManager transactionManager, Document document)
            : base(transactionManager, document)
        {
        }

        #endregion

        /// <summary>
        /// The changes, by the layer they were made in.
        /// </summary>
        public Dictionary<TraitLayer, TraitChanges> Changes
        {
            get { return mChanges; }
        }

        #region Overrides

        public override void Undo()
        {
            // Added traits are taken out before the removed and before-change versions are put
            // back, so a layer ends with its earlier contents.
            foreach (KeyValuePair<TraitLayer, TraitChanges> change in mChanges)
            {
                TraitLayer layer = change.Key;
                foreach (ITrait trait in change.Value.Added)
                {
                    layer.Remove(trait);
                }
                foreach (ITrait trait in change.Value.Removed)
                {
                    layer.Replace(trait);
                }
                foreach (ITrait trait in change.Value.BeforeChanged)
                {
                    layer.Replace(trait);
                }
                // Marks the layer dirty only after all three lists for it have been applied.
                Changed(layer);
            }
            InvalidateFlattenedLayer();
        }

        public override void Redo()
        {
            foreach (KeyValuePair<TraitLayer, TraitChanges> change in mChanges)
            {
                TraitLayer layer = change.Key;
                // Mirrors Undo: removed traits go first, then the added traits and after-change
                // versions are put back through Replace.
                foreach (ITrait trait in change.Value.Removed)
                {
                    layer.Remove(trait);
                }
                foreach (ITrait trait in change.Value.Added)
                {
                    layer.Replace(trait);
                }
                foreach (ITrait trait in change.Value.AfterChanged)
                {
                    layer.Replace(trait);
                }
                Changed(layer);
            }
            InvalidateFlattenedLayer();
        }

        public override uint Size
        {
            // Always reports 0, whatever the number of recorded changes.
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Undo runs before the manager is told, so the layers already hold their earlier
            // contents when the manager handles the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            // Undoes the changes but leaves the manager uninformed, unlike Abort.
            Undo();
        }

        #endregion

        private static void Changed(TraitLayer layer)
        {
            // Layers that are not Snapshots are left as they are.
            Snapshot snapshot = layer as Snapshot;
            if (snapshot != null)
            {
                // Snapshot layers are marked dirty so their cached contents are rebuilt.
                snapshot.Dirty = true;
            }
        }

        private void InvalidateFlattenedLayer()
        {
            // If the document, active sheet, trait system or layer stack is null, nothing is
            // invalidated and no exception is thrown.
            if (Document != null && Document.ActiveSheet != null && Document.ActiveSheet.TraitSystem != null &&
                Document.ActiveSheet.TraitSystem.TraitLayerStack != null)
            {
                Document.ActiveSheet.TraitSystem.TraitLayerStack.InvalidateFlattenedLayer();
            }
        }
    }
}
