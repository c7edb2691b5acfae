using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The running application: its documents and windows, the plug-ins, commands and
    /// transactions, the events, services and settings. There is one instance per process,
    /// reached through ApplicationInstance; the program's own application class derives from it
    /// and hands in its client (the main frame) with OnApplicationBegin.
    /// </summary>
    public class Application : IApplication, IStorageProviderHost
    {
        #region Members

        private static Application mApplicationInstance;

        private IClientApplication mClientApplication;
        private ApplicationInformation mApplicationInformation;
        private FrameworkSettingsCollection mSettings;
        private GeneralAppSettings mGeneralAppSettings;
        private EnvironmentSettings mEnvironmentSettings = new EnvironmentSettings();
        private EventManager mEventManager;
        private ApplicationEvents mApplicationEvents;
        private ServiceManager mServiceManager;
        private TransactionManager mTransactionManager;
        private CommandManager mCommandManager;
        private ControlManager mControlManager;
        private HotKeyManager mHotKeyManager;
        private CommandLineManager mCommandLineManager;
        private Documents mDocuments;
        private Windows mWindows;
        private Translators mTranslators;
        private PlugIns mPlugIns;
        private Clipboard mClipboard;
        private AppCERManager mAppCERManager;
        private CIPManager mCIPManager;
        private HeadsUpDisplayInput mHeadsUpDisplayInput;
        private Document mActiveDocument;
        private List<Thread> mAppThreads = new List<Thread>();
        private int mHeartbeatsDisabled;
        private string mStatusBarText = string.Empty;
        private string mHelpNamespace = string.Empty;
        private Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenu mApplicationMenu;
        private Autodesk.Catalyst.Components.Controls.Objects.QuickAccessToolBar mQuickAccessToolBar;
        private Dictionary<int, string> mLaunchInfos = new Dictionary<int, string>();

        #endregion

        #region Constructors

        public Application()
            : this(ApplicationInformation.Instance)
        {
        }

        public Application(ApplicationInformation applicationInformation)
        {
            mApplicationInstance = this;
            mApplicationInformation = applicationInformation;
            if (ApplicationInformation.Instance == null)
            {
                ApplicationInformation.Instance = applicationInformation;
            }
            mSettings = new FrameworkSettingsCollection(this);
            // The framework's settings answer before its plug-in is loaded: they tell where the
            // plug-ins are.
            mSettings.Add(new ApplicationSettings());
            mGeneralAppSettings = new GeneralAppSettings();
            mEventManager = new EventManager(this);
            mApplicationEvents = new ApplicationEvents(this);
            mServiceManager = new ServiceManager(this);
            // The framework's own services are there from the start; plug-ins registered later
            // take precedence over them.
            mServiceManager.RegisterService(new DefaultApplicationService());
            // The migrators plug-ins add when they activate are kept here.
            mServiceManager.RegisterService(new Autodesk.Catalyst.Components.Interfaces.Framework.Services.MigrationService());
            mTransactionManager = new TransactionManager(this);
            mCommandManager = new CommandManager(this);
            mCommandLineManager = new CommandLineManager(new string[0]);
            mDocuments = new Documents(this);
            mWindows = new Windows(this);
            mTranslators = new Translators(this);
            mClipboard = new Clipboard();
        }

        #endregion

        #region Start and end

        /// <summary>
        /// Starts the application in its client (the main frame, or a headless one): the hot
        /// keys, the controls model, and the plug-ins found in the plug-in folders, loaded but not
        /// yet activated (PlugIns.ActivatePlugIns does that).
        /// </summary>
        public virtual void OnApplicationBegin(IClientApplication clientApplication)
        {
            mClientApplication = clientApplication;
            // The controls register their events with the application they find here.
            Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application = this;
            mHotKeyManager = new HotKeyManager(this);
            mControlManager = new ControlManager(this);
            mApplicationMenu = new Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenu(this);
            mApplicationMenu.MostRecentlyUsed = new MostRecentlyUsed();
            mQuickAccessToolBar = new Autodesk.Catalyst.Components.Controls.Objects.QuickAccessToolBar();
            mHeadsUpDisplayInput = new HeadsUpDisplayInput(this);
            mPlugIns = new PlugIns(this);
            mPlugIns.Load();
            // Clicks select as the application's default mode picks until a command asks for another.
            mEventManager.SelectionEvents.PushSelectionMode(mServiceManager.ApplicationService.DefaultSelectionMode);
        }

        /// <summary>
        /// Called once every plug-in has made its commands, before they make their user interface.
        /// </summary>
        public virtual void OnApplicationCommandsReady()
        {
        }

        /// <summary>
        /// Ends the application: the documents are closed and the plug-ins deactivated in the
        /// reverse of their activation order.
        /// </summary>
        public virtual void OnApplicationEnd()
        {
            foreach (Document document in new List<Document>(mDocuments))
            {
                document.Close();
            }
            while (mEventManager.SelectionEvents.PopSelectionMode() != null)
            {
            }
            if (mPlugIns != null)
            {
                Modules modules = new Modules();
                foreach (PlugIn plugIn in mPlugIns.Values)
                {
                    modules.Add(plugIn);
                }
                modules.SortByDeactivationOrder();
                foreach (Module module in modules)
                {
                    module.Deactivate();
                }
            }
            if (mApplicationInstance == this)
            {
                mApplicationInstance = null;
            }
            if (Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application == this)
            {
                Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application = null;
            }
        }

        /// <summary>
        /// The plug-in assemblies of a folder, in a stable (name) order.
        /// </summary>
        public virtual FileInfo[] GetDllNamesForStartup(DirectoryInfo directory)
        {
            FileInfo[] files = directory.GetFiles("*.dll");
            Array.Sort(files, (left, right) => string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase));
            return files;
        }

        /// <summary>
        /// Threads started during start-up that must be done before the plug-ins are activated.
        /// </summary>
        public void AddAppThread(Thread thread)
        {
            lock (mAppThreads)
            {
                mAppThreads.Add(thread);
            }
        }

        public void WaitForAppThreadsToFinish()
        {
            Thread[] threads;
            lock (mAppThreads)
            {
                threads = mAppThreads.ToArray();
                mAppThreads.Clear();
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
        }

        /// <summary>
        /// Activates every loaded plug-in and translator, the assemblies they reference first.
        /// </summary>
        public virtual void FinalModuleActivation()
        {
            Modules modules = new Modules();
            foreach (PlugIn plugIn in mPlugIns.Values)
            {
                modules.Add(plugIn);
            }
            foreach (Translator translator in mTranslators.Values)
            {
                modules.Add(translator);
            }
            modules.SortByActivationOrder();
            foreach (Module module in modules)
            {
                module.Activate();
            }
        }

        #endregion

        #region Properties

        public static Application ApplicationInstance
        {
            get { return mApplicationInstance; }
        }

        public IClientApplication ClientApplication
        {
            get { return mClientApplication; }
        }

        /// <summary>
        /// The main frame, which the client makes once the application has begun.
        /// </summary>
        public IClientMDIParent MDIParent
        {
            get { return mClientApplication != null ? mClientApplication.MDIParent : null; }
        }

        public ApplicationInformation ApplicationInformation
        {
            get { return mApplicationInformation; }
        }

        public FrameworkSettingsCollection Settings
        {
            get { return mSettings; }
        }

        public GeneralAppSettings GeneralAppSettings
        {
            get { return mGeneralAppSettings; }
        }

        public EnvironmentSettings EnvironmentSettings
        {
            get { return mEnvironmentSettings; }
        }

        public EventManager EventManager
        {
            get { return mEventManager; }
        }

        public ApplicationEvents ApplicationEvents
        {
            get { return mApplicationEvents; }
        }

        public ServiceManager ServiceManager
        {
            get { return mServiceManager; }
        }

        public TransactionManager TransactionManager
        {
            get { return mTransactionManager; }
        }

        public CommandManager CommandManager
        {
            get { return mCommandManager; }
        }

        public ControlManager ControlManager
        {
            get { return mControlManager; }
        }

        public HotKeyManager HotKeyManager
        {
            get { return mHotKeyManager; }
        }

        public CommandLineManager CommandLineManager
        {
            get { return mCommandLineManager; }
            set { mCommandLineManager = value; }
        }

        public Documents Documents
        {
            get { return mDocuments; }
        }

        public Windows Windows
        {
            get { return mWindows; }
        }

        public Translators Translators
        {
            get { return mTranslators; }
        }

        public PlugIns PlugIns
        {
            get { return mPlugIns; }
        }

        public Clipboard Clipboard
        {
            get { return mClipboard; }
        }

        public AppCERManager AppCERManager
        {
            get
            {
                if (mAppCERManager == null)
                {
                    mAppCERManager = new AppCERManager(mApplicationInformation);
                }
                return mAppCERManager;
            }
        }

        /// <summary>
        /// The customer involvement program's opt-in, made on first use.
        /// </summary>
        public CIPManager CIPManager
        {
            get
            {
                if (mCIPManager == null)
                {
                    mCIPManager = new CIPManager();
                }
                return mCIPManager;
            }
        }

        /// <summary>
        /// The application menu, with the recent-files list.
        /// </summary>
        public Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenu ApplicationMenu
        {
            get { return mApplicationMenu; }
        }

        /// <summary>
        /// The quick access toolbar: the standard commands the plug-ins wire, and items beside them.
        /// </summary>
        public Autodesk.Catalyst.Components.Controls.Objects.QuickAccessToolBar QuickAccessToolBar
        {
            get { return mQuickAccessToolBar; }
        }

        /// <summary>
        /// The toolbars a host shows besides the ribbon, set by that host; null when it shows none,
        /// so that commands update only the quick access toolbar then.
        /// </summary>
        public Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IToolBarManager ToolBarManager { get; set; }

        /// <summary>
        /// Keeps the file another start of the program handed over, under the cookie of the
        /// WM_LAUNCH message that tells the main window to open it.
        /// </summary>
        public void AddLaunchInfo(int cookie, string path)
        {
            lock (mLaunchInfos)
            {
                mLaunchInfos[cookie] = path;
            }
        }

        /// <summary>
        /// The file handed over under the cookie, taken out of the launch information; null when
        /// there is none.
        /// </summary>
        public string TakeLaunchInfo(int cookie)
        {
            lock (mLaunchInfos)
            {
                string path;
                if (mLaunchInfos.TryGetValue(cookie, out path))
                {
                    mLaunchInfos.Remove(cookie);
                }
                return path;
            }
        }

        public string HelpNamespace
        {
            get { return mHelpNamespace; }
            set { mHelpNamespace = value; }
        }

        /// <summary>
        /// The text of the status bar; the client shows it.
        /// </summary>
        public string StatusBarText
        {
            get { return mStatusBarText; }
            set
            {
                mStatusBarText = value ?? string.Empty;
                if (mControlManager != null && mControlManager.StatusBar != null)
                {
                    mControlManager.StatusBar.Text = mStatusBarText;
                }
            }
        }

        #endregion

        #region Documents

        public Document ActiveDocument
        {
            get { return mActiveDocument; }
        }

        /// <summary>
        /// Makes the document the active one: the old one is told it is being deactivated and that
        /// it is, the new one that it is activated.
        /// </summary>
        public void SetActiveDocument(Document document)
        {
            if (mActiveDocument == document)
            {
                return;
            }
            Document oldDocument = mActiveDocument;
            if (oldDocument != null)
            {
                mEventManager.DocumentEvents.FireDocumentDeactivated(new DocumentEventContext(this, this, oldDocument, EventContextTiming.Before));
                mEventManager.DocumentEvents.FireDocumentDeactivated(new DocumentEventContext(this, this, oldDocument, EventContextTiming.After));
            }
            mActiveDocument = document;
            if (document != null)
            {
                document.Activate();
                mEventManager.DocumentEvents.FireDocumentActivated(new DocumentEventContext(this, this, document, EventContextTiming.After));
                // A document without a running interactor (but permanent ones) starts its default command (selecting).
                if (document.Interactors.ActiveInteractor == null || document.Interactors.ActiveInteractor.RequestPermanent())
                {
                    mEventManager.DocumentEvents.FireDocumentStartDefaultCommand(new DocumentEventContext(this, this, document));
                }
            }
        }

        #endregion

        #region Heartbeats

        /// <summary>
        /// Heartbeats (the idle timer that redraws and runs queued messages) are off while a long
        /// operation runs; calls nest.
        /// </summary>
        public void DisableHeartbeats()
        {
            mHeartbeatsDisabled++;
        }

        public void EnableHeartbeats()
        {
            if (mHeartbeatsDisabled > 0)
            {
                mHeartbeatsDisabled--;
            }
        }

        public bool HeartbeatsEnabled
        {
            get { return mHeartbeatsDisabled == 0; }
        }

        #endregion

        #region IApplication

        IDocument IApplication.ActiveDocument
        {
            get { return mActiveDocument; }
        }

        IPlugIns IApplication.PlugIns
        {
            get { return mPlugIns; }
        }

        IFrameworkSettingsCollection IApplication.Settings
        {
            get { return mSettings; }
        }

        IEventManager IApplication.EventManager
        {
            get { return mEventManager; }
        }

        IServiceManager IApplication.ServiceManager
        {
            get { return mServiceManager; }
        }

        public void AbortRender(bool bWait)
        {
            foreach (Window window in mWindows)
            {
                if (window.MessageQueue != null)
                {
                    window.MessageQueue.Clear();
                }
            }
        }

        #endregion

        #region IStorageProviderHost

        /// <summary>
        /// The open document that lives in the storage provider.
        /// </summary>
        public IDocument GetDocumentForStorageProvider(IStorageProvider storageProvider)
        {
            if (storageProvider == null)
            {
                return null;
            }
            foreach (Document document in mDocuments)
            {
                if (document._StorageProvider == storageProvider)
                {
                    return document;
                }
            }
            return null;
        }

        public IDocument GetDocumentForStorageObject(IStorageObject storageObject)
        {
            return storageObject == null ? null : GetDocumentForStorageProvider(storageObject.StorageProvider);
        }

        /// <summary>
        /// The storage of a file another document refers to: that of its open document, which is
        /// opened (hidden) when it is not open yet.
        /// </summary>
        public IStorageProvider Resolve(StorageProviderDescriptorFile descriptor)
        {
            Document document = mDocuments.OpenNative(descriptor.FileName, false);
            return document == null ? null : document._StorageProvider;
        }

        public IStorageProvider Resolve(IStorageProvider provider, StorageProviderDescriptorEmbeddedChildStorage descriptor)
        {
            Document document = mDocuments.OpenEmbedded(provider, descriptor);
            return document == null ? null : document._StorageProvider;
        }

        /// <summary>
        /// Puts the content of one storage into another as an embedded child storage.
        /// </summary>
        public void Embed(IStorageProvider source, IStorageProvider target)
        {
            IStorageProviderImports imports = target as IStorageProviderImports;
            if (imports != null)
            {
                imports.EmbedChildImport(source, EmbeddedStorageType.ComponentDefinition);
            }
        }

        public IStorageObject Copy(IStorageObject source)
        {
            return Copy(source, source.StorageProvider);
        }

        /// <summary>
        /// A copy of the object (and of what it owns), made by writing it out as a clone and
        /// reading it back.
        /// </summary>
        public IStorageObject Copy(IStorageObject source, IStorageProvider newProvider)
        {
            Autodesk.Catalyst.Components.Interfaces.Cloning.ClonePreparationContext preparation = new Autodesk.Catalyst.Components.Interfaces.Cloning.ClonePreparationContext();
            preparation.PrepareForCloning(source);
            MemoryStream image = new MemoryStream();
            Autodesk.Catalyst.Components.Storage.Binary.StorageContext context = new Autodesk.Catalyst.Components.Storage.Binary.StorageContext(new StorageProviderDescriptorMemory());
            context.Flags = StorageContextFlags.Clone;
            Autodesk.Catalyst.Components.Storage.Cloning.CloneStorageProvider writer = new Autodesk.Catalyst.Components.Storage.Cloning.CloneStorageProvider(
                (newProvider ?? source.StorageProvider) as Autodesk.Catalyst.Components.Storage.Binary.StorageProvider, context, new BinaryWriter(image), preparation);
            ((IStorageProvider)writer).SaveObject("Copy", source);
            writer.Close();
            image.Position = 0;
            context = new Autodesk.Catalyst.Components.Storage.Binary.StorageContext(new StorageProviderDescriptorMemory());
            context.Flags = StorageContextFlags.Clone;
            IStorageProvider reader = new Autodesk.Catalyst.Components.Storage.Cloning.CloneStorageProvider(context, new BinaryReader(image));
            return reader.LoadObject("Copy") as IStorageObject;
        }

        #endregion
    }
}
