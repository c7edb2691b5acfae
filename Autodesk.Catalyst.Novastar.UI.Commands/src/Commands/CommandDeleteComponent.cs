using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Storage.Binary;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Novastar.Components.Documents.Events;

    /// <summary>
    /// Delete the selected component.
    /// </summary>
    class CommandDeleteComponent : CommandForModel
    {
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">The Nova application</param>
        public CommandDeleteComponent(Application application)
            : base(application)
        {
        }
        #endregion

        #region fields & properties
        /// <summary>
        /// Gets the document.
        /// </summary>
        protected IllustrationDocument IllustrationDocument
        {
            get { return ModelDocument as IllustrationDocument; }
        }

        /// <summary>
        /// Gets the sheet.
        /// </summary>
        protected IllustrationSheet IllustrationSheet
        {
            get { return ModelDocument.ActiveSheet as IllustrationSheet; }
        }

        /// <summary>
        /// Gets the top instance of top document.
        /// </summary>
        protected ComponentInstance TopInstance
        {
            get { return this.IllustrationSheet.Model.ComponentInstance; }
        }

        /// <summary>
        /// Gets or sets the to be embeded documents.
        /// </summary>
        private List<IDocument> EmbedDocuments { get; set; }

        /// <summary>
        /// Gets or sets the storage providers for to be embeded documents.
        /// </summary>
        private List<IStorageProvider> EmbedDocumentStorageProviders { get; set; }

        /// <summary>
        /// Gets or sets pathed objects for selected instances.
        /// </summary>
        private TypedPathedObjectSet<object> PathedObjectForSelectedInstances { get; set; }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the unique name of this command
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandDeleteComponent; }
        }

        /// <summary>
        /// Gets a value indicating if command operates exclusively with the ribbon.
        /// </summary>
        public override bool IsExclusive()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating if command requires active selection.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the menu option is enabled.  
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Disabled with no selection, no illustration sheet, or no models embedded under
                // the top instance.
                if (null == this.ModelDocument || null == this.ModelDocument.SelectionSet || 0 == this.ModelDocument.SelectionSet.Count)
                {
                    return false;
                }

                if (null == this.IllustrationDocument || null == this.IllustrationSheet || null == this.TopInstance)
                {
                    return false;
                }

                if (0 == this.TopInstance.Child.ReferencedComponentInstances.Count)
                {
                    return false;
                }

                // Enabled only if at least one selected object is a model instance referenced
                // directly by the top instance; nested parts alone do not count.
                foreach (PathedObject pathedObject in this.ModelDocument.SelectionSet)
                {
                    ComponentInstance componentInstance = pathedObject.Object as ComponentInstance;
                    if (null != componentInstance && this.TopInstance.Child.ReferencedComponentInstances.Contains(componentInstance))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Deletes the component.
        /// </summary>
        protected override void OnExecute()
        {
            List<ComponentInstance> executeContext = SetUpAndGetExecuteContext();
            // Stop here when nothing qualifies, so none of the cleanup below runs.
            if (0 == executeContext.Count)
            {
                return;
            }

            // For the purpose of removing highlight set/saved selection set references before deleting model instances.            
            foreach (IDocument document in this.EmbedDocuments)
            {
                // Pending binary data is bound first so that highlight and saved selection
                // references into these documents exist and can be found and removed.
                this.ForceFullLoadDocument(document);
            }

            this.ForceFullLoadDocument(this.Application.ActiveDocument);

            // References to the models are cleared from selections, saved selections, section
            // planes and snapshot traits while the instances still exist, because RemoveModel
            // comes after this.
            this.RemoveFromSelectionSet();
            this.RemoveFromSavedSelection();
            this.HandleTraits();

            // For the purpose of removing table view container items if the document has been attached to the table views.
            this.IllustrationDocument.AssetEvents.OnAssetRemoved += this.AssetEvents_OnAssetRemoved;
            this.RemoveModel(executeContext);                        
            this.IllustrationDocument.AssetEvents.OnAssetRemoved -= this.AssetEvents_OnAssetRemoved;

            // The storyboard and document are marked changed even though each step committed its
            // own transaction.
            this.IllustrationSheet.StoryboardSequenceEntry.Storyboard.Dirty = true;
            ModelDocument.Dirty();            
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Gets the command execution context.
        /// </summary>
        /// <returns>The list of model component instances to be deleted.</returns>
        private List<ComponentInstance> SetUpAndGetExecuteContext()
        {
            // These lists are rebuilt on every run, so state from an earlier run is never reused.
            // The lists stay parallel: one document, provider and path per accepted instance.
            List<ComponentInstance> instances = new List<ComponentInstance>();
            this.EmbedDocuments = new List<IDocument>();
            this.EmbedDocumentStorageProviders = new List<IStorageProvider>();
            this.PathedObjectForSelectedInstances = new TypedPathedObjectSet<object>();
            List<PathedObject> pathedObjectsFromSelection = this.GetExecuteContext();
            foreach (PathedObject pathedObject in pathedObjectsFromSelection)
            {
                ComponentInstance instance = pathedObject.Object as ComponentInstance;
                if (null != instance && this.TopInstance.Child.ReferencedComponentInstances.Contains(instance))
                {
                    instances.Add(instance);
                    this.EmbedDocuments.Add(instance.Child.Document);
                    this.EmbedDocumentStorageProviders.Add(instance.Child.Document._StorageProvider);
                    this.PathedObjectForSelectedInstances.Add(pathedObject);
                }
            }

            return instances;
        }

        /// <summary>
        /// Gets the context the command is executed on.
        /// </summary>
        /// <returns>List of pathed objects.</returns>
        private List<PathedObject> GetExecuteContext()
        {
            // A null context means the current selection is used. Any other type that is not
            // handled here gives an empty list.
            if (null == this.ExecuteContext)
            {
                return this.GetExecuteContextFromSelection();
            }

            PathedObject pathedObject = this.ExecuteContext as PathedObject;
            if (null != pathedObject)
            {
                return new List<PathedObject> { pathedObject };
            }

            List<PathedObject> pathedObjects = this.ExecuteContext as List<PathedObject>;
            if (null != pathedObjects)
            {
                return pathedObjects;
            }

            return new List<PathedObject>();
        }

        /// <summary>
        /// Gets the top instances to be deleted from selection set.
        /// </summary>
        /// <returns>The collection of pathed objects which contain model component instances.</returns>
        private List<PathedObject> GetExecuteContextFromSelection()
        {
            List<PathedObject> pathedObjects = new List<PathedObject>();
            // Only instances referenced directly by the top instance are kept. For example, two
            // selected models plus one part inside a model give two entries.
            foreach (TypedPathedObject<object, object> pathedObject in this.ModelDocument.SelectionSet)
            {
                ComponentInstance instance = pathedObject.Object as ComponentInstance;
                if (null != instance && this.TopInstance.Child.ReferencedComponentInstances.Contains(instance))
                {
                    pathedObjects.Add(pathedObject);
                }
            }

            return pathedObjects;
        }

        /// <summary>
        /// Removes the given items from the selection set.
        /// </summary>        
        private void RemoveFromSelectionSet()
        {   
            this.IllustrationDocument.SelectionSet.RemoveSet(this.PathedObjectForSelectedInstances);
            this.IllustrationDocument.HighlightSet.RemoveSet(this.PathedObjectForSelectedInstances);

            // After removing the pathed objects from selection and highlight set. We need to manually remove the model instance from highlight set which 
            // does not remove the exact object from the highlight set based on objectid, but based on the component definition maintained by that instance.            
            TypedPathedObjectSet<object> forRemove = new TypedPathedObjectSet<object>();
            foreach (PathedObject highlightPahtedObect in this.IllustrationDocument.HighlightSet)
            {                     
                if (this.PathedObjectForSelectedInstances.Any(instancePath => highlightPahtedObect.BeginsWith(instancePath)))
                {
                    forRemove.Add(highlightPahtedObect);
                }
            }

            if (forRemove.Count > 0)
            {
                this.IllustrationDocument.HighlightSet.RemoveSet(forRemove);
            }
        }
        /// <summary>
        /// Handles CVT and DCVT traits on snapshots.
        /// If the The connected CVT or DCVT references to the model being deleted, the trait will be removed from the snapshots.
        /// </summary>        
        private void HandleTraits()
        {   
            SheetTraitSystem traitSystem = this.IllustrationSheet.TraitSystem;   
            Snapshot activeSnapshot = this.IllustrationSheet.ActiveSnapshotSequenceEntry.Snapshot;
            // The active snapshot's layer is popped while all snapshots are edited, then pushed
            // again so the same snapshot ends up active.
            traitSystem.PopTraitLayer();
            this.RemoveTraitsFromAllSnapshots();
            traitSystem.PushTraitLayer(activeSnapshot);
        }

        /// <summary>
        /// Removes traits from all snapshots.
        /// </summary>
        private void RemoveTraitsFromAllSnapshots()
        {
            List<Snapshot> allSnapshots = this.IllustrationSheet.CollectAllSnapshots();
            foreach (Snapshot snapshot in allSnapshots)
            {
                this.RemoveInheritedTraitLayers(snapshot, traitLayer => this.EmbedDocuments.Contains(traitLayer._StorageDocument));
                this.RemoveTraits(snapshot);
            }
        }

        /// <summary>
        /// Removes the inherited trait layers for a snapshot which meet certain conditions.
        /// </summary>
        /// <param name="snapshot">The snapshot that will be handled.</param>
        /// <param name="predicate">The conditions to be met.</param>
        private void RemoveInheritedTraitLayers(Snapshot snapshot, Predicate<TraitLayer> predicate)
        {
            // The stack is rebuilt only when a matching layer exists. Layers are popped into a
            // temporary stack and pushed back, which keeps the order of the layers that remain.
            if (snapshot.InheritedTraitLayers.Any(traitLayer => predicate(traitLayer)))
            {
                Stack<TraitLayer> temps = new Stack<TraitLayer>();
                TransactionManager transactionManager = this.ModelDocument.Application.TransactionManager;
                TransactionForSnapshotInheritedTraitLayers transaction = new TransactionForSnapshotInheritedTraitLayers(transactionManager, snapshot);
                while (snapshot.InheritedTraitLayers.Count > 0)
                {
                    TraitLayer traitLayer = snapshot.InheritedTraitLayers.Pop();
                    if (!predicate(traitLayer))
                    {
                        temps.Push(traitLayer);
                    }
                }

                while (temps.Count > 0)
                {
                    snapshot.InheritedTraitLayers.Push(temps.Pop());
                }

                // This transaction is started after the stack has already been changed, and is
                // then committed at once.
                transactionManager.StartTransaction(this.ModelDocument, transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Removes traits in the trait layer which meet certain conditions.
        /// </summary>
        /// <param name="snapshot">The snapshot that will be handled.</param>
        private void RemoveTraits(Snapshot snapshot)
        {
            // We need to firstly collect to be removed traits by checking the owner of the trait in advance. Otherwise, the operation to alter the collection
            // inside the foreach statement will cause some invalid operations at runtime when preccessing the next trait.     
            List<ITrait> removedTraits = new List<ITrait>();
            // A trait is removed if its owner is a deleted model instance, an occurrence of one,
            // or an object stored through one of the deleted documents' storage providers.
            foreach (ITrait trait in snapshot)
            {
                // The trait holds model, that will be removed
                ComponentInstance instance = trait.Owner as ComponentInstance;
                if (null != instance && this.EmbedDocuments.Contains(instance.Child.Document))
                {
                    removedTraits.Add(trait);
                }
                else
                {                                                            
                    // The component instance occurrence contain the traits                     
                    ComponentInstanceOccurrence occurrence = trait.Owner as ComponentInstanceOccurrence;
                    if (null != occurrence && this.EmbedDocuments.Contains(occurrence.ComponentInstance.Child.Document))
                    {
                        removedTraits.Add(trait);
                    }
                    else if (null != trait.Owner && this.EmbedDocumentStorageProviders.Contains(trait.Owner.StorageProvider))
                    {                 
                        // Any traits belonging to the storage provider of that model or its sub-model, which will be removed.
                        removedTraits.Add(trait);
                    }    
                }
            }

            if (0 == removedTraits.Count)            
            {
                return;
            }

            TransactionManager transactionManager = this.ModelDocument.Application.TransactionManager;
            TransactionForTraitChange transaction = new TransactionForTraitChange(this.Application.TransactionManager, this.ModelDocument);
            // Every removed trait is recorded under this snapshot, so the whole set can be undone
            // together.
            transaction.Changes.Add(snapshot, new TraitChanges());
            foreach (ITrait trait in removedTraits)
            {
                snapshot.Remove(trait);
                transaction.Changes[snapshot].Removed.Add(trait);
            }

            transactionManager.StartTransaction(this.ModelDocument, transaction);
            transaction.Commit();
        }

        /// <summary>
        /// Removes the reference from the saved selection collection.
        /// </summary>
        private void RemoveFromSavedSelection()
        {
            TransactionManager transactionManager = this.ModelDocument.Application.TransactionManager;

            // The cast assumes the active model sheet is a ModelSheet3D; any other sheet type
            // leads to a null dereference on the next line.
            var modelSheet = this.ModelDocument.ActiveModelSheet as ModelSheet3D;
            var componentDefinition = modelSheet.Model.ComponentDefinition;

            // Remove the models from the groups of section planes's included instances property
            foreach (var pathedObject in this.PathedObjectForSelectedInstances)
            {
                var savedReferences = new List<KeyValuePair<SavedSelection, PathedStorageObject>>();

                if (componentDefinition != null)
                {
                    foreach (var sectionGroup in componentDefinition.SectionPlanes)
                    {
                        if (sectionGroup.IncludedInstances == null || sectionGroup.IncludedInstances.Count == 0)
                        {
                            continue;
                        }

                        foreach (PathedStorageObject pathedStorageObject in sectionGroup.IncludedInstances)
                        {
                            // The selected path is converted to a storage path so it can be
                            // matched by prefix against the section plane entries.
                            var pathedStorage = PathedStorageObject.FromPathedObject(this.ModelDocument.ActiveModelSheet, pathedObject);

                            if (pathedStorageObject.BeginsWith(pathedStorage))
                            {
                                savedReferences.Add(new KeyValuePair<SavedSelection, PathedStorageObject>(sectionGroup.IncludedInstances, pathedStorageObject));
                            }
                        }
                    }
                }

                // Add the saved selections which references to the model
                savedReferences.AddRange(this.ModelDocument.SavedSelectionSet.QueryBeginsWith(pathedObject));

                // Delete the references from the collection
                if (savedReferences != null && savedReferences.Count > 0)
                {
                    foreach (var removedReference in savedReferences)
                    {
                        // Each reference gets its own transaction, set up before the item is
                        // removed from its collection.
                        var transaction = new TransactionForRemoveSavedSelecionItem(transactionManager, removedReference.Key, removedReference.Value);
                        removedReference.Key.Remove(removedReference.Value);
                        transactionManager.StartTransaction(this.ModelDocument, transaction);
                        transaction.Commit();
                    }
                }
            }

        }

        /// <summary>
        /// Removes the selected model instances from the top instance, each in its own transaction.
        /// </summary>
        /// <param name="selectedModelInstances">The model instances selected to be deleted.</param>
        private void RemoveModel(List<ComponentInstance> selectedModelInstances)
        {
            TransactionManager transactionManager = this.ModelDocument.Application.TransactionManager;
            TransactionForDeleteModel transaction;
            foreach (ComponentInstance instance in selectedModelInstances)
            {
                transaction = new TransactionForDeleteModel(transactionManager, this.ModelDocument);
                // Assets are removed before the instance, so the OnAssetRemoved handler can clear
                // table views while the model is still referenced.
                this.RemoveDocumentAsset(instance.Child.Document);
                this.TopInstance.Child.ReferencedComponentInstances.Remove(instance);
                transactionManager.StartTransaction(this.ModelDocument, transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Presents the function of removing table view container items if the document has been attached to the table view.
        /// </summary>
        /// <param name="context">The asset event context set by the caller.</param>
        private void AssetEvents_OnAssetRemoved(AssetEventContext context)
        {
            // Only post-removal events are handled; other timings are ignored.
            if (EventContextTiming.Post == context.Timing)
            {
                DocumentAsset asset = context.Asset as DocumentAsset;
                if (null != asset && null != this.IllustrationDocument)
                {
                    this.IllustrationDocument.RemoveTableViewFromDocument(asset);
                }   
            }
        }

        /// <summary>
        /// Removes used assets
        /// </summary>
        /// <param name="owner">The owner document.</param>
        private void RemoveDocumentAsset(Document owner)
        {
            // Iterates over a copy of the assets, because the loop removes items from the live
            // collection.
            List<Asset> removedAssets = new List<Asset>(this.IllustrationDocument.Assets);
            foreach (Asset asset in removedAssets)
            {
                DocumentAsset docAsset = asset as DocumentAsset;
                if (null != docAsset && docAsset.Asset == owner)
                {
                    this.IllustrationDocument.Assets.Remove(asset);
                }
            }
        }

        /// <summary>
        /// Forces to load the full binary file
        /// </summary>
        /// <param name="document">The document which has an associated binary file</param>
        private void ForceFullLoadDocument(IDocument document)
        {
            ModelDocument modelDoc = document as ModelDocument;
            if (null != modelDoc)
            {
                // Get the storage provider of this document
                Autodesk.Catalyst.Components.Storage.Binary.StorageProvider sp = modelDoc._StorageProvider as Autodesk.Catalyst.Components.Storage.Binary.StorageProvider;
                if (null != sp)
                {
                    // Forces to load the pended part of the binary file
                    sp.BindPendingHandles(false);
                }
            }
        }   
        #endregion
    }
}
