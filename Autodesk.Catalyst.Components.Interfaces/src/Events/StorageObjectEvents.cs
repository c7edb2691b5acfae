using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// This class helps distribute events about StorageObjects state changes. We trigger these events in proteins, i.e. OnLoad
    /// </summary>
   public class StorageObjectEvents : Framework.Events.Events
    {
        private StorageObjectEventHandler mStorageObjectStateChanged;

        /// <summary>
        /// Main constructor for this class.
        /// </summary>
        /// <param name="application"></param>
        public StorageObjectEvents(IApplication application)
            : base(application)
        {
        }

        /// <summary>
        /// This event is called when we we change the state of a StorageObject
        /// Situations show this event is especially suitable for: for example, when to set the isLoading of the whole document, load required proteins, adapt to document template etc.
        /// </summary>
        public event StorageObjectEventHandler OnStorageObjectStateChanged
        {
            add
            {
                // Subscriptions go through the base listener bookkeeping. Its result is cast back
                // to the handler type before it is stored.
                this.mStorageObjectStateChanged = (StorageObjectEventHandler)IncrementListeners(mStorageObjectStateChanged, value);
            }
            remove
            {
                this.mStorageObjectStateChanged = (StorageObjectEventHandler)DecrementListeners(mStorageObjectStateChanged, value);
            }
        }


        /// <summary>
        /// This function triggers the OnStorageObjectStateChanged event if it has listeners and the events are enabled.
        /// </summary>
        /// <param name="ctx">StorageObjectEventContext</param>
        public void FireStorageObjectStateChanged(StorageObjectEventContext ctx)
        {
            // Nothing is raised while this event group is disabled, and such notifications are
            // dropped, not queued. Handlers run synchronously in subscription order, and an
            // exception from one stops the rest.
            if (mStorageObjectStateChanged != null && this.Enabled)
            {
                mStorageObjectStateChanged(ctx);
            }
        }


        /// <summary>
        /// There is no extra state to switch; the Enabled check in FireStorageObjectStateChanged
        /// covers disabling.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        #region IUnique Members

        public override string UniqueIdentifier
        {
            get
            {
                return "Catalyst-Events-StorageObjects";
            }
        }
        #endregion
    }
}
