/*
 * Moves occurrence transforms stored in storyboard snapshots onto the component instance. For a
 * ComponentInstanceOccurrence, every sheet's storyboard sequence is walked, recursing into nested
 * storyboards. In each snapshot, the transformation trait owned by the occurrence is replaced by a
 * TransformationTrait on its ComponentInstance carrying the same value. While it is being
 * rewritten, the snapshot sits on a temporary trait layer stack.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Core;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    public class ComponentInstanceOccurrenceChildToParentTransformMigrator : Migrator
    {
        /// <summary>
        /// Single shared migrator; the constructor is private, so this is the only instance.
        /// </summary>
        public static ComponentInstanceOccurrenceChildToParentTransformMigrator Instance = new ComponentInstanceOccurrenceChildToParentTransformMigrator();

        private ComponentInstanceOccurrenceChildToParentTransformMigrator()
        {

        }

        public override void Migrate(IStorageObject storageObject)
        {
            // Objects of any other type are ignored.
            ComponentInstanceOccurrence occ = storageObject as ComponentInstanceOccurrence;
            if (occ == null)
            {
                return;
            }

            ModelDocument modelDoc = StorageProviderHost.GetDocumentForStorageObject(storageObject) as ModelDocument;

            foreach (Sheet sheet in modelDoc.Sheets)
            {
                // The sheet's top trait layer is popped before its snapshots are rewritten and
                // pushed back once they are done.
                TraitLayer tl = sheet.TraitSystem.PopTraitLayer();

                Sequence sequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;

                UpdateSequence(modelDoc, occ, sequence);

                sheet.TraitSystem.PushTraitLayer(tl);
            }
        }

        /// <summary>
        /// Recurses depth-first: snapshot entries are migrated, storyboard entries are walked
        /// again, and other entries are skipped.
        /// </summary>
        private void UpdateSequence(ModelDocument document, ComponentInstanceOccurrence cio, Sequence sequence)
        {
            // Iterate through each one of the sequence steps
            foreach (SequenceEntry entry in sequence)
            {
                // Type cast to snapshotsequence entry 
                if (entry is SnapshotSequenceEntry)
                {
                    this.UpdateTraitLayer(document, cio, (entry as SnapshotSequenceEntry).Snapshot);
                }
                else if (entry is StoryboardSequenceEntry)
                {
                    UpdateSequence(document, cio, (entry as StoryboardSequenceEntry).Storyboard.Sequence);
                }
            }
        }

        private void UpdateTraitLayer(ModelDocument document, ComponentInstanceOccurrence cio, Snapshot layer)
        {
            // The snapshot is pushed onto a fresh stack for the edit and popped with the same flag
            // at the end.
            TraitLayerStack tlStack = new TraitLayerStack(GlobalStorageProvider.Instance);
            tlStack.Push(layer, true);

            // Changes are gathered first and applied after the loop, so the layer is not modified
            // while it is enumerated.
            List<ITrait> traitsToRemove = new List<ITrait>();
            List<ITrait> traitsToAdd = new List<ITrait>();

            // Gather the list of all traits that are set on the layer
            foreach (ITrait trait in layer)
            {
                switch (trait.Type.UniqueIdentifier)
                {
                    // Only transformation traits owned by this occurrence are moved; those of
                    // other occurrences are left for their own migration.
                    case "Components-Model-ComponentInstanceOccurrence-Transformation":
                        if (trait.Owner != cio)
                        {
                            break;
                        }

                        // The new trait belongs to the occurrence's ComponentInstance and keeps
                        // the old trait's Value.
                        ITrait newTrait = new TransformationTrait(cio.ComponentInstance, (trait as OccurrenceTransformationTrait).Value);
                        traitsToAdd.Add(newTrait);
                        traitsToRemove.Add(trait);

                        // The graphics factory for the occurrence's scene path is suspended with
                        // the Refresh flag.
                        var cioPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(cio);
                        ComponentInstanceGraphicsFactory factory = cioPath.Object.GraphicsFactory as ComponentInstanceGraphicsFactory;
                        factory.Suspend(cioPath, UpdateFlags.Refresh);
                        break;
                }
            }

            // Remove the old traits
            foreach (ITrait traitToRemove in traitsToRemove)
            {
                layer.Remove(traitToRemove);
            }

            // Add the new traits
            foreach (ITrait traitToAdd in traitsToAdd)
            {
                layer.Add(traitToAdd);
            }

            tlStack.Pop(true);
        }
    }
}
