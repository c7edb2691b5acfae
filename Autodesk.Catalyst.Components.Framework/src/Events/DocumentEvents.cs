/*
 * Carries document lifecycle notifications from whatever raises them to the listeners that
 * subscribed. These cover open, create, new-ready, activate, deactivate, query close, save on
 * close, close, save, modify, update, file translation, permanent-command setup and
 * default-command start. Each notification has one private delegate field and a public event whose
 * accessors run the listener through the base IncrementListeners or DecrementListeners and store
 * the cast result back in that field. The matching Fire method calls that field only when it holds
 * a delegate and the base Enabled flag is true; otherwise it returns without doing anything.
 * Enabling and disabling need no extra work here, so both hooks are empty.
 */
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Document handlers below each take their own context type, matched by name.
    /// </summary>
    public delegate void DocumentCreatedEventContextHandler(DocumentCreatedEventContext context);

    /// <summary>
    /// Query-close handler; its context is a DocumentEventQueryCloseContext.
    /// </summary>
    public delegate void DocumentEventQueryCloseContextHandler(DocumentEventQueryCloseContext context);

    public delegate void DocumentNewEventContextHandler(DocumentNewEventContext context);

    public delegate void DocumentOpenEventContextHandler(DocumentOpenEventContext context);

    /// <summary>
    /// Save-on-close handler; its context is named DocumentSaveOnCloseEventContext, with the word
    /// Event.
    /// </summary>
    public delegate void DocumentSaveOnCloseContextHandler(DocumentSaveOnCloseEventContext context);

    public delegate void DocumentTranslationContextHandler(DocumentTranslationContext context);

    public delegate void DocumentUpdateEventContextHandler(DocumentUpdateEventContext context);

    /// <summary>
    /// The DocumentEvents group of the event manager, looked up by "Catalyst-Events-Document".
    /// </summary>
    public class DocumentEvents : Events
    {
        #region Members

        /// <summary>
        /// Each field stays null until a listener is added through its event, and the Fire methods
        /// test for that null to skip the call. Seven fields share the general
        /// DocumentEventContextHandler: activated, deactivated, closed, save, modified, setup
        /// permanent commands and start default command. The others use a handler type tied to
        /// their own context.
        /// </summary>
        private DocumentOpenEventContextHandler mOnDocumentEventOpened;
        private DocumentCreatedEventContextHandler mOnDocumentEventCreated;
        /// <summary>
        /// The spelling OnDocumenteEventNewReady is used in the field, the event and
        /// FireDocumentNewReady. Code outside this class subscribes by the event's name as written.
        /// </summary>
        private DocumentNewEventContextHandler mOnDocumenteEventNewReady;
        private DocumentEventContextHandler mOnDocumentEventActivated;
        private DocumentEventContextHandler mOnDocumentEventDeactivated;
        /// <summary>
        /// Query close and save on close each take their own context type rather than the shared
        /// DocumentEventContext. A listener for one cannot be attached to the other.
        /// </summary>
        private DocumentEventQueryCloseContextHandler mOnDocumentEventQueryClose;
        private DocumentSaveOnCloseContextHandler mOnDocumentEventSaveOnClose;
        private DocumentEventContextHandler mOnDocumentEventClosed;
        private DocumentEventContextHandler mOnDocumentEventSave;
        private DocumentEventContextHandler mOnDocumentEventModified;
        private DocumentUpdateEventContextHandler mOnDocumentEventUpdated;
        /// <summary>
        /// File translation is the only notification whose context type is named without the word
        /// Event.
        /// </summary>
        private DocumentTranslationContextHandler mOnDocumentEventFileTranslation;
        private DocumentEventContextHandler mOnDocumentEventSetupPermanentCommands;
        private DocumentEventContextHandler mOnDocumentEventStartDefaultCommand;

        #endregion

        /// <summary>
        /// Only passes the application to the base class and sets no field, so every event starts
        /// with no listeners.
        /// </summary>
        public DocumentEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            // The returned string is fixed for the type and differs from the strings returned by
            // the other event groups.
            get { return "Catalyst-Events-Document"; }
        }

        public event DocumentOpenEventContextHandler OnDocumentEventOpened
        {
            add
            {
                // The base helper returns the combined delegate, and it replaces the field. The
                // cast must name the field's own delegate type, or the assignment fails at run
                // time.
                mOnDocumentEventOpened = (DocumentOpenEventContextHandler)IncrementListeners(mOnDocumentEventOpened, value);
            }
            remove
            {
                // Whatever DecrementListeners returns becomes the field's value, and that value is
                // what FireDocumentOpened later tests against null.
                mOnDocumentEventOpened = (DocumentOpenEventContextHandler)DecrementListeners(mOnDocumentEventOpened, value);
            }
        }

        public event DocumentCreatedEventContextHandler OnDocumentEventCreated
        {
            add
            {
                mOnDocumentEventCreated = (DocumentCreatedEventContextHandler)IncrementListeners(mOnDocumentEventCreated, value);
            }
            remove
            {
                mOnDocumentEventCreated = (DocumentCreatedEventContextHandler)DecrementListeners(mOnDocumentEventCreated, value);
            }
        }

        /// <summary>
        /// Adding a listener here changes only mOnDocumenteEventNewReady, which is read only by
        /// FireDocumentNewReady.
        /// </summary>
        public event DocumentNewEventContextHandler OnDocumenteEventNewReady
        {
            add
            {
                mOnDocumenteEventNewReady = (DocumentNewEventContextHandler)IncrementListeners(mOnDocumenteEventNewReady, value);
            }
            remove
            {
                mOnDocumenteEventNewReady = (DocumentNewEventContextHandler)DecrementListeners(mOnDocumenteEventNewReady, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventActivated
        {
            add
            {
                mOnDocumentEventActivated = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventActivated, value);
            }
            remove
            {
                mOnDocumentEventActivated = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventActivated, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventDeactivated
        {
            add
            {
                mOnDocumentEventDeactivated = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventDeactivated, value);
            }
            remove
            {
                mOnDocumentEventDeactivated = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventDeactivated, value);
            }
        }

        /// <summary>
        /// The handler returns void. Any answer a query-close listener wants to give can only
        /// travel back through the context object it receives.
        /// </summary>
        public event DocumentEventQueryCloseContextHandler OnDocumentEventQueryClose
        {
            add
            {
                mOnDocumentEventQueryClose = (DocumentEventQueryCloseContextHandler)IncrementListeners(mOnDocumentEventQueryClose, value);
            }
            remove
            {
                mOnDocumentEventQueryClose = (DocumentEventQueryCloseContextHandler)DecrementListeners(mOnDocumentEventQueryClose, value);
            }
        }

        /// <summary>
        /// Uses DocumentSaveOnCloseContextHandler, whose parameter is a
        /// DocumentSaveOnCloseEventContext.
        /// </summary>
        public event DocumentSaveOnCloseContextHandler OnDocumentEventSaveOnClose
        {
            add
            {
                mOnDocumentEventSaveOnClose = (DocumentSaveOnCloseContextHandler)IncrementListeners(mOnDocumentEventSaveOnClose, value);
            }
            remove
            {
                mOnDocumentEventSaveOnClose = (DocumentSaveOnCloseContextHandler)DecrementListeners(mOnDocumentEventSaveOnClose, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventClosed
        {
            add
            {
                mOnDocumentEventClosed = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventClosed, value);
            }
            remove
            {
                mOnDocumentEventClosed = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventClosed, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventSave
        {
            add
            {
                mOnDocumentEventSave = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventSave, value);
            }
            remove
            {
                mOnDocumentEventSave = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventSave, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventModified
        {
            add
            {
                mOnDocumentEventModified = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventModified, value);
            }
            remove
            {
                mOnDocumentEventModified = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventModified, value);
            }
        }

        /// <summary>
        /// Updated takes a DocumentUpdateEventContext, while Modified takes the general
        /// DocumentEventContext, so one listener method cannot serve both.
        /// </summary>
        public event DocumentUpdateEventContextHandler OnDocumentEventUpdated
        {
            add
            {
                mOnDocumentEventUpdated = (DocumentUpdateEventContextHandler)IncrementListeners(mOnDocumentEventUpdated, value);
            }
            remove
            {
                mOnDocumentEventUpdated = (DocumentUpdateEventContextHandler)DecrementListeners(mOnDocumentEventUpdated, value);
            }
        }

        public event DocumentTranslationContextHandler OnDocumentEventFileTranslation
        {
            add
            {
                mOnDocumentEventFileTranslation = (DocumentTranslationContextHandler)IncrementListeners(mOnDocumentEventFileTranslation, value);
            }
            remove
            {
                mOnDocumentEventFileTranslation = (DocumentTranslationContextHandler)DecrementListeners(mOnDocumentEventFileTranslation, value);
            }
        }

        /// <summary>
        /// Setup permanent commands and start default command both use the general handler, each
        /// stored in its own field.
        /// </summary>
        public event DocumentEventContextHandler OnDocumentEventSetupPermanentCommands
        {
            add
            {
                mOnDocumentEventSetupPermanentCommands = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventSetupPermanentCommands, value);
            }
            remove
            {
                mOnDocumentEventSetupPermanentCommands = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventSetupPermanentCommands, value);
            }
        }

        public event DocumentEventContextHandler OnDocumentEventStartDefaultCommand
        {
            add
            {
                mOnDocumentEventStartDefaultCommand = (DocumentEventContextHandler)IncrementListeners(mOnDocumentEventStartDefaultCommand, value);
            }
            remove
            {
                mOnDocumentEventStartDefaultCommand = (DocumentEventContextHandler)DecrementListeners(mOnDocumentEventStartDefaultCommand, value);
            }
        }

        /// <summary>
        /// Both the listener field and Enabled must hold. The context is not checked, unlike
        /// ActionEvents, which drops a null context, so a null here reaches every listener.
        /// </summary>
        public void FireDocumentOpened(DocumentOpenEventContext context)
        {
            if (mOnDocumentEventOpened != null && Enabled)
            {
                // Runs synchronously on the caller's thread. An exception from one listener
                // propagates out of this method and the listeners after it are not called.
                mOnDocumentEventOpened(context);
            }
        }

        public void FireDocumentCreated(DocumentCreatedEventContext context)
        {
            if (mOnDocumentEventCreated != null && Enabled)
            {
                mOnDocumentEventCreated(context);
            }
        }

        /// <summary>
        /// Reads the field spelled mOnDocumenteEventNewReady, the same one the
        /// OnDocumenteEventNewReady accessors write.
        /// </summary>
        public void FireDocumentNewReady(DocumentNewEventContext context)
        {
            if (mOnDocumenteEventNewReady != null && Enabled)
            {
                mOnDocumenteEventNewReady(context);
            }
        }

        public void FireDocumentActivated(DocumentEventContext context)
        {
            if (mOnDocumentEventActivated != null && Enabled)
            {
                mOnDocumentEventActivated(context);
            }
        }

        public void FireDocumentDeactivated(DocumentEventContext context)
        {
            if (mOnDocumentEventDeactivated != null && Enabled)
            {
                mOnDocumentEventDeactivated(context);
            }
        }

        /// <summary>
        /// Returns once all query-close listeners have run. A caller that needs their answer must
        /// read it from the context it passed in.
        /// </summary>
        public void FireDocumentQueryClose(DocumentEventQueryCloseContext context)
        {
            if (mOnDocumentEventQueryClose != null && Enabled)
            {
                mOnDocumentEventQueryClose(context);
            }
        }

        /// <summary>
        /// Same test as the other Fire methods, with no check that the context is non-null.
        /// </summary>
        public void FireDocumentSaveOnClose(DocumentSaveOnCloseEventContext context)
        {
            if (mOnDocumentEventSaveOnClose != null && Enabled)
            {
                mOnDocumentEventSaveOnClose(context);
            }
        }

        /// <summary>
        /// When events are disabled, a close still happens but no listener hears of it. Nothing
        /// records the missed notification.
        /// </summary>
        public void FireDocumentClosed(DocumentEventContext context)
        {
            if (mOnDocumentEventClosed != null && Enabled)
            {
                mOnDocumentEventClosed(context);
            }
        }

        public void FireDocumentSave(DocumentEventContext context)
        {
            if (mOnDocumentEventSave != null && Enabled)
            {
                mOnDocumentEventSave(context);
            }
        }

        public void FireDocumentModified(DocumentEventContext context)
        {
            if (mOnDocumentEventModified != null && Enabled)
            {
                mOnDocumentEventModified(context);
            }
        }

        /// <summary>
        /// Passes the DocumentUpdateEventContext through unchanged.
        /// </summary>
        public void FireDocumentUpdated(DocumentUpdateEventContext context)
        {
            if (mOnDocumentEventUpdated != null && Enabled)
            {
                mOnDocumentEventUpdated(context);
            }
        }

        /// <summary>
        /// Does nothing while no file-translation listener is attached, whatever the context holds.
        /// </summary>
        public void FireDocumentFileTranslation(DocumentTranslationContext context)
        {
            if (mOnDocumentEventFileTranslation != null && Enabled)
            {
                mOnDocumentEventFileTranslation(context);
            }
        }

        /// <summary>
        /// The setup and start-default-command notifications are independent. Firing one does not
        /// fire the other.
        /// </summary>
        public void FireDocumentSetupPermanentCommands(DocumentEventContext context)
        {
            if (mOnDocumentEventSetupPermanentCommands != null && Enabled)
            {
                mOnDocumentEventSetupPermanentCommands(context);
            }
        }

        public void FireDocumentStartDefaultCommand(DocumentEventContext context)
        {
            if (mOnDocumentEventStartDefaultCommand != null && Enabled)
            {
                mOnDocumentEventStartDefaultCommand(context);
            }
        }

        /// <summary>
        /// Left empty, so toggling Enabled only changes the check in the Fire methods. Listeners
        /// stay attached while disabled, can still be added, and are called again once events are
        /// enabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Nothing is released or cleared on disable; the listener fields keep their delegates.
        /// </summary>
        protected override void OnDisabled()
        {
        }
    }
}
