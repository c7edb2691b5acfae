/*
 * Turns a detail view annotation into freshly built DetailView objects across the snapshots of the
 * active sheet's storyboard, moving its per-snapshot traits onto them. Migrate pauses sequence
 * events and hides the old owner. It then walks the storyboard tree depth-first. In each snapshot
 * where the old view is hidden, its traits are stripped. In each snapshot where it is visible, a
 * new DetailView is built from that snapshot's detail-view traits and the old view's style, and
 * the old view's and leaders' traits are re-owned by the new one. The new views are attached to
 * the old annotation's owner after the walk, and the active trait layer is cycled so the display
 * is recomputed.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Annotations.Traits.DetailViewTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// Shared migration logic. Subclasses override Migrate(IStorageObject) and pass the document,
    /// the old view and a detail view snapshot to the protected Migrate.
    /// </summary>
    public abstract class DetailViewMigrator : Migrator
    {
        #region Migration

        /// <summary>
        /// Precondition: traitOwner must be both a StorageObjectIdentified and an Annotation,
        /// because both casts are dereferenced without null checks. The sequence event pause is
        /// raised first and released last, so all storyboard changes in between happen while it is
        /// paused.
        /// </summary>
        protected void Migrate(
            ModelDocument document,
            ITraitOwner traitOwner,
            DetailViewSnapshot detailViewSnapshot
            )
        {

            document.Application.EventManager.SequenceEvents.IncrementPauses();

            (traitOwner as StorageObjectIdentified)._StorageChangeState(
                StorageObjectStates.eStorageObjectState_HiddenByOwner);

            // New views are collected during the walk and only added to the owner's annotations
            // once every snapshot has been visited.
            var newDetailViews = new List<DetailView>();

            // The walk starts at the active model sheet's root storyboard entry.
            CollectDetailViews(document, document.ActiveModelSheet.StoryboardSequenceEntry, traitOwner, detailViewSnapshot, newDetailViews);

            foreach (var newDetailView in newDetailViews)
            {
                (traitOwner as Annotation).Owner.Annotations.Add(newDetailView);
            }

            // Reactivates the sheet's current trait layer so state computed under the old traits
            // is refreshed; see InvalidateActiveSnapshot.
            InvalidateActiveSnapshot(document, document.ActiveSheet.TraitSystem.ActiveTraitLayer);

            document.Application.EventManager.SequenceEvents.DecrementPauses();
        }

        /// <summary>
        /// Nested storyboard entries recurse into this overload, and snapshot entries go to the
        /// per-snapshot overload. Entries of neither kind are skipped, as are snapshot entries with
        /// no snapshot and snapshots that are themselves a DetailViewSnapshot.
        /// </summary>
        private void CollectDetailViews(
            ModelDocument document,
            StoryboardSequenceEntry storyboardEntry,
            ITraitOwner detailView,
            DetailViewSnapshot detailViewSnapshot,
            List<DetailView> newDetailViews
            )
        {
            // Iterate through the storyboard looking for all snapshots and searching them
            foreach (var entry in storyboardEntry.Storyboard.Sequence)
            {
                var sbEntry = entry as StoryboardSequenceEntry;
                if (sbEntry != null)
                {
                    CollectDetailViews(document, sbEntry, detailView, detailViewSnapshot, newDetailViews);
                }
                else
                {
                    var snapEntry = entry as SnapshotSequenceEntry;
                    if (snapEntry != null && snapEntry.Snapshot != null && snapEntry.Snapshot is DetailViewSnapshot == false)
                    {
                        CollectDetailViews(document, snapEntry.Snapshot, detailView, detailViewSnapshot, newDetailViews);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one snapshot. The old view's visibility trait in this snapshot decides the path,
        /// and a missing trait, a null trait or a false value all count as hidden.
        /// </summary>
        private void CollectDetailViews(
            ModelDocument document,
            Snapshot snapshot,
            ITraitOwner traitOwner,
            DetailViewSnapshot detailViewSnapshot,
            List<DetailView> newDetailViews
            )
        {
            var visibilityTrait = new VisibilityTrait(traitOwner);
            ITrait trait = null;
            // Example: a snapshot with no visibility trait for the old view gives isVisible false,
            // so no new view is made for it and the old view's traits are stripped.
            var isVisible = snapshot.TryGetValue(visibilityTrait, out trait) && trait != null ? (bool)trait.Value : false;

            if (false == isVisible)
            {
                // find all traits that belong to the detail view
                var removedTraits = new List<ITrait>();
                // A trait matches when DetailViewUtility resolves its detail view to the old
                // owner. Matches are removed only after enumeration finishes.
                foreach (var t in snapshot)
                {
                    if (DetailViewUtility.GetDetailView(t) == traitOwner)
                    {
                        removedTraits.Add(t);
                    }
                }

                // remove traits that belong to the detail view
                foreach (var traitToBeRemoved in removedTraits)
                {
                    snapshot.Remove(traitToBeRemoved);
                }
            }
            else
            {
                // Visible path: trait system events stay paused until the new view exists and its
                // own snapshot has been cleared.
                document.Application.EventManager.TraitSystemEvents.IncrementPauses();

                // Falls back to the active model sheet's trait system when the old owner has none.
                var traitSystem = (null == traitOwner.TraitSystem) ? document.ActiveModelSheet.TraitSystem : traitOwner.TraitSystem;

                // save transient trait layer for revert
                var activeLayer = traitSystem.PopTraitLayer();

                // migrate detail view traits into leader and callout traits
                // the detail view traits will be removed but the old style values will be returned
                var styleSettings = CreateStyleSettings(traitOwner);

                // restore transient trait layer
                if (null != activeLayer)
                {
                    traitSystem.PushTraitLayer(activeLayer);
                }

                // styleSettings will be populated with detail view traits
                // traits for callout is removed from existing snapshot
                // traits for leader is removed from existing snapshot
                System.Drawing.Bitmap detailViewImage = null;
                var currentSnapshot = detailViewSnapshot;
                // currentSnapshot starts as the caller's detail view snapshot and is replaced only
                // when this snapshot carries a DetailViewSnapshotTrait. detailViewImage stays null
                // unless an image trait is found, and CreateDetailView then falls back to the old
                // view's image.
                HandleDetailViewTraits(snapshot, styleSettings, traitOwner, ref detailViewImage, ref currentSnapshot);

                // create a detail view with ceated style
                traitSystem.PushTraitLayer(new TransientTraitLayer());
                // A new transient layer is pushed just before construction and popped right after.
                // Whatever ends up in that layer during construction is dropped with it.
                var detailView = CreateDetailView(detailViewImage, snapshot, currentSnapshot, traitOwner, styleSettings);
                // Strips detail-view traits from the new view's own inner snapshot.
                ClearDetailViewSnapshot(detailView.DetailViewSnapshot);
                traitSystem.PopTraitLayer();

                document.Application.EventManager.TraitSystemEvents.DecrementPauses();

                // replace the old traits
                ReplaceTraits(snapshot, traitOwner, detailView);

                // replace leader traits
                var oldDetailView = traitOwner as DetailView;
                // Leader traits are moved only when the old owner is a DetailView. The active
                // transient layer is popped for the move and pushed back afterward if there was
                // one.
                if ((null != oldDetailView) && (detailView != null))
                {
                    var activeTransientLayer = traitSystem.PopTraitLayer();

                    foreach (var leader in oldDetailView.Leaders)
                    {
                        Leader newLeader = null;

                        // The old primary leader maps onto the primary leader the new view was
                        // built with. Every other leader is recreated with the same start and end
                        // points and the new view's arrowhead. Each old leader's traits in this
                        // snapshot are then re-owned by its counterpart.
                        if (leader == oldDetailView.Leaders.PrimaryLeader)
                        {
                            newLeader = detailView.Leaders.PrimaryLeader;
                        }
                        else
                        {
                            newLeader = new Leader(detailView, leader.StartPoint, leader.EndPoint, detailView.ArrowHeadGuid);
                            detailView.Leaders.AddLeader(newLeader, false);
                        }
                        ReplaceTraits(snapshot, leader, newLeader);
                    }
                    if (null != activeTransientLayer)
                    {
                        traitSystem.PushTraitLayer(activeTransientLayer);
                    }
                }
                // Visible snapshots each yield their own new DetailView.
                newDetailViews.Add(detailView);
            }

        }

        /// <summary>
        /// Reads the old view's detail-view traits from this snapshot into settings and the two ref
        /// outputs, then removes them from the snapshot. Each trait is found by building a key
        /// trait for the owner. If a trait is absent or null, the matching setting keeps its value
        /// from CreateStyleSettings and the ref value is left as passed in.
        /// </summary>
        private void HandleDetailViewTraits(
            Snapshot snapshot,
            DVStyleSettings settings,
            ITraitOwner traitOwner,
            ref Bitmap detailViewImage,
            ref DetailViewSnapshot detailViewSnapshot)
        {
            ITrait trait = null;
            var migratedTraits = new List<ITrait>();

            // gather traits. mark the traits that need to be removed or replaced
            // we apply these remove/replace changes after this since we cannot
            // modify the collection while we're iterating.
            var imageLockAspectRatioTrait = new ImageCalloutLockAspectRatioTrait(traitOwner);
            if (snapshot.TryGetValue(imageLockAspectRatioTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                settings.LockAspectRatio = (bool)trait.Value;
            }

            var scaleTrait = new DetailViewScaleTrait(traitOwner);
            if (snapshot.TryGetValue(scaleTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                settings.Scale = (float)trait.Value;
            }

            var associatedTrait = new DetailViewAssociatedTrait(traitOwner);
            if (snapshot.TryGetValue(associatedTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                settings.Associated = (bool)trait.Value;
            }

            var focalLockedTrait = new DetailViewFocalLockedTrait(traitOwner);
            if (snapshot.TryGetValue(focalLockedTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                settings.FocalLocked = (bool)trait.Value;
            }

            var imageTrait = new DetailViewImageTrait(traitOwner, null);
            if (snapshot.TryGetValue(imageTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                // The as-cast gives null for a value that is not a Bitmap, which leads
                // CreateDetailView to reuse the old view's image.
                detailViewImage = trait.Value as Bitmap;
            }

            var snapshotTrait = new DetailViewSnapshotTrait(traitOwner, null);
            if (snapshot.TryGetValue(snapshotTrait, out trait) && trait != null)
            {
                migratedTraits.Add(trait);
                detailViewSnapshot = trait.Value as DetailViewSnapshot;
            }

            // remove the traits that were migrated
            foreach (var migratedTrait in migratedTraits)
            {
                snapshot.Remove(migratedTrait);
            }
        }

        /// <summary>
        /// Removes from the new view's snapshot every trait that DetailViewUtility classifies as a
        /// detail view trait, gathering them first so the snapshot is not modified while it is
        /// enumerated.
        /// </summary>
        private void ClearDetailViewSnapshot(DetailViewSnapshot snapshot)
        {
            var detailViewTraits = new List<ITrait>();
            foreach (var trait in snapshot)
            {
                if (DetailViewUtility.IsDetailViewTrait(trait))
                {
                    detailViewTraits.Add(trait);
                }
            }

            // remove the traits that were migrated
            foreach (var traitToRemove in detailViewTraits)
            {
                snapshot.Remove(traitToRemove);
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Invalidate the active snapshot
        /// </summary>
        private void InvalidateActiveSnapshot(Document document, TraitLayer activeSnapshot)
        {
            // Uses the active sheet's trait system. Activating an empty snapshot and then the
            // original layer, under one event pause, makes the system see a layer change even
            // though the same layer ends up active.
            var traitSystem = document.ActiveSheet.TraitSystem;
            var events = document.Application.EventManager.TraitSystemEvents;

            events.IncrementPauses();

            // un-freeze the display node colors by having an empty snapshot active
            traitSystem.ActivateTraitLayer(Snapshot.EmptySnapshot);
            traitSystem.ActivateTraitLayer(activeSnapshot);

            events.DecrementPauses();
        }

        #endregion

        #region Styles

        /// <summary>
        /// Create a new <see cref="DVStyleSettings"/> based on the specified <see cref="ITraitOwner"/>
        /// </summary>
        private DVStyleSettings CreateStyleSettings(ITraitOwner traitOwner)
        {
            // Defaults are: not associated, focal not locked, scale 1 and position not locked.
            // PopulateStyleSettings overwrites the appearance fields, and HandleDetailViewTraits
            // later overwrites Associated, FocalLocked, Scale and LockAspectRatio from whatever
            // traits the snapshot holds.
            DVStyleSettings styleSettings = new DVStyleSettings();
            styleSettings.Associated = false;
            styleSettings.FocalLocked = false;
            styleSettings.Scale = 1f;
            styleSettings.LockPosition = false;

            // populate the settings with current values
            PopulateStyleSettings(styleSettings, traitOwner);

            return styleSettings;
        }

        /// <summary>
        /// Populates the specified <see cref="DVStyleSettings"/> with the style information
        /// based on the specified <see cref="ITraitOwner"/>
        /// </summary>
        protected virtual void PopulateStyleSettings(DVStyleSettings styleSettings, ITraitOwner traitOwner)
        {
            // Appearance is copied only when the owner is a DetailView. For any other owner, only
            // the defaults set by CreateStyleSettings are present.
            var detailView = traitOwner as DetailView;

            if (null != detailView)
            {
                styleSettings.ArrowHeadGuid = detailView.ArrowHeadGuid;
                styleSettings.FillColor = detailView.FillColor;
                styleSettings.LeaderType = detailView.LeaderType;
                styleSettings.LineColor = detailView.LineColor;
                styleSettings.LineWeight = detailView.LineWeight;
                styleSettings.NoBorder = detailView.NoBorder;
                styleSettings.ShapeGuid = detailView.ShapeGuid;
            }
        }

        /// <summary>
        /// Precondition: traitOwner must be a DetailView with a primary leader, since its owner,
        /// leader start point, position and display name seed the new view. mainSnapshot is the
        /// storyboard snapshot being migrated.
        /// </summary>
        protected virtual DetailView CreateDetailView(Bitmap detailViewImage, Snapshot mainSnapshot, DetailViewSnapshot detailViewSnapshot, ITraitOwner traitOwner, DVStyleSettings styleSettings)
        {
            var detailView = (traitOwner as DetailView);
            // use the old image if the supplied image is null
            if (null == detailViewImage)
            {
                detailViewImage = detailView.DetailViewImage;
            }

            var newDetailView = new DetailView(
                detailView.Owner,
                detailView.Leaders.PrimaryLeader.StartPoint,
                detailView.Position,
                styleSettings,
                detailView.DisplayName,
                detailViewImage, 
                mainSnapshot,
                detailViewSnapshot
                );

            return newDetailView;
        }

        #endregion

        #region Replace traits

        /// <summary>
        /// Each non-null trait owned by oldOwner is cloned onto newOwner. The originals are removed
        /// and the clones added only after enumeration. Every match adds to both lists, so the
        /// result is true exactly when at least one trait was moved.
        /// </summary>
        protected virtual bool ReplaceTraits(Snapshot snapshot, ITraitOwner oldOwner, ITraitOwner newOwner)
        {
            var oldTraits = new List<ITrait>();
            var newTraits = new List<ITrait>();

            foreach (var t in snapshot)
            {
                if ((t != null) && (t.Owner == oldOwner))
                {
                    var newtrait = t.Clone(newOwner);

                    // remove old traits
                    oldTraits.Add(t);

                    // create new traits
                    newTraits.Add(newtrait);
                }
            }

            // The modify must be deferred till after iteration since
            // modifying an enumeration which you are iterating will cause
            // unexpected exceptions to be generated.

            // remove the old traits
            foreach (var oldTrait in oldTraits)
            {
                snapshot.Remove(oldTrait);
            }

            // add the new traits
            foreach (var newTrait in newTraits)
            {
                snapshot.Add(newTrait);
            }

            return newTraits.Count > 0 || oldTraits.Count > 0;
        }

        #endregion

    }

    /// <summary>
    /// Migrates a detail view using the detail view snapshot the view itself holds. Storage objects
    /// that are not a DetailView are ignored.
    /// </summary>
    public class DetailViewMigratorRemoveTraits : DetailViewMigrator
    {
        public static DetailViewMigratorRemoveTraits Instance = new DetailViewMigratorRemoveTraits();

        public DetailViewMigratorRemoveTraits() 
        {
            
        }

        public override void Migrate(IStorageObject storageObject)
        {
            var detailView = storageObject as DetailView;

            if (null == detailView)
            {
                return;
            }

            this.Migrate(detailView.Document, detailView, detailView.DetailViewSnapshot);
        }
    }

    /// <summary>
    /// Migrates a detail view using the snapshot of an implementation object registered for it
    /// beforehand through AddDetailViewImp.
    /// </summary>
    public class DetailViewMigratorRemoveDetailViewImp : DetailViewMigrator
    {
        public static DetailViewMigratorRemoveDetailViewImp Instance = new DetailViewMigratorRemoveDetailViewImp();

        /// <summary>
        /// Keyed by view. Registering again for the same view replaces the earlier entry through
        /// indexer assignment.
        /// </summary>
        private Dictionary<DetailView, DetailViewImp> mDetailViewImps = new Dictionary<DetailView, DetailViewImp>();

        public DetailViewMigratorRemoveDetailViewImp()
        {

        }

        #region Migrator Members

        public override void Migrate(IStorageObject storageObject)
        {
            var detailView = storageObject as DetailView;

            if (null == detailView)
            {
                return;
            }

            // The indexer throws KeyNotFoundException for a view that was never registered, so
            // AddDetailViewImp must be called before Migrate. A registered null imp, or an imp
            // without a snapshot, makes this a no-op.
            var oldImp = mDetailViewImps[detailView];
            if (null != oldImp)
            {
                var detailViewSnapshot = oldImp.DetailViewSnapShot;
                if (null != detailViewSnapshot)
                {
                    Migrate(detailView.Document, detailView, detailViewSnapshot);
                }
            }
        }

        #endregion

        public void AddDetailViewImp(DetailView detailView, DetailViewImp detailViewImp)
        {
            this.mDetailViewImps[detailView] = detailViewImp;
        }
    }
}
