using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using FrameworkPlugIn = Autodesk.Catalyst.Components.Framework.PlugInImplementation.PlugIn;

namespace Tests.Framework
{
    public class TestInformation : ApplicationInformation
    {
        public override string Name { get { return "FrameworkTests"; } }
        public override string ShortName { get { return "Tests"; } }
        public override string CopyrightName { get { return string.Empty; } }
        public override string Trademarks { get { return string.Empty; } }
        public override int MajorVersion { get { return 1; } }
        public override int MinorVersion { get { return 0; } }
        public override int BuildVersion { get { return 0; } }
        public override int RevisionVersion { get { return 0; } }
        public override string ProductReleaseVersion { get { return "1.0"; } }
        public override string ProductNameInRegistry { get { return "Tests"; } }
        public override string ProductVersionInRegistry { get { return "1.0"; } }
        public override string ProductOnlineHelpAppID { get { return string.Empty; } }
        public override string ProductOnlineSearchAppID { get { return string.Empty; } }
        /// <summary>
        /// Null images mean there is no splash screen or about picture to show in a headless run.
        /// </summary>
        public override Image SplashScreen { get { return null; } }
        public override Image AboutImage { get { return null; } }
    }

    /// <summary>
    /// A sheet as the kinds of document have: the trait system a storyboard animates.
    /// </summary>
    public class TestSheet : Sheet
    {
        /// <summary>
        /// Used by TestDocumentFactory.Create when the framework builds a sheet from a registered
        /// type, as it does for the sheet of a document read back from a file.
        /// </summary>
        public TestSheet(IRegisteredTypeActivationContext context) : base(context) { }
        /// <summary>
        /// Used by TestDocument.OnInitializeNew to give a brand-new document its one sheet.
        /// </summary>
        public TestSheet(Document document) : base(document) { }
        // A new sheet starts in a state of its own, which the storyboard animates from.
        public override void InitializeNew() { TraitSystem.ActivateTraitLayer(new Snapshot(Document)); }
        /// <summary>
        /// Closing, drawing, fitting and updating are no-ops, and there is no edit context, so a
        /// sheet can exist without any view.
        /// </summary>
        public override void Close(EventTiming timing) { }
        public override void Draw(EventTiming timing) { }
        public override DocumentEditContext EditContext { get { return null; } }
        public override void Fit() { }
        public override void Update() { }
    }

    /// <summary>
    /// Selection and highlight sets only need a fixed identifier; everything else comes from the
    /// base classes.
    /// </summary>
    public class TestSelectionSet : SelectionSet
    {
        public TestSelectionSet(Application application, Document document) : base(application, document) { }
        public override string UniqueIdentifier { get { return "Tests-SelectionSet"; } }
    }

    public class TestHighlightSet : HighlightSet
    {
        public TestHighlightSet(Application application, Document document) : base(application, document) { }
        public override string UniqueIdentifier { get { return "Tests-HighlightSet"; } }
    }

    /// <summary>
    /// A kind of document: one sheet.
    /// </summary>
    public class TestDocument : Document
    {
        /// <summary>
        /// Both sets are made once in the constructor and handed out unchanged for the document's
        /// life.
        /// </summary>
        readonly SelectionSet mSelectionSet;
        readonly HighlightSet mHighlightSet;

        /// <summary>
        /// The context constructor serves both new and opened documents, so the sets are made here
        /// rather than in OnInitializeNew.
        /// </summary>
        public TestDocument(IRegisteredTypeActivationContext context) : base(context)
        {
            mSelectionSet = new TestSelectionSet(Application, this);
            mHighlightSet = new TestHighlightSet(Application, this);
        }

        public override SelectionSet SelectionSet { get { return mSelectionSet; } }
        public override HighlightSet HighlightSet { get { return mHighlightSet; } }

        /// <summary>
        /// Runs only for a new document; an opened one gets its sheet from the file through the
        /// factory, which the save-and-open test checks is again a TestSheet.
        /// </summary>
        protected override void OnInitializeNew()
        {
            AddSheet(new TestSheet(this));
        }
    }

    /// <summary>
    /// Singleton factory that teaches the registered type manager to build TestDocument and
    /// TestSheet; the static constructor of FrameworkTests registers Instance before any test runs.
    /// </summary>
    public class TestDocumentFactory : RegisteredTypeFactory
    {
        /// <summary>
        /// The document type id that NewDocument passes to Documents.Add; it must match the id
        /// registered for TestDocument below.
        /// </summary>
        public static readonly Guid DocumentType = new Guid("2f6a9c1e-7d43-4b8a-9e15-3c0d8b7f6a21");
        public static readonly TestDocumentFactory Instance = new TestDocumentFactory();
        readonly RegisteredTypes mTypes = new RegisteredTypes();

        /// <summary>
        /// Private so that Instance stays the only factory; the trailing 1 and 2 are the factory
        /// type identifiers that Create switches on.
        /// </summary>
        TestDocumentFactory()
        {
            mTypes.Register(this, typeof(TestDocument), 0UL, DocumentType, 1);
            mTypes.Register(this, typeof(TestSheet), 0UL, new Guid("8c1d5e7a-2b94-4f06-a3d1-6e5b0c9f7a42"), 2);
        }

        public override Guid UniqueIdentifier { get { return new Guid("51b7e0c3-9a2d-4e68-8f1b-0d4c6a3e9b57"); } }
        public override RegisteredTypes RegisteredTypes { get { return mTypes; } }

