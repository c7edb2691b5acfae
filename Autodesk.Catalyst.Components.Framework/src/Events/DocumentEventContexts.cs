using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Context of a document event.
    /// </summary>
    public class DocumentEventContext : EventContext
    {
        public DocumentEventContext(Application application, object sender, Document document, EventContextTiming timing)
            : base(application, sender, timing, document)
        {
        }

        public DocumentEventContext(Application application, object sender, Document document)
            : base(application, sender, EventContextTiming.None, document)
        {
        }
    }

    /// <summary>
    /// A document is opened: before (no document yet) and after.
    /// </summary>
    public class DocumentOpenEventContext : DocumentEventContext
    {
        private string mFilename;
        private bool mVisible;

        public DocumentOpenEventContext(Application application, object sender, Document document, string filename, bool visible, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mFilename = filename;
            mVisible = visible;
        }

        // Before the open no document exists; the active one is not meant.
        public override Document Document
        {
            get { return Timing == EventContextTiming.Before ? null : base.Document; }
        }

        public string Filename
        {
            get { return mFilename; }
        }

        public bool Visible
        {
            get { return mVisible; }
        }
    }

    /// <summary>
    /// A document is created from storage.
    /// </summary>
    public class DocumentCreatedEventContext : DocumentOpenEventContext
    {
        public DocumentCreatedEventContext(Application application, object sender, Document document, string filename, bool visible, EventContextTiming timing)
            : base(application, sender, document, filename, visible, timing)
        {
        }
    }

    /// <summary>
    /// A new document is made and ready for use.
    /// </summary>
    public class DocumentNewEventContext : DocumentEventContext
    {
        private bool mVisible;

        public DocumentNewEventContext(Application application, object sender, Document document, bool visible, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mVisible = visible;
        }

        public bool Visible
        {
            get { return mVisible; }
        }
    }

    /// <summary>
    /// Asks whether a document may close; any handler may refuse.
    /// </summary>
    public class DocumentEventQueryCloseContext : DocumentEventContext
    {
        private bool mCanClose = true;

        public DocumentEventQueryCloseContext(Application application, object sender, Document document)
            : base(application, sender, document, EventContextTiming.Before)
        {
        }

        public bool CanClose
        {
            get { return mCanClose; }
            set { mCanClose = value; }
        }
    }

    /// <summary>
    /// A document is saved while it closes.
    /// </summary>
    public class DocumentSaveOnCloseEventContext : DocumentEventContext
    {
        private bool mSavedAtOpenPath;

        public DocumentSaveOnCloseEventContext(Application application, object sender, Document document, bool savedAtOpenPath, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mSavedAtOpenPath = savedAtOpenPath;
        }

        public bool SavedAtOpenPath
        {
            get { return mSavedAtOpenPath; }
        }
    }

    /// <summary>
    /// A document is translated to or from another format; Options are the translator's.
    /// </summary>
    public class DocumentTranslationContext : DocumentEventContext
    {
        private object mOptions;

        public DocumentTranslationContext(Application application, object sender, Document document, EventContextTiming timing, object options)
            : base(application, sender, document, timing)
        {
            mOptions = options;
        }

        public object Options
        {
            get { return mOptions; }
        }
    }

    /// <summary>
    /// A document is updated from its sources; a handler before the update may cancel it.
    /// </summary>
    public class DocumentUpdateEventContext : DocumentEventContext
    {
        private object mOptions;
        private object mResults;
        private bool mEventCanceled;

        public DocumentUpdateEventContext(Application application, object sender, Document document, EventContextTiming timing)
            : this(application, sender, document, timing, null, null)
        {
        }

        public DocumentUpdateEventContext(Application application, object sender, Document document, EventContextTiming timing, object options, object results)
            : base(application, sender, document, timing)
        {
            mOptions = options;
            mResults = results;
        }

        public object Options
        {
            get { return mOptions; }
        }

        public object Results
        {
            get { return mResults; }
            set { mResults = value; }
        }

        public bool EventCanceled
        {
            get { return mEventCanceled; }
            set { mEventCanceled = value; }
        }
    }
}
