using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    public partial class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        // Document events
        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            // Both return pages are added on every After activation, and only for that timing.
            if (context.Timing == EventContextTiming.After)
            {
                // Add Return Ribbon Page for Callout Editor
                // Done on documentActivated since this is the one place that we know for certain that we are armed and ready to 
                // edit Annotations (thus the addition of the Return Ribbon Page)  
                mApplication.ControlManager.Ribbon.Pages.Add(mPageReturn);

                // Add Return Ribbon Page for PreviewDetail
                mApplication.ControlManager.Ribbon.Pages.Add(mPageReturnForPreviewDetailView);

                // Call do Update UI to Update visualization UI State
                if (mApplication.ActiveDocument != null && mApplication.ActiveDocument.SelectionSet.Count > 0)
                {
                    // The UI update is queued on the active window only when something is
                    // selected.
                    UpdateUIMessage msgUpdateUI = new UpdateUIMessage(mApplication.ActiveDocument, true);
                    mApplication.ActiveDocument.DefaultWindow.MessageQueue.Add(msgUpdateUI);
                }

                // update position for TableAnnotation
                if (mApplication.ActiveDocument is IllustrationDocument )
                {
                    // Activation forces tables to reposition their cells. Locked callouts and
                    // labels are then refreshed geometrically.
                    UpdateTableAnnotatonPosition(mApplication.ActiveDocument as IllustrationDocument, true);
                    Update2dAnnotationPosition(mApplication.ActiveDocument as IllustrationDocument);
                }
            }
        }

        private void DocumentEvents_OnDocumentEventNewReady(DocumentNewEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                // DocumentNewEventContext contains no existing document state
                IllustrationDocument doc = context.Document as IllustrationDocument;
                // Migration runs only for new illustration documents that are visible.
                if (doc != null && doc.Visible)
                {
                    // Do document migration
                    MigrateAnnotations(doc);
                }
            }
        }

        private void DocumentEvents_OnDocumentEventDeActivated(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                // If left-over non-contextual visible ribbon pages exist, then remove them
                if (Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0)
                {
                    // The same contextual categories are removed on deactivation and again on
                    // close. This covers a close that arrives without a preceding deactivation.
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryAnnotationSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryLabelSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryImageCalloutSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryImageLabelSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryDetailViewSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryArrowSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryTableSelection);
                    Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryTableSelection);
                }
            }
        }

        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Unlike the other handlers, this runs for every timing of the close event.
            if (Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Count > 0)
            {
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryAnnotationSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryLabelSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryImageCalloutSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryImageLabelSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryDetailViewSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryArrowSelection);
                Application.ApplicationInstance.ControlManager.Ribbon.PageCategories.Remove(mCategoryTableSelection);
            }
            // The per-document copy counter entry is dropped even when no ribbon categories were
            // present.
            CopyInstanceCounter.RemoveDocument(context.Document);
        }

        private void documentEvents_OnDocumentEventUpdated(DocumentUpdateEventContext context)
        {
            if (context.Timing != EventContextTiming.After)
            {
                return;
            }
            // Note: Event triggered by ProcessDocumentUpdateMessage so translator already called to reload the data
            // Extract translator results from context
            TranslatorUpdateResults results = context.Results as TranslatorUpdateResults;
            // Only translator results carry per-instance update states; other result types are
            // ignored.
            if (results == null)
            {
                return;
            }
            // Check for updates: there should be at least one the causes the event to fire
            if (0 >= results.Documents.Count)
            {
                return;
            }
            // Get the ComponentDefinition from the active ModelSheet3D
            ModelDocument md = mApplication.ActiveDocument as ModelDocument;
            if (md == null)
            {
                return;
            }
            // Callouts and trails are resolved against the active 3D model sheet only. Any other
            // sheet type skips the whole update.
            ModelSheet3D activeModelSheet3d = md.ActiveModelSheet as ModelSheet3D;
            if (activeModelSheet3d == null)
            {
                return;
            }
            ModelBlock model = activeModelSheet3d.Model;
            if (model == null)
            {
                return;
            }
            ComponentDefinition compDef = model.ComponentDefinition;

            // Get the annotations of the ComponentDefinition
            Autodesk.Catalyst.Components.Model.Objects.Annotations annotations = compDef.Annotations;

            // keep track of annotations that need to be reloaded. 
            // can't change storage state immediately or annotation may try to update itself before all potential updates are ready
            // which can lead to bad references
            List<IStorageObject> annotationsToBeReloaded = new List<IStorageObject>();

            // loop over all the annotations
            foreach (Annotation annotation in annotations)
            {
                // Is it a callout?
                Callout callout = annotation as Callout;

                if (callout != null)
                {
                    // There can be multiple Leaders on the Callout so loop over all of them
                    foreach (Leader leader in callout.Leaders)
                    {
                        // Determine if its a Leader with an ArrowHead that has an Associative Target
                        Arrowhead arrowHead = leader.ArrowHead;
                        if (arrowHead != null)
                        {
                            // ArrowHeads are associative to Instances or BodySurfaces.
                            // Currently BodyFaces & BodyEdges are not supported for ArrowHeads
                            if (arrowHead.IsAssociative)
                            {
                                // The ArrowHead has an Associated Object so begin processing. Cast it to get a PathedObject collection of Components
                                PathedObject ao = new PathedObject(arrowHead.AssociatedObject);
                                if (null != ao)
                                {
                                    // Find the IS-A path of the ArrowHead's Instance. Then get the Instances Child to make sure the object to which the ArrowHead was associated is still the same object
                                    ao.PopToLast(typeof(ComponentInstance), true);
                                    // The child definition is captured before the walk below,
                                    // because the walk pops elements off the path. It is used to
                                    // drop the callout's association if any level of the path
                                    // turns out to be gone.
                                    ComponentDefinition associatedObjectChildComponentDef = (ao.Object as ComponentInstance).Child;

                                    // See if the leader's arrow head is still valid by traversing the ArrowHead's Path to see if all the instances in the Path still exist
                                    while (ao.Length > 0)
                                    {
                                        // Get the Instance by checking the last element in the PathedObject
                                        ComponentInstance leaderArrowHeadInstance = ao.Object as ComponentInstance;

                                        // Path elements that are not component instances are not
                                        // looked up; the pop at the end of the loop moves on to
                                        // their parent.
                                        if (null != leaderArrowHeadInstance)
                                        {
                                            // Create the PathedStorageObject which is the object we need to look for in the DB 
                                            PathedStorageObject pathedStorageObject = PathedStorageObject.FromPathedObject(activeModelSheet3d, ao);
                                            // The path is checked from the deepest instance up to
                                            // the root, one level at a time. The first level whose
                                            // state is not NoChange decides what happens to this
                                            // arrowhead.
                                            var instanceUpdateState = results.GetInstanceUpdateState(pathedStorageObject);

                                            // Remove if Updated state is Gone
                                            if (TranslatorUpdateResults.UpdateState.Gone == instanceUpdateState || TranslatorUpdateResults.UpdateState.DanglingReference == instanceUpdateState)
                                            {
                                                // Remove the arrowhead's association. No need to update since it was just deleted. 
                                                arrowHead.RemoveAssociatedObject(true);
                                                // The arrowhead is unlinked directly. The callout
                                                // only drops its link to the definition captured
                                                // before the walk. Nothing is queued for reload.
                                                callout.RemoveAssociatedObject(associatedObjectChildComponentDef);
                                                break;
                                            }


                                            // Found a "parent" of the object, so continue
                                            if (TranslatorUpdateResults.UpdateState.NoChange == instanceUpdateState)
                                            {
                                                // This level is unchanged, so pop to its parent and
                                                // test that level. If every level is NoChange, the
                                                // path empties and the arrowhead is left as it is.
                                                ao.Pop();
                                                continue;
                                            }

                                            // Requires a full reload. 
                                            else if (results.IsCDChangedInstance(pathedStorageObject))
                                            {
                                                // try to update the arrowhead's relative position with the last known CD
                                                if (!arrowHead.UpdateWithInstanceCDChanged(leaderArrowHeadInstance))
                                                {
                                                    // the arrowhead does not support cdchanged update. do a complete reload
                                                    annotationsToBeReloaded.Add(callout);
                                                    break;
                                                }
                                                // This is reached only when the arrowhead accepted
                                                // the definition-changed update. The callout is then
                                                // refreshed and the walk stops at this level.
                                                callout.UpdateWithInstanceCDChanged();
                                                break;
                                            }

                                            // CD did not change so only a partial reload is requested. This happens when an instance(s) attached to the arrowhead's associated object was translated/rotated/etc
                                            else if (TranslatorUpdateResults.UpdateState.HasChange != instanceUpdateState)
                                            {
                                                // Any state other than HasChange that is not a
                                                // definition change ends the walk without touching
                                                // the arrowhead or the callout.
                                                break;
                                            }
                                            else // TranslatorUpdateResults.UpdateState.HasChange == instanceUpdateState
                                            {
                                                // CD did not change so only a partial reload is requested.
                                                callout.UpdateWithInstanceCDChanged();


                                                break;
                                            }
                                        }

                                        // At the first point in the path that the object is NOT a component, remove the last item to find its "parent" component
                                        ao.Pop();
                                    }
                                }
                            }
                        }
                    }
                    // Callouts are handled fully above, so skip the trail check for them.
                    continue;
                }
                TrailAnnotation trail = annotation as TrailAnnotation;
                if (trail != null)
                {
                    // get the target instance
                    PathedObject targetObject = trail.PathTargetComponentInstance;

                    // keep track, in case we need to mark it afterwards
                    if (null != targetObject)
                    {
                        while (targetObject.Length > 0)
                        {
                            // Get the Instance by checking the last element in the PathedObject
                            ComponentInstance targetInstance = targetObject.Object as ComponentInstance;

                            if (null != targetInstance)
                            {
                                // Create the PathedStorageObject which is the object we need to look for in the DB 
                                PathedStorageObject pathedStorageObject = PathedStorageObject.FromPathedObject(activeModelSheet3d, targetObject);
                                var instanceUpdateState = results.GetInstanceUpdateState(pathedStorageObject);

                                // Remove if Updated state is Gone
                                if (TranslatorUpdateResults.UpdateState.Gone == instanceUpdateState || TranslatorUpdateResults.UpdateState.DanglingReference == instanceUpdateState)
                                {
                                    // Trails are only queued here; their state changes after the
                                    // whole scan finishes.
                                    annotationsToBeReloaded.Add(trail);
                                    break;
                                }


                                // Found a "parent" of the object, so continue
                                if (TranslatorUpdateResults.UpdateState.NoChange != instanceUpdateState)
                                {
                                    // For trails, any state other than NoChange ends the walk.
                                    // Only Gone or DanglingReference queue a reload. HasChange and
                                    // definition changes leave the trail untouched.
                                    break;
                                }

                                // Unchanged level: move up to its parent and keep checking.
                                targetObject.Pop();
                            }
                            else
                            {
                                // At the first point in the path that the object is NOT a component, remove the last item to find its "parent" component
                                targetObject.Pop();
                            }
                        }
                    }
                }
            }
            // Reloads are applied only after every annotation has been checked. Changing storage
            // state inside the loop could let an annotation update itself against references that
            // later annotations have not yet resolved.
            foreach (IStorageObject obj in annotationsToBeReloaded)
            {
                obj.ChangeState(StorageObjectStates.Reload);
            }
        }

        // Component Instance Event
        private void componentInstanceEvents_OnComponentInstanceEventRemoved(Autodesk.Catalyst.Components.Model.Events.ComponentInstanceEventContext context)
        {
            TransactionManager transactionManager = mApplication.TransactionManager;
            // Return if we are Undoing or Redoing
            if (transactionManager.IsUndoingOrRedoing)
            {
                // Undo and redo return before any leader or annotation transaction is started.
                return;
            }

            // Only the Before notification deletes anything. Other timings return without changes.
            if (context.Timing == EventContextTiming.Before)
            {
                // This context is being sent when we try to remove instances in the Model Tree
                // Get a Collection of Deletable elements which are considered Annotations and leaders
                List<Annotation> deletableAnnotationsElements;
                List<Leader> deletableLeaderElements;
                CollectDeletableElements(context.Instance, out deletableAnnotationsElements, out deletableLeaderElements);

                // Return if there is nothing to delete
                if (deletableAnnotationsElements.Count == 0 && deletableLeaderElements.Count == 0)
                {
                    // Nothing refers to the removed instance, so no transaction is created.
                    return;
                }

                Document doc = Application.ApplicationInstance.ActiveDocument;
                ModelDocument modelDoc = doc as ModelDocument;
                ModelSheet3D activeModelSheet = doc.ActiveSheet as ModelSheet3D;

                // Loop over all the deletable leaders and remove them from the database using a transaction
                foreach (Leader leader in deletableLeaderElements)
                {
                    Callout callout = leader.Parent as Callout;
                    Leaders leaders = callout.Leaders;

                    // Create transaction to delete a leader and commit it
                    Transaction tr = new TransactionForDeleteLeader(transactionManager,
                        modelDoc,
                        leaders,
                        leader,
                        false);

                    // The transaction is built from the collection and the leader before the
                    // leader is removed. The transaction is then started and committed, so this
                    // delete goes through the transaction manager.
                    leaders.RemoveLeader(leader);

                    transactionManager.StartTransaction(modelDoc, tr);
                    tr.Commit();
                }

                //  Loop over all the deletable annotations and remove them from the database using a transaction
                foreach (Annotation currentAnnotation in deletableAnnotationsElements)
                {
                    PathedObject deletedAnnotationPOB = AnnotationUtility.BuildPathedObject(currentAnnotation);
                    if (deletedAnnotationPOB != null)
                    {
                        // The annotation is removed from saved selections before its delete
                        // transaction, while its path can still be built. A null path skips this
                        // step.
                        RemoveFromSavedSelections(modelDoc, deletedAnnotationPOB);
                    }

                    // Create a transaction for delete annotation
                    Transaction tr = new TransactionForDeleteAnnotation(transactionManager,
                        activeModelSheet.Model.ComponentDefinition.Annotations,
                        currentAnnotation);
                    // Mark the StorageObject Reload when Undo / Redo
                    ((StorageObject)currentAnnotation)._StorageChangeState(StorageObjectStates.Reload);
                    // The annotation leaves the model as the leaders above leave their callouts.
                    activeModelSheet.Model.ComponentDefinition.Annotations.Remove(currentAnnotation);
                    // Each annotation gets its own transaction, committed right away.
                    transactionManager.StartTransaction(modelDoc, tr);
                    tr.Commit();
                }
            }
        }

        // Annotation Event
        private void annotationEvents_OnAdded(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            // Check for vaild document and apennotation
            if (context.Document == null|| context.Annotation == null)
            {
                return;
            }
            // Get the Active ModelSheet
            IllustrationSheet mSheet = context.Document.ActiveSheet as IllustrationSheet;
            // Annotations added while a non-illustration sheet is active get no storyboard or
            // asset bookkeeping.
            if (mSheet == null)
            {
                return;
            }

            // Apply storyboard sequence for DetailView
            if (context.Annotation is DetailView)
            {
                DetailView detailView = context.Annotation as DetailView;
                DetailViewSnapshot snapshot = detailView.DetailViewSnapshot;
                if (snapshot != null)
                {
                    // The snapshot is hidden before it joins the detail-view storyboard. The
                    // snapshot-created handler does the same, so both paths add entries in the
                    // same state.
                    snapshot.Hidden = true;
                    mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence.AddSnapshotSequenceEntry(snapshot, mSheet.DetailViewStoryboardSequenceEntry);
                }

            }

            if (context.Annotation is IRasterAnnotation)
            {
                IRasterAnnotation raster = context.Annotation as IRasterAnnotation;
                // all annotation raster sources are copies (i.e.: unique immutable items)
                IllustrationDocument doc = context.Document as IllustrationDocument;
                // The texture hash keys the shared document asset. Annotations with identical
                // textures share one ImageAsset, and the factory builds a new one only when the
                // hash is not yet registered.
                string hash = ImageAsset.GetHash(raster.GetTexture());
                // if gallery asset has never been used in the illustration document, add it to document.  If it currently exists, then 
                // add this annotation to the list of assets using it.
                doc.IncrementKeyedAsset(hash, () => new ImageAsset(context.Document, raster.GetTexture(),
                    ImageAsset.ValidateName(doc, Resources.GalleryDefaultImageName),
                    Resources.GalleryDefaultImageDescription), context.Annotation);
            }
        }

        private void annotationEvents_OnRemoved(Autodesk.Catalyst.Components.Model.Events.AnnotationEventContexts context)
        {
            // Check for vaild document and apennotation
            if (context.Document == null || context.Annotation == null)
            {
                return;
            }
            IllustrationSheet mSheet = context.Document.ActiveSheet as IllustrationSheet;
            // This guard matches the one in annotationEvents_OnAdded, so removal bookkeeping
            // applies only to illustration sheets, as additions do.
            if (mSheet == null)
            {
                return;
            }

            // Remove storyboard for DetailView
            if (context.Annotation is DetailView)
            {
                // Matches are gathered first and removed afterwards, because changing the sequence
                // while enumerating it would break the enumeration.
                List<SequenceEntry> removeQueueStoryboardSequenceItem = new List<SequenceEntry>();
                foreach (SequenceEntry sequenceEntry in mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence)
                {
                    SnapshotSequenceEntry snapshotSequnece = sequenceEntry as SnapshotSequenceEntry;
                    if (snapshotSequnece != null)
                    {
                        DetailViewSnapshot snapshot = snapshotSequnece.Snapshot as DetailViewSnapshot;
                        // This also drops entries whose snapshot no longer has a detail view, so
                        // orphaned entries are cleared along with the removed one.
                        if (snapshot != null && (snapshot.DetailView == context.Annotation || snapshot.DetailView == null))
                        {
                            removeQueueStoryboardSequenceItem.Add(sequenceEntry);
                        }
                    }
                }
                foreach (SequenceEntry sequenceEntry in removeQueueStoryboardSequenceItem)
                {
                    mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence.Remove(sequenceEntry);
                }
            }

            if (context.Annotation is IRasterAnnotation)
            {
                IRasterAnnotation raster = context.Annotation as IRasterAnnotation;
                IllustrationDocument doc = context.Document as IllustrationDocument;
                string hash = ImageAsset.GetHash(raster.GetTexture());
                // This decrement must use the same hash key as the increment in
                // annotationEvents_OnAdded, so the annotation is released from the asset it was
                // counted against.
                doc.DecrementKeyedAsset<ImageAsset>(hash, context.Annotation);
            }

        }
        private void detailViewEvents_DetailViewSnapshotCreated(Autodesk.Catalyst.Components.Annotations.Events.DetailViewEventContexts context)
        {
            if (context.Document != null)
            {
                IllustrationSheet mSheet = context.Document.ActiveSheet as IllustrationSheet;
                DetailViewSnapshot snapshot = context.DetailViewSnapshot;
                if (mSheet != null && snapshot != null)
                {
                    snapshot.Hidden = true;
                    mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence.AddSnapshotSequenceEntry(snapshot, mSheet.DetailViewStoryboardSequenceEntry);
                }
            }
        }

        private void detailViewEvents_DetailViewSnapshotDeleted(Autodesk.Catalyst.Components.Annotations.Events.DetailViewEventContexts context)
        {
            if (context.Document != null)
            {
                IllustrationSheet mSheet = context.Document.ActiveSheet as IllustrationSheet;
                DetailViewSnapshot snapshot = context.DetailViewSnapshot;
                if (mSheet != null && snapshot != null)
                {
                    SnapshotSequenceEntry entryToDelete = null;
                    foreach (SequenceEntry sequenceEntry in mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence)
                        if (sequenceEntry is SnapshotSequenceEntry &&
                            (sequenceEntry as SnapshotSequenceEntry).Snapshot == snapshot)
                        {
                            entryToDelete = sequenceEntry as SnapshotSequenceEntry;
                            // Only the first entry holding this snapshot is removed.
                            break;
                        }
                    if (entryToDelete != null)
                    {
                        mSheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence.Remove(entryToDelete);
                    }
                }
            }
        }

        // Update Table Position
        private static void UpdateTableAnnotatonPosition(IllustrationDocument doc, bool bForceReposition = false)
        {
            // If we don't have a valid window to reposition, then skip repositioning
            if (null == doc.DefaultWindow)
            {
                // With no default window there is nothing to lay out, so tables keep their current
                // cells.
                return;
            }
            ComponentDefinition cdef = doc.GetTopLevelComponentDefinition();
            foreach (Annotation annotation in cdef.Annotations)
            {
                TableAnnotation tableAnnotation = annotation as TableAnnotation;
                if (tableAnnotation != null)
                {
                    // The force flag comes from the caller; the second argument is always false
                    // here.
                    tableAnnotation.RepositionCells(bForceReposition, false);
                }
            }
        }

        // Update Leader / Label Position
        private static void Update2dAnnotationPosition(IllustrationDocument doc) 
        {
            // if no default window (not displayed)
            if (doc.DefaultWindow == null)
            {
                return;
            }

            ComponentDefinition cdef = doc.GetTopLevelComponentDefinition();
            foreach (Annotation annotation in cdef.Annotations)
            {
                Callout callout = annotation as Callout;
                // Only callouts and labels with a locked position are refreshed; unlocked ones are
                // left as they are.
                if (callout != null && callout.LockPosition == true)
                {
                    callout.UpdateGraphics(UpdateFlags.Geometric);
                }

                Label label = annotation as Label;
                if (label != null && label.LockPosition == true)
                {
                    label.UpdateGraphics(UpdateFlags.Geometric);
                }
            }
        }
    }
}
