/*
 * Keeps the application's event groups in one dictionary keyed by each group's UniqueIdentifier.
 * The constructor registers the framework's groups through Add. The typed properties look their
 * group up again by a fixed identifier string on every read, so a group added later under the same
 * identifier is what they return. Remove drops an entry only while it is still the same object,
 * and the indexer gives null for an unknown identifier. The in-place edit group is kept apart in
 * its own field and is not in the dictionary.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using IEvents = Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Holds every group of events of the application, each under its unique identifier. The
    /// framework's own groups are there from the start and have typed properties; plug-ins add
    /// their groups with Add and others find them by identifier.
    /// </summary>
    public class EventManager : IEventManager
    {
        #region Members

        private Application mApplication;
        /// <summary>
        /// One group per identifier; the keys are case-sensitive, because the default string
        /// comparer is used.
        /// </summary>
        private Dictionary<string, IEvents> mEvents = new Dictionary<string, IEvents>();

        #endregion

        public EventManager(Application application)
        {
            // Set before the groups are built, although each group receives the application
            // directly rather than through this manager.
            mApplication = application;
            Add(new DocumentEvents(application));
            Add(new MouseEvents(application));
            Add(new KeyboardEvents(application));
            Add(new WindowEvents(application));
            Add(new SelectionEvents(application));
            Add(new SavedSelectionEvents(application));
            Add(new ContextMenuEvents(application));
            Add(new DragAndDropEvents(application));
            Add(new ScopeEditEvents(application));
            Add(new SequenceEvents(application));
            Add(new SnapshotEvents(application));
            Add(new StoryboardEvents(application));
            Add(new ActionEvents(application));
            Add(new BackgroundEvents(application));
            Add(new PublishAreaEvents(application));
            Add(new MainFrameEvents(application));
            Add(new HeadsUpDisplayEvents(application));
            Add(new ManipulatorEvents(application));
            Add(new MessageQueueEvents(application));
            Add(new ToolTipEvents(application));
            Add(new AutomationEvents(application));
            Add(new StorageObjectEvents(application));
            Add(new TraitSystemEvents(application));
            Add(new EvaluationNetworkEvents(application));
            // Kept only in its field: Add, Remove and the indexer never see it, so
            // InPlaceEditEvents always returns this instance.
            mInPlaceEditEvents = new InPlaceEditEvents(application);
        }

        private InPlaceEditEvents mInPlaceEditEvents;

        public Application Application
        {
            get { return mApplication; }
        }

        #region IEventManager

        /// <summary>
        /// Adds a group; a later group with the same identifier replaces the earlier one.
        /// </summary>
        public void Add(IEvents events)
        {
            // Reading UniqueIdentifier of a null group throws NullReferenceException; a null
            // identifier makes the dictionary throw ArgumentNullException.
            mEvents[events.UniqueIdentifier] = events;
        }

        public void Remove(IEvents events)
        {
            IEvents registered;
            // Compares references, so removing a group that has since been replaced under its
            // identifier leaves the replacement in place; removing an unknown group does nothing.
            if (mEvents.TryGetValue(events.UniqueIdentifier, out registered) && registered == events)
            {
                mEvents.Remove(events.UniqueIdentifier);
            }
        }

        /// <summary>
        /// The group of the identifier, or null when there is none.
        /// </summary>
        public IEvents this[string uniqueidentifier]
        {
            get
            {
                IEvents events;
                // TryGetValue leaves events null when nothing is found, and that null is returned;
                // a null identifier still throws ArgumentNullException.
                mEvents.TryGetValue(uniqueidentifier, out events);
                return events;
            }
            set
            {
                // Stores under the given key without checking it against value.UniqueIdentifier. A
                // group stored under another key is then not found by Remove, which looks up the
                // group's own identifier. Null values are stored as given.
                mEvents[uniqueidentifier] = value;
            }
        }

        #endregion

        #region The framework's groups

        private T Get<T>(string uniqueIdentifier) where T : IEvents
        {
            // Null both when nothing is registered and when the registered group is of another
            // type; if a plug-in put a different group under Catalyst-Events-Mouse, MouseEvents
            // returns null.
            return this[uniqueIdentifier] as T;
        }

        public DocumentEvents DocumentEvents
        {
            // Each identifier here must match the UniqueIdentifier that its group reports, since
            // the constructor's Add keyed the group that way; otherwise the property returns null.
            get { return Get<DocumentEvents>("Catalyst-Events-Document"); }
        }

        public MouseEvents MouseEvents
        {
            get { return Get<MouseEvents>("Catalyst-Events-Mouse"); }
        }

        public KeyboardEvents KeyboardEvents
        {
            get { return Get<KeyboardEvents>("Catalyst-Events-Keyboard"); }
        }

        public WindowEvents WindowEvents
        {
            get { return Get<WindowEvents>("Catalyst-Events-Window"); }
        }

        public SelectionEvents SelectionEvents
        {
            get { return Get<SelectionEvents>("Catalyst-Events-Selection"); }
        }

        public SavedSelectionEvents SavedSelectionEvents
        {
            get { return Get<SavedSelectionEvents>("Catalyst-Events-SavedSelection"); }
        }

        public ContextMenuEvents ContextMenuEvents
        {
            get { return Get<ContextMenuEvents>("Catalyst-Events-ContextMenu"); }
        }

        public DragAndDropEvents DragAndDropEvents
        {
            get { return Get<DragAndDropEvents>("Catalyst-Events-DragAndDrop"); }
        }

        public ScopeEditEvents ScopeEditEvents
        {
            get { return Get<ScopeEditEvents>("Catalyst-Events-ScopeEdit"); }
        }

        public SequenceEvents SequenceEvents
        {
            get { return Get<SequenceEvents>("Catalyst-Events-Sequence"); }
        }

        public SnapshotEvents SnapshotEvents
        {
            get { return Get<SnapshotEvents>("Catalyst-Events-Snapshot"); }
        }

        public StoryboardEvents StoryboardEvents
        {
            get { return Get<StoryboardEvents>("Catalyst-Events-Storyboard"); }
        }

        public ActionEvents ActionEvents
        {
            get { return Get<ActionEvents>("Catalyst-Events-Action"); }
        }

        public BackgroundEvents BackgroundEvents
        {
            get { return Get<BackgroundEvents>("Catalyst-Events-Background"); }
        }

        public PublishAreaEvents PublishAreaEvents
        {
            get { return Get<PublishAreaEvents>("Catalyst-Events-PublishArea"); }
        }

        public MainFrameEvents MainFrameEvents
        {
            get { return Get<MainFrameEvents>("Catalyst-Events-MainFrame"); }
        }

        public HeadsUpDisplayEvents HeadsUpDisplayEvents
        {
            get { return Get<HeadsUpDisplayEvents>("Catalyst-Events-HeadsUpDisplay"); }
        }

        public ManipulatorEvents ManipulatorEvents
        {
            get { return Get<ManipulatorEvents>("Catalyst-Events-Manipulator"); }
        }

        public MessageQueueEvents MessageQueueEvents
        {
            get { return Get<MessageQueueEvents>("Catalyst-Events-MessageQueue"); }
        }

        public ToolTipEvents ToolTipEvents
        {
            get { return Get<ToolTipEvents>("Catalyst-Events-ToolTip"); }
        }

        public AutomationEvents AutomationEvents
        {
            get { return Get<AutomationEvents>("Catalyst-Events-Automation"); }
        }

        public InPlaceEditEvents InPlaceEditEvents
        {
            // Read from its field, not from the dictionary, unlike every other group here.
            get { return mInPlaceEditEvents; }
        }

        public StorageObjectEvents StorageObjectEvents
        {
            get { return Get<StorageObjectEvents>("Catalyst-Events-StorageObjects"); }
        }

        public TraitSystemEvents TraitSystemEvents
        {
            get { return Get<TraitSystemEvents>("Catalyst-Events-TraitSystem"); }
        }

        public EvaluationNetworkEvents EvaluationNetworkEvents
        {
            get { return Get<EvaluationNetworkEvents>("Catalyst-Events-EvaluationNetwork"); }
        }

        #endregion
    }
}
