using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Decides what the mouse picks while it is the active mode of the selection events: it
    /// listens to the mouse while active, picks in the window under the cursor and fires the
    /// selection events.
    /// </summary>
    public abstract class SelectionMode
    {
        #region Members

        private Application mApplication;
        private bool mActive;

        /// <summary>
        /// What the pointer last pre-selected, told as unpre-selected when the pointer leaves it.
        /// </summary>
        private Selection mPreSelection;

        /// <summary>
        /// Where the button last went down in the window, (-1, -1) when it is up.
        /// </summary>
        protected System.Drawing.Point mMouseDownPosition = new System.Drawing.Point(-1, -1);

        #endregion

        public Application Application
        {
            get { return mApplication ?? Application.ApplicationInstance; }
        }

        public SelectionEvents SelectionEvents
        {
            get { return Application.EventManager.SelectionEvents; }
        }

        public bool IsActive
        {
            get { return mActive; }
        }

        internal void Activate(Application application)
        {
            if (mActive)
            {
                return;
            }
            mApplication = application;
            mActive = true;
            MouseEvents mouseEvents = application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown += OnMouseEventDown;
            mouseEvents.OnMouseEventUp += OnMouseEventUp;
            mouseEvents.OnMouseEventMove += OnMouseEventMove;
            mouseEvents.OnMouseEventLeave += OnMouseEventLeave;
            OnActivate();
        }

        internal void Deactivate()
        {
            if (!mActive)
            {
                return;
            }
            mActive = false;
            mPreSelection = null;
            MouseEvents mouseEvents = mApplication.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown -= OnMouseEventDown;
            mouseEvents.OnMouseEventUp -= OnMouseEventUp;
            mouseEvents.OnMouseEventMove -= OnMouseEventMove;
            mouseEvents.OnMouseEventLeave -= OnMouseEventLeave;
            OnDeactivate();
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        /// <summary>
        /// What the mode picks in the window at the mouse position.
        /// </summary>
        public Selection Select(Window window, MouseEventContext context)
        {
            return OnSelect(window, context);
        }

        /// <summary>
        /// Picks in the window at the mouse position.
        /// </summary>
        protected virtual Selection OnSelect(Window window, MouseEventContext context)
        {
            return window.Select(new WindowSelectionContext(window, context));
        }

        /// <summary>
        /// The window the mouse event happened in, or the default window of the active document.
        /// </summary>
        protected Window GetWindow(MouseEventContext context)
        {
            Window window = context.Sender as Window;
            if (window == null && Application.ActiveDocument != null)
            {
                window = Application.ActiveDocument.DefaultWindow;
            }
            return window;
        }

        protected virtual void OnMouseEventMove(MouseEventContext eventContext)
        {
            Window window = GetWindow(eventContext);
            if (window == null)
            {
                return;
            }
            Selection selection = OnSelect(window, eventContext);
            bool empty = selection == null || selection.Empty;
            if (mPreSelection != null && (empty || !mPreSelection.PathedObject.Equals(selection.PathedObject)))
            {
                SelectionEvents.FireUnPreSelect(new SelectionEventContext(Application, window, mPreSelection));
                mPreSelection = null;
            }
            if (!empty)
            {
                SelectionEventQueryContext query = new SelectionEventQueryContext(Application, window, selection);
                SelectionEvents.FirePreSelectPermitted(query);
                if (query.IsPermitted)
                {
                    SelectionEvents.FirePreSelect(new SelectionEventContext(Application, window, selection));
                    mPreSelection = selection;
                }
            }
        }

        protected virtual void OnMouseEventDown(MouseEventContext eventContext)
        {
            if (eventContext.MouseEventArgs != null)
            {
                mMouseDownPosition = eventContext.MouseEventArgs.Location;
            }
        }

        protected virtual void OnMouseEventUp(MouseEventContext eventContext)
        {
            mMouseDownPosition = new System.Drawing.Point(-1, -1);
            if (eventContext.MouseEventArgs == null || eventContext.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }
            Window window = GetWindow(eventContext);
            if (window == null)
            {
                return;
            }
            Selection selection = OnSelect(window, eventContext);
            if (selection == null || selection.Empty)
            {
                SelectionEvents.FireSelectEmpty(new SelectionEventContext(Application, window, selection));
                return;
            }
            SelectionEventQueryContext query = new SelectionEventQueryContext(Application, window, selection);
            SelectionEvents.FireSelectPermitted(query);
            if (query.IsPermitted)
            {
                SelectionEvents.FireSelect(new SelectionEventContext(Application, window, selection));
            }
        }

        protected virtual void OnMouseEventLeave(EventContext eventContext)
        {
        }
    }
}
