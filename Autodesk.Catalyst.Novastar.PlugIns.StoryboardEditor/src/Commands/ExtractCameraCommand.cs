/*
 * Copies the camera traits of the single snapshot selected in the storyboard onto the active
 * snapshot and any scoped snapshots. Enabled requires exactly one selected snapshot entry and at
 * least one target that differs from it. OnExecute opens one multi-transaction, suspends drawing
 * and extracts the source's camera-owned traits once. It then passes them to ApplyCamera for each
 * target, which activates that target's trait layer and records a snapshot transaction and a
 * trait-system-state transaction. Afterwards it closes the multi-transaction, reactivates the
 * layer that was active before, and resumes drawing.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Transactions;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary> Extract Camera Command. </summary>
    public class ExtractCameraCommand : CommandForStoryboardEditor
    {
        /// <summary> Initializes a new instance of the <see cref="ExtractCameraCommand" /> class.</summary>
        /// <param name="application">The application.</param>
        public ExtractCameraCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        /// <summary>Gets a unique string Id for this command. Sub-class must override this property.</summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.ExtractCameraCommand;
            }
        }

        /// <summary> Gets a value indicating whether this Command is enabled. </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled && this.EnableCore;
            }
        }

        /// <summary>This command main funtion</summary>
        protected override void OnExecute()
        {
            var transactionManager = this.Application.TransactionManager;
            // Every per-target transaction started in ApplyCamera is nested in this
            // multi-transaction, which stays open until all targets are processed.
            transactionManager.StartMultiTransaction(this.IllustrationDocument, this.UserName, null);
            // The result is not null-checked here; a selected source is established only by the
            // Enabled check.
            var sourceSnapshot = GetSourceSnapshot();

            var targetSnapshots = GetTargetSnapshots();
            this.IllustrationDocument.DrawSuspend();
            // Remembered so the user's layer can be restored after ApplyCamera has activated each
            // target in turn.
            var activeLayer = this.IllustrationSheet.ActiveSnapshotSequenceEntry.Snapshot;
            // Extracted once and shared, so every target receives the same trait objects.
            var cameraTraits = ExtractCameraTraits(sourceSnapshot);
            foreach (var target in targetSnapshots)
            {
                this.ApplyCamera(sourceSnapshot, target, cameraTraits);
            }

            transactionManager.EndMultiTransaction();
            var traitSystem = this.IllustrationSheet.TraitSystem;
            // When the loop ends on the original layer, for example when the active snapshot was
            // the only target, the source is activated first so the next call switches back from a
            // different layer.
            if (traitSystem.ActiveTraitLayer == activeLayer)
            {
                traitSystem.ActivateTraitLayer(sourceSnapshot);
            }

            traitSystem.ActivateTraitLayer(activeLayer);
            this.IllustrationDocument.DrawResume(true);
        }

        /// <summary> Gets a value indicating whether enable core. </summary>
        private bool EnableCore
        {
            get
            {
                // Example: with the active snapshot selected and no scoped snapshots, the only
                // target is the source itself and the command is disabled; selecting any other
                // snapshot enables it.
                var sourceSnapshot = this.GetSourceSnapshot();
                if (sourceSnapshot == null)
                {
                    // no active selection
                    return false;
                }

                var targetSnapshots = this.GetTargetSnapshots();
                if (targetSnapshots == null || targetSnapshots.Count == 0)
                {
                    // no target snapshots, disable command
                    return false;
                }

                // With more than one target the command is enabled even when the source is one of
                // them.
                if (targetSnapshots.Count > 1)
                {
                    // target items count greater than one, return true 
                    return true;
                }

                if (!object.ReferenceEquals(targetSnapshots[0], sourceSnapshot))
                {
                    // target snapshots only have one item, and it's not the same as source
                    return true;
                }

                return false;
            }
        }

        /// <summary> Gets the source snapshot. </summary>
        /// <returns>The source snapshot.</returns>
        private Snapshot GetSourceSnapshot()
        {
            // Returns null when there is no application or document, when the storyboard selection
            // set is absent or holds anything but exactly one item, or when that item is not a
            // snapshot sequence entry.
            if (this.Application == null || this.Application.ActiveDocument == null)
            {
                return null;
            }

            var selectionSet = this.Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"] as StoryboardSelectionSet;
            if (selectionSet == null || selectionSet.Count != 1)
            {
                return null;
            }

            var source = selectionSet[0].Object as SnapshotSequenceEntry;
            if (source == null)
            {
                return null;
            }

            return source.Snapshot;
        }

        /// <summary> Gets the target snapshots. </summary>
        /// <returns>The target snapshots.</returns>
        private List<Snapshot> GetTargetSnapshots()
        {
            var targetSnapshots = new List<Snapshot>();
            // The active snapshot always comes first, followed by the scoped snapshots in their
            // order; duplicates are not removed, so a snapshot listed in both places is processed
            // twice.
            targetSnapshots.Add(this.IllustrationSheet.ActiveSnapshotSequenceEntry.Snapshot);
            var scopedSnapshots = ScopeEditManager.Instance.ScopedSnapshots;
            if (scopedSnapshots != null)
            {
                targetSnapshots.AddRange(scopedSnapshots);
            }

            return targetSnapshots;
        }

        /// <summary> Extract Camera Traits from snapshot.</summary>
        /// <param name="snapshot">The snapshot.</param>
        /// <returns>All camera Traits reference.</returns>
        private List<ITrait> ExtractCameraTraits(Snapshot snapshot)
        {
            var cameraTraits = new List<ITrait>();
            // The snapshot is enumerated as a collection of traits; null entries and traits whose
            // owner is not a Camera are skipped, so a snapshot without camera traits yields an
            // empty list.
            foreach (ITrait trait in snapshot)
            {
                if (trait != null && trait.Owner is Camera)
                {
                    cameraTraits.Add(trait);
                }
            }

            return cameraTraits;
        }

        /// <summary> Applies the camera.</summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <param name="sourceCameraTraits">The source camera traits.</param>
        private void ApplyCamera(Snapshot source, Snapshot target, List<ITrait> sourceCameraTraits)
        {
            var transactionManager = this.Application.TransactionManager;

            var traitSystem = this.IllustrationSheet.TraitSystem;
            // The target layer is activated before either transaction object is constructed and
            // before target is edited.
            traitSystem.ActivateTraitLayer(target);
            var transactionForTraitSystemState = new TransactionForTraitSystemState(transactionManager, this.IllustrationDocument, traitSystem);
            var transactionForSnapshot = new TransactionForSnapshot(transactionManager, target);

            //Unrelationship camera traits
            var activeCameraTraits = this.IllustrationSheet.ActiveCamera.Traits.ToList();
            // The active camera's traits were copied with ToList, so removals from target do not
            // disturb this enumeration. Any of them absent from the source are removed from
            // target, leaving only camera traits the source also holds.
            foreach (var trait in activeCameraTraits)
            {
                if (!source.Contains(trait))
                {
                    target.Remove(trait);
                }
            }

            if (sourceCameraTraits.Count > 0)
            {
                foreach (var trait in sourceCameraTraits)
                {
                    target.Replace(trait);
                }
            }

            target.Dirty = true;

            // The snapshot transaction is started and committed first, then the trait-system-state
            // transaction; both stay inside the multi-transaction that OnExecute ends.
            transactionManager.StartTransaction(this.IllustrationDocument, transactionForSnapshot);
            transactionForSnapshot.Commit();

            transactionManager.StartTransaction(this.IllustrationDocument, transactionForTraitSystemState);
            transactionForTraitSystemState.Commit();
        }
    }
}
