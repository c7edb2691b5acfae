/*
 * Gathers trait layers from a document's active sheet and removes the traits that belong to one
 * owner. CollectAllTraitLayers walks the active storyboard's sequence depth-first through nested
 * storyboard entries. It adds each snapshot and, when asked, that snapshot's inherited layers.
 * RemoveTraits then filters every collected layer and invalidates the sheet's flattened layer once
 * at the end.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using System.Linq;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    public class TraitOwnerUtility
    {
        public static IList<TraitLayer> CollectAllTraitLayers(Document doc, bool includingInheritedTraitLayers = true)
        {
            List<TraitLayer> layers = new List<TraitLayer>();

            // Any missing link on the way from the document to the storyboard yields an empty
            // list, not null.
            if (doc == null || doc.ActiveSheet == null || doc.ActiveSheet.StoryboardSequenceEntry == null ||
                doc.ActiveSheet.StoryboardSequenceEntry.Storyboard == null)
            {
                return layers;
            }

            CollectLayers(doc.ActiveSheet.StoryboardSequenceEntry.Storyboard, ref layers, includingInheritedTraitLayers);

            return layers;
        }

        public static void RemoveTraits(Document document, ITraitOwner traitOwner)
        {
            if (traitOwner == null || document == null)
            {
                return;
            }

            var allLayers = CollectAllTraitLayers(document);
            if (allLayers == null || allLayers.Count == 0)
            {
                return;
            }

            foreach (var layer in allLayers)
            {
                RemoveTraits(layer, traitOwner);
            }

            // Called once, after every layer has been filtered.
            document.ActiveSheet.TraitSystem.TraitLayerStack.InvalidateFlattenedLayer();
        }

        /// <summary>
        /// Entries that are neither storyboard nor snapshot entries are skipped. A layer reachable
        /// twice, for example as a snapshot and as another snapshot's inherited layer, is added
        /// twice.
        /// </summary>
        private static void CollectLayers(Storyboard storyboard, ref List<TraitLayer> layers, bool includingInheritedTraitLayers)
        {
            foreach (SequenceEntry seqEntry in storyboard.Sequence)
            {
                StoryboardSequenceEntry sbEnt = seqEntry as StoryboardSequenceEntry;

                if (sbEnt != null)
                {
                    CollectLayers(sbEnt.Storyboard, ref layers, includingInheritedTraitLayers);
                }
                else
                {
                    SnapshotSequenceEntry snapshotEntry = seqEntry as SnapshotSequenceEntry;

                    if (snapshotEntry != null)
                    {
                        var snapshot = snapshotEntry.Snapshot;
                        layers.Add(snapshot);

                        if (includingInheritedTraitLayers)
                        {
                            foreach (var inheritedLayer in snapshot.InheritedTraitLayers)
                            {
                                layers.Add(inheritedLayer);
                            }
                        }
                    }
                }
            }
        }

        private static void RemoveTraits(TraitLayer layer, ITraitOwner traitOwner)
        {
            // ToList copies the matches first, so the layer is not changed while it is being
            // enumerated.
            var tobeRemoved = layer.Where(trait => trait.Owner == traitOwner).ToList();

            foreach (var trait in tobeRemoved)
            {
                layer.Remove(trait);
            }
        }
    }
}
