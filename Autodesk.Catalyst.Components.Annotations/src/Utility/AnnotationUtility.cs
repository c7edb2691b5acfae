/*
 * Static helpers for annotation objects: building the display path from the scene's top node down
 * to an annotation, flagging storyboard snapshots that show an annotation, rescaling a size to a
 * width-to-height ratio, and switching trait-system modes. Snapshot flagging walks the active
 * sheet's storyboard and its nested storyboards, and sets Dirty on each snapshot whose stored
 * visibility for the annotation is true. The mode helpers come in push/pop pairs. The pops call
 * PopMode without naming a mode, so each must follow its matching push on the same document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using AnnotationTraits = Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;

namespace Autodesk.Catalyst.Components.Annotations.Utility
{
    /// <summary>
    /// Utilities provided for Annotation classes
    /// </summary>
    public static class AnnotationUtility
    {
        /// <summary>
        /// The default build function for the PathedObject of the Annotaiton.
        /// </summary>
        /// <param name="annotation"></param>
        /// <returns>The built PathedObject.</returns>
        public static PathedObject BuildPathedObject(Annotation annotation)
        {
            List<object> pathedObjs = new List<object>();

            ModelDocument modelDoc = annotation.Document as ModelDocument;

            // A document that is not a ModelDocument yields no sheet here, so it reaches the
            // fallback below.
            ModelSheet3D modelSheet = modelDoc == null ? null : modelDoc.ActiveModelSheet as ModelSheet3D;
            // The sheet must be a 3D model sheet with a component instance; otherwise the path
            // holds only the annotation itself.
            if (modelDoc == null || modelSheet == null || modelSheet.Model.ComponentInstance == null)
            {
                return new PathedObject(annotation);
            }

            // Order matters: the path runs from the scene's top node through the sheet, the
            // component instance and its definition, to the definition's annotation collection and
            // then the annotation.
            pathedObjs.Add(modelDoc.ActiveModelSheet.Scene.TopNode);
            pathedObjs.Add(modelSheet);

            ComponentInstance compInst = modelSheet.Model.ComponentInstance;
            ComponentDefinition compDef = compInst.Child;

            List<ComponentInstance> refCompInsts = compDef.ReferencedComponentInstances;

            pathedObjs.Add(compInst);
            pathedObjs.Add(compDef);
            pathedObjs.Add(compDef.Annotations);
            pathedObjs.Add(annotation);

            return new PathedObject(pathedObjs.ToArray());
        }
        /// <summary>
        /// Update snapshots for annotation after annotation change.
        /// </summary>
        /// <param name="annotatin">The annotation.</param>
        public static void UpdateSnapshotsForAnnotation(Autodesk.Catalyst.Components.Model.Objects.Annotation annotatin)
        {
            AnnotationTraits.VisibilityTrait visibilityTrait = null;
            // Only the first visibility trait found is used; an annotation without one has no
            // snapshots to update.
            foreach (ITrait trait in annotatin.Traits)
            {
                if (trait is AnnotationTraits.VisibilityTrait)
                {
                    visibilityTrait = trait as AnnotationTraits.VisibilityTrait;
                    break;
                }
            }
            if (visibilityTrait == null)
            {
                return;
            }

            var snapshots =
                CollectSnapshots((annotatin.Document.ActiveModelSheet).StoryboardSequenceEntry, visibilityTrait);

            foreach (Snapshot snapshot in snapshots)
            {
                snapshot.Dirty = true;
            }

        }

        /// <summary>
        /// Keep the side ratio and make one side fit the size.
        /// </summary>
        /// <param name="whRatio"></param>
        /// <param name="orignalSize"></param>
        /// <returns></returns>
        public static Size ComputerSizeUsingAspectRatioFit(float whRatio, Size orignalSize)
        {
            int newWidth = orignalSize.Width;
            int newHeight = orignalSize.Height;
            // A zero height would make the ratio below a division by zero, so an empty size is
            // returned instead.
            if (orignalSize.Height == 0)
            {
                return new Size(0, 0);
            }
            var aspRatio = (float)orignalSize.Width / (float)orignalSize.Height;
            // Whichever side is relatively too long is shortened, so the result fits inside the
            // original. With whRatio 2, 300x100 has ratio 3, keeps its height and becomes 200x100,
            // while 100x100 has ratio 1, keeps its width and becomes 100x50. Absolute values let
            // negative sizes compare by magnitude.
            if (Math.Abs(aspRatio) > Math.Abs(whRatio))
            {
                // Math.Round rounds halves to even here, so 2.5 gives 2 and 3.5 gives 4.
                newWidth = (int)Math.Round(newHeight * whRatio);
            }
            else
            {
                newHeight = (int)Math.Round(newWidth / whRatio);
            }

            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Keep the side ratio and resize to contain the original size.
        /// </summary>
        /// <param name="whRatio"></param>
        /// <param name="orignalSize"></param>
        /// <returns></returns>
        public static Size ComputerSizeUsingAspectRatioExpand(float whRatio, Size orignalSize)
        {
            int newWidth = orignalSize.Width;
            int newHeight = orignalSize.Height;

            // With zero height the width is kept and the height is derived by truncation rather
            // than rounding; width 5 and whRatio 2 give 5x2.
            if (orignalSize.Height == 0)
            {
                return new Size(orignalSize.Width, (int)(newWidth / whRatio));
            }

            var aspRatio = (float)orignalSize.Width / (float)orignalSize.Height;
            // The relatively short side is lengthened, so the result contains the original. With
            // whRatio 2, 300x100 keeps its width and becomes 300x150, while 100x100 keeps its
            // height and becomes 200x100.
            if (Math.Abs(aspRatio) > Math.Abs(whRatio))
            {
                newHeight = (int)Math.Round(newWidth / whRatio);
            }
            else
            {
                newWidth = (int)Math.Round(newHeight * whRatio);
            }

            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Push the trait system into the Write To Object mode.
        /// </summary>
        /// <param name="doc"></param>
        public static void PushWriteToObjectMode(ModelDocument doc)
        {
            
            // This pair acts on the active model sheet's trait system, while the local-mode pair
            // uses the document's active trait system; a null trait system makes either call do
            // nothing.
            TraitSystem traitSystem = doc.ActiveModelSheet.TraitSystem;

            if (traitSystem != null)
            {
                traitSystem.PushMode(TraitSystemModes.kEditable | TraitSystemModes.kWriteToObject);
            }
        }

        /// <summary>
        /// Pop the trait system from the Write To Object mode
        /// </summary>
        /// <param name="doc"></param>
        public static void PopWriteToObjectMode(ModelDocument doc)
        {

            TraitSystem traitSystem = doc.ActiveModelSheet.TraitSystem;

            if (traitSystem != null)
            {
                // PopMode takes no mode argument, so this call must pair with an earlier
                // PushWriteToObjectMode on the same trait system.
                traitSystem.PopMode();
            }
        }

        /// <summary>
        /// Push the trait system into the Local mode.
        /// </summary>
        /// <param name="modelDoc"></param>
        public static void PushLocalTraitSystemMode(ModelDocument modelDoc)
        {
            IDocument doc = modelDoc;
            TraitSystem traitSystem = doc.ActiveTraitSystem;
            if (traitSystem != null)
            {
                traitSystem.PushMode(TraitSystemModes.kLocal);
            }
        }

        /// <summary>
        /// Pop the trait system from the Local mode
        /// </summary>
        /// <param name="modelDoc"></param>
        public static void PopLocalTraitSystemMode(ModelDocument modelDoc)
        {
            IDocument doc = modelDoc;
            TraitSystem traitSystem = doc.ActiveTraitSystem;
            if (traitSystem != null)
            {
                traitSystem.PopMode();
            }
        }

        /// <summary>
        /// Recurses into nested storyboard entries, so snapshots at any depth are returned; a
        /// snapshot reached through several entries is listed once per entry.
        /// </summary>
        private static List<Snapshot> CollectSnapshots(StoryboardSequenceEntry storyboardEntry,
            AnnotationTraits.VisibilityTrait visibilityTrait)
        {
            List<Snapshot> snapshots = new List<Snapshot>();

            foreach (SequenceEntry entry in storyboardEntry.Storyboard.Sequence)
            {
                StoryboardSequenceEntry doubleEntry = entry as StoryboardSequenceEntry;
                if (doubleEntry != null)
                {
                    snapshots.AddRange(CollectSnapshots(doubleEntry, visibilityTrait));
                }
                SnapshotSequenceEntry singleEntry = entry as SnapshotSequenceEntry;
                if (singleEntry != null &&
                    singleEntry.Snapshot != null)
                {
                    // Snapshots already dirty are skipped, except detail-view snapshots, which are
                    // checked regardless.
                    if (singleEntry.Snapshot is DetailViewSnapshot ||
                        !singleEntry.Snapshot.Dirty)
                    {
                        ITrait itrait;
                        // The annotation's own trait is the lookup key; a snapshot with no stored
                        // value for it is left out.
                        if (singleEntry.Snapshot.TryGetValue(visibilityTrait, out itrait))
                        {
                            AnnotationTraits.VisibilityTrait visibilityTrait1 = itrait as
                                AnnotationTraits.VisibilityTrait;
                            if (visibilityTrait1 != null && visibilityTrait1.Value)
                            {
                                snapshots.Add(singleEntry.Snapshot);
                            }
                        }
                    }
                }
            }
            return snapshots;
        }
    }
}
