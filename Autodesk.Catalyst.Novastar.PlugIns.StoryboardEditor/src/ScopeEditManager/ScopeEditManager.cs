/*
 * Process-wide singleton that keeps one ScopeEditSupport per document. An entry is created when a
 * visible document fires its open event with After timing, or when Initialize is called. It is
 * advised when added and unadvised and removed when the document's close event fires with After
 * timing. Public members look up the support of the application's active document, which must be
 * non-null for the dictionary lookups. For an untracked document they return defaults
 * (SnapshotOnly, an empty list, false) or do nothing. CreateScopeEditManager must run before
 * Instance is used, because Instance is null until then.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Events;

    /// <summary>
    /// ScopeEditManager manager the movement state of objects.
    /// We support two state : 1.SnapshotOnly, User can only edit Snapshot.
    ///                        2.SnapshotAndTagEditType, User can edit Snapshot/Action.
    /// </summary>
    public class ScopeEditManager
    {
        /// <summary>
        /// Set once by CreateScopeEditManager. Later calls keep the first instance and ignore their
        /// application argument.
        /// </summary>
        private static ScopeEditManager mSingletonInstance;
        /// <summary>
        /// Maps each tracked document to its support. Every support in here has been advised, and
        /// it is unadvised before its entry is removed.
        /// </summary>
        private Dictionary<Document, ScopeEditSupport> mDocumentToScopeEditSupport;
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;//the main application object

        private ScopeEditManager(Autodesk.Catalyst.Components.Framework.Objects.Application app)
        {
            // The application must be assigned before subscribing, because the open handler passes
            // it to each new ScopeEditSupport.
            Application = app;
            mDocumentToScopeEditSupport = new Dictionary<Document, ScopeEditSupport>();

            // Event subscriptions are made on the application given at construction. Assigning
            // Application later changes which active document the members read, but not which
            // events are received.
            DocumentEvents docEvents = Application.EventManager.DocumentEvents;
            docEvents.OnDocumentEventOpened += new DocumentOpenEventContextHandler(docEvents_OnDocumentEventOpened);
            docEvents.OnDocumentEventClosed += new DocumentEventContextHandler(docEvents_OnDocumentEventClosed);
        }

        public static void CreateScopeEditManager(Autodesk.Catalyst.Components.Framework.Objects.Application app) 
        {
            if (mSingletonInstance == null)
            {
                mSingletonInstance = new ScopeEditManager(app);
            }
        }

        /// <summary>
        /// ScopeEditManager Singleton Instance
        /// </summary>
        public static ScopeEditManager Instance
        {
            get { return mSingletonInstance;}
        }

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return mApplication; }
            set { mApplication = value; }
        }

        /// <summary>
        /// Set Snapshot ScopeEditType
        /// </summary>
        public void SetSnapshotScopeType(ScopeEditType type)
        {           
            Document document = Application.ActiveDocument;
            // The type is changed only when the active document is tracked, its active sheet is an
            // IllustrationSheet and that sheet has an active snapshot entry. Otherwise the call is
            // silently ignored.
            if (!mDocumentToScopeEditSupport.ContainsKey(document))
            {
                return;
            }
            ScopeEditSupport support = mDocumentToScopeEditSupport[document];
            
            Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet sheet = document.ActiveSheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
            if (sheet == null)
            {
                return;
            }
            Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry curSnapshot = sheet.ActiveSnapshotSequenceEntry;
            if (curSnapshot == null)
            {
                return;
            }
            support.CurrentScopeEditType = type;
        }

        public ScopeEditType CurrentScopeEditType
        {
            get
            {
                // SnapshotOnly is returned whenever the active document has no support.
                ScopeEditType type = ScopeEditType.SnapshotOnly;
                Document document = Application.ActiveDocument;
                if (!mDocumentToScopeEditSupport.ContainsKey(document))
                {
                    return type;
                }
                ScopeEditSupport support = mDocumentToScopeEditSupport[document];
                if (support == null)
                {
                    return type;
                }
                return support.CurrentScopeEditType;
            }
        }

        /// <summary>
        /// Initialize ScopeEditSupport.
        /// </summary>
        public void Initialize(Document doc)
        {
            // A repeated call for a tracked document returns early, so a support is never created
            // or advised twice. Unlike the open handler, this path does not check Visible.
            if (mDocumentToScopeEditSupport.ContainsKey(doc))
            {
                return;
            }
            ScopeEditSupport support = new ScopeEditSupport(Application, doc);
            mDocumentToScopeEditSupport.Add(doc, support);
            support.Advise();
        }

        public List<Snapshot> ScopedSnapshots
        {
            get
            {
                Document document = Application.ActiveDocument;
                if (!mDocumentToScopeEditSupport.ContainsKey(document))
                {
                   // Untracked documents get a new empty list on every call.
                   return new List<Snapshot>();
                }
                ScopeEditSupport support = mDocumentToScopeEditSupport[document];
                return support.ScopedSnapshots;
            }
        }

        //return true if the item should display under scope edit mode
        public bool IsShowScopeEditIndicator(Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry testSnapshot)
        {
            // This uses the same gating as SetSnapshotScopeType and returns false at the first
            // failed check. Only then does the decision pass to the document's support.
            Document document = Application.ActiveDocument;
            if (!mDocumentToScopeEditSupport.ContainsKey(document))
            {
                return false;
            }
            ScopeEditSupport support = mDocumentToScopeEditSupport[document];

            Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet sheet = document.ActiveSheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
            if (sheet == null)
            {
                return false;
            }
            Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry curSnapshot = sheet.ActiveSnapshotSequenceEntry;
            if (curSnapshot == null)
            {
                return false;
            }
            return support.IsShowScopeEditIndicator(testSnapshot);
        }

        /// <summary>
        /// Resets the active document's scope type to SnapshotOnly. It skips the sheet and
        /// active-snapshot checks that SetSnapshotScopeType requires.
        /// </summary>
        public void SnapshotActive()
        {
            Document document = Application.ActiveDocument;
            if (!mDocumentToScopeEditSupport.ContainsKey(document))
            {
                return;
            }
            ScopeEditSupport support = mDocumentToScopeEditSupport[document];
            if (support == null)
            {
                return;
            }
            support.CurrentScopeEditType = ScopeEditType.SnapshotOnly;
        }

        /// <summary>
        /// Define how serious the scpeEdiitManager manager the movement/move command.
        /// </summary>
        public bool StopAtFirstAction
        {
            set
            {
                ScopeEditSupport doc = null;
                // This property is write-only, and the value is dropped when the active document
                // has no support.
                if (mDocumentToScopeEditSupport.TryGetValue(Application.ActiveDocument, out doc) && doc != null)
                {
                    doc.StopAtFirstAction = value;
                }
            }
        }        

        void docEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Only the After timing is handled. By then the document is closed, so its support is
            // unadvised and removed.
            if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After)
            {
                if (context.Document == null)
                {
                    return;
                }

                Document document = context.Document;
                if (!mDocumentToScopeEditSupport.ContainsKey(document))
                {
                    return;
                }
                ScopeEditSupport support = mDocumentToScopeEditSupport[document];
                // The support is unadvised before it is removed from the dictionary.
                support.UnAdvise();
                mDocumentToScopeEditSupport.Remove(document);
                support = null;
            }
        }

        void docEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After)
            {
                // Invisible documents are not tracked here and get a support only through an
                // explicit Initialize call.
                if (context.Document == null || (context.Document.Visible == false))
                {
                    return;
                }

                Document document = context.Document;
                // A document that was already initialized keeps its existing support.
                if (mDocumentToScopeEditSupport.ContainsKey(document))
                {
                    return;
                }
                ScopeEditSupport support = new ScopeEditSupport(Application, document);
                mDocumentToScopeEditSupport.Add(document, support);
                support.Advise();
            }
        }
    }
}
