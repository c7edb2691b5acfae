/*
 * Rewrites instance-level traits stored in a document's storyboard snapshots as traits on
 * component instance occurrences, so each place an instance appears in the model tree gets its own
 * trait. Migrate builds a shared dictionary from each component instance to the paths where it
 * occurs in the active 3D model. It then walks every sheet's storyboard sequence, descending into
 * nested storyboards. In each snapshot trait layer it copies recognised instance traits onto
 * occurrence traits and removes the instance trait, then clears the dictionary.
 * TransferTraitsFromCIToCIO runs the same walk for one given instance path and does not use the
 * dictionary.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using RenderingStyleHandle = Autodesk.Catalyst.Components.Framework.Objects.RenderingStyleHandle;
using TraitLayer = Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayer;
using TraitLayerStack = Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using MaterialTrait = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.MaterialTrait;
using ProteinMaterialTrait = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.ProteinMaterialTrait;
using OpacityTrait = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Migrators
{
    /// <summary>
    /// Used through the static Instance field, since the constructor is private. The dictionary
    /// field is therefore shared by every caller of that one object.
    /// </summary>
    public class ComponentInstanceMigrator : Migrator
    {
// Fields
        public static ComponentInstanceMigrator Instance = new ComponentInstanceMigrator();
        /// <summary>
        /// Maps each component instance to the list of paths at which it occurs. Null means not
        /// built: BuildCIToCIODict fills it, ClearCIToCIODict sets it back to null, and only the
        /// three-argument DoMigrationForOccurrenceTrait reads it.
        /// </summary>
        private Dictionary<ComponentInstance, List<PathedObject>> m_ciToOccurrencesDict;

        private ComponentInstanceMigrator()
        {
        }

        /// <summary>
        /// Returns true at once if the dictionary already exists. The empty dictionary is assigned
        /// before the sheet and model checks, so a false return leaves it non-null. A later call
        /// would then wrongly report success, which is why Migrate clears it on failure.
        /// </summary>
        private bool BuildCIToCIODict(IllustrationDocument doc)
        {
            if (null != m_ciToOccurrencesDict) { return true; } // don't need to build dict again
            m_ciToOccurrencesDict = new Dictionary<ComponentInstance, List<PathedObject>>();
            // The path starts at the model's own component instance, so every collected occurrence
            // path is rooted at that instance.
            var pathedModel = new PathedObject();
            var modelSheet  = doc.ActiveModelSheet as ModelSheet3D;
            if (null == modelSheet)
            {
                return false;
            }
            var model = modelSheet.Model;
            if (null == model)
            {
                return false;
            }
            var modelCI = model.ComponentInstance;
            pathedModel.Push(modelCI);
            // The root path and the dictionary are passed by reference, so the occurrence manager
            // can extend the path as it descends and fill the shared dictionary directly.
            ComponentInstanceOccurrenceManager.CollectComponentInstances(model.ComponentDefinition.ReferencedComponentInstances, ref pathedModel, ref m_ciToOccurrencesDict);
            return true;
        }

        /// <summary>
        /// Clearing and then nulling the field makes the next BuildCIToCIODict rebuild from scratch
        /// instead of reusing entries from another document.
        /// </summary>
        private void ClearCIToCIODict()
        {
            if (null != m_ciToOccurrencesDict)
            {
                m_ciToOccurrencesDict.Clear();
                m_ciToOccurrencesDict = null;
            }
        }

        /// <summary>
        /// Only IllustrationDocument objects are migrated; any other storage object is ignored.
        /// </summary>
        public override void Migrate(IStorageObject storageObject)
        {
            var doc = storageObject as IllustrationDocument;
            if (null == doc) { return; }
            // If the document has no 3D model sheet or model, nothing is migrated and the partly
            // created dictionary is discarded.
            if (!BuildCIToCIODict(doc)) { ClearCIToCIODict(); return; }
            foreach (var sheet in doc.Sheets)
            {
                // The sheet's top trait layer is popped while the snapshots are rewritten and
                // pushed back afterwards. Each sheet therefore ends with the same top layer it
                // started with.
                var currentTraitLayer = sheet.TraitSystem.PopTraitLayer();
                var sequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;
                UpdateSequence(doc, sequence);
                sheet.TraitSystem.PushTraitLayer(currentTraitLayer);
            }
            // The dictionary lives only for this run, so the next Migrate builds it again for its
            // own document.
            ClearCIToCIODict();
        }

        /// <summary>
        /// Recursively walks a sequence: snapshot entries have their trait layer migrated, and
        /// storyboard entries have their child sequence walked the same way. Other entry types are
        /// skipped. It returns true if any nested update reported true.
        /// </summary>
        private bool UpdateSequence(IllustrationDocument document, Sequence sequence)
        {
            bool retVal = false;
            if (null == document || null == sequence)
            {
                return retVal;
            }
            foreach (var sequenceEntry in sequence)
            {
                // for preroll sequence entries, update its trait layer
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    var seqEntry = sequenceEntry as SnapshotSequenceEntry;
                    // The conditional keeps retVal true once any entry has reported true, so a
                    // later false result cannot reset it.
                    retVal = UpdateTraitLayer(document, seqEntry.Snapshot) ? true : retVal;
                }
                // for sequence entries that have child sequence, update its child sequence
                else if (sequenceEntry is StoryboardSequenceEntry)
                {
                    var seqEntry = sequenceEntry as StoryboardSequenceEntry;
                    retVal = UpdateSequence(document, seqEntry.Storyboard.Sequence) ? true : retVal;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same recursive walk as the two-argument overload, but it carries pathedCI down to every
        /// snapshot. Only traits owned by that one instance are moved, and only onto its single
        /// occurrence.
        /// </summary>
        private bool UpdateSequence(IllustrationDocument document, Sequence sequence, PathedObject pathedCI)
        {
            bool retVal = false;
            if (null == document || null == sequence)
            {
                return retVal;
            }
            foreach (var sequenceEntry in sequence)
            {
                // for preroll sequence entries, update its trait layer
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    var seqEntry = sequenceEntry as SnapshotSequenceEntry;
                    retVal = UpdateTraitLayer(document, seqEntry.Snapshot, pathedCI) ? true : retVal;
                }
                // for sequence entries that have child sequence, update its child sequence
                else if (sequenceEntry is StoryboardSequenceEntry)
                {
                    var seqEntry = sequenceEntry as StoryboardSequenceEntry;
                    retVal = UpdateSequence(document, seqEntry.Storyboard.Sequence, pathedCI) ? true : retVal;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Pushes the layer onto a new stack for the duration of the migration and pops it
        /// afterwards. The recognised instance traits are collected into a list first, because
        /// migrating them adds to and removes from this same layer. Changing the layer while it is
        /// being enumerated is avoided that way.
        /// </summary>
        private bool UpdateTraitLayer(IllustrationDocument document, TraitLayer layer)
        {
            bool retVal = false;
            if (null == layer || null == document) { return retVal; }
            var newStack = new TraitLayerStack(GlobalStorageProvider.Instance);
            newStack.Push(layer, true);
            var topComponentDefinition = document.GetTopLevelComponentDefinition();
            var ciTraits = new List<ITrait>();
            foreach (var curTrait in layer)
            {
                // Only these eight instance trait types are migrated; traits of any other type
                // stay in the layer untouched.
                switch (curTrait.Type.UniqueIdentifier)
                {
                    case "Components-Model-ComponentInstance-Visible":
                    case "Components-Model-ComponentInstance-TrailVisible":
                    case "Components-Model-ComponentInstance-RenderingStyleHandle":
                    case "Components-Model-ComponentInstance-Transformation":
                    case "Components-Model-ComponentInstance-Material":
                    case "Components-Model-ComponentInstance-ProteinMaterial":
                    case "Components-Model-ComponentInstance-Opacity":
                    case "Components-Model-ComponentInstance-Scaling":
                        ciTraits.Add(curTrait);
                        break;
                }
            }
            foreach (var trait in ciTraits)
            {
                DoMigrationForOccurrenceTrait(layer, topComponentDefinition, trait);
            }
            newStack.Pop(true);
            return retVal;
        }

        /// <summary>
        /// Works like the two-argument overload, but first filters the layer down to traits whose
        /// owner is the same object as pathedCI.Object.
        /// </summary>
        private bool UpdateTraitLayer(IllustrationDocument document, TraitLayer layer, PathedObject pathedCI)
        {
            bool retVal = false;
            if (null == layer || null == document) { return retVal; }
            var newStack = new TraitLayerStack(GlobalStorageProvider.Instance);
            newStack.Push(layer, true);
            var topComponentDefinition = document.GetTopLevelComponentDefinition();
            var ciTraits = new List<ITrait>();
            foreach (var curTrait in layer)
            {
                // The owner check uses reference identity, so traits of other instances, including
                // ones that may be equal by value, are left alone.
                if (!ReferenceEquals(curTrait.Owner, pathedCI.Object)) { continue; }
                switch (curTrait.Type.UniqueIdentifier)
                {
                    case "Components-Model-ComponentInstance-Visible":
                    case "Components-Model-ComponentInstance-TrailVisible":
                    case "Components-Model-ComponentInstance-RenderingStyleHandle":
                    case "Components-Model-ComponentInstance-Transformation":
                    case "Components-Model-ComponentInstance-Material":
                    case "Components-Model-ComponentInstance-ProteinMaterial":
                    case "Components-Model-ComponentInstance-Opacity":
                    case "Components-Model-ComponentInstance-Scaling":
                        ciTraits.Add(curTrait);
                        break;
                }
            }
            foreach (var trait in ciTraits)
            {
                DoMigrationForOccurrenceTrait(layer, topComponentDefinition, trait, pathedCI);
            }
            newStack.Pop(true);
            return retVal;
        }

        /// <summary>
        /// For a trait whose active value differs from its original, this creates one occurrence
        /// trait per occurrence path of the owning instance, each holding the same active value. It
        /// adds them to the layer, then removes the instance trait once. For example, an instance
        /// found at two paths with an opacity of 0.5 gains two OpacityTraits of 0.5, loses its own
        /// opacity trait, and its cached node drops the Alpha attribute.
        /// </summary>
        private void DoMigrationForOccurrenceTrait(TraitLayer currentTraitLayer, ComponentDefinition topComponentDefinition, ITrait trait)
        {
            if (null == currentTraitLayer || null == topComponentDefinition || null == trait) { return; }
            IComponentInstanceOccurrenceManager comp_inst_occur_mgr = topComponentDefinition.ComponentInstanceOccurrenceManager;
            if (null == comp_inst_occur_mgr) { return; }
            bool bSetDirtyFlag = false;
            // The comparison is by reference, not by value, so only a trait whose active value
            // object is not the original object is migrated.
            bool bTraitValueHasChanged = !ReferenceEquals(trait.ActiveValue, trait.OriginalValue);
            if (bTraitValueHasChanged)
            {
                ComponentInstance pComponentInstance = trait.Owner as ComponentInstance;
                if (pComponentInstance == null) { return; }
                List<PathedObject> pathedCIOList = null;
                m_ciToOccurrencesDict.TryGetValue(pComponentInstance, out pathedCIOList);
                if (null == pathedCIOList || pathedCIOList.Count <= 1) { return; }    // CI without any CIO or CIO with only one instance do not need migration
                foreach (var pathedCIO in pathedCIOList)
                {
                    // A path for which the manager returns no ComponentInstanceOccurrence is
                    // skipped, and the other paths are still processed.
                    ComponentInstanceOccurrence pCIO = comp_inst_occur_mgr.GetOccurrence(pathedCIO) as ComponentInstanceOccurrence;
                    if (null == pCIO) { continue; }
                    switch (trait.Type.UniqueIdentifier)
                    {
                        case "Components-Model-ComponentInstance-Visible":
                        {
                            VisibleTrait pTrait = new VisibleTrait(pCIO, (bool)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            // The flag makes the instance trait removal and the node attribute
                            // removal happen once per trait, right after the first occurrence
                            // trait is added.
                            if (!bSetDirtyFlag)
                            {
                                var pNode = pComponentInstance.GraphicsCache as Node;
                                // The Hidden attribute is removed from the instance's cached scene
                                // node once visibility is carried by the occurrence traits.
                                if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Hidden); }
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        case "Components-Model-ComponentInstance-TrailVisible":
                        {
                            // A trail visibility trait is created only for occurrences that have a
                            // trail annotation targeting their path. If no occurrence has one,
                            // nothing is added and the instance trait stays, because removal
                            // happens only after an add.
                            if (!ExistRelatedTrailAnnotation(pathedCIO, topComponentDefinition.Annotations)) { continue; }
                            TrailVisibleTrait pTrait = new TrailVisibleTrait(pCIO, (bool)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        // A rendering style change removes the RenderStyle attribute from the
                        // cached node, in the same way visibility removes Hidden.
                        case "Components-Model-ComponentInstance-RenderingStyleHandle":
                        {
                            RenderingStyleHandleTrait pTrait = new RenderingStyleHandleTrait(pCIO, (RenderingStyleHandle)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                var pNode = pComponentInstance.GraphicsCache as Node;
                                if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.RenderStyle); }
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        // Scaling and transformation both carry a Matrix3d value and clear no
                        // cached node attribute.
                        case "Components-Model-ComponentInstance-Scaling":
                        {
                            ScalingTrait pTrait = new ScalingTrait(pCIO, (Matrix3d)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        case "Components-Model-ComponentInstance-Transformation":
                        {
                            OccurrenceTransformationTrait pTrait = new OccurrenceTransformationTrait(pCIO, (Matrix3d)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        // Material and ProteinMaterial both remove the Color attribute from the
                        // cached node.
                        case "Components-Model-ComponentInstance-Material":
                        {
                            MaterialTrait pTrait = new MaterialTrait(pCIO, (Material)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                var pNode = pComponentInstance.GraphicsCache as Node;
                                if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Color); }
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        case "Components-Model-ComponentInstance-ProteinMaterial":
                        {
                            ProteinMaterialTrait pTrait = new ProteinMaterialTrait(pCIO, (ProteinMaterial)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                var pNode = pComponentInstance.GraphicsCache as Node;
                                if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Color); }
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                        // The active value is cast to float; the Alpha attribute is removed from
                        // the cached node.
                        case "Components-Model-ComponentInstance-Opacity":
                        {
                            OpacityTrait pTrait = new OpacityTrait(pCIO, (float)trait.ActiveValue);
                            if (null == pTrait) { continue; }
                            currentTraitLayer.Add(pTrait);
                            if (!bSetDirtyFlag)
                            {
                                var pNode = pComponentInstance.GraphicsCache as Node;
                                if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Alpha); }
                                currentTraitLayer.Remove(trait);

                                bSetDirtyFlag = true;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-occurrence variant used by TransferTraitsFromCIToCIO. It does not check whether
        /// the value changed and does not consult the dictionary; the occurrence comes straight
        /// from pathedCI. The instance trait is removed only at the end, after a matching
        /// occurrence trait was added.
        /// </summary>
        private void DoMigrationForOccurrenceTrait(TraitLayer currentTraitLayer, ComponentDefinition topComponentDefinition, ITrait trait, PathedObject pathedCI)
        {
            if (null == currentTraitLayer || null == topComponentDefinition || null == trait) { return; }
            IComponentInstanceOccurrenceManager comp_inst_occur_mgr = topComponentDefinition.ComponentInstanceOccurrenceManager;
            if (null == comp_inst_occur_mgr) { return; }
            ComponentInstance pComponentInstance = trait.Owner as ComponentInstance;
            if (pComponentInstance == null) { return; }
            // If pathedCI does not resolve to an occurrence, the method returns and the instance
            // trait is kept.
            ComponentInstanceOccurrence pCIO = comp_inst_occur_mgr.GetOccurrence(pathedCI) as ComponentInstanceOccurrence;
            if (null == pCIO) { return; }
            switch (trait.Type.UniqueIdentifier)
            {
                case "Components-Model-ComponentInstance-Visible":
                {
                    currentTraitLayer.Add(new VisibleTrait(pCIO, (bool)trait.ActiveValue));
                    var pNode = pComponentInstance.GraphicsCache as Node;
                    if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Hidden); }
                    break;
                }
                case "Components-Model-ComponentInstance-TrailVisible":
                {
                    // Without a trail annotation on this path, the method returns before the final
                    // removal, so the instance trait remains in the layer.
                    if (!ExistRelatedTrailAnnotation(pathedCI, topComponentDefinition.Annotations)) { return; }
                    currentTraitLayer.Add(new TrailVisibleTrait(pCIO, (bool)trait.ActiveValue));
                    break;
                }
                case "Components-Model-ComponentInstance-RenderingStyleHandle":
                {
                    currentTraitLayer.Add(new RenderingStyleHandleTrait(pCIO, (RenderingStyleHandle)trait.ActiveValue));
                    var pNode = pComponentInstance.GraphicsCache as Node;
                    if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.RenderStyle); }
                    break;
                }
                case "Components-Model-ComponentInstance-Scaling":
                {
                    currentTraitLayer.Add(new ScalingTrait(pCIO, (Matrix3d)trait.ActiveValue));
                    break;
                }
                case "Components-Model-ComponentInstance-Transformation":
                {
                    currentTraitLayer.Add(new OccurrenceTransformationTrait(pCIO, (Matrix3d)trait.ActiveValue));
                    break;
                }
                case "Components-Model-ComponentInstance-Material":
                {
                    currentTraitLayer.Add(new MaterialTrait(pCIO, (Material)trait.ActiveValue));
                    var pNode = pComponentInstance.GraphicsCache as Node;
                    if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Color); }
                    break;
                }
                case "Components-Model-ComponentInstance-ProteinMaterial":
                {
                    currentTraitLayer.Add(new ProteinMaterialTrait(pCIO, (ProteinMaterial)trait.ActiveValue));
                    var pNode = pComponentInstance.GraphicsCache as Node;
                    if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Color); }
                    break;
                }
                case "Components-Model-ComponentInstance-Opacity":
                {
                    currentTraitLayer.Add(new OpacityTrait(pCIO, (float)trait.ActiveValue));
                    var pNode = pComponentInstance.GraphicsCache as Node;
                    if (null != pNode) { pNode.Attributes.Remove(Attribute.AttributeTypes.Alpha); }
                    break;
                }
                // Unrecognised trait types return early, so the instance trait is not removed.
                default:
                    return;
            }
            // Reached only from a case that added an occurrence trait, so the instance trait is
            // removed after its replacement is already in the layer.
            currentTraitLayer.Remove(trait);
        }

        /// <summary>
        /// Scans the annotations in order and returns true at the first trail annotation whose
        /// target, converted to an occurrence path, equals pathedCI. Other annotation kinds are
        /// ignored, and an empty collection gives false.
        /// </summary>
        private bool ExistRelatedTrailAnnotation(PathedObject pathedCI, Autodesk.Catalyst.Components.Model.Objects.Annotations annotations)
        {
            foreach (var anno in annotations)
            {
                var trailAnno = anno as TrailAnnotation;
                if (null != trailAnno)
                {
                    // The annotation stores its target as a scene path, so it is converted to an
                    // occurrence path before being compared.
                    var pathedOccurrence = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(trailAnno.PathTargetComponentInstance);
                    if (pathedCI == pathedOccurrence) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// Public entry that moves the instance traits of one instance path onto its occurrence
        /// across all sheets. It uses neither the dictionary nor the changed-value check, so it can
        /// run outside Migrate.
        /// </summary>
        public void TransferTraitsFromCIToCIO(IllustrationDocument document, PathedObject pathedCI)
        {
            if (null == document) { return; }
            ComponentDefinition topComponentDefinition = document.GetTopLevelComponentDefinition();
            var comp_inst_occur_mgr = topComponentDefinition.ComponentInstanceOccurrenceManager;
            // Without an occurrence manager no occurrence can be resolved, so the sheets are left
            // untouched.
            if (null == comp_inst_occur_mgr) { return; }
            foreach (var sheet in document.Sheets)
            {
                // As in Migrate, the sheet's top layer is set aside during the update and restored
                // afterwards.
                var currentTraitLayer = sheet.TraitSystem.PopTraitLayer();
                var sequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;
                UpdateSequence(document, sequence, pathedCI);
                sheet.TraitSystem.PushTraitLayer(currentTraitLayer);
            }
        }
    }
}
