using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A document of the application: a storage object saved in the native format with its
    /// sheets. It is made by its registered type (Documents.Add) or read from storage
    /// (Documents.OpenNative), shown in its windows, edited through commands, interactors and
    /// transactions, and closed with Close. The kinds of document derive from it and make their
    /// windows, sheets and selection sets.
    /// </summary>
    public abstract class Document : StorageObject, IDocument
    {
        #region Members

        private Application mApplication;
        private Guid mUniqueIdentifier = Guid.NewGuid();
        private DocumentStorage mStorage;
        private string mDisplayName = string.Empty;
        private bool mVisible = true;
        private bool mIsDirty;
        private bool mIsClosing;
        private int mDrawSuspensions;
        private bool mDrawPending;
        private List<StorageObjectHandle<Sheet>> mSheets = new List<StorageObjectHandle<Sheet>>();
        private StorageObjectHandle<Sheet> mActiveSheet;
        private Interactors mInteractors;
        private Manipulators mManipulators;
        private Modifiers mModifiers = new Modifiers();
        private Adorners mAdorners;
        private Units mUnits;
        private StorageObjectHandle<Autodesk.Catalyst.Components.Interfaces.Core.Materials> mMaterials;
        private StorageObjectHandle<DocumentPreviews> mPreviews;
        private SelectionSets mSelectionSets = new SelectionSets();
        private HighlightSets mHighlightSets = new HighlightSets();
        private Set<Document> mOpenDependencies = new Set<Document>();
        private Set<Document> mOpenDependants = new Set<Document>();
        private EvaluationNetwork mEvaluationNetwork;
        private List<StorageObjectHandle<Settings>> mSettings = new List<StorageObjectHandle<Settings>>();
        private StorageObjectHandle<SavedSelectionSet> mSavedSelectionSet;
        private StorageObjectHandle<RenderingStyleHandles> mRenderingStyleHandles;

        #endregion

        #region Constructors

        /// <summary>
        /// Made by the document's registered type: new (the context is a
        /// NewDocumentActivationContext) or read from storage.
        /// </summary>
        protected Document(IRegisteredTypeActivationContext context)
            : base(context)
        {
            NewDocumentActivationContext newContext = context as NewDocumentActivationContext;
            mApplication = newContext != null ? newContext.Application : Application.ApplicationInstance;
            if (newContext != null)
            {
                mStorage = newContext.DocumentStorage;
                mStorage.SetDocument(this);
            }
            mInteractors = new Interactors(this);
            mManipulators = new Manipulators(mApplication, this);
            mAdorners = new Adorners(mApplication, this);
            // The storyboard editor's selection, kept apart from the selection of the model.
            mSelectionSets.Add(new StoryboardSelectionSet(mApplication, this));
        }

        #endregion

        #region Properties

        public Application Application
        {
            get { return mApplication; }
        }

        public Guid UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        /// <summary>
        /// Where the document is stored: its file and its storage provider.
        /// </summary>
        public DocumentStorage Storage
        {
            get { return mStorage; }
            set { mStorage = value; }
        }

        /// <summary>
        /// The icon the document shows with (in the window's title and the document lists).
        /// </summary>
        public virtual System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set
            {
                mDisplayName = value ?? string.Empty;
                foreach (Window window in Windows)
                {
                    if (window.MDIChild != null)
                    {
                        window.MDIChild.Text = mDisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Names the document after its file, without the folder.
        /// </summary>
        public void SetDisplayNameFromFileName(string fileName)
        {
            DisplayName = Path.GetFileName(fileName ?? string.Empty);
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                foreach (Window window in Windows)
                {
                    window.Visible = value;
                }
            }
        }

        /// <summary>
        /// Changed since it was last saved.
        /// </summary>
        public bool IsDirty()
        {
            return mIsDirty;
        }

        /// <summary>
        /// Marks the document changed.
        /// </summary>
        public void Dirty()
        {
            mIsDirty = true;
            mApplication.EventManager.DocumentEvents.FireDocumentModified(new DocumentEventContext(mApplication, this, this, EventContextTiming.After));
        }

        /// <summary>
        /// Marks the document as saved (unchanged).
        /// </summary>
        public void ClearDirty()
        {
            mIsDirty = false;
        }

        public bool IsClosing
        {
            get { return mIsClosing; }
        }

        public IEnumerable<Sheet> Sheets
        {
            get
            {
                foreach (StorageObjectHandle<Sheet> sheet in mSheets)
                {
                    yield return sheet.Target;
                }
            }
        }

        public void AddSheet(Sheet sheet)
        {
            mSheets.Add((StorageObjectHandle<Sheet>)sheet);
            if (mActiveSheet == null)
            {
                mActiveSheet = (StorageObjectHandle<Sheet>)sheet;
            }
        }

        public Sheet ActiveSheet
        {
            get { return mActiveSheet == null ? null : mActiveSheet.Target; }
            set { mActiveSheet = value == null ? null : (StorageObjectHandle<Sheet>)value; }
        }

        public TraitSystem ActiveTraitSystem
        {
            get { return ActiveSheet == null ? null : ActiveSheet.TraitSystem; }
        }

        public EvaluationNetwork EvaluationNetwork
        {
            get { return mEvaluationNetwork; }
            protected set { mEvaluationNetwork = value; }
        }

        /// <summary>
        /// The settings kept in the document.
        /// </summary>
        public DocumentSettingsCollection Settings
        {
            get { return new DocumentSettingsCollection(mSettings); }
        }

        public Interactors Interactors
        {
            get { return mInteractors; }
        }

        public Manipulators Manipulators
        {
            get { return mManipulators; }
        }

        /// <summary>
        /// The named selections kept in the document.
        /// </summary>
        public SavedSelectionSet SavedSelectionSet
        {
            get
            {
                if (mSavedSelectionSet == null)
                {
                    mSavedSelectionSet = new SavedSelectionSet(this);
                }
                return mSavedSelectionSet;
            }
        }

        /// <summary>
        /// The rendering styles of the document, in the order the gallery shows them.
        /// </summary>
        public RenderingStyleHandles RenderingStyleHandles
        {
            get
            {
                if (mRenderingStyleHandles == null)
                {
                    mRenderingStyleHandles = new RenderingStyleHandles(this);
                }
                return mRenderingStyleHandles;
            }
        }

        /// <summary>
        /// The units the document shows values in.
        /// </summary>
        public Units Units
        {
            get
            {
                if (mUnits == null)
                {
                    mUnits = new Units(this);
                }
                return mUnits;
            }
        }

        /// <summary>
        /// The materials of the document.
        /// </summary>
        public Autodesk.Catalyst.Components.Interfaces.Core.Materials Materials
        {
            get
            {
                if (mMaterials == null)
                {
                    mMaterials = new Autodesk.Catalyst.Components.Interfaces.Core.Materials(this);
                }
                return mMaterials;
            }
        }

        /// <summary>
        /// The preview images saved with the document.
        /// </summary>
        public DocumentPreviews Previews
        {
            get
            {
                if (mPreviews == null)
                {
                    mPreviews = new DocumentPreviews(this);
                }
                return mPreviews;
            }
        }

        public Modifiers Modifiers
        {
            get { return mModifiers; }
        }

        public Adorners Adorners
        {
            get { return mAdorners; }
        }

        /// <summary>
        /// The selection of the document; the kinds of document make it.
        /// </summary>
        public virtual SelectionSet SelectionSet
        {
            get { return null; }
        }

        public SelectionSets SelectionSets
        {
            get { return mSelectionSets; }
        }

        /// <summary>
        /// What is highlighted under the mouse; the kinds of document make it.
        /// </summary>
        public virtual HighlightSet HighlightSet
        {
            get { return null; }
        }

        public HighlightSets HighlightSets
        {
            get { return mHighlightSets; }
        }

        /// <summary>
        /// The documents this one uses (placed in it) that are open.
        /// </summary>
        public Set<Document> OpenDependencies
        {
            get { return mOpenDependencies; }
        }

        /// <summary>
        /// The open documents that use this one.
        /// </summary>
        public Set<Document> OpenDependants
        {
            get { return mOpenDependants; }
        }

        #endregion

        #region Windows

        /// <summary>
        /// The windows that show the document.
        /// </summary>
        public List<Window> Windows
        {
            get
            {
                return mApplication.Windows == null ? new List<Window>() : mApplication.Windows.GetWindowsForDocument(this);
            }
        }

        /// <summary>
        /// The first window of the document, or null when it has none (headless).
        /// </summary>
        public Window DefaultWindow
        {
            get
            {
                List<Window> windows = Windows;
                return windows.Count > 0 ? windows[0] : null;
            }
        }

        public IClientMDIChild MDIChild
        {
            get { return DefaultWindow == null ? null : DefaultWindow.MDIChild; }
        }

        /// <summary>
        /// Makes a window for the document; a kind of document without windows returns null.
        /// </summary>
        protected internal virtual Window CreateWindow(bool visible)
        {
            return null;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the windows of the document, or remembers to once drawing is resumed.
        /// </summary>
        public void Draw()
        {
            if (mDrawSuspensions > 0)
            {
                mDrawPending = true;
                return;
            }
            mDrawPending = false;
            foreach (Window window in Windows)
            {
                window.Draw();
            }
        }

        /// <summary>
        /// Draws once the current message is done.
        /// </summary>
        public void DrawLater()
        {
            mDrawPending = true;
            foreach (Window window in Windows)
            {
                if (window.MessageQueue != null)
                {
                    window.MessageQueue.AddDraw();
                    return;
                }
            }
        }

        public void DrawSuspend()
        {
            mDrawSuspensions++;
        }

        /// <summary>
        /// Ends one suspension; with the last one a draw that was asked for meanwhile is made,
        /// or the whole scene is drawn anyway when drawBackToFront is set (the default).
        /// </summary>
        public void DrawResume(bool drawBackToFront = true)
        {
            if (mDrawSuspensions > 0)
            {
                mDrawSuspensions--;
            }
            if (mDrawSuspensions == 0 && (drawBackToFront || mDrawPending))
            {
                Draw();
            }
        }

        /// <summary>
        /// Draws; with immediate set the windows draw at once even while drawing is suspended
        /// (an animation frame).
        /// </summary>
        public void Draw(bool immediate)
        {
            if (!immediate)
            {
                Draw();
                return;
            }
            foreach (Window window in Windows)
            {
                window.Draw();
            }
        }

        public bool DrawSuspended
        {
            get { return mDrawSuspensions > 0; }
        }

        #endregion

        #region Life

        /// <summary>
        /// Keeps the other document inside this one: it is saved as an embedded child storage of
        /// this document's file.
        /// </summary>
        public void Embed(Document child)
        {
            IStorageProviderImports imports = _StorageProvider as IStorageProviderImports;
            if (imports != null && child != null)
            {
                imports.EmbedChildImport(child._StorageProvider, EmbeddedStorageType.ComponentDefinition);
            }
        }

        /// <summary>
        /// No longer keeps the other document inside this one.
        /// </summary>
        public void UnEmbed(Document child)
        {
            IStorageProviderImports imports = _StorageProvider as IStorageProviderImports;
            if (imports != null && child != null)
            {
                imports.UnEmbedChildImport(child._StorageProvider);
            }
        }

        /// <summary>
        /// Sets up a new document: its sheets and whatever the kind of document needs.
        /// </summary>
        public void InitializeNew(bool visible)
        {
            mVisible = visible;
            SetDisplayNameFromFileName(string.Format("Document{0}", mApplication.Documents.GetNextNewDocumentIndex()));
            // New snapshots and transitions take their properties from these, which the user can
            // set from an existing snapshot or transition.
            Settings.Add(new Autodesk.Catalyst.Components.Framework.Settings.SnapshotDefaultSettings(this));
            Settings.Add(new Autodesk.Catalyst.Components.Framework.Settings.TransitionDefaultSettings(this));
            OnInitializeNew();
            foreach (Sheet sheet in Sheets)
            {
                sheet.InitializeNew();
            }
        }

        /// <summary>
        /// Makes the new document's content (at least a sheet).
        /// </summary>
        protected abstract void OnInitializeNew();

        /// <summary>
        /// Called when the document becomes the active one.
        /// </summary>
        public virtual void Activate()
        {
            mInteractors.Resume();
        }

        /// <summary>
        /// Closes the document and its windows; a document still used by another open one is
        /// only hidden.
        /// </summary>
        public void Close()
        {
            if (!mIsClosing)
            {
                mApplication.Documents.Close(this);
            }
        }

        internal void CloseProcessor()
        {
            mIsClosing = true;
            mApplication.EventManager.DocumentEvents.FireDocumentClosed(new DocumentEventContext(mApplication, this, this, EventContextTiming.Before));
            mInteractors.EndAll(Interactor.ReasonsForEnding.Cancelled);
            // The selection goes with the document, and the handles of what it held with it.
            if (SelectionSet != null)
            {
                SelectionSet.Clear();
            }
            mManipulators.ClearManipulators();
            mApplication.TransactionManager.RemoveTransactions(this);
            // Another document is the active one before the windows close, as what they show in
            // their place lays itself out with the active document's renderer.
            if (mApplication.ActiveDocument == this)
            {
                Document next = null;
                foreach (Document document in mApplication.Documents)
                {
                    if (document != this && document.Visible)
                    {
                        next = document;
                    }
                }
                mApplication.SetActiveDocument(next);
            }
            foreach (Window window in Windows)
            {
                window.Close();
            }
            foreach (Sheet sheet in Sheets)
            {
                sheet.Close(EventTiming.Before);
            }
            OnClose();
            foreach (Document dependency in mOpenDependencies)
            {
                dependency.OpenDependants.Remove(this);
            }
            if (mStorage != null)
            {
                mStorage.Shutdown();
            }
            mApplication.Documents.Remove(this);
            mApplication.EventManager.DocumentEvents.FireDocumentClosed(new DocumentEventContext(mApplication, this, this, EventContextTiming.After));
        }

        /// <summary>
        /// Lets the kind of document let go of what it holds.
        /// </summary>
        protected virtual void OnClose()
        {
        }

        #endregion

        #region Persistence

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveGuid("UniqueIdentifier", mUniqueIdentifier);
            context.CurrentStream.SaveListHandles("Sheets", mSheets);
            context.CurrentStream.SaveHandle("ActiveSheet", mActiveSheet);
            context.CurrentStream.SaveListHandles("Settings", mSettings);
            context.CurrentStream.SaveHandle("SavedSelectionSet", mSavedSelectionSet);
            context.CurrentStream.SaveHandle("RenderingStyleHandles", mRenderingStyleHandles);
            context.CurrentStream.SaveHandle("Materials", mMaterials);
            // The previews go in a stream of their own, which a file list reads alone, and in the
            // file's header.
            Autodesk.Catalyst.Components.Storage.Binary.StorageContext binaryContext = context as Autodesk.Catalyst.Components.Storage.Binary.StorageContext;
            if (binaryContext != null && binaryContext.Provider != null && mPreviews != null)
            {
                binaryContext.Provider.HeaderInformation.ThumbnailLarge = Previews.ThumbnailLarge;
                binaryContext.Provider.HeaderInformation.ThumbnailMedium = Previews.ThumbnailMedium;
                binaryContext.Provider.HeaderInformation.ThumbnailSmall = Previews.ThumbnailSmall;
            }
            IStorageStream preview = context.CurrentStream.PushStream("Preview");
            preview.SaveHandle("Previews", mPreviews);
            preview.Close();
            // Written out, the document holds no unsaved change.
            mIsDirty = false;
        }

        public override void Load(IStorageContext context)
        {
            OnPreLoad();
            IStorageStream stream = context.CurrentStream;
            stream.PushBase("StorageObject");
            base.Load(context);
            stream.PopBase();

            stream.LoadGuid("UniqueIdentifier", out mUniqueIdentifier);
            stream.LoadListHandles("Sheets", out mSheets);
            stream.LoadHandle("ActiveSheet", out mActiveSheet);
            stream.LoadListHandles("Settings", out mSettings);
            stream.LoadHandle("SavedSelectionSet", out mSavedSelectionSet);
            stream.LoadHandle("RenderingStyleHandles", out mRenderingStyleHandles);
            stream.LoadHandle("Materials", out mMaterials);
            IStorageStream preview = stream.PushStream("Preview");
            preview.LoadHandle("Previews", out mPreviews);
            preview.Close();
            OnPostLoad();
            mIsDirty = false;
        }

        /// <summary>
        /// Called before the document reads itself from storage.
        /// </summary>
        protected virtual void OnPreLoad()
        {
        }

        /// <summary>
        /// Called once the document has read itself.
        /// </summary>
        protected virtual void OnPostLoad()
        {
        }

        #endregion

        /// <summary>
        /// Whether the document is the given one or one that it uses, directly or not.
        /// </summary>
        public bool IsInDocumentTree(Document document)
        {
            if (document == this)
            {
                return true;
            }
            foreach (Document dependency in mOpenDependencies)
            {
                if (dependency.IsInDocumentTree(document))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renders again, once the current message is done, the thumbnails of the snapshots of
        /// every storyboard of the document.
        /// </summary>
        public void UpdateThumbnails()
        {
            foreach (Sheet sheet in Sheets)
            {
                if (sheet.StoryboardSequenceEntry != null)
                {
                    UpdateThumbnails(sheet.StoryboardSequenceEntry.Storyboard);
                }
            }
        }

        private static void UpdateThumbnails(Storyboard storyboard)
        {
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                if (entry is SnapshotSequenceEntry)
                {
                    ((SnapshotSequenceEntry)entry).Snapshot.UpdateThumbnail(false);
                }
                else if (entry is StoryboardSequenceEntry)
                {
                    UpdateThumbnails(((StoryboardSequenceEntry)entry).Storyboard);
                }
            }
        }
    }

    /// <summary>
    /// How a new document is made by its registered type: the application it belongs to and
    /// the new (memory) storage it starts in.
    /// </summary>
    public class NewDocumentActivationContext : IRegisteredTypeActivationContext
    {
        private Application mApplication;
        private DocumentStorage mDocumentStorage;

        public NewDocumentActivationContext(Application application)
        {
            mApplication = application;
            mDocumentStorage = new DocumentStorage();
            mDocumentStorage.InitializeNew();
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public DocumentStorage DocumentStorage
        {
            get { return mDocumentStorage; }
        }

        public IStorageProvider StorageProvider
        {
            get { return mDocumentStorage.StorageProvider; }
        }
    }
}
