/*
 * Holds five event dispatchers for model changes: cameras, component instances, parts lists,
 * images and table masters. Each keeps one private delegate field per event; subscribing and
 * unsubscribing go through the base class's IncrementListeners and DecrementListeners, and the
 * result is cast back to the field's handler type. A Fire method calls the field's listeners only
 * when at least one is attached and the dispatcher is Enabled, and does nothing otherwise. Each
 * class reports a fixed UniqueIdentifier.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Camera events: a camera changed (after EndChange), and a camera operation such as an orbit
    /// or a zoom began or ended.
    /// </summary>
    public class CameraEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// The name under which the event manager holds these events.
        /// </summary>
        public const string kDispatcherId = "Catalyst-Events-Camera";

        /// <summary>
        /// One delegate per event; each is null until the first listener is added, which is the
        /// state the Fire methods test for.
        /// </summary>
        private CameraEventContextHandler mOnCameraEventChange;
        private CameraEventContextHandler mOnCameraEventOperationBegin;
        private CameraEventContextHandler mOnCameraEventOperationEnd;

        /// <summary>
        /// The application is handed to the base class and nothing else is set up, so all delegate
        /// fields start null.
        /// </summary>
        public CameraEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Left empty because each Fire method reads Enabled itself; nothing here clears the
        /// delegate fields when the dispatcher is disabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            // Returns the public constant, so other code can name this dispatcher without needing
            // an instance.
            get { return kDispatcherId; }
        }

        public event CameraEventContextHandler OnCameraEventChange
        {
            // The field is replaced by whatever the base method returns, and that value is what
            // FireCameraChange later invokes.
            add { mOnCameraEventChange = (CameraEventContextHandler)IncrementListeners(mOnCameraEventChange, value); }
            remove { mOnCameraEventChange = (CameraEventContextHandler)DecrementListeners(mOnCameraEventChange, value); }
        }

        public event CameraEventContextHandler OnCameraEventOperationBegin
        {
            // Each event has its own add and remove pair; removing a handler from one event leaves
            // the same handler attached to the other events.
            add { mOnCameraEventOperationBegin = (CameraEventContextHandler)IncrementListeners(mOnCameraEventOperationBegin, value); }
            remove { mOnCameraEventOperationBegin = (CameraEventContextHandler)DecrementListeners(mOnCameraEventOperationBegin, value); }
        }

        public event CameraEventContextHandler OnCameraEventOperationEnd
        {
            // Add and remove for the end event mirror those of the begin event, on a field of its
            // own.
            add { mOnCameraEventOperationEnd = (CameraEventContextHandler)IncrementListeners(mOnCameraEventOperationEnd, value); }
            remove { mOnCameraEventOperationEnd = (CameraEventContextHandler)DecrementListeners(mOnCameraEventOperationEnd, value); }
        }

        public void FireCameraChange(CameraEventContext context)
        {
            // A context fired while the dispatcher is disabled is dropped, not queued, so a
            // listener never sees a change that happened during that time.
            if (mOnCameraEventChange != null && this.Enabled)
            {
                // Calls every attached listener in the order they were added; if one throws, the
                // later ones are skipped and the exception reaches the caller of FireCameraChange.
                mOnCameraEventChange(context);
            }
        }

        public void FireCameraOperationBegin(CameraEventContext context)
        {
            // Begin and end are separate events and no pairing is kept here; a listener that
            // tracks an operation must match them itself, and a disable between the two can drop
            // either one.
            if (mOnCameraEventOperationBegin != null && this.Enabled)
            {
                mOnCameraEventOperationBegin(context);
            }
        }

        public void FireCameraOperationEnd(CameraEventContext context)
        {
            // Fires only the end listeners; it does not check that a begin was fired for the same
            // operation.
            if (mOnCameraEventOperationEnd != null && this.Enabled)
            {
                mOnCameraEventOperationEnd(context);
            }
        }
    }

    /// <summary>
    /// Component instance events: an instance was added or removed, its visibility, bodies, source
    /// file state or transform changed, or the initial visibility of its trail was asked for.
    /// </summary>
    public class ComponentInstanceEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// The name under which the event manager holds these events.
        /// </summary>
        public const string COMPONENT_INSTANCE_EVENT_SERVICE_NAME = "Catalyst-Events-ComponentInstance";

        /// <summary>
        /// Six events share ComponentInstanceEventContextHandler and ComponentInstanceEventContext;
        /// only the trail visibility event uses the pathed handler and context types.
        /// </summary>
        private ComponentInstanceEventContextHandler mOnAdded;
        private ComponentInstanceEventContextHandler mOnRemoved;
        private ComponentInstanceEventContextHandler mOnVisibilityChanged;
        private ComponentInstanceEventContextHandler mOnBodiesChanged;
        private ComponentInstanceEventContextHandler mOnSourceFileStateChanged;
        private ComponentInstanceEventContextHandler mOnTransformChanged;
        private PathedComponentInstanceEventContextHandler mOnTrailVisibilityInitialValue;

        public ComponentInstanceEvents(Application application)
            : base(application)
        {
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Reports the public COMPONENT_INSTANCE_EVENT_SERVICE_NAME constant, as CameraEvents does
        /// with kDispatcherId.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return COMPONENT_INSTANCE_EVENT_SERVICE_NAME; }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventAdded
        {
            // Each add assigns the base method's result back to the field, and that value is what
            // the matching Fire method invokes.
            add { mOnAdded = (ComponentInstanceEventContextHandler)IncrementListeners(mOnAdded, value); }
            remove { mOnAdded = (ComponentInstanceEventContextHandler)DecrementListeners(mOnAdded, value); }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventRemoved
        {
            // Removal assigns the base method's result back in the same way; what happens when
            // removing a handler that was never added is left to DecrementListeners.
            add { mOnRemoved = (ComponentInstanceEventContextHandler)IncrementListeners(mOnRemoved, value); }
            remove { mOnRemoved = (ComponentInstanceEventContextHandler)DecrementListeners(mOnRemoved, value); }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventVisibilityChanged
        {
            add { mOnVisibilityChanged = (ComponentInstanceEventContextHandler)IncrementListeners(mOnVisibilityChanged, value); }
            remove { mOnVisibilityChanged = (ComponentInstanceEventContextHandler)DecrementListeners(mOnVisibilityChanged, value); }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventBodiesChanged
        {
            add { mOnBodiesChanged = (ComponentInstanceEventContextHandler)IncrementListeners(mOnBodiesChanged, value); }
            remove { mOnBodiesChanged = (ComponentInstanceEventContextHandler)DecrementListeners(mOnBodiesChanged, value); }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventSourceFileStateChanged
        {
            add { mOnSourceFileStateChanged = (ComponentInstanceEventContextHandler)IncrementListeners(mOnSourceFileStateChanged, value); }
            remove { mOnSourceFileStateChanged = (ComponentInstanceEventContextHandler)DecrementListeners(mOnSourceFileStateChanged, value); }
        }

        public event ComponentInstanceEventContextHandler OnComponentInstanceEventTransformChanged
        {
            add { mOnTransformChanged = (ComponentInstanceEventContextHandler)IncrementListeners(mOnTransformChanged, value); }
            remove { mOnTransformChanged = (ComponentInstanceEventContextHandler)DecrementListeners(mOnTransformChanged, value); }
        }

        /// <summary>
        /// Asks, for an instance reached through a path, the first visibility of its trail.
        /// </summary>
        public event PathedComponentInstanceEventContextHandler OnComponentInstanceEventTrailVisibilityInitialValue
        {
            // The pathed event is kept in its own field of its own handler type, so subscribing to
            // it never touches the six plain instance events.
            add { mOnTrailVisibilityInitialValue = (PathedComponentInstanceEventContextHandler)IncrementListeners(mOnTrailVisibilityInitialValue, value); }
            remove { mOnTrailVisibilityInitialValue = (PathedComponentInstanceEventContextHandler)DecrementListeners(mOnTrailVisibilityInitialValue, value); }
        }

        public void FireComponentInstanceAdded(ComponentInstanceEventContext context)
        {
            // This is the same guard as in every Fire method here: with no listeners or a disabled
            // dispatcher, the call returns at once.
            if (mOnAdded != null && this.Enabled) mOnAdded(context);
        }

        public void FireComponentInstanceRemoved(ComponentInstanceEventContext context)
        {
            // Listeners to removals also run in subscription order; as with every Fire method, an
            // exception from one stops the ones after it.
            if (mOnRemoved != null && this.Enabled) mOnRemoved(context);
        }

        public void FireComponentInstanceVisibilityChanged(ComponentInstanceEventContext context)
        {
            if (mOnVisibilityChanged != null && this.Enabled) mOnVisibilityChanged(context);
        }

        public void FireComponentInstanceBodiesChanged(ComponentInstanceEventContext context)
        {
            if (mOnBodiesChanged != null && this.Enabled) mOnBodiesChanged(context);
        }

        public void FireComponentInstanceSourceFileStateChanged(ComponentInstanceEventContext context)
        {
            if (mOnSourceFileStateChanged != null && this.Enabled) mOnSourceFileStateChanged(context);
        }

        public void FireComponentInstanceTransformChanged(ComponentInstanceEventContext context)
        {
            if (mOnTransformChanged != null && this.Enabled) mOnTransformChanged(context);
        }

        public void FireComponentInstanceTrailVisibilityInitialValue(PathedComponentInstanceEventContext context)
        {
            // Fires only the trail visibility listeners; none of the six instance events is raised
            // by this call.
            if (mOnTrailVisibilityInitialValue != null && this.Enabled) mOnTrailVisibilityInitialValue(context);
        }
    }

    /// <summary>
    /// Parts list events: an item was added to a parts list.
    /// </summary>
    public class PartsListEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// The only event of this dispatcher, and FirePartsListItemAdded is its one way to raise
        /// it.
        /// </summary>
        private PartsListEventContextHandler mOnPartsListEventAdded;

        public PartsListEvents(Application application)
            : base(application)
        {
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            // Given as a literal in the getter rather than as a public constant, so code outside
            // must repeat this exact string to name the dispatcher.
            get { return "Catalyst-Events-PartsListEvents"; }
        }

        public event PartsListEventContextHandler OnPartsListEventAdded
        {
            add { mOnPartsListEventAdded = (PartsListEventContextHandler)IncrementListeners(mOnPartsListEventAdded, value); }
            remove { mOnPartsListEventAdded = (PartsListEventContextHandler)DecrementListeners(mOnPartsListEventAdded, value); }
        }

        public void FirePartsListItemAdded(PartsListItemEventContext context)
        {
            if (mOnPartsListEventAdded != null && this.Enabled)
            {
                mOnPartsListEventAdded(context);
            }
        }
    }

    /// <summary>
    /// Image events: an image was added to or removed from a component definition.
    /// </summary>
    public class ImagesEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Adding and removing images use separate delegate fields, so a listener on one does not
        /// hear the other.
        /// </summary>
        private ImagesEventContextHandler mOnImageAdded;
        private ImagesEventContextHandler mOnImageRemoved;

        public ImagesEvents(Application application)
            : base(application)
        {
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            // A literal identifier, as in PartsListEvents; each dispatcher needs its own distinct
            // string.
            get { return "Catalyst-Events-Images"; }
        }

        public event ImagesEventContextHandler OnImageAdded
        {
            // Subscribing to image additions goes through the same base method as every other
            // event here.
            add { mOnImageAdded = (ImagesEventContextHandler)IncrementListeners(mOnImageAdded, value); }
            remove { mOnImageAdded = (ImagesEventContextHandler)DecrementListeners(mOnImageAdded, value); }
        }

        public event ImagesEventContextHandler OnImageRemoved
        {
            add { mOnImageRemoved = (ImagesEventContextHandler)IncrementListeners(mOnImageRemoved, value); }
            remove { mOnImageRemoved = (ImagesEventContextHandler)DecrementListeners(mOnImageRemoved, value); }
        }

        public void FireImageAdded(ImagesEventContext context)
        {
            if (mOnImageAdded != null && this.Enabled) mOnImageAdded(context);
        }

        public void FireImageRemoved(ImagesEventContext context)
        {
            // A removal fired while the dispatcher is disabled is not replayed when it is enabled
            // again.
            if (mOnImageRemoved != null && this.Enabled) mOnImageRemoved(context);
        }
    }

    /// <summary>
    /// Table master events: rows of a table were added, updated or deleted, and an update of the
    /// table finished.
    /// </summary>
    public class TableMasterEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Four events of the same handler type, each in its own field, and all fired with a
        /// TableMasterEventsContext.
        /// </summary>
        private TableMasterEventContextHandler mOnRowsAdded;
        private TableMasterEventContextHandler mOnRowsUpdated;
        private TableMasterEventContextHandler mOnRowsDeleted;
        private TableMasterEventContextHandler mOnUpdateComplete;

        public TableMasterEvents(Application application)
            : base(application)
        {
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            // A literal identifier, as with the image and parts list dispatchers.
            get { return "Catalyst-Events-TableMaster"; }
        }

        public event TableMasterEventContextHandler OnTableMasterEventRowsAdded
        {
            add { mOnRowsAdded = (TableMasterEventContextHandler)IncrementListeners(mOnRowsAdded, value); }
            remove { mOnRowsAdded = (TableMasterEventContextHandler)DecrementListeners(mOnRowsAdded, value); }
        }

        public event TableMasterEventContextHandler OnTableMasterEventRowsUpdated
        {
            add { mOnRowsUpdated = (TableMasterEventContextHandler)IncrementListeners(mOnRowsUpdated, value); }
            remove { mOnRowsUpdated = (TableMasterEventContextHandler)DecrementListeners(mOnRowsUpdated, value); }
        }

        public event TableMasterEventContextHandler OnTableMasterEventRowsDeleted
        {
            add { mOnRowsDeleted = (TableMasterEventContextHandler)IncrementListeners(mOnRowsDeleted, value); }
            remove { mOnRowsDeleted = (TableMasterEventContextHandler)DecrementListeners(mOnRowsDeleted, value); }
        }

        public event TableMasterEventContextHandler OnTableMasterUpdateComplete
        {
            add { mOnUpdateComplete = (TableMasterEventContextHandler)IncrementListeners(mOnUpdateComplete, value); }
            remove { mOnUpdateComplete = (TableMasterEventContextHandler)DecrementListeners(mOnUpdateComplete, value); }
        }

        public void FireTableMasterRowsAdded(TableMasterEventsContext context)
        {
            // Added, updated and deleted rows each go only to their own listeners; none of these
            // calls raises the update-complete event.
            if (mOnRowsAdded != null && this.Enabled) mOnRowsAdded(context);
        }

        public void FireTableMasterRowsUpdated(TableMasterEventsContext context)
        {
            if (mOnRowsUpdated != null && this.Enabled) mOnRowsUpdated(context);
        }

        public void FireTableMasterRowsDeleted(TableMasterEventsContext context)
        {
            if (mOnRowsDeleted != null && this.Enabled) mOnRowsDeleted(context);
        }

        /// <summary>
        /// Raised separately from the row events; a listener that wants both the individual row
        /// changes and the end of an update must subscribe to each.
        /// </summary>
        public void FireTableMasterUpdateComplete(TableMasterEventsContext context)
        {
            // The same Enabled guard applies, so an update-complete fired while the dispatcher is
            // disabled is lost, just like the row events.
            if (mOnUpdateComplete != null && this.Enabled) mOnUpdateComplete(context);
        }
    }
}
