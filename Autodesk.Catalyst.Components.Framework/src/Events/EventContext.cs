using System.Drawing;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The base of every event context: who fired the event, for which application and
    /// document, and when (before or after the change).
    /// </summary>
    public class EventContext
    {
        #region Members

        private Application mApplication;
        private object mSender;
        private EventContextTiming mTiming = EventContextTiming.None;
        private Document mDocument;
        private bool mHandled;

        #endregion

        #region Constructors

        public EventContext(Application application)
            : this(application, null, EventContextTiming.None, null)
        {
        }

        public EventContext(Application application, object sender)
            : this(application, sender, EventContextTiming.None, null)
        {
        }

        /// <summary>
        /// A context about the document, which is also its sender.
        /// </summary>
        public EventContext(Application application, Document document)
            : this(application, document, EventContextTiming.None, document)
        {
        }

        public EventContext(Application application, object sender, EventContextTiming timing)
            : this(application, sender, timing, null)
        {
        }

        public EventContext(Application application, object sender, Document document)
            : this(application, sender, EventContextTiming.None, document)
        {
        }

        public EventContext(Application application, object sender, EventContextTiming timing, Document document)
        {
            mApplication = application;
            mSender = sender;
            mTiming = timing;
            // Without a given document the context speaks of the active one.
            mDocument = document ?? (application != null ? application.ActiveDocument : null);
        }

        #endregion

        #region Properties

        public Application Application
        {
            get { return mApplication; }
        }

        public object Sender
        {
            get { return mSender; }
        }

        public EventContextTiming Timing
        {
            get { return mTiming; }
            set { mTiming = value; }
        }

        public virtual Document Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// Set by a handler that has dealt with the event; handlers fired in turn stop there.
        /// </summary>
        public bool Handled
        {
            get { return mHandled; }
            set { mHandled = value; }
        }

        #endregion
    }

    /// <summary>
    /// Context of a mouse event: the WinForms arguments, in client coordinates of the window.
    /// </summary>
    public class MouseEventContext : EventContext
    {
        #region Members

        private MouseEventArgs mMouseEventArgs;
        private bool mForceReleaseCapture;

        #endregion

        public MouseEventContext(Application application, object sender, MouseEventArgs args)
            : base(application, sender)
        {
            mMouseEventArgs = args;
        }

        public MouseEventArgs MouseEventArgs
        {
            get { return mMouseEventArgs; }
        }

        /// <summary>
        /// The cursor in screen coordinates, at the time the context is read.
        /// </summary>
        public Point ScreenCursorPosition
        {
            get { return Cursor.Position; }
        }

        /// <summary>
        /// Set by a handler so that the window lets go of the mouse capture after the event.
        /// </summary>
        public bool ForceReleaseCapture
        {
            get { return mForceReleaseCapture; }
            set { mForceReleaseCapture = value; }
        }
    }
}
