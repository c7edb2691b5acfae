/*
 * Undo record for deleting a trait owner across every trait layer. At construction it records, per
 * layer, which traits belong to the owner. Undoing or aborting adds those traits back, and redoing
 * removes them again, marking snapshot layers dirty either way. Restoring happens in PreUndo
 * rather than Undo, and afterwards the flattened layer of the active sheet's trait stack is
 * invalidated so it is rebuilt from the changed layers.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// TransactionForDeleteTraitOwner class
    /// Revised for MR5 to preserve trait owners on all layers.
    /// </summary>
    internal class TransactionForDeleteTraitOwner : Transaction
    {
        #region Fields

        private ITraitOwner mTraitOwner;

        /// <summary>
        /// Maps each layer to the owner's traits found on it at construction. Only layers holding
        /// at least one such trait get an entry.
        /// </summary>
        private Dictionary<TraitLayer, List<ITrait>> mOldTraits;

        #endregion

        #region Constructors

        internal TransactionForDeleteTraitOwner(TransactionManager transactionManager, Document doc, ITraitOwner traitOwner)
            : base(transactionManager, doc)
        {
            mTraitOwner = traitOwner;

            mOldTraits = new Dictionary<TraitLayer, List<ITrait>>();

            // The active sheet and its storyboard sequence entry must exist here, or this line
            // throws.
            RecordOldLayers(Document.ActiveSheet.StoryboardSequenceEntry.Storyboard);
        }

        #endregion

        #region Overrides

        public override void PreUndo()
        {
            base.PreUndo();
            // The traits go back in PreUndo, so Undo itself has nothing left to do.
            RestoreOldLayers(Document.ActiveSheet.StoryboardSequenceEntry.Storyboard);
        }

        public override void Undo()
        {
        }

        public override void PostUndo()
        {
            if (Document != null && Document.ActiveSheet != null && Document.ActiveSheet.TraitSystem != null &&
                Document.ActiveSheet.TraitSystem.TraitLayerStack != null)
            {
                // Each link is checked for null so undo finishes even without an active trait
                // stack.
                Document.ActiveSheet.TraitSystem.TraitLayerStack.InvalidateFlattenedLayer();
            }
        }

        public override void Redo()
        {
            foreach (var pair in mOldTraits)
            {
                TraitLayer layer = pair.Key;
                foreach (ITrait trait in pair.Value)
                {
                    // Removes exactly the traits recorded at construction, layer by layer.
                    layer.Remove(trait);
                }

                Snapshot snapshot = layer as Snapshot;
                if (snapshot != null)
                {
                    snapshot.Dirty = true;
                }
            }
        }

        public override uint Size
        {
            // Returns 0 whatever the number of recorded traits.
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Abort puts the removed traits back on their layers.
            RestoreOldLayers(Document.ActiveSheet.StoryboardSequenceEntry.Storyboard);

            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            // A discarded removal, as when the command aborts, puts the traits back too.
            RestoreOldLayers(Document.ActiveSheet.StoryboardSequenceEntry.Storyboard);
        }

        #endregion

        private void RestoreOldLayers(Storyboard storyboard)
        {
            foreach (var pair in mOldTraits)
            {
                TraitLayer layer = pair.Key;
                foreach (ITrait trait in pair.Value)
                {
                    layer.Add(trait);
                }

                Snapshot snapshot = layer as Snapshot;
                if (snapshot != null)
                {
                    snapshot.Dirty = true;
                }
            }

            // Called after every layer is refilled, so the flattened view reflects all of them.
            Document.ActiveSheet.TraitSystem.TraitLayerStack.InvalidateFlattenedLayer();
        }

        private void RecordOldLayers(Storyboard storyboard)
        {
            // includingInheritedTraitLayers: true widens the search to inherited layers as well.
            var traitLayers = TraitOwnerUtility.CollectAllTraitLayers(Document, includingInheritedTraitLayers: true);

            foreach (var layer in traitLayers)
            {
                TraitLayer local = layer;
                // Collects the traits on this layer whose Owner equals the deleted owner under ==.
                List<ITrait> oldTraits = local.Where(trait => (trait.Owner == mTraitOwner)).ToList();

                // Layers without such traits are skipped. A layer listed twice keeps its first
                // list, because Add would throw on a repeated key.
                if (oldTraits != null && oldTraits.Count > 0 && mOldTraits.ContainsKey(layer) == false)
                {
                    mOldTraits.Add(layer, oldTraits);
                }
            }
        }
    }
}
