using System.Collections.Generic;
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

        /// <summary>
        /// What the button went down on, when its drag is permitted: a move with the button held
        /// drags it. Null when the button is up.
        /// </summary>
        private Selection mDragSelection;
        private MouseEventContext mDragPress;
        private bool mSelectBeforeDrag;

        /// <summary>
        /// The press on empty space: a move with the button held drags out an area from it. Null
        /// when the button is up.
        /// </summary>
        private MouseEventContext mAreaPress;

        /// <summary>
        /// The heads-up displays of the window when the button went down.
        /// </summary>
        private List<HeadsUpDisplay> mPressDisplays = new List<HeadsUpDisplay>();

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
        /// Picks in the window inside the area dragged out with the mouse.
        /// </summary>
        protected virtual List<Selection> OnSelectArea(Window window, AreaSelectionContext context)
        {
            return window.SelectArea(context) ?? new List<Selection>();
        }

        /// <summary>
        /// The window the mouse event happened in, or the default window of the active document;
        /// none for the moves the application hands on from over its other controls (in screen
        /// coordinates).
        /// </summary>
        protected Window GetWindow(MouseEventContext context)
        {
            Window window = context.Sender as Window;
            if (window == null && !(context.Sender is Application) && Application.ActiveDocument != null)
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
            if (mDragSelection != null && SelectionEvents.IsDragEnabled && eventContext.MouseEventArgs.Location != mMouseDownPosition)
            {
                // The drag begins where the button went down (the selection pressed on selected
                // first when a listener asks), and this move moves it.
                if (mSelectBeforeDrag)
                {
                    FireSelect(window, mDragSelection, false);
                }
                SelectionEvents.ActiveSelection = mDragSelection;
                SelectionEvents.IsDragActive = true;
                mDragSelection = null;
                SelectionEvents.FireDragBegin(new DragEventContext(Application, window, SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, mDragPress));
            }
            if (SelectionEvents.IsDragActive)
            {
                SelectionEvents.FireDragMove(new DragEventContext(Application, window, SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, eventContext));
                return;
            }
            if (mAreaPress != null && !SelectionEvents.IsSelectAreaActive && SelectionEvents.IsSelectAreaEnabled && eventContext.MouseEventArgs.Location != mMouseDownPosition)
            {
                // A move with the button held from a press on empty space drags out an area, when
                // a listener permits it.
                SelectAreaEventQueryContext query = new SelectAreaEventQueryContext(Application, window);
                SelectionEvents.FireSelectAreaPermitted(query);
                SelectionEvents.IsSelectAreaActive = query.IsPermitted;
                if (query.IsPermitted)
                {
                    SelectionEvents.FireSelectAreaBegin(new SelectAreaEventContext(Application, window, mAreaPress));
                }
            }
            if (SelectionEvents.IsSelectAreaActive)
            {
                SelectionEvents.FireSelectAreaMove(new SelectAreaEventContext(Application, window, eventContext));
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
            // A left press on a selection asks whether it may be dragged.
            Window window = GetWindow(eventContext);
            if (window == null || eventContext.MouseEventArgs == null || eventContext.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }
            mPressDisplays = new List<HeadsUpDisplay>(window.HeadsUpDisplays);
            Selection selection = OnSelect(window, eventContext);
            if (selection == null || selection.Empty)
            {
                SelectionEvents.EnableSelectArea();
                mAreaPress = eventContext;
                return;
            }
            List<Selection> selections = new List<Selection> { selection };
            DragEventQueryContext query = new DragEventQueryContext(Application, window, selection, selections, eventContext);
            SelectionEvents.FireDragPermitted(query);
            if (query.IsPermitted)
            {
                SelectionEvents.EnableDrag(selections);
                mDragSelection = selection;
                mDragPress = eventContext;
                mSelectBeforeDrag = query.SelectBeforeDrag;
            }
        }

        protected virtual void OnMouseEventUp(MouseEventContext eventContext)
        {
            mMouseDownPosition = new System.Drawing.Point(-1, -1);
            mDragSelection = null;
            MouseEventContext areaPress = mAreaPress;
            mAreaPress = null;
            if (SelectionEvents.IsDragActive)
            {
                // The release ends the drag; what was dragged stays selected when a listener asks.
                DragEventEndContext end = new DragEventEndContext(Application, eventContext.Sender, SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, eventContext);
                SelectionEvents.FireDragEnd(end);
                SelectionEvents.IsDragActive = false;
                if (end.ClearAfterDrag && Application.ActiveDocument != null)
                {
                    Application.ActiveDocument.HighlightSet.Clear();
                    Application.ActiveDocument.SelectionSet.Clear();
                }
                return;
            }
            Window window = GetWindow(eventContext);
            if (SelectionEvents.IsSelectAreaActive && window != null)
            {
                // The release ends the area: what it holds is selected (as one multi-selection),
                // then its end is told.
                List<Selection> selections = OnSelectArea(window, new AreaSelectionContext(window, areaPress, eventContext));
                for (int i = 0; i < selections.Count; i++)
                {
                    FireSelect(window, selections[i], i > 0);
                }
                SelectionEvents.DeactivateSelectArea();
                SelectionEvents.FireSelectAreaEnd(new SelectAreaEventContext(Application, window, eventContext));
                return;
            }
            if (eventContext.MouseEventArgs == null || eventContext.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }
            if (window == null)
            {
                return;
            }
            Selection selection = OnSelect(window, eventContext);
            if (selection == null || selection.Empty)
            {
                // An empty pick leaves the document's selection empty, unless Shift or Ctrl adds to it.
                if (window.Document != null && window.Document.SelectionSet != null && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0)
                {
                    window.Document.SelectionSet.Clear();
                }
                SelectionEvents.FireSelectEmpty(new SelectionEventContext(Application, window, selection));
                return;
            }
            // A display's control that took the release to show another display (its menu) keeps
            // the release: a select would close what it showed.
            if (selection is HeadsUpDisplaySelection && !new List<HeadsUpDisplay>(window.HeadsUpDisplays).TrueForAll(mPressDisplays.Contains))
            {
                return;
            }
            FireSelect(window, selection, false);
        }

        /// <summary>
        /// Selects what was picked, when permitted: it goes into the document's selection set (in
        /// place of what was there, unless the pick adds to it: Shift or Ctrl held, or a listener
        /// asks), then the select event tells it with that set. The items of heads-up displays
        /// select for themselves, and a modifier's handle is no content of the document.
        /// </summary>
        private void FireSelect(Window window, Selection selection, bool add)
        {
            SelectionEventQueryContext query = new SelectionEventQueryContext(Application, window, selection);
            SelectionEvents.FireSelectPermitted(query);
            if (query.IsPermitted)
            {
                SelectionEventContext context = new SelectionEventContext(Application, window, selection);
                Document document = window.Document;
                if (document != null && document.SelectionSet != null && !(selection is HeadsUpDisplaySelection) && !(selection.PathedObject.Object is ModifierComponent))
                {
                    SelectionEventQueryMultiselectContext multiselect = new SelectionEventQueryMultiselectContext(Application, window, selection);
                    SelectionEvents.FireQueryMultiselect(multiselect);
                    SelectionEventQueryMultiselectContext.Behavior behavior = multiselect.MultiselectBehavior;
                    if (behavior != SelectionEventQueryMultiselectContext.Behavior.ForceMultiselect
                        && (behavior != SelectionEventQueryMultiselectContext.Behavior.DefaultMultiselect || !add && (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0))
                    {
                        document.SelectionSet.Clear();
                    }
                    document.SelectionSet.Add(selection.PathedObject);
                    context.SelectionSet = document.SelectionSet;
                }
                SelectionEvents.FireSelect(context);
            }
        }

        protected virtual void OnMouseEventLeave(EventContext eventContext)
        {
        }
    }
}
