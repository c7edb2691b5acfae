/*
 * Records a snapshot's inherited trait layers before and after a change so the change can be
 * undone and redone. The constructor takes the layers before the change; Commit takes them after
 * it and hands the transaction to the manager; Undo and Redo rebuild the snapshot's stack from one
 * list or the other. Commit must run before Redo, since only it fills the final list.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Transactions
{
    /// <summary>
    /// Undoes a change of the layers a snapshot inherits: made before the change, committed after
    /// it.
    /// </summary>
    public class TransactionForSnapshotInheritedTraitLayers : Transaction
    {
        private Snapshot mSnapshot;
        private List<TraitLayer> mInitialLayers;
        private List<TraitLayer> mFinalLayers;

        public TransactionForSnapshotInheritedTraitLayers(TransactionManager transactionManager, Snapshot snapshot)
            : base(transactionManager, snapshot.Document)
        {
            mSnapshot = snapshot;
            mInitialLayers = Layers(snapshot.InheritedTraitLayers);
        }

        /// <summary>
        /// The layers of the stack, the bottom one first.
        /// </summary>
        private static List<TraitLayer> Layers(TraitLayerStack stack)
        {
            // Layers come off the top of a stack built from the given one and are each put at the
            // front: with A at the bottom, then B, then C on top, the pops give C, B, A and the
            // list reads A, B, C.
            TraitLayerStack copy = new TraitLayerStack(stack);
            List<TraitLayer> layers = new List<TraitLayer>();
            while (copy.Count > 0)
                layers.Insert(0, copy.Pop());
            return layers;
        }

        private void SetLayers(List<TraitLayer> layers)
        {
            TraitLayerStack stack = mSnapshot.InheritedTraitLayers;
            // The stack is emptied and then refilled bottom first, so the last layer in the list
            // ends on top again; Dirty then marks the snapshot as changed.
            while (stack.Count > 0)
                stack.Pop();
            foreach (TraitLayer layer in layers)
                stack.Push(layer);
            mSnapshot.Dirty = true;
        }

        public override void Undo()
        {
            SetLayers(mInitialLayers);
        }

        public override void Redo()
        {
            SetLayers(mFinalLayers);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Taken here, after the change, as the state Redo restores.
            mFinalLayers = Layers(mSnapshot.InheritedTraitLayers);
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// The stack goes back to the layers taken at construction before the manager is told of
        /// the abort.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
