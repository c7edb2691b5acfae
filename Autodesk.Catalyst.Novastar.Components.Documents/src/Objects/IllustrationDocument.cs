/*
 * Defines an illustration document built on a model document. It keeps per-path assembly overrides
 * for material, visibility, enabled state, suppression, position and replacement bodies, keyed by
 * instance names joined with '|'. It applies and reverts those overrides as trait values on the
 * active 3D sheet and stores them through versioned save and load. The override map moves between
 * a live and a cached copy: CacheOverrides moves it into the cache, ProcessOverrides reverts the
 * cached entries and applies the live ones, and RestoreOverrides moves the cache back. Other
 * documents are embedded as assets and instanced into the top-level definition with unique names,
 * copied storyboards and table views, and tables, styles and keyed assets are managed here too.
 * Transactions bundle trait system and snapshot changes into one multi transaction, and save and
 * load detach and reattach trait layers and appearance updates around the storage calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;     
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Novastar.Components.Documents.Properties;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Names.Settings;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Migrators;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Adorners;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// Serves style assets through the StyleManager property and keyed assets through the
    /// IKeyedAssetProvider members, and creates illustration-specific component definitions and
    /// sheets for the base document.
    /// </summary>
    public class IllustrationDocument : ModelDocument, IStyleAssetProvider
    {
        #region Fields
        /// <summary>
        /// Client IDs of the two disabled attributes that ResetStyleAttributes strips from scene
        /// nodes when a loaded document has no rendering settings entry.
        /// </summary>
        const byte ClippingSceneClientId = 168;
        const byte HighLightFaceClientId = 164;

        /// <summary>
        /// Created in the constructor and used to fire the imported-asset events and the
        /// instance-inserted begin and end events.
        /// </summary>
        AssetEvents mAssetEvents;
        Dictionary<string, AsmOverrides> mOverridesMap = new Dictionary<string, AsmOverrides>();           //keeps track of override information in the assembly...stored in the document
        /// <summary>
        /// Holds the previous override map after CacheOverrides. RemoveOverrides reverts its
        /// entries and ProcessOverrides then sets it to null, while RestoreOverrides moves it back
        /// into mOverridesMap. OverrideBodies and GetBodyOverridesOnInstance read it when the live
        /// map is empty.
        /// </summary>
        Dictionary<string, AsmOverrides> mOverridesMapCache = new Dictionary<string, AsmOverrides>();

        /// <summary>
        /// Built lazily by BodyOverridesMap from the live entries that carry bodies;
        /// ProcessOverrides resets it to null so the next read rebuilds it from the current map.
        /// </summary>
        Dictionary<string, AsmOverrides> mBodyOverridesMap = null;          //BodyOverrides stored on the document. Ordered by path length
        StorageObjectHandle<Assets> mAssets;
        /// <summary>
        /// Both transaction fields are non-null only between BeginTransaction and EndTransaction or
        /// AbortTransaction; a non-null mTransactionForTraitSystemState is what marks a transaction
        /// as open.
        /// </summary>
        TransactionForTraitSystemState mTransactionForTraitSystemState;
        TransactionForSnapshot mTransactionForSnapshot;
        /// <summary>
        /// Starts at -1 so the first generated ID is 0. Load reads the TableMasters list only when
        /// the saved counter is 0 or more, which matches Save writing the list only after
        /// AddNewTable has created it.
        /// </summary>
        int mTableMasterIDCounter = -1;
        int mTableViewIDCounter = -1;
        /// <summary>
        /// Set in Load, either from the stream or from a constant that depends on the stored
        /// version, and written back in Save.
        /// </summary>
        double mTolerance = 0.01;
        List<TableMaster> mTableMasters;
        /// <summary>
        /// Holds one entry for each BeginTransaction that found an active snapshot, recording
        /// whether it fired the scope-edit begin event, so that EndTransaction or AbortTransaction
        /// fires the matching end or abort event.
        /// </summary>
        Stack<bool> mScopeEditorTrace = new Stack<bool>();

        //For highlight objects in model weed
        SickObjectHighlightSet mSickObjectHighlightSet;

        //For Annotations
        bool mMigrateAnnotations = false;

        //For Asset Style
        bool mMigrateStyleOwners = false;
        /// <summary>
        /// Created lazily by the StyleManager property and reset to null by ClearStyleManager.
        /// </summary>
        StorageObjectHandle<StyleManager> mStyleMgr = null;

        bool mIsCapturing = false;

        //Title Block Enhancement
        bool mSaveWithVectorMode = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up the asset event source, the highlight set for sick objects and an evaluation
        /// network over this document's storage provider; sheets and model content come from the
        /// base class.
        /// </summary>
        public IllustrationDocument(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mAssetEvents = new AssetEvents(this);
            mSickObjectHighlightSet = new SickObjectHighlightSet(Application, this);
            // Keeps the annotations and dimensions associated with parts on them.
            EvaluationNetwork = new Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork.EvaluationNetwork(_StorageProvider);
        }
        #endregion

        /// <summary>
        /// Runs before saving. It removes the top trait layer of every sheet and suspends
        /// appearance updates on instances whose material belongs to another storage provider;
        /// Reconnect undoes both after saving and after loading.
        /// </summary>
        void Disconnect()
        {
            foreach (IllustrationSheet sheet in Sheets)
                sheet.TraitSystem.PopTraitLayer();
            SuspendAppearanceAttribute(GetTopLevelComponentDefinition().ReferencedComponentInstances);
        }

        /// <summary>
        /// Walks the instance tree depth first from the given collection. Only instances whose
        /// ProteinMaterial has a different storage provider from the instance itself are suspended,
        /// each through a path that holds just that instance.
        /// </summary>
        void SuspendAppearanceAttribute(ComponentInstances componentInstances)
        {
            ComponentInstanceGraphicsFactory graphicsFactory;
            TypedPathedObject<IDisplayNode, IDisplayNode> path;
            foreach (ComponentInstance ci in componentInstances)
            {
                if (ci.ProteinMaterial != null && ci.ProteinMaterial._StorageProvider != ci._StorageProvider)
                {
                    graphicsFactory = ci.GraphicsFactory as ComponentInstanceGraphicsFactory;
                    if (graphicsFactory != null)
                    {
                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(ci);
                        graphicsFactory.Suspend(path, UpdateFlags.Appearance);
                    }
                }
                // Recursion happens whether or not the parent was suspended, so instances with
                // foreign materials are still reached when they sit under plain assemblies.
                if (ci.Child != null && ci.Child.ReferencedComponentInstances != null)
                    SuspendAppearanceAttribute(ci.Child.ReferencedComponentInstances);
            }
        }

        /// <summary>
        /// Reactivates, on each sheet, the trait layer of its active snapshot. It then sends
        /// appearance update requests to the instances that SuspendAppearanceAttribute selects.
        /// </summary>
        void Reconnect()
        {
            Scene scene = ActiveModelSheet.Scene;
            Group topNode = scene.TopNode;

            foreach (IllustrationSheet sheet in Sheets)
                sheet.TraitSystem.ActivateTraitLayer(sheet.ActiveSnapshotSequenceEntry.Snapshot);

            ResumeAppearanceAttribute(GetTopLevelComponentDefinition().ReferencedComponentInstances);
        }

        /// <summary>
        /// Mirrors SuspendAppearanceAttribute with the same selection rule and the same depth-first
        /// walk, but sends an appearance update request instead of suspending.
        /// </summary>
        void ResumeAppearanceAttribute(ComponentInstances componentInstances)
        {
            ComponentInstanceGraphicsFactory graphicsFactory;
            TypedPathedObject<IDisplayNode, IDisplayNode> path;
            DisplayNodeGraphicsFactoryUpdateRequest updateRequest;
            foreach (ComponentInstance ci in componentInstances)
            {
                if (ci.ProteinMaterial != null && ci.ProteinMaterial._StorageProvider != ci._StorageProvider)
                {
                    graphicsFactory = ci.GraphicsFactory as ComponentInstanceGraphicsFactory;
                    if (graphicsFactory != null)
                    {
                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(ci);
                        updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Appearance);
                        graphicsFactory.Update(updateRequest);
                    }
                }
                if (ci.Child != null && ci.Child.ReferencedComponentInstances != null)
                    ResumeAppearanceAttribute(ci.Child.ReferencedComponentInstances);
            }
        }

        // For Vector output
        void ClearAllZippedSATInformation()
        {
            // Clears ZippedSATInformation only on the definitions of the top-level instance's
            // direct children, not on deeper levels. Save calls this when SaveWithVectorMode is
            // false, so the cleared data is not written.
            ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
            ComponentInstance topInstance = illSheet.Model.ComponentInstance;
            ComponentInstances topChildren = topInstance.Child.ReferencedComponentInstances;
            for (int i = 0; i < topChildren.Count; i++)
            {
                ComponentDefinition child = topChildren[i].Child;
                child.ZippedSATInformation = null;
            }
        }

        #region Properties

        public StyleManager StyleManager
        {
            get
            {
                // On first access this creates the manager with one style set, adds the set to the
                // document assets through GetOrCreateKeyedDocumentAsset and makes it the default
                // set.
                if (mStyleMgr == null)
                {
                    mStyleMgr = new StyleManager(this);

                    // The key is a freshly generated GUID, so the keyed-asset lookup finds nothing
                    // and the delegate creates a new set whose ID is that same GUID.
                    Guid styleSetID = Guid.NewGuid();
                    StyleSet styleSet = this.GetOrCreateKeyedDocumentAsset<StyleSet>(styleSetID.ToString(), () =>
                        {
                            return new StyleSet(this, Properties.Resources.IKEAUSStyleSetDisplayName, Properties.Resources.IKEAUSStyleSetDescription, styleSetID);
                        }, null
                    );

                    mStyleMgr.Target.AddStyleSet(styleSet);
                    mStyleMgr.Target.DefaultStyleSet = styleSet;
                }

                return mStyleMgr.Target;
            }
        }

        /// <summary>
        /// Removes every style set of the manager from the document assets, clears the manager and
        /// drops the handle, so the next StyleManager read builds a fresh manager with a new
        /// default set. Does nothing when no manager exists.
        /// </summary>
        public void ClearStyleManager()
        {
            StyleSet styleSet;
            if (mStyleMgr != null)
            {
                foreach (KeyValuePair<Guid, StyleSet> kvItem in mStyleMgr.Target.StyleSets)
                {
                    styleSet = kvItem.Value;

                    this.Assets.Remove(styleSet);
                }

                mStyleMgr.Target.Clear();
                mStyleMgr.Target = null; //the mastyle is now null
                mStyleMgr = null;
            }
        }

        public IStyleAsset GetActiveStyleAsset()
        {
            // Reading StyleManager here creates the manager and its default set if none exists
            // yet.
            StyleSet styleSet = StyleManager.DefaultStyleSet;
            return styleSet;
        }

        public override System.Drawing.Icon Icon
        {
            get
            {
                return Properties.Resources.NovastarFile;
            }
        }

        public override ComponentDefinition CreateComponentDefinition()
        {
            return new IllustrationComponentDefinition(this);
        }

        public override void HighlightSickObject(PathedObject pathedobj)
        {
            // The highlight and unhighlight calls both pass straight to the highlight set created
            // in the constructor.
            SickObjectHighlightSet.Add(pathedobj);
        }

        public override void UnHighlightSickObject(PathedObject pathedobj)
        {
            SickObjectHighlightSet.Remove(pathedobj);
        }

        #endregion

        #region CreateSheet
        public override Sheet CreateSheet()
        {
            return new IllustrationSheet(this);
        }

        #endregion

        #region OnBatch
        /// <summary>
        /// Each sheet gets a Bridging and Translation mode pushed after the base begins, and
        /// OnEndTranslation pops it before the base ends, so pushes and pops stay paired in reverse
        /// order.
        /// </summary>
        protected override void OnBeginTranslation(TranslatorOptions translationOptions)
        {
            base.OnBeginTranslation(translationOptions);
            foreach (Sheet sheet in this.Sheets)
            {
                sheet.TraitSystem.PushMode(TraitSystemModes.Bridging | TraitSystemModes.Translation);
            }
        }

        protected override void OnEndTranslation(TranslatorOptions translationOptions)
        {
            foreach (Sheet sheet in this.Sheets)
            {
                sheet.TraitSystem.PopMode();
            }
            base.OnEndTranslation(translationOptions);
        }

        protected override void OnBeginUpdate()
        {
            // Follows the same pairing as translation: each sheet's trait system gets one mode
            // pushed here and popped in OnEndUpdate.
            base.OnBeginUpdate();
            foreach (Sheet sheet in this.Sheets)
            {
                sheet.TraitSystem.PushMode(TraitSystemModes.Bridging | TraitSystemModes.Translation);
            }
        }

        protected override void OnEndUpdate()
        {
            foreach (Sheet sheet in this.Sheets)
            {
                sheet.TraitSystem.PopMode();
            }
            base.OnEndUpdate();
        }
        #endregion

        #region OnPreSave/OnPostSave/OnPreLoad/OnPostLoad
        /// <summary>
        /// Disconnect runs before the base pre-save and Reconnect runs after the base post-save, so
        /// trait layers and appearance updates stay detached for the whole save. Save calls both
        /// hooks itself.
        /// </summary>
        protected override void OnPreSave()
        {
            Disconnect();
 
            base.OnPreSave();
        }
        protected override void OnPostSave()
        {
            base.OnPostSave();
            Reconnect();
        }
        protected override void OnPreLoad()
        {
            base.OnPreLoad();
        }
        protected override void OnPostLoad()
        {
            // A document loaded without a rendering settings entry first has the two client-ID
            // attributes stripped from the scene of every model sheet, and then
            // RenderingStyleSettings.GetFor is called on it.
            if (!this.Settings.Contains(RenderingSettings.UniqueIdentifier))
            {
                ModelSheet mSheet;
                foreach (Sheet sheet in Sheets)
                {
                    mSheet = sheet as ModelSheet;
                    if (mSheet != null)
                    {
                        ResetStyleAttributes(mSheet.Scene.TopNode);
                    }
                }
                RenderingStyleSettings.GetFor(this);
            }

            // Reconnect runs for every load, whatever the version, before the base post-load.
            Reconnect();
            base.OnPostLoad();
        }

        /// <summary>
        /// Recurses over the scene graph. Attributes with the highlight client ID are removed by
        /// ID; the attributes resolved against the clipping disabled attribute are then removed
        /// when they match either disabled attribute. For a group, each child node is processed the
        /// same way.
        /// </summary>
        private void ResetStyleAttributes(Node n)
        {
            DisabledAttribute editorIsClippingSceneAttribute = new DisabledAttribute(ClippingSceneClientId);
            DisabledAttribute highLightFaceAttribute = new DisabledAttribute(HighLightFaceClientId);
            n.Attributes.RemoveByClientId(HighLightFaceClientId);
            Attributes attributes = n.Attributes.GetAttributesResolvedWith(editorIsClippingSceneAttribute);
            foreach (Autodesk.Catalyst.Components.Display.Attributes.Attribute attr in attributes)
            {
                if (editorIsClippingSceneAttribute.Matches(attr as DisabledAttribute))
                {
                    n.Attributes.Remove(attr);
                }
                else if (highLightFaceAttribute.Matches(attr as DisabledAttribute))
                {
                    n.Attributes.Remove(attr);
                }
            }
            Group group = n as Group;
            if (group != null)
            {
                foreach (Node ch in group)
                {
                    ResetStyleAttributes(ch);
                }
            }
        }
        #endregion

        #region GetDefaultStyleHandle
        public override IStyleHandle GetDefaultStyleHandle(Type styleOwnertype)
        {
            // Reading StyleManager creates the manager on first use.
            return StyleManager.GetDefaultStyleHandle(styleOwnertype);
        }

        #endregion

        public AssetEvents AssetEvents { get { return mAssetEvents; } }

        public Assets Assets
        {
            get
            {
                // The asset collection is created and bound to this document on first access.
                if (mAssets == null)
                {
                    mAssets = new Assets(this);
                }

                return mAssets.Target;
            }
        }

        //this function gets the internal stored map into the requried fortmat of PO->B used by the overloaded AssemblyTranslatorCache::GetBodyOverridesForPath()
        // ...used by GetBodyOverridesForPath() to get the BodyOverride for a given path
        public Dictionary<PathedObject, Bodies> OverrideBodies
        {
            get
            {
                Dictionary<PathedObject, Bodies> mOBodies = new Dictionary<PathedObject, Bodies>();
                // Uses the live map when it has entries and the cached map otherwise, including
                // when the live map is null. Example: right after CacheOverrides the live map is
                // empty, so the cached entries are returned.
                Dictionary<string, AsmOverrides> map = mOverridesMap == null ? mOverridesMapCache : (mOverridesMap.Count > 0 ? mOverridesMap : mOverridesMapCache);
                if (map == null || map.Count == 0)
                    return mOBodies;
                // Shorter keys come first. Entries without bodies are skipped, each remaining key
                // is resolved to an instance path, and keys that do not resolve are dropped.
                var ordered = from item in map orderby item.Key.Length select item;
                foreach (var item in ordered)
                {
                    KeyValuePair<string, AsmOverrides> kvPair = item;
                    if (kvPair.Value.overridebodies == null)
                        continue;
                    PathedObject path = new PathedObject();
                    if (GetPathedObjectForBodyOverrides(kvPair.Key, ref path))
                        mOBodies[path] = kvPair.Value.overridebodies;
                }
                return mOBodies;
            }
        }

        public bool IsCapturing
        {
            get { return mIsCapturing; }
            set { mIsCapturing = value; }
        }


        //Title Block Enhancement. This flag should be set to true when doing vector output! This default value is true;
        public bool SaveWithVectorMode
        {
            get { return mSaveWithVectorMode; }
            set { mSaveWithVectorMode = value; }
        }
     
        //For Annotation upgrade
        public bool MigrateAnnotations
        {
            get { return mMigrateAnnotations; }
        }

        //For Asset Style upgrade
        public bool MigrateStyleOwners
        {
            get { return mMigrateStyleOwners; }
        }


        // returns the bodyoverrides map sorted by path length for iterating from longest path to top.
        IEnumerable<KeyValuePair<string, AsmOverrides>> BodyOverridesMap
        {
            get
            {
                // Built once from the live map only, never from the cache, keeping just the
                // entries that have bodies.
                if (mBodyOverridesMap == null)
                {
                    mBodyOverridesMap = new Dictionary<string, AsmOverrides>();
                    foreach (KeyValuePair<string, AsmOverrides> item in mOverridesMap)
                    {
                        KeyValuePair<string, AsmOverrides> kvPair = item;
                        if (kvPair.Value.overridebodies != null)
                            mBodyOverridesMap[kvPair.Key] = kvPair.Value;
                    }
                }
                // Sorted on each read by descending key length, so GetBodyOverridesForPath tests
                // the most specific key first. Example: keys "A" and "A|B" come out as "A|B" and
                // then "A".
                return mBodyOverridesMap.OrderByDescending(KeyValuePair => KeyValuePair.Key.Length);
            }
        }

        public List<TableMaster> TableMasters
        {
            // Null until the first table is added or a table list is loaded.
            get { return mTableMasters; }
        }

        public double Tolerance
        {
            get { return mTolerance; }
            set { mTolerance = value; }
        }

        public SickObjectHighlightSet SickObjectHighlightSet
        {
            get { return mSickObjectHighlightSet; }
        }

        #region AttachAssetData
        public void PopulateAssetData(IllustrationDocument doc)
        {
            // Returns before firing any event when doc's active sheet is not a 3D model sheet or
            // has no model. Otherwise it registers doc as a DocumentAsset between the begin and
            // end imported-asset events, then embeds it.
            ModelSheet3D mSheet = doc.ActiveModelSheet as ModelSheet3D;
            if (mSheet == null)
                return;

            ModelBlock model = mSheet.Model;
            if (model == null)
                return;

            AssetsEventContext beginEventContext = new AssetsEventContext(this, this, EventContextTiming.BeginEvent);
            mAssetEvents.FireImportedAssets(beginEventContext);
            DocumentAsset asset = new DocumentAsset(this, doc.DisplayName, "", doc);
            Assets.Add(asset);

            AssetsEventContext endEventContext = new AssetsEventContext(this, this, EventContextTiming.EndEvent);
            mAssetEvents.FireImportedAssets(endEventContext);

            this.Embed(doc);

            TraitSystem ts = ActiveModelSheet.TraitSystem;
            Snapshot snapshot = null;
            if (ts != null)
                snapshot = ts.ActiveTraitLayer as Snapshot;
            // Popping the active snapshot layer and pushing the same layer back leaves it active
            // while sending it through the trait system's push path once more after the embed.
            if (snapshot != null)
            {
                TraitLayer tr = ts.PopTraitLayer();
                ts.PushTraitLayer(tr);
            }
        }

        public void RemoveAssetData(IllustrationDocument doc)
        {
            // Finds the first DocumentAsset that wraps doc, removes it and unembeds doc. The
            // method reads mAssets directly, so the asset collection must already exist.
            DocumentAsset retAsset = null;
            foreach (DocumentAsset docAsset in mAssets.Target)
            {
                if (docAsset.Asset == doc)
                {
                    retAsset = docAsset;
                    break;
                }
            }            
            mAssets.Target.Remove(retAsset);

            this.UnEmbed(doc);
        }

        public void AddAssetToDocument(DocumentAsset asset)
        {
            // Places the asset's model using the source document's top instance
            // ChildToParentTransform as the placement matrix. It then copies the source storyboard
            // sequence under a new nested storyboard entry on the active sheet.
            IllustrationDocument doc = asset.Asset as IllustrationDocument;
            ModelSheet3D mSheet = doc.ActiveModelSheet as ModelSheet3D;
            Matrix3d matrix = (Matrix3d)mSheet.Model.ComponentInstance.GetTraitValue(ComponentInstanceTraitName.ChildToParentTransform);
            AddModelToDocument(asset, matrix);

            //handle Storyboard
            if (asset.Asset.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence.Count > 0)
            {
                bool addCopy = true;
                if (asset.Asset.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence.Count == 1)
                {
                    StoryboardSequenceEntry ssEntry = asset.Asset.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence.First as StoryboardSequenceEntry;
                    Storyboard storyboard = ssEntry.Storyboard;
                    if (storyboard.Sequence.Count <= 2)
                    {
                        addCopy = false;
                    }
                }

                if (addCopy == true)
                {
                    //add the storyboard to the current document
                    IllustrationSheet activeSheet = ActiveModelSheet as IllustrationSheet;
                    StoryboardSequenceEntry nestedTopSequenceEntry = activeSheet.ActiveStoryboardSequenceEntry.Storyboard.Sequence.AddStoryboardSequenceEntry(asset.Name, activeSheet.ActiveStoryboardSequenceEntry);
                    AddSequenceToStoryboard(nestedTopSequenceEntry, asset.Asset.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence);
                    // The asset keeps the new entry as its TopStoryboard.
                    asset.TopStoryboard = nestedTopSequenceEntry;
                }
            }
        }

        public void AddAssetToDocument(DocumentAsset asset, int x, int y)
        {
            // Converts the window point (x, y) to world coordinates through the active view and
            // places the model with a translation to that point. Unlike the other overload, it
            // copies no storyboard.
            Point2d windowPosition = new Point2d(x, y);
            Point3d ptInView = ActiveModelSheet.Scene.View.WindowToWorld(windowPosition);
            Matrix3d matrix = new Matrix3d(ptInView);
            
            AddModelToDocument(asset, matrix);
        }
        #endregion

        #region Transactions
        public void BeginTransaction(Command command, bool supportScopeEditor = true)
        {
            // Delegates using the command's UserName as the transaction name.
            BeginTransaction(command.UserName, supportScopeEditor);

        }

        public void BeginTransaction(string name, bool supportScopeEditor = true)
        {
            // Opens one multi transaction that holds a trait-system-state transaction and, when
            // the active layer is a snapshot, a snapshot transaction. It then fires the scope-edit
            // begin event if requested. A call made while a transaction is already open does
            // nothing, and the first EndTransaction or AbortTransaction closes the open one.
            if (mTransactionForTraitSystemState == null)
            {
                TransactionManager transactionManager = this.Application.TransactionManager;
                transactionManager.StartMultiTransaction(this, name, null); //start a multi transaction
                TraitSystem traitSystem = ActiveSheet.TraitSystem;
                mTransactionForTraitSystemState = new TransactionForTraitSystemState(transactionManager, this, traitSystem);
                transactionManager.StartTransaction(this, mTransactionForTraitSystemState);

                Snapshot snapshot = traitSystem.ActiveTraitLayer as Snapshot;
                if (snapshot != null)
                {
                    mTransactionForSnapshot = new TransactionForSnapshot(transactionManager, snapshot);
                    transactionManager.StartTransaction(this, mTransactionForSnapshot);

                    if (supportScopeEditor)
                    {
                        ScopeEditEventContext eventContext = new ScopeEditEventContext(this, this, snapshot, false);

                        ScopeEditEvents scopeEditEvents = this.Application.EventManager.ScopeEditEvents;
                        scopeEditEvents.FireScopeEditEventBegin(eventContext);
                    }

                    // The flag is pushed only when a snapshot was found, which keeps the stack in
                    // step with the snapshot branch of EndTransaction and AbortTransaction.
                    mScopeEditorTrace.Push(supportScopeEditor);
                }
            }
        }
        public void EndTransaction()
        {
            // Fires the end event if begin fired a begin event, prepares the snapshot for saving
            // and commits the snapshot transaction before the trait-system transaction. It then
            // closes the multi transaction and clears both fields. Nothing happens when no
            // transaction is open.
            if (mTransactionForTraitSystemState != null)
            {
                TraitSystem traitSystem = ActiveSheet.TraitSystem;
                TransactionManager transactionManager = this.Application.TransactionManager;
                // An empty stack means no snapshot was active at begin, and it reads as false.
                bool scopeEditorTrace = mScopeEditorTrace.Count > 0 && mScopeEditorTrace.Pop();

                Snapshot snapshot = traitSystem.ActiveTraitLayer as Snapshot;
                if (snapshot != null)
                {
                    ScopeEditEvents scopeEditEvents = this.Application.EventManager.ScopeEditEvents;

                    if (scopeEditorTrace)
                    {
                        ScopeEditEventContext eventContext = new ScopeEditEventContext(this, this, snapshot, false);
                        scopeEditEvents.FireScopeEditEventEnd(eventContext);
                    }

                    snapshot.PrepareSavedSnapshot();
                    mTransactionForSnapshot.Commit();
                }
                mTransactionForTraitSystemState.Commit();
                transactionManager.EndMultiTransaction(null); //end the multi transaction
                mTransactionForTraitSystemState = null;
                mTransactionForSnapshot = null;
            }
        }
        public void AbortTransaction()
        {
            TransactionManager transactionManager = this.Application.TransactionManager;
            // Fires the scope-edit abort event if begin fired the begin event, then undoes and
            // discards the whole multi transaction and clears both fields. Nothing happens when no
            // transaction is open.
            if (mTransactionForTraitSystemState != null)
            {

                Snapshot snapshot = ActiveSheet.TraitSystem.ActiveTraitLayer as Snapshot;

                ScopeEditEvents scopeEditEvents = this.Application.EventManager.ScopeEditEvents;

                bool scopeEditorTrace = mScopeEditorTrace.Count > 0 && mScopeEditorTrace.Pop();
                if (scopeEditorTrace)
                {
                    ScopeEditEventContext eventContext = new ScopeEditEventContext(this, this, snapshot, false);
                    Application.EventManager.ScopeEditEvents.FireScopeEditEventAbort(eventContext);
                }

                transactionManager.UndoAndDiscard(null);
                mTransactionForTraitSystemState = null;
                mTransactionForSnapshot = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns null when the active sheet is not a 3D model sheet or has no model; several
        /// callers here rely on that null as their guard.
        /// </summary>
        public ComponentDefinition GetTopLevelComponentDefinition()
        {
            ModelSheet3D mSheet = ActiveModelSheet as ModelSheet3D;
            if (mSheet == null)
                return null;

            ModelBlock model = mSheet.Model;
            if (model == null)
                return null;

            return model.ComponentDefinition;
        }

        public void SetVaultFilePath(string vaultFilePath)
        {
            // A null or empty path, or a missing top-level definition, leaves the definition
            // unchanged.
            if (string.IsNullOrEmpty(vaultFilePath))
                return;

            ComponentDefinition def = GetTopLevelComponentDefinition();
            if (def == null)
                return;

            def.VaultFilePath = vaultFilePath;
        }

        public void SetFileLastModifyTime(long lLastModifyTime)
        {
            // Zero is treated as no time and ignored. The value is written to whichever of the two
            // provider information types the definition carries, and the two checks are
            // independent.
            if (lLastModifyTime == 0)
                return;

            ComponentDefinition def = GetTopLevelComponentDefinition();
            if (def == null)
                return;

            ReferenceKeyManagerInformation referenceKeyInfo = def.ProviderInformation as ReferenceKeyManagerInformation;
            ModelSpaceInformation modelSpaceInfo = def.ProviderInformation as ModelSpaceInformation;
            if (referenceKeyInfo != null)
                referenceKeyInfo.SourceFileLastModifyTimeUtc = lLastModifyTime;
            if (modelSpaceInfo != null)
                modelSpaceInfo.SourceFileLastModifyTimeUtc = lLastModifyTime;
        }

        public override Bodies GetBodyOverridesForPath(PathedObject absolutePath)
        {
            // Builds the name key of the path, skipping unnamed instances, and returns the bodies
            // of the first body override whose key occurs anywhere in it as a substring, longest
            // keys first. Example: path key "A|B|C" with keys "A" and "A|B" returns the bodies of
            // "A|B". Returns null for a null path or an empty key.
            if (absolutePath == null)
                return null;
            string str = GetPathKey(PathedStorageObject.FromPathedObject(absolutePath));
            if (string.IsNullOrEmpty(str))
                return null;
            foreach (var item in this.BodyOverridesMap)
            {
                KeyValuePair<string, AsmOverrides> kvPair = item;
                if (str.Contains(kvPair.Key))
                {
                    Bodies bodies = kvPair.Value.overridebodies;
                    return bodies;
                }
            }
            return null; //non null only if somebody overrode the bodies of this path.
        }

        public Dictionary<PathedObject, Autodesk.Catalyst.Components.Body.Objects.Bodies> GetBodyOverridesOnInstance(PathedStorageObject absolutePath, ComponentInstance ci)
        {
    
            // Reads only the cached map. It keeps entries whose key resolves to a path ending at
            // ci and whose elements all appear in absolutePath, so only overrides lying along that
            // instance path are returned, each keyed by its resolved path.
            Dictionary<PathedObject, Bodies> mOBodies = new Dictionary<PathedObject, Autodesk.Catalyst.Components.Body.Objects.Bodies>();
            if (mOverridesMapCache == null || mOverridesMapCache.Count == 0)
                return mOBodies;

            PathedObject commonPath = new PathedObject();
            foreach (IStorageObjectIdentified soId in absolutePath)
            {
                commonPath.Push(soId);
            }

            var ordered = from item in mOverridesMapCache orderby item.Key.Length select item;
            foreach (var item in ordered)
            {
                KeyValuePair<string, AsmOverrides> kvPair = item;
                if (kvPair.Value.overridebodies == null)
                    continue;
                PathedObject path = new PathedObject();
                if (!GetPathedObjectForBodyOverrides(kvPair.Key, ref path))
                    continue;

                object lastObject = path.Object;
                ComponentInstance lastCI = lastObject as Autodesk.Catalyst.Components.Model.Objects.ComponentInstance;

                if (lastCI != ci)
                    continue;

                bool bTrue = true;              
                foreach (object soId in path)
                {
                    if (!commonPath.Contains(soId))
                    {
                        bTrue = false;
                        break;
                    }
                }

                if (bTrue)
                    mOBodies[path] = kvPair.Value.overridebodies;                
            }
            return mOBodies;
        }

        #region Override Data

        public void SaveMaterialOverride(PathedStorageObject path, ProteinMaterial proteinMat)
        {
            // Each Save*Override method turns the path into its name key and writes one field of
            // the entry returned by GetAsmOverrideForPath, which creates the entry when the key is
            // new. A path with no elements gives a null key, and then nothing is stored.
            string pathname = GetPathKey(path);

            AsmOverrides asmo = GetAsmOverrideForPath(pathname);
            if (asmo != null)
            {
                asmo.proteinMat = proteinMat;
            }
        }

        public ProteinMaterial GetMaterialOverride(PathedStorageObject path)
        {
            // Returns null for a null key. For a key not yet stored, GetAsmOverrideForPath first
            // adds a new entry, and that entry's material is returned.
            string pathname = GetPathKey(path);
            AsmOverrides asmo = GetAsmOverrideForPath(pathname);
            if (asmo != null)
            {
                return asmo.proteinMat;
            }

            return null;
        }

        public void SaveSuppressOverride(PathedStorageObject path, string occName, bool bSuppress)
        {
            string pathname = GetPathKey(path);
            if (pathname != null)
            {
                // Suppression is stored under the parent path's key extended by the occurrence
                // name. Example: path key "A|B" and occName "C" give the key "A|B|C".
                pathname = pathname + '|' + occName;
                AsmOverrides asmo = GetAsmOverrideForPath(pathname);
                if (asmo != null)
                {
                    asmo.bSuppressed = bSuppress;
                }
            }
        }

        public void SaveVisibilityOverride(PathedStorageObject path, bool bVisible)
        {
            string pathname = GetPathKey(path);
            if (pathname != null)
            {
                AsmOverrides asmo = GetAsmOverrideForPath(pathname);
                if (asmo != null)
                {
                    asmo.bVisible = bVisible;
                }
            }
        }

        public void SaveEnableOverride(PathedStorageObject path, bool bEnable)
        {
            string pathname = GetPathKey(path);
            if (pathname != null)
            {
                AsmOverrides asmo = GetAsmOverrideForPath(pathname);
                if (asmo != null)
                {
                    asmo.bEnabled = bEnable;
                }
            }
        }

        public void SavePositionOverride(PathedStorageObject path, Matrix3d transform)
        {
            string pathname = GetPathKey(path);

            if (pathname != null)
            {
                AsmOverrides asmo = GetAsmOverrideForPath(pathname);
                if (asmo != null)
                {
                    // Marks the entry flexible so that GetPositionOverride and ProcessOverrides
                    // use the stored transform.
                    asmo.bFlexible = true;
                    asmo.transform = transform;
                }
            }
        }

        public void SaveBodyOverrides(PathedObject path, Bodies bodies)
        {
            // Body overrides use the key that keeps unnamed instances, so the key lines up token
            // by token with what GetPathedObjectForBodyOverrides resolves.
            string pathname = GetPathKeyForBodyOverrides(PathedStorageObject.FromPathedObject(path));
            if (pathname != null)
            {
                AsmOverrides asmo = GetAsmOverrideForPath(pathname);
                if (asmo != null)
                {
                    asmo.overridebodies = bodies;
                }
            }
        }

        public Matrix3d? GetPositionOverride(PathedStorageObject path)
        {
            // Reads the live map only and never creates an entry. Returns null when the key is
            // missing or the entry is not flexible.
            string pathname = GetPathKey(path);

            if (pathname != null && mOverridesMap.ContainsKey(pathname))
            {
                AsmOverrides asmo = mOverridesMap[pathname];
                if (asmo.bFlexible)
                    return asmo.transform;
            }
            return null;

        }

        public void CacheOverrides()
        {
            // Moves the live map into the cache, resets the Bodies trait of the cached body
            // overrides to the instances' original bodies, and starts a new empty live map. The
            // assignment must come before RemoveBodyOverrides, which reads the cache.
            mOverridesMapCache = mOverridesMap;
            RemoveBodyOverrides(); // removes the body overrides stored on instances for given overrides
            mOverridesMap = new Dictionary<string, AsmOverrides>();
        }

        public void RestoreOverrides()
        {
            // Puts the cached map back as the live map and drops the cache.
            mOverridesMap = mOverridesMapCache;
            mOverridesMapCache = null;
        }

        public List<PathedStorageObject> GetAllSuppressOccurrences()
        {
            // Resolves each suppressed key of the live map to a storage path on the active 3D
            // sheet, shortest keys first. The path starts with the sheet, the top instance, its
            // definition and its instance collection, and each matched token adds the instance,
            // its definition and its collection. Unlike ProcessOverrides, the first token is not
            // skipped when it names the top instance.
            List<PathedStorageObject> ret = new List<PathedStorageObject>();

            ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
            ComponentInstance topInstance = illSheet.Model.ComponentInstance;

            var ordered = from item in mOverridesMap orderby item.Key.Length select item;
            foreach (var item in ordered)
            {
                KeyValuePair<string, AsmOverrides> kvPair = item;

                if (kvPair.Value.bSuppressed == false)
                    continue;

                PathedStorageObject path = new PathedStorageObject(_StorageProvider);
                ComponentInstance searchInstance = topInstance;
                path.Push(illSheet);
                path.Push(searchInstance);
                path.Push(searchInstance.Child);
                path.Push(searchInstance.Child.ReferencedComponentInstances);

                KeyValuePair<string, AsmOverrides> kvp = item;
                string pathname = kvp.Key;
                AsmOverrides asmo = kvp.Value;
                string[] tokens = pathname.Split('|');

                bool match = false;
                for (int j = 0; j < tokens.Length; j++)
                {
                    string occname = (string)tokens.GetValue(j);

                    ComponentDefinition tempSearchDef = searchInstance.Child;
                    ComponentInstances tempSearchInstances = tempSearchDef.ReferencedComponentInstances;
                    match = false;
                    for (int i = 0; i < tempSearchInstances.Count; i++)
                    {
                        ComponentInstance ci = tempSearchInstances[i];

                        if (ci.Name == occname)
                        {
                            searchInstance = ci;
                            path.Push(searchInstance);
                            path.Push(searchInstance.Child);
                            path.Push(searchInstance.Child.ReferencedComponentInstances);
                            match = true;
                            break;
                        }
                    }
                    if (match == false)
                        break;
                }

                // A key resolves only if every token matched. The last definition and collection
                // are popped so the path ends at the suppressed instance. Example: key "A|B" gives
                // sheet, top, top definition, collection, A, A's definition, collection, B.
                if (match == true)
                {
                    path.Pop(); //popping off references
                    path.Pop();
                    ret.Add(path);
                }
            }

            return ret;
        }

        public void ProcessOverrides()
        {
            // Reverts the cached overrides, then applies each live entry, shortest key first, so
            // an assembly's entry is applied before its descendants' entries. On a full name
            // match, the flags and material are committed to the leaves under the found instance,
            // and a flexible entry also sets its transform. The cache and the body map are cleared
            // at the end.
            RemoveOverrides();                          //unset the overridden attributes from the last time

            ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
            ComponentInstance topInstance = illSheet.Model.ComponentInstance;

            if (mOverridesMap.Count > 0)
            {
                var ordered = from item in mOverridesMap orderby item.Key.Length select item;
                foreach (var item in ordered)
                {
                    PathedObject path = new PathedObject();
                    ComponentInstance searchInstance = topInstance;
                    path.Push(searchInstance);

                    KeyValuePair<string, AsmOverrides> kvp = item;
                    string pathname = kvp.Key;
                    AsmOverrides asmo = kvp.Value;
                    string[] tokens = pathname.Split('|');

                    bool match = false;
                    for (int j = 0; j < tokens.Length; j++)
                    {
                        string occname = (string)tokens.GetValue(j);
                        // A key may start with the top instance's own name, and that token is
                        // skipped. Example: with top "T" and key "T|A|B", A is searched under T
                        // and B under A, giving the path T, A, B. A key that is only "T" leaves
                        // match false and is not applied.
                        if (j == 0 && occname == searchInstance.Name)
                            continue;

                        ComponentDefinition tempSearchDef = searchInstance.Child;
                        ComponentInstances tempSearchInstances = tempSearchDef.ReferencedComponentInstances;
                        match = false;
                        for (int i = 0; i < tempSearchInstances.Count; i++)
                        {
                            ComponentInstance ci = tempSearchInstances[i];
                            if (ci.Name == occname)
                            {
                                searchInstance = ci;
                                path.Push(searchInstance);
                                match = true;
                                break;
                            }
                        }
                        if (match == false)
                            break;
                    }

                    if (match == true)
                    {
                        //found the path. Apply the overrides here
                        CommitOverride(asmo, searchInstance, path);

                        if (asmo.bFlexible)
                        {
                            searchInstance.SetTraitValue(ComponentInstanceTraitName.ChildToParentTransform, path, asmo.transform, TraitSystemModes.Translation);
                        }

                    }
                    // Body overrides are resolved separately, starting with a search of the whole
                    // tree for the first token, so their bodies are set even when the name walk
                    // above found no match.
                    if (asmo.overridebodies != null)
                    {
                        PathedObject path2 = new PathedObject();
                        if (GetPathedObjectForBodyOverrides(pathname, ref path2))
                        {
                            ComponentInstance searchInstance2 = path2.Object as ComponentInstance;
                            searchInstance2.SetTraitValue(ComponentInstanceTraitName.Bodies, path2, asmo.overridebodies, TraitSystemModes.Translation);
                        }
                    }

                }
            }
            mOverridesMapCache = null;
            mBodyOverridesMap = null;		//recalc this each time if required.

        }

        AsmOverrides GetAsmOverrideForPath(string pathname)
        {
            // Returns the live entry for the key, adding a new one bound to this storage provider
            // when absent, and returns null only for a null key. Every Save*Override call
            // therefore creates an entry, even when the value it saves is a default.
            if (pathname != null)
            {
                AsmOverrides asmo;
                //find key
                if (mOverridesMap.ContainsKey(pathname))
                {
                    asmo = mOverridesMap[pathname];
                    return asmo;
                }
                asmo = new AsmOverrides(_StorageProvider);
                mOverridesMap.Add(pathname, asmo);
                return asmo;
            }
            return null;
        }

        string GetPathKey(PathedStorageObject path)
        {
            // Joins the names of the path's component instances with '|', skipping other elements
            // and instances with empty names. Example: instances "A", "" and "B" give "A|B". An
            // empty path gives null, and a path with no named instances gives an empty string.
            if (path.Length > 0)
            {
                string ret = "";
                for (int i = 0; i < path.Length; i++)
                {
                    ComponentInstance ci = path[i] as ComponentInstance;
                    if (ci != null && ci.Name.Length > 0)
                        ret = ret + ci.Name + '|';
                }
                ret = ret.TrimEnd(new Char[] { '|' });   //trim off the trailing |
                return ret;
            }
            return null;
        }

        // returns the key of the path containing all comcomp instances.... used for bodyoverrides
        string GetPathKeyForBodyOverrides(PathedStorageObject path)
        {
            if (path.Length > 0)
            {
                // Unlike GetPathKey, unnamed instances still add a token. Example: "A", "" and "B"
                // give "A||B". Trailing unnamed instances are removed together with the final
                // separator by TrimEnd.
                string ret = "";
                for (int i = 0; i < path.Length; i++)
                {
                    ComponentInstance ci = path[i] as ComponentInstance;
                    if (ci != null)
                        ret = ret + ci.Name + '|';
                }
                ret = ret.TrimEnd(new Char[] { '|' });   //trim off the trailing |
                return ret;
            }
            return null;
        }

        bool GetPathedObjectForBodyOverrides(string strpath, ref PathedObject occPath)
        {
            // Resolves a body-override key to an instance path. The first token is searched depth
            // first through the whole tree from the top instance, and each later token is matched
            // among the children of the previous match. Example: "B|C" finds B anywhere, then C
            // among B's children, giving the path B, C. The walk stops at the first token that
            // does not match, and the method returns whether the last compared token matched.
            ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
            ComponentInstance topInstance = illSheet.Model.ComponentInstance;
            string[] tokens = strpath.Split('|');

            ComponentInstance searchInstance = FindOccurrence(topInstance, tokens[0]);
            if (searchInstance == null)
            {
                return false;
            }
            occPath.Push(searchInstance);
            bool match = false;
            ComponentInstance purebodyNode = searchInstance;
            for (int j = 1; j < tokens.Length; j++)     // starting from 1
            {
                string occname = (string)tokens.GetValue(j);
                ComponentDefinition tempSearchDef = purebodyNode.Child;
                match = false;
                ComponentInstances tempSearchInstances = tempSearchDef.ReferencedComponentInstances;

                for (int i = 0; i < tempSearchInstances.Count; i++)
                {
                    ComponentInstance ci = tempSearchInstances[i];

                    if (ci.Name == occname)
                    {
                        purebodyNode = ci;
                        match = true;
                        occPath.Push(purebodyNode);
                        break;
                    }
                }
                if (match == false)
                    break;
            }
            return match;
        }


        ComponentInstance FindOccurrence(ComponentInstance asmInstance, string occname)
        {
            // Depth-first, pre-order search that returns the first instance whose name equals
            // occname, starting with asmInstance itself, or null when there is none.
            if (asmInstance.Name == occname)
                return asmInstance;
            foreach (ComponentInstance ich in asmInstance.Child.ReferencedComponentInstances)
            {
                var occurrence = FindOccurrence(ich, occname);
                if (occurrence != null)
                    return occurrence;
            }

            return null;
        }

        void CommitOverride(AsmOverrides asmo, ComponentInstance ci, PathedObject occPath)
        {
            // Only leaf instances, whose definitions reference no instances, receive trait values.
            // An assembly passes the override to each child, pushing the child onto occPath for
            // the call and popping it afterwards, so occPath is back to its input on return. A
            // hidden or disabled flag writes false, suppression hides and ghosts, and a material
            // sets the appearance.
            if (ci.Child.ReferencedComponentInstances == null || ci.Child.ReferencedComponentInstances.Count == 0)
            {
                if (!asmo.bVisible)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Visibility, occPath, false, TraitSystemModes.Translation);
                }

                if (!asmo.bEnabled)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Enabled, occPath, false, TraitSystemModes.Translation);
                }

                if (asmo.bSuppressed)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Visibility, occPath, false, TraitSystemModes.Translation);
                    ci.SetTraitValue(ComponentInstanceTraitName.Ghosting, occPath, true, TraitSystemModes.Translation);
                }

                if (asmo.proteinMat != null)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.ProteinAppearance, occPath, asmo.proteinMat, TraitSystemModes.Translation);
                }
            }
            else
            {
                foreach (ComponentInstance ch in ci.Child.ReferencedComponentInstances)
                {
                    occPath.Push(ch);
                    CommitOverride(asmo, ch, occPath);
                    occPath.Pop();
                }
            }
        }

        void RemoveOverride(AsmOverrides asmo, ComponentInstance ci, PathedObject occPath)
        {
            // Mirrors CommitOverride: for the same flags it writes the opposite values, and it
            // clears the appearance to null where a material was set.
            if (ci.Child.ReferencedComponentInstances == null || ci.Child.ReferencedComponentInstances.Count == 0)
            {
                if (!asmo.bVisible)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Visibility, occPath, true, TraitSystemModes.Translation);
                }

                if (!asmo.bEnabled)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Enabled, occPath, true, TraitSystemModes.Translation);
                }

                if (asmo.bSuppressed)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.Visibility, occPath, true, TraitSystemModes.Translation);
                    ci.SetTraitValue(ComponentInstanceTraitName.Ghosting, occPath, false, TraitSystemModes.Translation);
                }

                if (asmo.proteinMat != null)
                {
                    ci.SetTraitValue(ComponentInstanceTraitName.ProteinAppearance, occPath, null, TraitSystemModes.Translation);
                }
            }
            else
            {
                foreach (ComponentInstance ch in ci.Child.ReferencedComponentInstances)
                {
                    occPath.Push(ch);
                    RemoveOverride(asmo, ch, occPath);
                    occPath.Pop();
                }
            }

        }

        void RemoveOverrides()
        {
            // Reverts each cached entry using the same name walk as ProcessOverrides. For a
            // flexible entry, the instance's own ChildToParentTransform is set back as the trait
            // value for the path, through the occurrence registered for that path. Nothing happens
            // when the cache is null or empty or the active sheet is not a 3D model sheet.
            if (mOverridesMapCache != null && mOverridesMapCache.Count > 0)
            {
                ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
                if (illSheet == null)
                    return;
                ComponentInstance topInstance = illSheet.Model.ComponentInstance;
                Dictionary<string, AsmOverrides>.Enumerator enumAsmo = mOverridesMapCache.GetEnumerator();
                while (enumAsmo.MoveNext())
                {
                    PathedObject path = new PathedObject();
                    ComponentInstance searchInstance = topInstance;
                    path.Push(searchInstance);

                    KeyValuePair<string, AsmOverrides> kvp = enumAsmo.Current;
                    string pathname = kvp.Key;
                    AsmOverrides asmo = kvp.Value;
                    string[] tokens = pathname.Split('|');

                    bool match = false;
                    for (int j = 0; j < tokens.Length; j++)
                    {
                        string occname = (string)tokens.GetValue(j);
                        if (j == 0 && occname == searchInstance.Name)
                            continue;
                        ComponentDefinition tempSearchDef = searchInstance.Child;
                        ComponentInstances tempSearchInstances = tempSearchDef.ReferencedComponentInstances;
                        match = false;
                        for (int i = 0; i < tempSearchInstances.Count; i++)
                        {
                            ComponentInstance ci = tempSearchInstances[i];
                            if (ci.Name == occname)
                            {
                                searchInstance = ci;
                                path.Push(searchInstance);
                                match = true;
                                break;
                            }
                        }
                        if (match == false)
                            break;
                    }

                    if (match == true)
                    {
                        //found the path. Apply the overrides here
                        RemoveOverride(asmo, searchInstance, path);

                        if (asmo.bFlexible)
                        {
                            IComponentInstanceOccurrenceManager iciom = ComponentInstanceOccurrence.GetComponentInstanceOccurrenceManager(path);
                            if (iciom == null)
                                return;
                            IComponentInstanceOccurrence icio = iciom.FindOccurrence(path);

                            if (icio != null)
                            {
                                ComponentInstanceOccurrence icoc = icio as ComponentInstanceOccurrence;
                                ComponentInstance instance = icoc.ComponentInstance;
                                instance.SetTraitValue(ComponentInstanceTraitName.ChildToParentTransform, path, instance.ChildToParentTransform, TraitSystemModes.Translation);
                            }
                        }
                    }
                }
                mOverridesMapCache = null;     //dont use the map anymore. Its will be obsolete on the next drag operation
            }
        }

        void RemoveBodyOverrides()
        {
            // For each cached entry with bodies, resets the Bodies trait of the resolved instance
            // to its OriginalBodies, using a null path. The cache itself is left in place for
            // RemoveOverrides.
            if (mOverridesMapCache != null && mOverridesMapCache.Count > 0)
            {
                ModelSheet3D illSheet = ActiveModelSheet as ModelSheet3D;
                if (illSheet == null)
                    return;
                foreach (KeyValuePair<string, AsmOverrides> kvp in mOverridesMapCache)
                {
                    AsmOverrides asmo = kvp.Value;
                    if (asmo.overridebodies == null)
                        continue;

                    PathedObject bodyPath = new PathedObject();
                    if (GetPathedObjectForBodyOverrides(kvp.Key, ref bodyPath))
                    {
                        ComponentInstance instance = bodyPath.Object as ComponentInstance;
                        instance.SetTraitValue(ComponentInstanceTraitName.Bodies, (PathedObject)null, instance.OriginalBodies, TraitSystemModes.Translation);
                    }
                }
            }
        }
        #endregion

        #region TableMaster and TableView
        /// <summary>
        /// This function increments the table master counter and returns it as a new id
        /// </summary>
        /// <returns>
        /// new id
        /// </returns>
        public int GenerateTableMasterID()
        {
            mTableMasterIDCounter++;
            return mTableMasterIDCounter;
        }

        public int GenerateTableViewID()
        {
            // Uses the same scheme as GenerateTableMasterID with its own counter, so the first
            // view ID is also 0.
            mTableViewIDCounter++;
            return mTableViewIDCounter;
        }

        /// <summary>
        /// Add a new table to this document
        /// </summary>
        /// <param name="type">
        /// type of the table
        /// </param>
        /// <returns>
        /// new table master
        /// </returns>
        public TableMaster AddNewTable(TableType type = TableType.Illustration)
        {
            //get the top level component definition
            //create a new table master
            //attach it to the top level component definition

            ComponentDefinition def = GetTopLevelComponentDefinition();

            if (def == null)
                return null;

            // The ID comes from the counter of the document that owns the top-level definition,
            // and the table list is created on first use.
            IllustrationDocument doc = def.Document as IllustrationDocument;
            TableMaster tableMaster = new TableMaster(this, doc.GenerateTableMasterID(), type);
            
            if (mTableMasters == null)
                mTableMasters = new List<TableMaster>();
            
            mTableMasters.Add(tableMaster);

            // The illustration's own table lists its model's parts; the other types are filled by
            // their translators.
            if (type == TableType.Illustration)
                FillTable(tableMaster);

            return tableMaster;
        }

        /// <summary>
        /// Fills a table with the bill of materials of the model: a row for each part number, with
        /// its item number, quantity and the summary properties of its part, listing the parts it
        /// counts.
        /// </summary>
        void FillTable(TableMaster tableMaster)
        {
            BOM bom = new BOM();
            bom.Populate(this);
            // The column keys also serve as the display names of the three fixed columns.
            tableMaster.AddColumn("Item", "Item");
            tableMaster.AddColumn("Quantity", "Quantity");
            tableMaster.AddColumn("Part Number", "Part Number");
            foreach (BOMItem item in bom.BOMItems)
            {
                DataRow row = tableMaster.AddRow(null);
                row.SetOriginalValue("Item", item.Number);
                row.SetOriginalValue("Quantity", item.Quantity.ToString());
                row.SetOriginalValue("Part Number", item.PartNo);
                // Each path adds a reference to its last component instance, or null when the path
                // holds none.
                foreach (TypedPathedStorageObject<ComponentDefinition> path in item.Paths)
                    row.AddReference(item.Component, path.ToArray().OfType<ComponentInstance>().LastOrDefault());
                // Parts without summary properties keep only the three fixed columns in their row.
                if (!item.Component.PropertySets.ContainsKey(Autodesk.Catalyst.Components.Interfaces.Names.PropertySets.SummaryInformation))
                    continue;
                foreach (KeyValuePair<string, Property> property in item.Component.PropertySets[Autodesk.Catalyst.Components.Interfaces.Names.PropertySets.SummaryInformation].Properties)
                {
                    // A summary property seen for the first time adds a column, named by its
                    // display name or by its key when the display name is null, so the columns
                    // grow as rows are filled.
                    if (!tableMaster.Columns.Exists(column => column.Name == property.Key))
                        tableMaster.AddColumn(property.Key, property.Value.DisplayName ?? property.Key);
                    row.SetOriginalValue(property.Key, Autodesk.Catalyst.Components.Model.Utils.PropertyLocalization.GetPropertyDisplayValue(property.Value, true));
                }
            }
        }

        /// <summary>
        /// Returns the table master with given ID
        /// </summary>
        /// <param name="ID">
        /// the id of the table to be found
        /// </param>
        /// <returns>
        /// table master if found, null otherwise
        /// </returns>
        public TableMaster GetTable(int ID)
        {
            if (mTableMasters == null)
                return null;

            foreach (TableMaster master in mTableMasters)
            {
                if (master.TableID == ID)
                    return master;
            }

            return null;
        }
 
        public TableMaster[] GetTablesOfType(TableType type)
        {
            // Returns null when the document has no table list, but an empty array when a list
            // exists and no table has the type.
            if (mTableMasters == null)
                return null;

            List<TableMaster> masters = new List<TableMaster>();
            foreach (var master in mTableMasters)
            {
                if (master.TableType == type)
                    masters.Add(master);
            }
            return masters.ToArray();
        }

        public bool HasTables()
        {
            return mTableMasters != null && mTableMasters.Count > 0;
        }

        public void AddTableViewToDocument(DocumentAsset documentAsset, string tableViewBaseName)
        {
            // Adds one view for each table master of the asset's document, each with a new view ID
            // and a unique name from GetAddedTableViewName. Does nothing when the asset, its
            // document or its table list is missing.
            if (documentAsset == null)
                return;

            IllustrationDocument illDoc = documentAsset.Asset as IllustrationDocument;
            if (illDoc == null || illDoc.TableMasters == null)
                return;
            
            foreach (TableMaster master in illDoc.TableMasters)
            {
                TableView view = new TableView(this, GenerateTableViewID(), master);
                view.Name = GetAddedTableViewName(tableViewBaseName);
                TableViews.Add(view);
            }
        }

        public void AddUpdatedTableToDocument(ComponentDefinition updatedDef, string tableViewBaseName)
        {
            if (updatedDef == null)
                return;

            // A view already tied to the definition means its table is shown, so nothing is added.
            TableView matchView = TableViews.GetTableMasterViewForAssociatedDefinition(updatedDef);

            //only add a table when the doc has no existing table
            if (matchView == null)
            {
                IllustrationDocument illDoc = updatedDef.Document as IllustrationDocument;
                if (illDoc == null || illDoc.TableMasters == null)
                    return;

                foreach (TableMaster master in illDoc.TableMasters)
                {
                    TableView view = new TableView(this, GenerateTableViewID(), master);
                    view.Name = GetAddedTableViewName(tableViewBaseName);
                    TableViews.Add(view);
                }
            }
        }

        public void RemoveTableViewFromDocument(DocumentAsset documentAsset)
        {
            if (documentAsset == null)
                return;

            IllustrationDocument illDoc = documentAsset.Asset as IllustrationDocument;
            if (illDoc == null || illDoc.TableMasters == null)
                return;

            // For each master of the asset's document, the first view showing it is removed; the
            // break stops enumerating the view collection right after it changes.
            foreach (TableMaster master in illDoc.TableMasters)
            {
                foreach (TableView view in TableViews)
                {
                    if (view.TableMaster == master)
                    {
                        TableViews.Remove(view);
                        break;
                    }
                }
            }
        }
        #endregion

        void BuildDVOverrides()
        {
        }

        #region Add Model
        /// <summary>
        /// Adds a model to the illustration document
        /// </summary>
        /// <param name="documentAsset">Document Asset to add</param>
        /// <param name="matrix">Postion transform</param>
        /// <returns>The instance added to the model</returns>
        public ComponentInstance AddModelToDocument(DocumentAsset documentAsset, Matrix3d matrix)
        {
            // Returns null without firing events when the asset is null or its active sheet is not
            // a 3D model sheet. Otherwise it fires the begin event, adds a named instance of the
            // asset's definition under the top-level definition, fires the end event with that
            // instance, and adds table views named after it.
            if (documentAsset == null)
                return null;  
            
            ComponentDefinition topLevelDef = GetTopLevelComponentDefinition();
            ModelSheet3D mSheet = documentAsset.Asset.ActiveSheet as ModelSheet3D;

            if (mSheet == null)
                return null;

            ComponentDefinition childDef = mSheet.Model.ComponentDefinition;

            if (childDef == null)
                return null;

            var assetEvents = AssetEvents;
            if (assetEvents != null)
            {
                var beginEventContext = new DocumentAssetInstanceEventContext(this, this, childDef, null, documentAsset, EventContextTiming.BeginEvent);
                assetEvents.FireDocumentAssetInstanceInserted(beginEventContext);
            }
            ComponentInstance instance = new ComponentInstance(topLevelDef, childDef, matrix);
            // The instance is named before it is added, so GetInstanceName checks it only against
            // the children already present.
            instance.Name = GetInstanceName(instance);

            if (childDef.ProviderInformation != null)
            {
                // Instances whose source provider supports updating start in the out-of-sync
                // state.
                if (childDef.ProviderInformation.SupportUpdate)
                    instance.SourceFileState = SourceFileState.OutOfSync;
            }
            // The collection returns the instance to use from here on, and both the end event and
            // the table view name use that result.
            instance = topLevelDef.ReferencedComponentInstances.Add(instance);

            if (assetEvents != null)
            {
                var endEventContext = new DocumentAssetInstanceEventContext(this, this, childDef, instance, documentAsset, EventContextTiming.EndEvent);
                assetEvents.FireDocumentAssetInstanceInserted(endEventContext);
            }
            
            this.AddTableViewToDocument(documentAsset, instance.Name);

            return instance;
        }

        #region Add Storyboard

        public void AddSequenceToStoryboard(StoryboardSequenceEntry storyboardSequenceEntry, Sequence sequence)
        {
            // Copies a sequence into the given storyboard entry, in order. Snapshots become new
            // snapshots, transitions are recreated with the same description and duration, and
            // nested storyboards are recreated by name and filled recursively. Other entry types
            // are skipped.
            foreach (SequenceEntry sequenceEntry in sequence)
            {
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    AddSnapshotSequenceEntryToStoryboard(sequenceEntry as SnapshotSequenceEntry, storyboardSequenceEntry);
                }
                else if (sequenceEntry is TransitionSequenceEntry)
                {
                    var addTransition = storyboardSequenceEntry.Storyboard.Sequence.AddTransitionSequenceEntry(new Transition(storyboardSequenceEntry.Storyboard.Document), storyboardSequenceEntry);
                    addTransition.Transition.Description = (sequenceEntry as TransitionSequenceEntry).Transition.Description;
                    addTransition.Transition.Duration = (sequenceEntry as TransitionSequenceEntry).Transition.Duration;
                }
                else if (sequenceEntry is StoryboardSequenceEntry)
                {
                    var newStoryboard = storyboardSequenceEntry.Storyboard.Sequence.AddStoryboardSequenceEntry((sequenceEntry as StoryboardSequenceEntry).Storyboard.Name, storyboardSequenceEntry);
                    AddSequenceToStoryboard(newStoryboard, (sequenceEntry as StoryboardSequenceEntry).Storyboard.Sequence);
                }
            }
        }

        void AddSnapshotSequenceEntryToStoryboard(SnapshotSequenceEntry snapshotSequenceEntry, StoryboardSequenceEntry storyboardSequenceEntry)
        {
            // The copy inherits the source snapshot as a trait layer and takes its thumbnail,
            // names and camera, mapped from the source document's camera to this document's camera
            // through CopyTo. An entry without a snapshot is skipped.
            var snapshot = snapshotSequenceEntry.Snapshot;
            if (snapshot == null)
                return;

            var newSnapshot = new Snapshot(this);
            newSnapshot.Thumbnail = snapshot.Thumbnail;
            newSnapshot.DisplayName = snapshot.DisplayName;
            newSnapshot.Description = snapshot.Description;
            newSnapshot.InheritedTraitLayers.Push(snapshot);

            Camera cameraA = this.ActiveModelSheet.ActiveCamera;
            IllustrationDocument doc = snapshot.Document as IllustrationDocument;
            Camera cameraB = doc.ActiveModelSheet.ActiveCamera;
            snapshot.CopyTo(cameraB, cameraA, newSnapshot);

            storyboardSequenceEntry.Storyboard.Sequence.AddSnapshotSequenceEntry(newSnapshot, storyboardSequenceEntry);
        }
        #endregion

        public string GetInstanceName(ComponentInstance childInstance)
        {
            // Names an instance after its definition's document display name plus a counter
            // starting at 1, skipping any name another top-level instance already uses, compared
            // ignoring case. Example: with "Gear:1" and "gear:2" present, the result is "Gear:3".
            // Returns an empty string when there is no top-level or child definition.
            ComponentDefinition childDef = childInstance.Child;
            //get the top level comp def and look for children that matches this instance name, if yes - increment its count and return it 
            string displayName = "";
            ComponentDefinition topLevelCompDef = GetTopLevelComponentDefinition();
            if ((topLevelCompDef == null) || (childDef == null))
                return displayName;

            string baseName = childDef.Document.DisplayName;
            int counter = 1;
            displayName = baseName + ":" + counter.ToString();
            ComponentInstances cis = topLevelCompDef.ReferencedComponentInstances;
            if ((cis == null) || (cis.Count == 0))
                return displayName;


            for (int i = 0; i < cis.Count; i++)
            {
                ComponentInstance instance = cis[i];
                if (instance != null)
                {
                    if (instance.Name.ToLower() == displayName.ToLower())
                    {
                        if (instance != childInstance)
                        {
                            // After a clash the scan restarts from the first instance, because the
                            // new name may match an instance already passed.
                            counter++;
                            displayName = baseName + ":" + counter.ToString();
                            //run the loop again
                            i = -1;
                        }
                    }
                }
            }

            return displayName;
        }

        string GetAddedTableViewName(string baseName)
        {
            // Tries the base name first, then the base plus ": 0", ": 1" and so on, until no view
            // name matches ignoring case. Example: when "Bracket:1" is taken, the next name is
            // "Bracket:1: 0".
            int counter = 0;
            string newName = baseName;
            while (Exist(TableViews, newName))
            {
                newName = baseName + ": " + counter.ToString();
                counter++;
            }
            return newName;
        }

        bool Exist(IEnumerable<TableView> collection, string name)
        {
            return collection.Any(tableView => string.Compare(name, tableView.Name, true) == 0);
        }

        #endregion

        #region Annotation Styles
        public string PathOfAnnotationStylesName
        {
            get
            {
                // Both annotation style paths sit under the application folder, in a subfolder
                // named after the current UI culture, such as "en-US".
                string appLoc = Configuration.ApplicationLocation.FullName;
                string uiLang = LocalizationUtils.CurrentUICulture.Name;
                return appLoc + @"\" + uiLang + @"\Configuration\StdAnnotationStyles\StdAnnotationStyles_Resource.xml";
            }
        }

        public string PathOfAnnotationStylesData
        {
            get
            {
                string appLoc = Configuration.ApplicationLocation.FullName;
                string uiLang = LocalizationUtils.CurrentUICulture.Name;
                return appLoc + @"\" + uiLang + @"\Configuration\StdAnnotationStyles\StdAnnotationStyles.xml";
            }
        }
        #endregion

        #region Load&Save
        public override void Save(IStorageContext context)
        {
            // The write order must match what Load reads for the current version: base data,
            // assets, override map, both ID counters, the table list when it exists, tolerance,
            // style manager handle and vector flag. OnPreSave and OnPostSave wrap the whole write,
            // so trait layers are detached while storing.
            OnPreSave();

            // For Vector output! 
            if (SaveWithVectorMode == false)
            {
                ClearAllZippedSATInformation();
            }
            // End of Vector output

            //Save the document
            context.CurrentStream.PushBase("ModelDocument");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Assets", mAssets);
     
            //Save the Overrides Information
            context.CurrentStream.SaveDictionary("OverrideMap", mOverridesMap);
            context.CurrentStream.SaveInt32("TableMasterIDCounter", mTableMasterIDCounter);
            context.CurrentStream.SaveInt32("TableViewIDCounter", mTableViewIDCounter);

            if (mTableMasters != null)
                context.CurrentStream.SaveList("TableMasters", mTableMasters);

            context.CurrentStream.SaveDouble("Tolerance", mTolerance);

            //Save the Style Manager
            context.CurrentStream.SaveHandle("StyleManager", mStyleMgr);

            // For Vector output! 
            context.CurrentStream.SaveBoolean("VectorOutputEnhancement", mSaveWithVectorMode);
            // End of Vector output

            OnPostSave();
        }

        public override void Load(IStorageContext context)
        {
            // Reads the fields present in each stored version and fills the rest from constants,
            // flags or migrations. Versions up to 5 set both migration flags, version 6 sets only
            // the style-owner flag, and every version before 11 requests image-asset migration. An
            // unknown version reads nothing beyond the pre-load and post-load hooks.
            OnPreLoad();

            //Verify the version number of the IllustrationDocument StorageObject
            var ver = context.CurrentObject.StorageObjectVersion;
            switch (ver)
            {
                case 0:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);
                    // Version 0 also needs the rendering style and document asset migrations.
                    context.RequiresMigration(RenderingStyleMigrator.Instance);
                    context.RequiresMigration(DocumentAssetMigrator.Instance);

                    if (context.Descriptor is StorageProviderDescriptorFile) // only for legacy support, need to be saved in document context NOT title block context
                        context.RequiresMigration(ComponentInstanceMigrator.Instance);

                    mTolerance = 0;     // older than 2014
                    mMigrateAnnotations = true;
                    mMigrateStyleOwners = true;
                    context.RequiresMigration(ImageAssetMigrator.Instance);

                    break;
                // Versions 1 and 2 share one layout without overrides or tables; the ID counters
                // stay at -1, so no table list is expected.
                case 1:
                case 2:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    if (context.Descriptor is StorageProviderDescriptorFile) // only for legacy support, need to be saved in document context NOT title block context
                        context.RequiresMigration(ComponentInstanceMigrator.Instance);

                    mTolerance = 0;     // older than 2014
                    mMigrateAnnotations = true;
                    mMigrateStyleOwners = true;
                    context.RequiresMigration(ImageAssetMigrator.Instance);

                    break;
                // From version 3 the override map is stored, while the ID counters and tables are
                // still absent.
                case 3:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);
                    mTolerance = 0.001;  // Tolerance of path compare for bodyOverrides
                    mMigrateAnnotations = true;
                    mMigrateStyleOwners = true;
                    context.RequiresMigration(ImageAssetMigrator.Instance);

                    break;
                // Version 4 adds the ID counters and the table list; the tolerance is still a
                // constant.
                case 4:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    mTolerance = 0.001;
                    mMigrateAnnotations = true;
                    mMigrateStyleOwners = true;

                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                // Version 5 reads the tolerance from the stream instead of using a constant.
                case 5:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    mMigrateAnnotations = true;
                    mMigrateStyleOwners = true;
                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                // Version 6 no longer requests the annotation migration.
                case 6:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    mMigrateStyleOwners = true;
                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                case 7:
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    //Load the style manager
                    context.CurrentStream.LoadHandle("StyleManager", out mStyleMgr);

                    // In version 7, style sets lived only in the style manager. They are copied
                    // into the document assets after the manager is cleared, so they are not
                    // lost.
                    List<StyleSet> v7StyleSets = new List<StyleSet>();
                    foreach (KeyValuePair<Guid, StyleSet> kvItem in this.StyleManager.StyleSets)
                    {
                        v7StyleSets.Add(kvItem.Value);
                    }
                    ClearStyleManager();
                    foreach (StyleSet v7StyleSet in v7StyleSets)
                    {
                        this.Assets.Add(v7StyleSet);
                    }

                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                // Version 8 loads the style manager handle and then discards the manager, which
                // also removes its sets from the assets.
                case 8:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    //Load the style manager
                    context.CurrentStream.LoadHandle("StyleManager", out mStyleMgr);

                    ClearStyleManager();

                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                // From version 9 the loaded style manager is kept as is.
                case 9:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    //Load the style manager
                    context.CurrentStream.LoadHandle("StyleManager", out mStyleMgr);

                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;

                // Version 10 adds the vector output flag.
                case 10:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    //Load the style manager
                    context.CurrentStream.LoadHandle("StyleManager", out mStyleMgr);

                    context.CurrentStream.LoadBoolean("VectorOutputEnhancement", out mSaveWithVectorMode);
                    context.RequiresMigration(ImageAssetMigrator.Instance);
                    break;
                // Version 11 reads the same layout as version 10, which is what Save writes, and
                // requests no image-asset migration.
                case 11:
                    //Load the Document
                    context.CurrentStream.PushBase("ModelDocument");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadHandle("Assets", out mAssets);

                    //read in the overrides
                    context.CurrentStream.LoadDictionary("OverrideMap", out mOverridesMap);

                    context.CurrentStream.LoadInt32("TableMasterIDCounter", out mTableMasterIDCounter);
                    context.CurrentStream.LoadInt32("TableViewIDCounter", out mTableViewIDCounter);

                    if (mTableMasterIDCounter >= 0)
                        context.CurrentStream.LoadList("TableMasters", out mTableMasters);

                    context.CurrentStream.LoadDouble("Tolerance", out mTolerance);

                    context.CurrentStream.LoadHandle("StyleManager", out mStyleMgr);

                    context.CurrentStream.LoadBoolean("VectorOutputEnhancement", out mSaveWithVectorMode);
                    break;
            }

            OnPostLoad();
        }

        void CollectSnapShots(SequenceEntry sequenceEntry, ref List<Snapshot> snapshots)
        {
            if (sequenceEntry is SnapshotSequenceEntry)
            {
                SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntry as SnapshotSequenceEntry;
                snapshots.Add(snapshotSequenceEntry.Snapshot);
            }
            else if (sequenceEntry is StoryboardSequenceEntry)
            {
                StoryboardSequenceEntry storyboardSequenceEntry = sequenceEntry as StoryboardSequenceEntry;
                foreach (SequenceEntry se in storyboardSequenceEntry.Storyboard.Sequence)
                {
                    CollectSnapShots(se, ref snapshots);
                }
            }
        }

        #endregion Load&Save

        #region IKeyedAssetProvider Members

        public bool HasKeyedAsset<T>(string key) where T : KeyedAsset
        {
            // True when a keyed asset of type T with this key is among the document assets.
            return (GetKeyedDocumentAsset<T>(key) != null ? true : false);
        }

        public T GetKeyedDocumentAsset<T>(string key) where T : KeyedAsset
        {
            // Scans the assets in order and returns the first T whose Key equals key, or null.
            foreach (Asset asset in Assets)
            {

                T ka = asset as T;

                if (ka != null && ka is T)
                {
                    if (ka.Key.Equals(key))
                    {
                        return ka;
                    }
                }
            }

            return null;
        }

        public T GetOrCreateKeyedDocumentAsset<T>(string key, Func<T> creationAssetDelegate, StorageObject dependant) where T : KeyedAsset
        {
            // Creates, adds and prepares the asset only when the key is missing. An existing asset
            // is returned without registering the dependant.
            T ka = GetKeyedDocumentAsset<T>(key);

            if (ka == null)
            {
                ka = IncrementKeyedAsset(key, creationAssetDelegate, dependant);
            }
            return ka;
        }

        public T IncrementKeyedAsset<T>(string key, Func<T> createFunction, StorageObject dependant) where T : KeyedAsset
        {
            // Creates the asset through the delegate when the key is missing, adds it to the
            // assets and prepares it, then registers the dependant as an instance when one is
            // given. For an asset that is found, only the dependant is registered.
            T ka = GetKeyedDocumentAsset<T>(key);

            if (ka == null)
            {
                ka = createFunction();

                Assets.Add(ka);

                ka.Prepare();

                if (dependant != null)
                {
                    ka.AddInstance(dependant);
                }
            }
            else
            {
                if (dependant != null)
                {
                    ka.AddInstance(dependant);
                }
            }
            return ka;

        }

        public void DecrementKeyedAsset<T>(string key, StorageObject dependant = null) where T : KeyedAsset
        {
            // Unregisters the dependant and, when fewer than one instance remains and the asset is
            // not a library asset, removes it from the assets and cleans it up. A missing key does
            // nothing.
            T ka = GetKeyedDocumentAsset<T>(key);

            if (ka == null)
            {
                return;
            }

            ka.RemoveInstance(dependant);

            if (ka.InstanceCount < 1 && !ka.Library)
            {
                mAssets.Target.Remove(ka);
                ka.CleanUp();
            }
        }

        public T[] GetKeyAssetArray<T>() where T : KeyedAsset
        {
            // Copies every asset of type T into a new array, which is empty when there are none.
            List<T> ret = new List<T>();

            ret.AddRange(Assets.OfType<T>());

            return ret.ToArray();
        }

        #endregion IKeyedAssetProvider Members
    }

}
