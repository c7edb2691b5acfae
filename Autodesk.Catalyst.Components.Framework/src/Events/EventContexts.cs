using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// A snapshot is activated in or deactivated from the document.
    /// </summary>
    public class SnapshotEventContext : EventContext
    {
        private Snapshot mSnapshot;

        public SnapshotEventContext(Document document, object sender, Snapshot snapshot, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mSnapshot = snapshot;
        }

        public Snapshot Snapshot
        {
            get { return mSnapshot; }
        }
    }

    /// <summary>
    /// A storyboard is activated in or deactivated from the document.
    /// </summary>
    public class StoryboardEventContext : EventContext
    {
        private Storyboard mStoryboard;

        public StoryboardEventContext(Document document, object sender, Storyboard storyboard, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mStoryboard = storyboard;
        }

        public Storyboard Storyboard
        {
            get { return mStoryboard; }
        }
    }

    /// <summary>
    /// Editing within the scope of a snapshot begins, ends or is aborted. ClientDoTransaction
    /// tells the listeners that the sender records the transaction itself.
    /// </summary>
    public class ScopeEditEventContext : EventContext
    {
        private Snapshot mSnapshot;
        private bool mClientDoTransaction;

        public ScopeEditEventContext(Document document, object sender, Snapshot snapshot)
            : this(document, sender, snapshot, true, EventContextTiming.None)
        {
        }

        public ScopeEditEventContext(Document document, object sender, Snapshot snapshot, bool clientDoTransaction)
            : this(document, sender, snapshot, clientDoTransaction, EventContextTiming.None)
        {
        }

        public ScopeEditEventContext(Document document, object sender, Snapshot snapshot, bool clientDoTransaction, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mSnapshot = snapshot;
            mClientDoTransaction = clientDoTransaction;
        }

        public Snapshot Snapshot
        {
            get { return mSnapshot; }
        }

        public bool ClientDoTransaction
        {
            get { return mClientDoTransaction; }
        }
    }

    /// <summary>
    /// A heads-up display is added, removed or invalidated.
    /// </summary>
    public class HeadsUpDisplayEventContext : EventContext
    {
        private HeadsUpDisplay mHeadsUpDisplay;

        public HeadsUpDisplayEventContext(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay.Application, headsUpDisplay, EventContextTiming.None, headsUpDisplay.Document)
        {
            mHeadsUpDisplay = headsUpDisplay;
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get { return mHeadsUpDisplay; }
        }
    }

    /// <summary>
    /// Drag and drop of data from outside onto a window.
    /// </summary>
    public class DragAndDropEventContext : EventContext
    {
        private DragAndDropArgs mDragAndDropArgs;

        public DragAndDropEventContext(Application application, DragAndDropArgs args)
            : base(application, application)
        {
            mDragAndDropArgs = args;
        }

        public DragAndDropArgs DragAndDropArgs
        {
            get { return mDragAndDropArgs; }
        }
    }

    /// <summary>
    /// Drag and drop handed to the command of the active interactor.
    /// </summary>
    public class DragAndDropInteractorEventContext : DragAndDropEventContext
    {
        private Command mCommand;

        public DragAndDropInteractorEventContext(Application application, DragAndDropArgs args, Document document, Command command)
            : base(application, args)
        {
            mCommand = command;
        }

        public Command Command
        {
            get { return mCommand; }
        }

        /// <summary>
        /// The interactor that takes the drag, set by the listener that offers one.
        /// </summary>
        public InteractorForDragAndDrop Interactor
        {
            get { return mInteractor; }
            set { mInteractor = value; }
        }

        private InteractorForDragAndDrop mInteractor;
    }

    /// <summary>
    /// A manipulator is added to, removed from, suspended or resumed in a document.
    /// </summary>
    public class ManipulatorEventContext : EventContext
    {
        private Manipulator mManipulator;

        public ManipulatorEventContext(Application application, Document document, Manipulator manipulator)
            : base(application, manipulator, EventContextTiming.None, document)
        {
            mManipulator = manipulator;
        }

        public Manipulator Manipulator
        {
            get { return mManipulator; }
        }
    }

    /// <summary>
    /// An event of the main frame window.
    /// </summary>
    public class MainFrameEventContext : EventContext
    {
        private Form mMainFrame;

        public MainFrameEventContext(Application application, Form mainFrame)
            : base(application, mainFrame)
        {
            mMainFrame = mainFrame;
        }

        public Form MainFrame
        {
            get { return mMainFrame; }
        }
    }

    /// <summary>
    /// The automation browser asks for or reports a browser action.
    /// </summary>
    public class AutomationBrowserEventContext : EventContext
    {
        private object mData;

        public AutomationBrowserEventContext(Application application, object sender, object data)
            : base(application, sender)
        {
            mData = data;
        }

        public object Data
        {
            get { return mData; }
        }
    }

    /// <summary>
    /// The publish area of a document is created or resized.
    /// </summary>
    public class PublishAreaEventContext : EventContext
    {
        private PublishArea mPublishArea;

        public PublishAreaEventContext(Document document, object sender, PublishArea publishArea, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mPublishArea = publishArea;
        }

        public PublishArea PublishArea
        {
            get { return mPublishArea; }
        }
    }

    /// <summary>
    /// A saved selection set is added, removed, activated or refined.
    /// </summary>
    public class SavedSelectionSetEventContext : EventContext
    {
        private SavedSelection mSavedSelection;

        public SavedSelectionSetEventContext(Document document, object sender, SavedSelection savedSelection, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mSavedSelection = savedSelection;
        }

        public SavedSelection SavedSelection
        {
            get { return mSavedSelection; }
        }
    }

    /// <summary>
    /// An item is added to or removed from a saved selection.
    /// </summary>
    public class SavedSelectionEventContext : SavedSelectionSetEventContext
    {
        private Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject mPathedStorageObject;

        public SavedSelectionEventContext(Document document, object sender, SavedSelection savedSelection, Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject pathedStorageObject, EventContextTiming timing)
            : base(document, sender, savedSelection, timing)
        {
            mPathedStorageObject = pathedStorageObject;
        }

        public Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject PathedStorageObject
        {
            get { return mPathedStorageObject; }
        }
    }

    /// <summary>
    /// An action of a snapshot entry changes: the action before and after.
    /// </summary>
    public class ActionEventContext : EventContext
    {
        private SnapshotSequenceEntry mSnapshotSequenceEntry;
        private Autodesk.Catalyst.Components.Interfaces.Actions.Action mInitialAction;
        private Autodesk.Catalyst.Components.Interfaces.Actions.Action mFinalAction;

        public ActionEventContext(Document document, object sender, SnapshotSequenceEntry entry, Autodesk.Catalyst.Components.Interfaces.Actions.Action initialAction, Autodesk.Catalyst.Components.Interfaces.Actions.Action finalAction, EventContextTiming timing)
            : base(document.Application, sender, timing, document)
        {
            mSnapshotSequenceEntry = entry;
            mInitialAction = initialAction;
            mFinalAction = finalAction;
        }

        public SnapshotSequenceEntry SnapshotSequenceEntry
        {
            get { return mSnapshotSequenceEntry; }
        }

        public Autodesk.Catalyst.Components.Interfaces.Actions.Action InitialAction
        {
            get { return mInitialAction; }
        }

        public Autodesk.Catalyst.Components.Interfaces.Actions.Action FinalAction
        {
            get { return mFinalAction; }
        }
    }

    /// <summary>
    /// The position of a window changed.
    /// </summary>
    public class WindowPosEventContext : WindowEventContext
    {
        public WindowPosEventContext(Window window)
            : base(window)
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Asks the listeners for the contents of the tooltip of an item.
    /// </summary>
    public class ToolTipEventQueryContentsContext : EventContext
    {
        private object mItem;
        private object mContents;

        public ToolTipEventQueryContentsContext(Application application, object sender, object item)
            : base(application, sender)
        {
            mItem = item;
        }

        /// <summary>
        /// What the tooltip is for (a control, an item of a heads-up display).
        /// </summary>
        public object Item
        {
            get { return mItem; }
        }

        /// <summary>
        /// What the tooltip shows, set by a listener.
        /// </summary>
        public object Contents
        {
            get { return mContents; }
            set { mContents = value; }
        }
    }
}
