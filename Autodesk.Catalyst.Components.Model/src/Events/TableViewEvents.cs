/*
 * Stores one delegate field per table view change and exposes each as a custom event whose add and
 * remove go through the base class listener counting. Code that changes a table view calls the
 * matching Fire method with a context, which invokes that field's delegate directly. The nine
 * events share no state except the inherited Enabled property, which each Fire method reads at
 * call time. Subscription and firing need no set order, but a fire before any subscription does
 * nothing.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using static Autodesk.Catalyst.Components.Model.PlugIn;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Events for table view changes. Each Fire method calls its handler only when listeners exist
    /// and the events are enabled. Otherwise the call is dropped, not queued.
    /// </summary>
    public class TableViewEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        #region Events

        /// <summary>
        /// The same accessor pattern repeats for all nine events. Each accessor pair must name its
        /// own backing field, because pairing it with another field would send its subscribers to a
        /// different Fire method.
        /// </summary>
        public event TableViewEventContextHandler OnTableViewEventAdded
        {
            // Add and remove go through the base listener counting. The combined delegate it
            // returns is cast back to the handler type.
            add { mOnTableViewEventAdded = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventAdded, value)); }
            // The returned delegate replaces the field, so after the last handler leaves, the Fire
            // method's null test sees whatever DecrementListeners returns.
            remove { mOnTableViewEventAdded = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventAdded, value)); }
        }
        public event TableViewEventContextHandler OnTableViewEventRemoved
        {
            add { mOnTableViewEventRemoved = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventRemoved, value)); }
            remove { mOnTableViewEventRemoved = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventRemoved, value)); }
        }
        /// <summary>
        /// This singular, past-tense cell event is separate from the plural
        /// OnTableViewEventCellsEditting below. Each has its own field and Fire method, so
        /// subscribing to one never delivers the other.
        /// </summary>
        public event TableViewEventContextHandler OnTableViewEventCellEditted
        {
            add { mOnTableViewEventCellEditted = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventCellEditted, value)); }
            remove { mOnTableViewEventCellEditted = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventCellEditted, value)); }
        }

        /// <summary>
        /// Fired only by FireTableViewCellsEditting. A handler meant for single finished cell edits
        /// belongs on OnTableViewEventCellEditted instead.
        /// </summary>
        public event TableViewEventContextHandler OnTableViewEventCellsEditting
        {
            add { mOnTableViewEventCellsEditting = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventCellsEditting, value)); }
            remove { mOnTableViewEventCellsEditting = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventCellsEditting, value)); }
        }
        public event TableViewEventContextHandler OnTableViewEventRowsDeleted
        {
            add { mOnTableViewEventRowsDeleted = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventRowsDeleted, value)); }
            remove { mOnTableViewEventRowsDeleted = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventRowsDeleted, value)); }
        }
        public event TableViewEventContextHandler OnTableViewEventRowsUpdated
        {
            add { mOnTableViewEventRowsUpdated = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventRowsUpdated, value)); }
            remove { mOnTableViewEventRowsUpdated = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventRowsUpdated, value)); }
        }
        public event TableViewEventContextHandler OnTableViewEventRowsAdded
        {
            add { mOnTableViewEventRowsAdded = (TableViewEventContextHandler)(IncrementListeners(mOnTableViewEventRowsAdded, value)); }
            remove { mOnTableViewEventRowsAdded = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventRowsAdded, value)); }
        }
        /// <summary>
        /// The public name lacks "Event", but it backs mOnTableViewEventColumnsUpdated.
        /// OnTableViewUpdateComplete follows the same pattern.
        /// </summary>
        public event TableViewEventContextHandler OnTableViewColumnsUpdated
        {
            add { mOnTableViewEventColumnsUpdated = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventColumnsUpdated, value)); }
            remove { mOnTableViewEventColumnsUpdated = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventColumnsUpdated, value)); }
        }
        public event TableViewEventContextHandler OnTableViewUpdateComplete
        {
            add { mOnTableViewEventUpdateComplete = (TableViewEventContextHandler) (IncrementListeners(mOnTableViewEventUpdateComplete, value)); }
            remove { mOnTableViewEventUpdateComplete = (TableViewEventContextHandler)(DecrementListeners(mOnTableViewEventUpdateComplete, value)); }
        }
        #endregion

        #region Firing

        /// <summary>
        /// Example: with two handlers subscribed and Enabled true, one call runs each once, and
        /// both receive the same context instance. With Enabled false, neither runs, whatever the
        /// subscription count.
        /// </summary>
        public void FireTableViewAdded(TableViewEventsContext context)
        {
            if (mOnTableViewEventAdded != null && Enabled)
            {
                // Handlers run on the calling thread, in subscription order. An exception from one
                // stops the rest and reaches the caller.
                mOnTableViewEventAdded(context);
            }
        }

        /// <summary>
        /// This uses the same gate as FireTableViewAdded but reads only the Removed field, so
        /// subscribers of the other events are not called.
        /// </summary>
        public void FireTableViewRemoved(TableViewEventsContext context)
        {
            if (mOnTableViewEventRemoved != null && Enabled)
            {
                mOnTableViewEventRemoved(context);
            }
        }

        public void FireTableViewCellEditted(TableViewEventsContext context)
        {
            if (mOnTableViewEventCellEditted != null && Enabled)
            {
                mOnTableViewEventCellEditted(context);
            }
        }

        /// <summary>
        /// This reads the plural CellsEditting field, not the CellEditted field tested by
        /// FireTableViewCellEditted just above.
        /// </summary>
        public void FireTableViewCellsEditting(TableViewEventsContext context)
        {
            if (mOnTableViewEventCellsEditting != null && Enabled)
            {
                mOnTableViewEventCellsEditting(context);
            }
        }

        /// <summary>
        /// Deleting, updating and adding rows each have their own Fire method. A caller that does
        /// several of these must call each one that applies.
        /// </summary>
        public void FireTableViewRowsDeleted(TableViewEventsContext context)
        {
            if (mOnTableViewEventRowsDeleted != null && Enabled)
            {
                mOnTableViewEventRowsDeleted(context);
            }
        }
        public void FireTableViewRowsUpdated(TableViewEventsContext context)
        {
            if (mOnTableViewEventRowsUpdated != null && Enabled)
            {
                mOnTableViewEventRowsUpdated(context);
            }
        }
        public void FireTableViewRowsAdded(TableViewEventsContext context)
        {
            if (mOnTableViewEventRowsAdded != null && Enabled)
            {
                mOnTableViewEventRowsAdded(context);
            }
        }
        /// <summary>
        /// Subscribers attach through OnTableViewColumnsUpdated, whose accessors write the field
        /// tested here.
        /// </summary>
        public void FireTableViewColumnsUpdated(TableViewEventsContext context)
        {
            if (mOnTableViewEventColumnsUpdated != null && Enabled)
            {
                mOnTableViewEventColumnsUpdated(context);
            }
        }

        /// <summary>
        /// Each Fire method runs on its own. Whether this comes after the row and column events
        /// depends only on the order in which callers invoke them.
        /// </summary>
        public void FireTableViewUpdateComplete(TableViewEventsContext context)
        {
            if (mOnTableViewEventUpdateComplete != null && Enabled)
            {
                mOnTableViewEventUpdateComplete(context);
            }
        }
        #endregion
        /// <summary>
        /// These fields are private by default and stay null until the first add. That null state
        /// is what every Fire method tests before invoking.
        /// </summary>
        TableViewEventContextHandler mOnTableViewEventAdded;
        TableViewEventContextHandler mOnTableViewEventRemoved;
        TableViewEventContextHandler mOnTableViewEventCellEditted;
        TableViewEventContextHandler mOnTableViewEventCellsEditting;
        TableViewEventContextHandler mOnTableViewEventRowsDeleted;
        TableViewEventContextHandler mOnTableViewEventRowsUpdated;
        TableViewEventContextHandler mOnTableViewEventRowsAdded;
        TableViewEventContextHandler mOnTableViewEventColumnsUpdated;
        TableViewEventContextHandler mOnTableViewEventUpdateComplete;



        #region Public Methods

/// <summary>
/// Only the application is passed on to the base class. All nine fields start null, so every Fire
/// call is a no-op until something subscribes.
/// </summary>
public TableViewEvents(Application application)
    : base(application)
{
}

        /// <summary>
        /// Nothing to do here; the Enabled check in each Fire method does the gating.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// This is empty as well. Disabling keeps every subscription in place, so enabling again
        /// resumes delivery to the same handlers without resubscribing.
        /// </summary>
        protected override void OnDisabled()
        {
        }

        #endregion

        #region Public Properties

/// <summary>
/// The identifier comes from the shared event registry, not from this class.
/// </summary>
public override string UniqueIdentifier { get { return Globals.RegisteredEvents.TableViewEvents.UniqueId; } }

        #endregion
}
}