        /// <summary>
        /// Identifier 1 gives a TestDocument; any other value, in practice the sheet's 2, gives a
        /// TestSheet.
        /// </summary>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            if (registeredType.FactoryTypeIdentifier == 1)
            {
                return new TestDocument(context);
            }
            return new TestSheet(context);
        }
    }

    /// <summary>
    /// A window that draws nothing and picks only heads-up displays.
    /// </summary>
    public class TestWindow : Window
    {
        /// <summary>
        /// The window is made directly by the mouse test and given its document; the third base
        /// argument is passed as false.
        /// </summary>
        public TestWindow(Application application, Document document) : base(application, document, false) { }
        /// <summary>
        /// A plain auto-property, so the size is whatever was last set and no resize work is done.
        /// </summary>
        public override Size Size { get; set; }
        protected override void OnResize(EventTiming timing, Size size) { }
        protected override void OnDraw(EventTiming timing) { }
        protected override void OnPaint(EventTiming timing) { }
        protected override Bitmap OnDrawImage(EventTiming timing, int width, int height, DrawImageFlags flags, Stack<IImageRenderComplete> restore) { return null; }
        protected override Bitmap OnDrawImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restore) { return null; }
        protected override IRenderImage OnDrawRenderImage(EventTiming timing, int width, int height, int dpi, DrawImageFlags flags, Stack<IImageRenderComplete> restore) { return null; }
        protected override void OnRunAnalyses(int width, int height, Stack<IImageRenderComplete> restore) { }
        protected override void OnClose(EventTiming timing) { }
        protected override void OnInitializeVisualization(EventTiming timing) { }
        protected override void OnDeinitializeVisualization(EventTiming timing) { }
        /// <summary>
        /// Picking in the model finds nothing, so the only things the mouse can reach are the
        /// heads-up displays' items.
        /// </summary>
        protected override Selection OnSelect(WindowSelectionContext context) { return null; }
        protected override List<Selection> OnAreaSelect(AreaSelectionContext context) { return new List<Selection>(); }
        protected override void OnInitializeComponent(EventTiming timing, Control control) { }
        /// <summary>
        /// No control styles are turned on or off.
        /// </summary>
        protected override ControlStyles OnEnabledControlStyles() { return 0; }
        protected override ControlStyles OnDisabledControlStyles() { return 0; }
    }

    /// <summary>
    /// A display of one button, what happens to which it counts.
    /// </summary>
    public class TestDisplay : HeadsUpDisplay
    {
        /// <summary>
        /// The single item; tests read its counters to see what the mouse did.
        /// </summary>
        public readonly TestButton Button;
        /// <summary>
        /// The display's bounds span x from 10 to 60 and y from 10 to 30.
        /// </summary>
        public TestDisplay(Application application) : base(application) { Button = new TestButton(this); Bounds = new Rectangle(10, 10, 50, 20); }
        /// <summary>
        /// Hit testing is by x alone: at x 12 the button is hit, at x 40 nothing, so one display
        /// has a hot half and a dead half.
        /// </summary>
        public override HeadsUpDisplayItem GetHitItem(Point point) { return point.X < 25 ? Button : null; }
        public override void Draw(HeadsUpDisplayDrawContext context) { }
    }

    public class TestButton : HeadsUpDisplayItem
    {
        /// <summary>
        /// Highlights rises on highlight begin and falls on its end, so it reads 1 while the
        /// pointer is over the button and 0 after; Presses counts selection begins and Clicks
        /// counts clicks.
        /// </summary>
        public int Highlights, Presses, Clicks;
        public TestButton(HeadsUpDisplay display) : base(display) { }
        public override void OnHighlightBegin(PathedObject path) { Highlights++; }
        public override void OnHighlightEnd(PathedObject path) { Highlights--; }
        public override void OnSelectionBegin(PathedObject path) { Presses++; }
        public override void OnClick(PathedObject path) { Clicks++; }
    }

    /// <summary>
    /// Something of the model whose position a storyboard animates.
    /// </summary>
    public class Mover : StorageObject, ITraitOwner
    {
        readonly TraitDictionary mTraits;
        /// <summary>
        /// The trait the storyboard tests resolve through the sheet's trait layer stack to read the
        /// position shown; it starts at 0.
        /// </summary>
        public readonly PositionTrait Position;
        public Mover() : base(GlobalStorageProvider.Instance)
        {
            mTraits = new TraitDictionary(this);
            Position = new PositionTrait(this, 0f);
        }
        public TraitDictionary Traits { get { return mTraits; } }
        /// <summary>
        /// Returns null; the trait layers that animate the mover belong to the sheet, not to the
        /// mover.
        /// </summary>
        public TraitSystem TraitSystem { get { return null; } }
        public void OnTraitChanged(TraitChangedContext context) { }
    }

    /// <summary>
    /// Gives position traits a type with an id and a name, and a blend between two values.
    /// </summary>
    public class PositionTraitType : TraitType
    {
        public PositionTraitType() : base("Tests-Position", "Position") { }

        // Positions blend along the transition.
        public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
        {
            // When either end is missing the base type's interpolation decides the result.
            if (initialValue == null || finalValue == null)
            {
                return base.Interpolate(initialValue, finalValue, parameter);
            }
            float from = ((PositionTrait)initialValue).Value, to = ((PositionTrait)finalValue).Value;
            // Linear blend: from 10 to 20 at parameter 0.25 gives 10 + 10 × 0.25 = 12.5, owned by
            // the initial value's owner.
            return new PositionTrait(initialValue.Owner, (float)(from + (to - from) * parameter));
        }
    }

    public class PositionTrait : Trait<float>
    {
        /// <summary>
        /// One shared type instance serves every PositionTrait.
        /// </summary>
        static readonly TraitType gType = new PositionTraitType();
        public PositionTrait(ITraitOwner owner, float value) : base(owner, value) { }
        /// <summary>
        /// Copies keep the same owner and value.
        /// </summary>
        protected override Trait<float> newInstance() { return new PositionTrait(Owner, Value); }
        public override ITraitType Type { get { return gType; } }
    }

    /// <summary>
    /// All instances share one service type, but each draws a new Guid as its identifier, so two of
    /// them are distinct registrations of the same type.
    /// </summary>
    public class TestService : Service
    {
        public static readonly Guid Type = new Guid("7e3b1a95-4c2d-4f8e-b6a0-9d5c2e1f8a63");
        readonly Guid mId = Guid.NewGuid();
        public override Guid ServiceType { get { return Type; } }
        public override Guid UniqueIdentifier { get { return mId; } }
    }

    public class TestAdorner : Adorner
    {
        /// <summary>
        /// Built with a null argument to the base, and its begin and end do nothing, so it only
        /// serves as an entry in a document's adorner list.
        /// </summary>
        public TestAdorner() : base(null) { }
        protected override void OnBegin(Adorners adorners) { }
        protected override void OnEnd(Adorners adorners) { }
    }

    public class TestCommand : Command
    {
        /// <summary>
        /// Counts executions, which is how the hot-key test sees whether a key press reached the
        /// command.
        /// </summary>
        public int Runs;
        public TestCommand(Application application) : base(application) { }
        public override string UniqueIdentifier { get { return "Tests.Command"; } }
        protected override void OnExecute() { Runs++; }
    }

    /// <summary>
    /// Tests in one collection run one after another, which matters here since the application
    /// information, the registered factory, the plug-in events and user settings are process-wide.
    /// </summary>
    [Collection("Framework")]
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path for each test instance, named with a new Guid so
        /// concurrent or leftover runs do not collide.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "framework-" + Guid.NewGuid().ToString("N"));
        readonly Application mApplication;

        /// <summary>
        /// Runs once per process before the first test, so the process-wide application information
        /// and the factory registration happen exactly once.
        /// </summary>
        static FrameworkTests()
        {
            ApplicationInformation.Instance = new TestInformation();
            Singletons.RegisteredTypeManager.RegisterTypeFactory(TestDocumentFactory.Instance);
        }

        /// <summary>
        /// Plug-ins activated by this test, kept so Dispose can deactivate them.
        /// </summary>
        readonly List<PlugIn> mActivated = new List<PlugIn>();

        public FrameworkTests()
        {
            // The folder is created before anything writes to it; backup tests put their
            // OldVersions folder inside it.
            Directory.CreateDirectory(mFolder);
            mApplication = new Application(new TestInformation());
        }

        /// <summary>
        /// Ends the application before the plug-ins it used are deactivated, then removes the
        /// folder and all it holds.
        /// </summary>
        public void Dispose()
        {
            mApplication.OnApplicationEnd();
            mActivated.ForEach(plugIn => plugIn.Deactivate());
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Activates, as the program does at its start, the plug-ins that documents need: the
        /// interfaces' (storage and traits) and the framework's own.
        /// </summary>
        void ActivateCorePlugIns()
        {
            // The interfaces' plug-in goes first; this list order is what
            // TheFrameworkPlugInTakesBackTheHelpServiceItRegistered relies on when it takes index
            // 1 as the framework's.
            mActivated.Add(new PlugIn(mApplication, typeof(IPlugIn).Assembly, new Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn()));
            mActivated.Add(new PlugIn(mApplication, typeof(FrameworkPlugIn).Assembly, new FrameworkPlugIn()));
            // Activation follows list order, so the framework's plug-in finds the interfaces'
            // already active.
            mActivated.ForEach(plugIn => plugIn.Activate());
        }

        /// <summary>
        /// The folder the program's assemblies were built to (the test runner may run copies).
        /// </summary>
        static string BinFolder
        {
            // CodeBase is a file URI; LocalPath turns it into a path, and the directory of that
            // path is the folder searched for plug-ins.
            get { return Path.GetDirectoryName(new Uri(typeof(FrameworkPlugIn).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>
        /// Every test that needs a document calls this once, so the core plug-ins are activated
        /// once per test.
        /// </summary>
        Document NewDocument()
        {
            ActivateCorePlugIns();
            // The true argument goes with the expectation, checked in the save-and-open test, that
            // the new document becomes the active one.
            return mApplication.Documents.Add(TestDocumentFactory.DocumentType, true);
        }

        [Fact]
        public void PlugInsInTheBinFolderAreLoadedCachedAndActivatedReferencesFirst()
        {
            ((ApplicationSettings)mApplication.Settings[Autodesk.Catalyst.Components.Interfaces.Names.Settings.ApplicationSettings.UniqueIdentifier]).PlugInLocation = BinFolder;
            // The application must begin with a client before plug-ins are activated; a headless
            // client stands in for a user interface.
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            mApplication.PlugIns.ActivatePlugIns();

            string frameworkId = typeof(FrameworkPlugIn).Assembly.GetName().Name;
            // Plug-ins are keyed by their assembly's simple name.
            PlugIn framework = mApplication.PlugIns[frameworkId];
            Assert.True(framework.IsActive);
            // The framework's own plug-in registers its services when it is activated.
            Assert.NotNull(mApplication.ServiceManager.OnlineHelpService);

            // Referenced assemblies come first: the interfaces' plug-in before the framework's.
            Modules modules = new Modules();
            // Copies every loaded plug-in into a module list so its activation order can be worked
            // out apart from the manager.
            foreach (PlugIn plugIn in mApplication.PlugIns.Values)
            {
                modules.Add(plugIn);
            }
            modules.SortByActivationOrder();
            List<string> order = modules.Select(module => module.UniqueIdentifier).ToList();
            string interfacesId = typeof(IPlugIn).Assembly.GetName().Name;
            // IndexOf gives the position in the sorted order; the interfaces' plug-in, referenced
            // by the framework, must come earlier.
            Assert.True(order.IndexOf(interfacesId) < order.IndexOf(frameworkId));

            // What was learned is kept in the user settings for the next start.
            PlugInCache cache = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<PlugInCache>("PlugInCache");
            // The cache entry is found by the assembly's full name; Single also asserts there is
            // exactly one such entry.
            AssemblyInformation cached = cache.Assemblies.Single(assembly => assembly.FullName == typeof(FrameworkPlugIn).Assembly.FullName);
            // A valid entry is one that would be used at the next start rather than rescanned.
            Assert.True(cached.IsValid());
            Assert.Contains(cached.PlugIns, plugIn => plugIn.UniqueIdentifier == frameworkId);
        }

        [Fact]
        public void ANewDocumentIsSavedClosedAndOpenedAgainWithItsContents()
        {
            // Also activates the core plug-ins, which the document's settings and storage need.
            Document document = NewDocument();
            Assert.Same(document, mApplication.ActiveDocument);
            // Document settings are looked up by string keys; the cast fails if the key names a
            // different settings type.
            SnapshotDefaultSettings defaults = (SnapshotDefaultSettings)document.Settings["Catalyst-Settings-SnapshotDefaultSettings"];
            Snapshot snapshot = new Snapshot(document) { Duration = 2.5, DisplayName = "Start", Description = "The first view" };
            // Makes this snapshot's duration, name and description the document's defaults, which
            // are what get saved.
            defaults.SetAsDefault(snapshot);
            TransitionDefaultSettings transitionDefaults = (TransitionDefaultSettings)document.Settings["Catalyst-Settings-TransitionDefaultSettings"];
            transitionDefaults.SetAsDefault(new Transition(document) { Duration = 3, Acceleration = TransitionAcceleration.Linear });

            // Written inside the test's own folder so Dispose removes it.
            string file = Path.Combine(mFolder, "Saved.nov");
            document.Storage.SaveNative(file);
            document.Close();
            // Closing the only document leaves the collection empty, so the open below must really
            // read the file.
            Assert.Equal(0, mApplication.Documents.Count);

            // The document type stored in the file leads back through the registered factory to a
            // TestDocument.
            Document opened = mApplication.Documents.OpenNative(file, true);
            Assert.IsType<TestDocument>(opened);
            // An opened document takes its file's name as its display name.
            Assert.Equal("Saved.nov", opened.DisplayName);
            SnapshotDefaultSettings read = (SnapshotDefaultSettings)opened.Settings["Catalyst-Settings-SnapshotDefaultSettings"];
            Snapshot applied = new Snapshot(opened);
            // Applying the read defaults to a blank snapshot shows what was saved: 2.5, "Start"
            // and "The first view".
            read.ApplyDefault(applied);
            Assert.Equal(2.5, applied.Duration);
            Assert.Equal("Start", applied.DisplayName);
            Assert.Equal("The first view", applied.Description);
            Transition transition = new Transition(opened);
            ((TransitionDefaultSettings)opened.Settings["Catalyst-Settings-TransitionDefaultSettings"]).ApplyDefault(transition);
            // The transition defaults survive as well: duration 3 and linear acceleration.
            Assert.Equal(3, transition.Duration);
            Assert.Equal(TransitionAcceleration.Linear, transition.Acceleration);
            Assert.IsType<TestSheet>(opened.ActiveSheet);
            // Opening the same file again gives the open document.
            Assert.Same(opened, mApplication.Documents.OpenNative(file, true));
        }

        /// <summary>
        /// Builds the transaction before changing the duration, so it holds the value from before
        /// the change; then starts it and commits, making one undo step unless a multi-transaction
        /// is open.
        /// </summary>
        static void Change(TransactionManager manager, Document document, Transition transition, double duration)
        {
            TransactionForTransition transaction = new TransactionForTransition(manager, transition);
            transition.Duration = duration;
            manager.StartTransaction(document, transaction);
            transaction.Commit();
        }

        [Fact]
        public void UndoAndRedoGoOverNestedMultiTransactionsAsOneStep()
        {
            // The starting duration of 1 is what two undos must bring back.
            Document document = NewDocument();
            TransactionManager manager = mApplication.TransactionManager;
            Transition transition = new Transition(document) { Duration = 1 };

            // A step of its own, taking the duration from 1 to 2.
            Change(manager, document, transition, 2);
            // The outer group holds the change to 3 and the whole inner group with its changes to
            // 4 and 5.
            manager.StartMultiTransaction(document, "Outer");
            Change(manager, document, transition, 3);
            manager.StartMultiTransaction(document, "Inner");
            Change(manager, document, transition, 4);
            Change(manager, document, transition, 5);
            manager.EndMultiTransaction();
            manager.EndMultiTransaction();
            // Only the outer name is offered for undo; the inner group has no step of its own.
            Assert.Equal("Outer", manager.GetUndoTransactingUnitName());

            // One undo takes back 3, 4 and 5 together, leaving 2; the next takes back the first
            // step, leaving 1.
            manager.Undo();
            Assert.Equal(2, transition.Duration);
            manager.Undo();
            Assert.Equal(1, transition.Duration);
            // Two redos replay both steps, ending at 5, and the document counts as changed.
            manager.Redo();
            manager.Redo();
            Assert.Equal(5, transition.Duration);
            Assert.True(document.IsDirty());

            // A snapshot's changes, kept from before they were made until the commit.
            Snapshot snapshot = new Snapshot(document) { DisplayName = "Before", Duration = 1 };
            // Built before the snapshot is changed, so it holds "Before" and 1 for undo.
            TransactionForSnapshot forSnapshot = new TransactionForSnapshot(manager, snapshot);
            manager.StartTransaction(document, forSnapshot);
            snapshot.DisplayName = "After";
            snapshot.Duration = 4;
            forSnapshot.Commit();
            manager.Undo();
            Assert.Equal("Before", snapshot.DisplayName);
            Assert.Equal(1, snapshot.Duration);
            manager.Redo();
            Assert.Equal("After", snapshot.DisplayName);
        }

        [Fact]
        public void UndoAndRedoWithNoHistoryLeftDoNothing()
        {
            Document document = NewDocument();
            TransactionManager manager = mApplication.TransactionManager;
            Transition transition = new Transition(document) { Duration = 1 };
            // Commits 2 as the only step, which TruncateUndo then clears.
            Change(manager, document, transition, 2);
            manager.TruncateUndo();
            // With no history, undo and redo leave the duration at 2 rather than failing.
            manager.Undo();
            manager.Redo();
            Assert.Equal(2, transition.Duration);
        }

        [Fact]
        public void AnAbortedTransactionIsRevertedAndLeavesNoStepOpen()
        {
            Document document = NewDocument();
            TransactionManager manager = mApplication.TransactionManager;
            Transition transition = new Transition(document) { Duration = 1 };
            // Built while the duration is still 1; that held value is what the abort puts back.
            TransactionForTransition forTransition = new TransactionForTransition(manager, transition);
            transition.Duration = 2;
            manager.StartTransaction(document, forTransition);
            forTransition.Abort();
            Assert.Equal(1, transition.Duration);
            // An abort must not leave a multi-transaction open.
            Assert.False(manager.IsMultiTransaction());

            TestAdorner adorner = new TestAdorner();
            // The third argument lists the adorner as added; aborting reverses that addition.
            TransactionForAdorner forAdorner = new TransactionForAdorner(manager, new LinkedList<Adorner>(), new LinkedList<Adorner>(new Adorner[] { adorner }), document);
            // Added after the transaction was built, as a real change would be.
            document.Adorners.Add(adorner);
            manager.StartTransaction(document, forAdorner);
            forAdorner.Abort();
            Assert.False(document.Adorners.Contains(adorner));
            Assert.False(manager.IsMultiTransaction());

            // The next change is an undo step of its own.
            Change(manager, document, transition, 3);
            // The abandoned transactions left nothing in the history, so the next change is the
            // only undo item.
            Assert.Equal(1, manager.UndoItems.Count);
        }

        [Fact]
        public void ImplicitStepsInACommandCloseOnCommitAndUndoAsTheCommand()
        {
            Document document = NewDocument();
            TransactionManager manager = mApplication.TransactionManager;
            Transition transition = new Transition(document) { Duration = 1 };
            // Opens the command's group; each change below joins it as an implicit step.
            manager.StartMultiTransaction(document, "Command");
            for (int duration = 2; duration <= 3; ++duration)
            {
                TransactionForTransition transaction = new TransactionForTransition(manager, transition);
                transition.Duration = duration;
                // The true argument marks the transaction as implicit.
                manager.AddToMultiTransaction(transaction, true);
                // The commit closes the implicit step, yet the group stays the single undo item,
                // so the count stays 1 on both passes.
                transaction.Commit();
                // The commit closes the step, so each change is a step of its own.
                Assert.Equal(1, manager.UndoItems.Count);
            }
            manager.EndMultiTransaction();
            Assert.False(manager.IsMultiTransaction());
            Assert.Equal("Command", manager.GetUndoTransactingUnitName());
            // One undo takes back both changes, from 3 to 1, under the command's name.
            manager.Undo();
            Assert.Equal(1, transition.Duration);
        }

        [Fact]
        public void TraitsOfAnObjectDeletedInACommandAreBackWhenTheCommandAborts()
        {
            // The discarded removal leaves no traits lost.
            Document document = NewDocument();
            TransactionManager manager = mApplication.TransactionManager;
            // The sheet's root entry holds its storyboard and is the parent for new entries.
            StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
            Mover mover = new Mover();
            Snapshot snapshot = new Snapshot(document);
            // The snapshot keeps a position owned by the mover, so removing the mover should take
            // this trait out of the snapshot.
            snapshot.Add(new PositionTrait(mover, 10f));
            root.Storyboard.Sequence.AddSnapshotSequenceEntry(snapshot, root);

            manager.StartMultiTransaction(document, "Delete");
            // Moving the mover to Removing is what happens when it is deleted, while the "Delete"
            // group is open.
            mover._StorageChangeState(StorageObjectStates.Removing);
            Assert.DoesNotContain(snapshot, trait => trait.Owner == mover);
            // Undoes the open group and throws it away, which must put the mover's trait back in
            // the snapshot.
            manager.UndoAndDiscard();
            Assert.Contains(snapshot, trait => trait.Owner == mover);
        }

        [Fact]
        public void HatchingStylesThatDifferByARoundingErrorAreOneKey()
        {
            Document document = NewDocument();
            // In doubles 0.1 × 3 is 0.30000000000000004, not 0.3, and 0.1 × 7 is
            // 0.7000000000000001, not 0.7.
            HatchingStyle style = new HatchingStyle(document) { PatternId = "ANSI31", LineWeight = 0.1 * 3, Scale = 0.7 };
            HatchingStyle same = new HatchingStyle(document) { PatternId = "ANSI31", LineWeight = 0.3, Scale = 0.1 * 7 };
            // Equality must overlook such rounding errors, and the hash must agree, or the set
            // lookup below would miss.
            Assert.Equal(style, same);
            Assert.Contains(same, new HashSet<HatchingStyle> { style });
        }

        [Fact]
        public void SavingOverAFileKeepsOldVersionsByTheBackupRules()
        {
            string file = Path.Combine(mFolder, "Plan.nov");
            string oldVersions = Path.Combine(mFolder, "OldVersions");
            // The backup state is changed in place, so each rule set below takes effect at the
            // next save.
            GeneralAppSettings.FileBackupState backup = mApplication.GeneralAppSettings.mFileBackupState;
            // Counts the files in OldVersions, or 0 while the folder does not exist yet.
            Func<int> kept = () => Directory.Exists(oldVersions) ? Directory.GetFiles(oldVersions).Length : 0;

            // A limit of 0 turns old versions off: the save reports false and no folder is made.
            backup.MaxFileNumber = 0;
            File.WriteAllText(file, "v1");
            Assert.False(FileHandleUtil.SaveOldVersion(mApplication, file, 1));
            Assert.Equal(0, kept());

            backup.MaxFileNumber = 2;
            // With a limit of 2, saving versions 1, 2 and 3 keeps only the newest two, 0002 and
            // 0003.
            for (ushort version = 1; version <= 3; version++)
            {
                File.WriteAllText(file, "v" + version);
                Assert.True(FileHandleUtil.SaveOldVersion(mApplication, file, version));
            }
            // The count is held: the oldest went.
            Assert.Equal(2, kept());
            // Old versions are named with the file name, a four-digit version and the extension,
            // so version 1 is Plan.0001.nov.
            Assert.False(File.Exists(Path.Combine(oldVersions, "Plan.0001.nov")));

            // A limit of -1 lifts the count limit, so saving version 4 brings the count to 3.
            backup.MaxFileNumber = -1;
            File.WriteAllText(file, "v4");
            FileHandleUtil.SaveOldVersion(mApplication, file, 4);
            Assert.Equal(3, kept());

            // Over the capacity the oldest go, but the newest is always kept.
            backup.MaxCapacity_Megabytes = 0;
            File.WriteAllText(file, "v5");
            FileHandleUtil.SaveOldVersion(mApplication, file, 5);
            Assert.Equal(new[] { "Plan.0005.nov" }, Directory.GetFiles(oldVersions).Select(Path.GetFileName).ToArray());

            string current;
            int version5;
            // Reads the version back from the name of an old-version file.
            Assert.True(FileHandleUtil.IsOldVersionOf(Path.Combine(oldVersions, "Plan.0005.nov"), out current, out version5));
            Assert.Equal(5, version5);

            // Restoring puts the old version back in place of the current file, which is kept as
            // the newest old version.
            backup.MaxCapacity_Megabytes = -1;
            File.WriteAllText(file, "v6");
            int restored;
            // Restoring saves the current "v6" as Plan.0006.nov before copying the "v5" version
            // back in place of the file.
            Assert.True(FileHandleUtil.RestoreOldVersion(Path.Combine(oldVersions, "Plan.0005.nov"), out current, out restored));
            Assert.Equal("v5", File.ReadAllText(file));
            Assert.Equal("v6", File.ReadAllText(Path.Combine(oldVersions, "Plan.0006.nov")));
        }

        [Fact]
        public void RestoringTheOldestVersionAtTheLimitKeepsIt()
        {
            // The save's cleanup keeps the very version being restored.
            string file = Path.Combine(mFolder, "Plan.nov");
            string oldVersions = Path.Combine(mFolder, "OldVersions");
            // After the three saves, OldVersions holds 0002 and 0003, with 0002 the oldest.
            mApplication.GeneralAppSettings.mFileBackupState.MaxFileNumber = 2;
            for (ushort version = 1; version <= 3; version++)
            {
                File.WriteAllText(file, "v" + version);
                FileHandleUtil.SaveOldVersion(mApplication, file, version);
            }
            File.WriteAllText(file, "v4");

            string current;
            int restored;
            // Saving "v4" as 0004 would go over the limit of 2 and make 0002 the oldest to go, yet
            // it must survive long enough to be restored.
            Assert.True(FileHandleUtil.RestoreOldVersion(Path.Combine(oldVersions, "Plan.0002.nov"), out current, out restored));
            Assert.Equal("v2", File.ReadAllText(file));
            Assert.Equal("v4", File.ReadAllText(Path.Combine(oldVersions, "Plan.0004.nov")));
        }

        [Fact]
        public void RestoringWithBackupsTurnedOffStillKeepsTheCurrentFile()
        {
            string file = Path.Combine(mFolder, "Plan.nov");
            string oldVersions = Path.Combine(mFolder, "OldVersions");
            // The old version is made while there is no limit; backups are turned off only before
            // the restore.
            mApplication.GeneralAppSettings.mFileBackupState.MaxFileNumber = -1;
            File.WriteAllText(file, "v1");
            FileHandleUtil.SaveOldVersion(mApplication, file, 1);
            File.WriteAllText(file, "v2");
            mApplication.GeneralAppSettings.mFileBackupState.MaxFileNumber = 0;

            string current;
            int restored;
            // Even with backups off, the current "v2" must be kept as Plan.0002.nov.
            Assert.True(FileHandleUtil.RestoreOldVersion(Path.Combine(oldVersions, "Plan.0001.nov"), out current, out restored));
            Assert.Equal("v1", File.ReadAllText(file));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(oldVersions, "Plan.0002.nov")));
        }

        [Fact]
        public void RecentFilesAreAddedPinnedWrittenAndReadBack()
        {
            // Pinned entries outlive the list's length, so a list left by earlier runs is cleared first.
            File.Delete(Path.Combine(Configuration.UserSettingsLocation.FullName, Configuration.MRUFileName + ".xml"));
            // A separate instance is used for writing and for reading, so the values checked come
            // from the file.
            MostRecentlyUsed mru = new MostRecentlyUsed();
            string first = Path.Combine(mFolder, "First.nov");
            string second = Path.Combine(mFolder, "Second.nov");
            // Real files are created, since entries for files that do not exist may be left out.
            File.WriteAllText(first, "1");
            File.WriteAllText(second, "2");
            mru.AddMRUEntry(first);
            mru.AddMRUEntry(second);
            // Toggles the pin state, so the first entry goes from unpinned to pinned.
            mru.ChangeEntryPinState(first);
            Assert.True(mru.WriteMRUListToFile());

            MostRecentlyUsed reread = new MostRecentlyUsed();
            IMRUList list = reread.ReadMRUList();
            Assert.True(reread.GetMRUEntryByFileName(first).Pinned);
            Assert.False(reread.GetMRUEntryByFileName(second).Pinned);
            // At least the two entries added here must be read back.
            Assert.True(list.Count >= 2);
        }

        [Fact]
        public void TheCommandLineGivesSwitchesAndTheFileToOpen()
        {
            string file;
            // A command line comes whole, the program first.
            CommandLineManager commandLine = new CommandLineManager(new[] { "Novastar.exe", "/NoLogo", "-NoEULA", "/tmp/Part.nov" });
            Assert.True(commandLine.HideSplashScreen);
            Assert.True(commandLine.HideEULA);
            // Reports that user options were given.
            Assert.True(commandLine.UserOptions());
            Assert.True(commandLine.GetFileToOpen(out file));
            Assert.Equal("/tmp/Part.nov", file);

            // A second copy of the program hands its command line to the running one.
            Assert.True(commandLine.ReInitializeWithNewCommandLine(new[] { commandLine.Parser.ApplicationName, "A.nov", "B.nov" }));
            // Switches from the first command line do not carry over.
            Assert.False(commandLine.HideSplashScreen);
            // The test expects a false result and the first of the two files, "A.nov", to be given
            // out.
            Assert.False(commandLine.GetFileToOpen(out file));
            Assert.Equal("A.nov", file);
            // An unknown switch makes the new command line rejected.
            Assert.False(commandLine.ReInitializeWithNewCommandLine(new[] { "Novastar.exe", "/Unknown" }));
        }

        [Fact]
        public void HotKeysRunTheirCommandUnlessSuspended()
        {
            // The application is begun before commands and keys are wired up.
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            TestCommand command = new TestCommand(mApplication);
            mApplication.CommandManager.Commands.Add(command);
            HotKeyManager hotKeys = mApplication.HotKeyManager;
            // Binds Ctrl+T to the command by its identifier, firing on key press.
            hotKeys.Add(command.UniqueIdentifier, Keys.Control | Keys.T, HotKeyMode.PressMode);
            // The binding is shown as text as "Control+T".
            Assert.Equal("Control+T", hotKeys.GetHotkey(command.UniqueIdentifier));
            Assert.Equal(command.UniqueIdentifier, hotKeys.HotKeyAssignments[Keys.Control | Keys.T].CommandId);

            KeyboardEvents keyboard = mApplication.EventManager.KeyboardEvents;
            // A document is opened before keys are fired; the result is not needed.
            NewDocument();
            hotKeys.Suspend();
            // The test object itself is passed as the sender of the key event.
            keyboard.FireKeyDown(new KeyboardEventContext(mApplication, this, new KeyEventArgs(Keys.Control | Keys.T)));
            // Suspended hot keys pass the press by, so the command does not run.
            Assert.Equal(0, command.Runs);
            hotKeys.Resume();
            keyboard.FireKeyDown(new KeyboardEventContext(mApplication, this, new KeyEventArgs(Keys.Control | Keys.T)));
            // Resumed, the same press runs the command once.
            Assert.Equal(1, command.Runs);
            // Removing by key reports that a binding was there.
            Assert.True(hotKeys.Remove(Keys.Control | Keys.T));
        }

        [Fact]
        public void TheFrameworkPlugInTakesBackTheHelpServiceItRegistered()
        {
            ActivateCorePlugIns();
            // Index 1 is the framework's plug-in, since ActivateCorePlugIns adds the interfaces'
            // first.
            PlugIn framework = mActivated[1];
            Assert.NotNull(mApplication.ServiceManager.OnlineHelpService);
            framework.Deactivate();
            // Deactivation takes back the help service the plug-in registered, and activating it
            // again brings the service back.
            Assert.Null(mApplication.ServiceManager.OnlineHelpService);
            framework.Activate();
            Assert.NotNull(mApplication.ServiceManager.OnlineHelpService);
        }

        [Fact]
        public void TheLastRegisteredServiceOfATypeIsTheOneFound()
        {
            ServiceManager services = mApplication.ServiceManager;
            TestService first = new TestService();
            TestService second = new TestService();
            // No service of this type exists before the test registers one.
            Assert.Null(services.GetService(TestService.Type));
            services.RegisterService(first);
            services.RegisterService(second);
            // Two services of one type can be registered at once; lookup by type gives the later
            // one.
            Assert.Same(second, services.GetService(TestService.Type));
            services.UnregisterService(second);
            // Unregistering the later one makes the earlier one the answer again.
            Assert.Same(first, services.GetService(TestService.Type));
            // The framework's own application service is there from the start.
            Assert.NotNull(services.ApplicationService);
        }
    
        [Fact]
        public void AStoryboardPlaysPausesResumesAndStopsThroughItsSnapshots()
        {
            Document document = NewDocument();
            // Positions are read through this sheet's trait layer stack, which is where playback
            // puts the blended values.
            SheetTraitSystem traitSystem = document.ActiveSheet.TraitSystem;
            Mover mover = new Mover();
            Storyboard storyboard = document.ActiveSheet.StoryboardSequenceEntry.Storyboard;
            Snapshot snapshot = null;
            // Each pass adds a snapshot with the mover at 10 or 20, followed by a transition of
            // 0.3; after the loop, snapshot holds the second one.
            foreach (float position in new[] { 10f, 20f })
            {
                snapshot = new Snapshot(document);
                snapshot.Add(new PositionTrait(mover, position));
                storyboard.Sequence.AddSnapshotSequenceEntry(snapshot, document.ActiveSheet.StoryboardSequenceEntry);
                storyboard.Sequence.AddTransitionSequenceEntry(0.3, document.ActiveSheet.StoryboardSequenceEntry);
            }
            StoryboardPlaybackManager playback = storyboard.StoryboardPlaybackManager;
            // Resolves the mover's position through every active trait layer, giving the value
            // currently shown.
            Func<float> shown = () => ((Trait<float>)traitSystem.TraitLayerStack.Resolve(mover.Position)).Value;

            // The transition to the second snapshot is paused once it is under way.
            Snapshot second = snapshot;
            // Fires on each blend step; the test pauses only when heading for the second snapshot
            // with the parameter strictly between 0 and 1, so the pause falls mid-way.
            TraitSystemInterpolatedEventHandler pauseOnSecond = context =>
            {
                TraitInterpolationContext interpolation = context.InterpolationContext;
                if (interpolation.FinalState == second && interpolation.Parameter > 0 && interpolation.Parameter < 1)
                {
                    playback.Pause();
                }
            };
            // The interfaces' plug-in holds the trait system events as a static field.
            TraitSystemEvents traitEvents = Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn.gTraitSystemEvents;
            traitEvents.OnTraitLayerInterpolated += pauseOnSecond;
            // Playback runs to completion or to the pause within this call, so the handler can be
            // removed right after and the state checked.
            playback.Play(storyboard);
            traitEvents.OnTraitLayerInterpolated -= pauseOnSecond;
            Assert.True(playback.IsPaused);
            Assert.False(playback.IsPlaying);
            // Paused mid-transition, the position lies between 10 and 20 and is not yet 20.
            Assert.InRange(shown(), 10f, 20f);
            Assert.NotEqual(20f, shown());

            // Resumed, it goes on to the last snapshot and ends there.
            playback.Play(storyboard);
            Assert.False(playback.IsPaused);
            Assert.False(playback.IsPlaying);
            Assert.Equal(20f, shown());

            // Stopped, it starts again from the first snapshot.
            playback.Stop();
            playback.Play(storyboard);
            // After Stop, a new Play runs from the first snapshot to the end, so the shown
            // position is again 20.
            Assert.Equal(20f, shown());
        }

        [Fact]
        public void AStoryboardPlaysThroughABlockAndResumesInItWhereItWasPaused()
        {
            // A block is played, and playback does not stay stuck playing.
            Document document = NewDocument();
            SheetTraitSystem traitSystem = document.ActiveSheet.TraitSystem;
            Mover mover = new Mover();
            StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
            Storyboard storyboard = root.Storyboard;
            // Makes a snapshot that places the mover at the given position.
            Func<float, Snapshot> at = position =>
            {
                Snapshot made = new Snapshot(document);
                made.Add(new PositionTrait(mover, position));
                return made;
            };
            storyboard.Sequence.AddSnapshotSequenceEntry(at(10f), root);
            storyboard.Sequence.AddTransitionSequenceEntry(0.3, root);
            // A nested storyboard entry named "Block", added under the root after the first
            // snapshot and its transition.
            StoryboardSequenceEntry block = storyboard.Sequence.AddStoryboardSequenceEntry("Block", root);
            Snapshot second = at(20f), third = at(30f);
            // The block holds the snapshots at 20 and 30, each followed by a 0.3 transition.
            foreach (Snapshot snapshot in new[] { second, third })
            {
                block.Storyboard.Sequence.AddSnapshotSequenceEntry(snapshot, block);
                block.Storyboard.Sequence.AddTransitionSequenceEntry(0.3, block);
            }
            StoryboardPlaybackManager playback = storyboard.StoryboardPlaybackManager;
            Func<float> shown = () => ((Trait<float>)traitSystem.TraitLayerStack.Resolve(mover.Position)).Value;

            // Paused on the way to the block's last snapshot, it goes on to it when resumed.
            List<TraitLayer> targets = new List<TraitLayer>();
            bool paused = false;
            // The flag limits the pause to the first mid-way step toward the third snapshot, since
            // the handler stays attached through the resume.
            TraitSystemInterpolatedEventHandler pauseOnThird = context =>
            {
                TraitInterpolationContext interpolation = context.InterpolationContext;
                targets.Add(interpolation.FinalState);
                if (interpolation.FinalState == third && interpolation.Parameter > 0 && interpolation.Parameter < 1 && !paused)
                {
                    paused = true;
                    playback.Pause();
                }
            };
            TraitSystemEvents traitEvents = Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn.gTraitSystemEvents;
            traitEvents.OnTraitLayerInterpolated += pauseOnThird;
            playback.Play(storyboard);
            Assert.True(playback.IsPaused);
            // Paused between the block's two snapshots, the shown position lies between 20 and 30.
            Assert.InRange(shown(), 20f, 30f);
            // Cleared so targets holds only what is blended toward after resuming.
            targets.Clear();
            playback.Play(storyboard);
            traitEvents.OnTraitLayerInterpolated -= pauseOnThird;
            Assert.False(playback.IsPlaying);
            Assert.Equal(30f, shown());
            // Resuming inside the block must not go back to its first snapshot, so the second is
            // never a target again.
            Assert.DoesNotContain(second, targets);
        }

        [Fact]
        public void ASnapshotAddedAfterAnotherGoesRightAfterItOrAfterItsTransition()
        {
            Document document = NewDocument();
            StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
            Sequence sequence = root.Storyboard.Sequence;
            // With only the parent given, entries are added at the end: first, then last.
            SnapshotSequenceEntry first = sequence.AddSnapshotSequenceEntry(new Snapshot(document), root);
            SnapshotSequenceEntry last = sequence.AddSnapshotSequenceEntry(new Snapshot(document), root);

            // Placed right after last, which is at the end, so afterLast ends the sequence.
            SnapshotSequenceEntry afterLast = sequence.AddSnapshotSequenceEntry(new Snapshot(document), last, root);
            // Placed right after first, ahead of last.
            SnapshotSequenceEntry afterFirst = sequence.AddSnapshotSequenceEntry(new Snapshot(document), first, root);
            // A transition added after afterFirst follows it directly.
            TransitionSequenceEntry transition = sequence.AddTransitionSequenceEntry(0.3, afterFirst, root);
            // A snapshot added after afterFirst goes after the transition that follows it, not
            // between the two.
            SnapshotSequenceEntry afterTransition = sequence.AddSnapshotSequenceEntry(new Snapshot(document), afterFirst, root);

            // The expected order is first, afterFirst, transition, afterTransition, last,
            // afterLast.
            Assert.Equal(new SequenceEntry[] { first, afterFirst, transition, afterTransition, last, afterLast }, sequence.ToArray());
        }

        [Fact]
        public void AnEntryWithoutAParentLeavesTheOthersNumberedOnRemove()
        {
            Document document = NewDocument();
            StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
            Sequence sequence = root.Storyboard.Sequence;
            // The first entry gets a null parent; the next two have the root as parent.
            sequence.AddSnapshotSequenceEntry(new Snapshot(document), null);
            SnapshotSequenceEntry second = sequence.AddSnapshotSequenceEntry(new Snapshot(document), root);
            SnapshotSequenceEntry third = sequence.AddSnapshotSequenceEntry(new Snapshot(document), root);

            // Removing the middle entry renumbers the ones after it.
            sequence.Remove(second);

            // The third entry moves up to "2", so the entry without a parent still counts as the
            // first.
            Assert.Equal("2", third.Number);
        }

        [Fact]
        public void TheMouseHighlightsPressesAndClicksTheItemsOfHeadsUpDisplays()
        {
            // The application is begun so mouse events are routed.
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            Document document = NewDocument();
            TestWindow window = new TestWindow(mApplication, document);
            TestDisplay display = new TestDisplay(mApplication);
            // The display is attached to the window, so mouse events on that window reach its
            // items.
            window.HeadsUpDisplays.Add(display);
            MouseEvents mouse = mApplication.EventManager.MouseEvents;
            // Builds a mouse event for the window at the given x, always at y 15, with one click
            // and no wheel movement.
            Func<MouseButtons, int, MouseEventContext> at = (button, x) => new MouseEventContext(mApplication, window, new MouseEventArgs(button, 1, x, 15, 0));

            // At x 12 the display's hit test gives the button, which becomes the active item and
            // is highlighted.
            mouse.FireMouseMove(at(MouseButtons.None, 12));
            Assert.Same(display.Button, display.ActiveItem);
            Assert.Equal(1, display.Button.Highlights);
            // Moving to x 40 hits nothing, so the active item is cleared and the highlight ends.
            mouse.FireMouseMove(at(MouseButtons.None, 40));
            Assert.Null(display.ActiveItem);
            Assert.Equal(0, display.Button.Highlights);

            // Pressing at 12 and letting go at 13 stays on the button, so it counts as one press
            // and one click.
            mouse.FireMouseDown(at(MouseButtons.Left, 12));
            mouse.FireMouseUp(at(MouseButtons.Left, 13));
            Assert.Equal(1, display.Button.Presses);
            Assert.Equal(1, display.Button.Clicks);
            // Let go elsewhere, it is no click.
            mouse.FireMouseDown(at(MouseButtons.Left, 12));
            mouse.FireMouseUp(at(MouseButtons.Left, 100));
            Assert.Equal(2, display.Button.Presses);
            Assert.Equal(1, display.Button.Clicks);
        }
    }
}
