/*
 * Declares the selection handler types and the SelectionEvents group, which both relays selection
 * notifications and holds selection state. The state is a stack of selection modes, the selection
 * being dragged and its drag targets, and flags for dragging, area selection and drag
 * highlighting. The event half works like the other groups: custom accessors run each delegate
 * field through IncrementListeners or DecrementListeners, and each Fire method invokes its field
 * only while Enabled. The state half calls back into it, because changing the top mode fires
 * SelectionModeChanged and enabling or disabling drag fires DragEnabled or DragDisabled. Those
 * notifications are therefore dropped while the group is disabled, even though the state still
 * changes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Objects;
namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Selection handlers below each take their own context type.
    /// </summary>
    public delegate void SavedSelectionSetEventHandler(SavedSelectionSetEventContext context);

    /// <summary>
    /// Used here only by OnSelectionEventPreSelectionChanged and FirePreSelectionChanged.
    /// </summary>
    public delegate void SelectionChangedEventQueryContextHandler(SelectionChangedEventQueryContext context);

    /// <summary>
    /// General selection handler, taking a SelectionEventContext.
    /// </summary>
    public delegate void SelectionEventContextHandler(SelectionEventContext context);

    /// <summary>
    /// Shared by the selection-adorner and highlight-adorner queries, so one method can answer
    /// both.
    /// </summary>
    public delegate void SelectionEventQueryAdornerHandler(SelectionEventQueryAdornerContext context);

    /// <summary>
    /// Covers the pre-select, un-pre-select and select permission queries. Un-select permission
    /// uses its own type below.
    /// </summary>
    public delegate void SelectionEventQueryContextHandler(SelectionEventQueryContext context);

    /// <summary>
    /// Used only for the multiselect query.
    /// </summary>
    public delegate void SelectionEventQueryMultiselectContextHandler(SelectionEventQueryMultiselectContext context);

    /// <summary>
    /// Used only for the ribbon categories query.
    /// </summary>
    public delegate void SelectionEventQueryRibbonCategoriesHandler(SelectionEventQueryRibbonCategoriesContext context);

    /// <summary>
    /// Only the un-select permission query takes this context type, so its handlers cannot be
    /// shared with the other permission queries.
    /// </summary>
    public delegate void UnSelectEventQueryContextHandler(UnSelectEventQueryContext context);

    /// <summary>
    /// The SelectionEvents group of the event manager, looked up by "Catalyst-Events-Selection".
    /// </summary>
    public class SelectionEvents : Events
    {
        #region Members

        /// <summary>
        /// There is one delegate field per event below. Each starts null and is replaced only by
        /// its event's add and remove accessors.
        /// </summary>
        private SelectionEventContextHandler mOnSelectionEventPreSelect;
        private SelectionEventContextHandler mOnSelectionEventUnPreSelect;
        private SelectionEventContextHandler mOnSelectionEventSelect;
        private SelectionEventContextHandler mOnSelectionEventUnSelect;
        private SelectionEventContextHandler mOnSelectionEventSelectEmpty;
        /// <summary>
        /// The three permission queries share SelectionEventQueryContextHandler, while un-select
        /// permission and the pre-selection change use their own types.
        /// </summary>
        private SelectionEventQueryContextHandler mOnSelectionEventPreSelectPermitted;
        private SelectionEventQueryContextHandler mOnSelectionEventUnPreSelectPermitted;
        private SelectionEventQueryContextHandler mOnSelectionEventSelectPermitted;
        private UnSelectEventQueryContextHandler mOnSelectionEventUnSelectPermitted;
        private SelectionChangedEventQueryContextHandler mOnSelectionEventPreSelectionChanged;
        private SelectionEventQueryMultiselectContextHandler mOnSelectionEventQueryMultiselect;
        private SelectionEventQueryRibbonCategoriesHandler mOnSelectionEventQueryRibbonCategories;
        private SelectionEventQueryAdornerHandler mOnSelectionEventQuerySelectionAdorner;
        private SelectionEventQueryAdornerHandler mOnSelectionEventQueryHighlightAdorner;
        /// <summary>
        /// The drag fields use three handler types, one for the permission query, one for drag end,
        /// and one shared by begin, move, enabled and disabled.
        /// </summary>
        private DragEventQueryContextHandler mOnSelectionEventDragPermitted;
        private DragEventContextHandler mOnSelectionEventDragBegin;
        private DragEventContextHandler mOnSelectionEventDragMove;
        private DragEventEndContextHandler mOnSelectionEventDragEnd;
        private DragEventContextHandler mOnSelectionEventDragEnabled;
        private DragEventContextHandler mOnSelectionEventDragDisabled;
        /// <summary>
        /// Area selection mirrors drag, with a permission query plus begin, move and end handlers
        /// that share one type.
        /// </summary>
        private SelectAreaEventQueryContextHandler mOnSelectionEventSelectAreaPermitted;
        private SelectAreaEventContextHandler mOnSelectionEventSelectAreaBegin;
        private SelectAreaEventContextHandler mOnSelectionEventSelectAreaMove;
        private SelectAreaEventContextHandler mOnSelectionEventSelectAreaEnd;
        /// <summary>
        /// This is the only event fired from inside the class, by PushSelectionMode and
        /// RemoveSelectionMode.
        /// </summary>
        private SelectionModeEventContextHandler mOnSelectionModeChanged;

        #endregion

        public SelectionEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            // The value is constant per class, so every SelectionEvents instance is found under
            // the same key.
            get { return "Catalyst-Events-Selection"; }
        }

        public event SelectionEventContextHandler OnSelectionEventPreSelect
        {
            add
            {
                // Every accessor in this class follows this pattern. The current field and the
                // handler go to the base, and the returned delegate, cast back to the field's
                // type, replaces the field before any later Fire reads it.
                mOnSelectionEventPreSelect = (SelectionEventContextHandler)IncrementListeners(mOnSelectionEventPreSelect, value);
            }
            remove
            {
                mOnSelectionEventPreSelect = (SelectionEventContextHandler)DecrementListeners(mOnSelectionEventPreSelect, value);
            }
        }

        public event SelectionEventContextHandler OnSelectionEventUnPreSelect
        {
            add
            {
                mOnSelectionEventUnPreSelect = (SelectionEventContextHandler)IncrementListeners(mOnSelectionEventUnPreSelect, value);
            }
            remove
            {
                mOnSelectionEventUnPreSelect = (SelectionEventContextHandler)DecrementListeners(mOnSelectionEventUnPreSelect, value);
            }
        }

        public event SelectionEventContextHandler OnSelectionEventSelect
        {
            add
            {
                mOnSelectionEventSelect = (SelectionEventContextHandler)IncrementListeners(mOnSelectionEventSelect, value);
            }
            remove
            {
                mOnSelectionEventSelect = (SelectionEventContextHandler)DecrementListeners(mOnSelectionEventSelect, value);
            }
        }

        public event SelectionEventContextHandler OnSelectionEventUnSelect
        {
            add
            {
                mOnSelectionEventUnSelect = (SelectionEventContextHandler)IncrementListeners(mOnSelectionEventUnSelect, value);
            }
            remove
            {
                mOnSelectionEventUnSelect = (SelectionEventContextHandler)DecrementListeners(mOnSelectionEventUnSelect, value);
            }
        }

        public event SelectionEventContextHandler OnSelectionEventSelectEmpty
        {
            add
            {
                mOnSelectionEventSelectEmpty = (SelectionEventContextHandler)IncrementListeners(mOnSelectionEventSelectEmpty, value);
            }
            remove
            {
                mOnSelectionEventSelectEmpty = (SelectionEventContextHandler)DecrementListeners(mOnSelectionEventSelectEmpty, value);
            }
        }

        public event SelectionEventQueryContextHandler OnSelectionEventPreSelectPermitted
        {
            add
            {
                mOnSelectionEventPreSelectPermitted = (SelectionEventQueryContextHandler)IncrementListeners(mOnSelectionEventPreSelectPermitted, value);
            }
            remove
            {
                mOnSelectionEventPreSelectPermitted = (SelectionEventQueryContextHandler)DecrementListeners(mOnSelectionEventPreSelectPermitted, value);
            }
        }

        public event SelectionEventQueryContextHandler OnSelectionEventUnPreSelectPermitted
        {
            add
            {
                mOnSelectionEventUnPreSelectPermitted = (SelectionEventQueryContextHandler)IncrementListeners(mOnSelectionEventUnPreSelectPermitted, value);
            }
            remove
            {
                mOnSelectionEventUnPreSelectPermitted = (SelectionEventQueryContextHandler)DecrementListeners(mOnSelectionEventUnPreSelectPermitted, value);
            }
        }

        public event SelectionEventQueryContextHandler OnSelectionEventSelectPermitted
        {
            add
            {
                mOnSelectionEventSelectPermitted = (SelectionEventQueryContextHandler)IncrementListeners(mOnSelectionEventSelectPermitted, value);
            }
            remove
            {
                mOnSelectionEventSelectPermitted = (SelectionEventQueryContextHandler)DecrementListeners(mOnSelectionEventSelectPermitted, value);
            }
        }

        public event UnSelectEventQueryContextHandler OnSelectionEventUnSelectPermitted
        {
            add
            {
                mOnSelectionEventUnSelectPermitted = (UnSelectEventQueryContextHandler)IncrementListeners(mOnSelectionEventUnSelectPermitted, value);
            }
            remove
            {
                mOnSelectionEventUnSelectPermitted = (UnSelectEventQueryContextHandler)DecrementListeners(mOnSelectionEventUnSelectPermitted, value);
            }
        }

        public event SelectionChangedEventQueryContextHandler OnSelectionEventPreSelectionChanged
        {
            add
            {
                mOnSelectionEventPreSelectionChanged = (SelectionChangedEventQueryContextHandler)IncrementListeners(mOnSelectionEventPreSelectionChanged, value);
            }
            remove
            {
                mOnSelectionEventPreSelectionChanged = (SelectionChangedEventQueryContextHandler)DecrementListeners(mOnSelectionEventPreSelectionChanged, value);
            }
        }

        public event SelectionEventQueryMultiselectContextHandler OnSelectionEventQueryMultiselect
        {
            add
            {
                mOnSelectionEventQueryMultiselect = (SelectionEventQueryMultiselectContextHandler)IncrementListeners(mOnSelectionEventQueryMultiselect, value);
            }
            remove
            {
                mOnSelectionEventQueryMultiselect = (SelectionEventQueryMultiselectContextHandler)DecrementListeners(mOnSelectionEventQueryMultiselect, value);
            }
        }

        public event SelectionEventQueryRibbonCategoriesHandler OnSelectionEventQueryRibbonCategories
        {
            add
            {
                mOnSelectionEventQueryRibbonCategories = (SelectionEventQueryRibbonCategoriesHandler)IncrementListeners(mOnSelectionEventQueryRibbonCategories, value);
            }
            remove
            {
                mOnSelectionEventQueryRibbonCategories = (SelectionEventQueryRibbonCategoriesHandler)DecrementListeners(mOnSelectionEventQueryRibbonCategories, value);
            }
        }

        public event SelectionEventQueryAdornerHandler OnSelectionEventQuerySelectionAdorner
        {
            add
            {
                mOnSelectionEventQuerySelectionAdorner = (SelectionEventQueryAdornerHandler)IncrementListeners(mOnSelectionEventQuerySelectionAdorner, value);
            }
            remove
            {
                mOnSelectionEventQuerySelectionAdorner = (SelectionEventQueryAdornerHandler)DecrementListeners(mOnSelectionEventQuerySelectionAdorner, value);
            }
        }

        public event SelectionEventQueryAdornerHandler OnSelectionEventQueryHighlightAdorner
        {
            add
            {
                mOnSelectionEventQueryHighlightAdorner = (SelectionEventQueryAdornerHandler)IncrementListeners(mOnSelectionEventQueryHighlightAdorner, value);
            }
            remove
            {
                mOnSelectionEventQueryHighlightAdorner = (SelectionEventQueryAdornerHandler)DecrementListeners(mOnSelectionEventQueryHighlightAdorner, value);
            }
        }

        public event DragEventQueryContextHandler OnSelectionEventDragPermitted
        {
            add
            {
                mOnSelectionEventDragPermitted = (DragEventQueryContextHandler)IncrementListeners(mOnSelectionEventDragPermitted, value);
            }
            remove
            {
                mOnSelectionEventDragPermitted = (DragEventQueryContextHandler)DecrementListeners(mOnSelectionEventDragPermitted, value);
            }
        }

        public event DragEventContextHandler OnSelectionEventDragBegin
        {
            add
            {
                mOnSelectionEventDragBegin = (DragEventContextHandler)IncrementListeners(mOnSelectionEventDragBegin, value);
            }
            remove
            {
                mOnSelectionEventDragBegin = (DragEventContextHandler)DecrementListeners(mOnSelectionEventDragBegin, value);
            }
        }

        public event DragEventContextHandler OnSelectionEventDragMove
        {
            add
            {
                mOnSelectionEventDragMove = (DragEventContextHandler)IncrementListeners(mOnSelectionEventDragMove, value);
            }
            remove
            {
                mOnSelectionEventDragMove = (DragEventContextHandler)DecrementListeners(mOnSelectionEventDragMove, value);
            }
        }

        public event DragEventEndContextHandler OnSelectionEventDragEnd
        {
            add
            {
                mOnSelectionEventDragEnd = (DragEventEndContextHandler)IncrementListeners(mOnSelectionEventDragEnd, value);
            }
            remove
            {
                mOnSelectionEventDragEnd = (DragEventEndContextHandler)DecrementListeners(mOnSelectionEventDragEnd, value);
            }
        }

        public event DragEventContextHandler OnSelectionEventDragEnabled
        {
            add
            {
                mOnSelectionEventDragEnabled = (DragEventContextHandler)IncrementListeners(mOnSelectionEventDragEnabled, value);
            }
            remove
            {
                mOnSelectionEventDragEnabled = (DragEventContextHandler)DecrementListeners(mOnSelectionEventDragEnabled, value);
            }
        }

        public event DragEventContextHandler OnSelectionEventDragDisabled
        {
            add
            {
                mOnSelectionEventDragDisabled = (DragEventContextHandler)IncrementListeners(mOnSelectionEventDragDisabled, value);
            }
            remove
            {
                mOnSelectionEventDragDisabled = (DragEventContextHandler)DecrementListeners(mOnSelectionEventDragDisabled, value);
            }
        }

        public event SelectAreaEventQueryContextHandler OnSelectionEventSelectAreaPermitted
        {
            add
            {
                mOnSelectionEventSelectAreaPermitted = (SelectAreaEventQueryContextHandler)IncrementListeners(mOnSelectionEventSelectAreaPermitted, value);
            }
            remove
            {
                mOnSelectionEventSelectAreaPermitted = (SelectAreaEventQueryContextHandler)DecrementListeners(mOnSelectionEventSelectAreaPermitted, value);
            }
        }

        public event SelectAreaEventContextHandler OnSelectionEventSelectAreaBegin
        {
            add
            {
                mOnSelectionEventSelectAreaBegin = (SelectAreaEventContextHandler)IncrementListeners(mOnSelectionEventSelectAreaBegin, value);
            }
            remove
            {
                mOnSelectionEventSelectAreaBegin = (SelectAreaEventContextHandler)DecrementListeners(mOnSelectionEventSelectAreaBegin, value);
            }
        }

        public event SelectAreaEventContextHandler OnSelectionEventSelectAreaMove
        {
            add
            {
                mOnSelectionEventSelectAreaMove = (SelectAreaEventContextHandler)IncrementListeners(mOnSelectionEventSelectAreaMove, value);
            }
            remove
            {
                mOnSelectionEventSelectAreaMove = (SelectAreaEventContextHandler)DecrementListeners(mOnSelectionEventSelectAreaMove, value);
            }
        }

        public event SelectAreaEventContextHandler OnSelectionEventSelectAreaEnd
        {
            add
            {
                mOnSelectionEventSelectAreaEnd = (SelectAreaEventContextHandler)IncrementListeners(mOnSelectionEventSelectAreaEnd, value);
            }
            remove
            {
                mOnSelectionEventSelectAreaEnd = (SelectAreaEventContextHandler)DecrementListeners(mOnSelectionEventSelectAreaEnd, value);
            }
        }

        public event SelectionModeEventContextHandler OnSelectionModeChanged
        {
            add
            {
                mOnSelectionModeChanged = (SelectionModeEventContextHandler)IncrementListeners(mOnSelectionModeChanged, value);
            }
            remove
            {
                mOnSelectionModeChanged = (SelectionModeEventContextHandler)DecrementListeners(mOnSelectionModeChanged, value);
            }
        }

        /// <summary>
        /// The notification Fire methods all work this way. They do nothing without handlers or
        /// while disabled, and otherwise they run the handlers synchronously, so an exception
        /// reaches the caller.
        /// </summary>
        public void FirePreSelect(SelectionEventContext context)
        {
            if (mOnSelectionEventPreSelect != null && Enabled)
            {
                mOnSelectionEventPreSelect(context);
            }
        }

        public void FireUnPreSelect(SelectionEventContext context)
        {
            if (mOnSelectionEventUnPreSelect != null && Enabled)
            {
                mOnSelectionEventUnPreSelect(context);
            }
        }

        public void FireSelect(SelectionEventContext context)
        {
            if (mOnSelectionEventSelect != null && Enabled)
            {
                mOnSelectionEventSelect(context);
            }
        }

        public void FireUnSelect(SelectionEventContext context)
        {
            if (mOnSelectionEventUnSelect != null && Enabled)
            {
                mOnSelectionEventUnSelect(context);
            }
        }

        public void FireSelectEmpty(SelectionEventContext context)
        {
            if (mOnSelectionEventSelectEmpty != null && Enabled)
            {
                mOnSelectionEventSelectEmpty(context);
            }
        }

        /// <summary>
        /// The method returns nothing, so any answer from the handlers can come back only through
        /// the context object. When disabled or unsubscribed, the caller reads back the context
        /// exactly as it built it.
        /// </summary>
        public void FirePreSelectPermitted(SelectionEventQueryContext context)
        {
            if (mOnSelectionEventPreSelectPermitted != null && Enabled)
            {
                mOnSelectionEventPreSelectPermitted(context);
            }
        }

        public void FireUnPreSelectPermitted(SelectionEventQueryContext context)
        {
            if (mOnSelectionEventUnPreSelectPermitted != null && Enabled)
            {
                mOnSelectionEventUnPreSelectPermitted(context);
            }
        }

        public void FireSelectPermitted(SelectionEventQueryContext context)
        {
            if (mOnSelectionEventSelectPermitted != null && Enabled)
            {
                mOnSelectionEventSelectPermitted(context);
            }
        }

        /// <summary>
        /// This works like the other permission queries but takes the un-select context type.
        /// </summary>
        public void FireUnSelectPermitted(UnSelectEventQueryContext context)
        {
            if (mOnSelectionEventUnSelectPermitted != null && Enabled)
            {
                mOnSelectionEventUnSelectPermitted(context);
            }
        }

        /// <summary>
        /// Handlers receive the query context before the pre-selection changes, and the caller
        /// reads any outcome from that context afterwards.
        /// </summary>
        public void FirePreSelectionChanged(SelectionChangedEventQueryContext context)
        {
            if (mOnSelectionEventPreSelectionChanged != null && Enabled)
            {
                mOnSelectionEventPreSelectionChanged(context);
            }
        }

        /// <summary>
        /// As with the permission queries, the caller learns the multiselect result only from the
        /// context after this returns.
        /// </summary>
        public void FireQueryMultiselect(SelectionEventQueryMultiselectContext context)
        {
            if (mOnSelectionEventQueryMultiselect != null && Enabled)
            {
                mOnSelectionEventQueryMultiselect(context);
            }
        }

        public void FireQueryRibbonCategories(SelectionEventQueryRibbonCategoriesContext context)
        {
            if (mOnSelectionEventQueryRibbonCategories != null && Enabled)
            {
                mOnSelectionEventQueryRibbonCategories(context);
            }
        }

        /// <summary>
        /// The selection-adorner and highlight-adorner queries have separate handler lists even
        /// though they share a handler type.
        /// </summary>
        public void FireQuerySelectionAdorner(SelectionEventQueryAdornerContext context)
        {
            if (mOnSelectionEventQuerySelectionAdorner != null && Enabled)
            {
                mOnSelectionEventQuerySelectionAdorner(context);
            }
        }

        public void FireQueryHighlightAdorner(SelectionEventQueryAdornerContext context)
        {
            if (mOnSelectionEventQueryHighlightAdorner != null && Enabled)
            {
                mOnSelectionEventQueryHighlightAdorner(context);
            }
        }

        /// <summary>
        /// The drag permission query is fired only by the caller. Nothing in this class checks
        /// IsDragEnabled before calling it.
        /// </summary>
        public void FireDragPermitted(DragEventQueryContext context)
        {
            if (mOnSelectionEventDragPermitted != null && Enabled)
            {
                mOnSelectionEventDragPermitted(context);
            }
        }

        /// <summary>
        /// Begin, move and end are relayed as given, and mIsDragActive is not changed here. Callers
        /// set IsDragActive themselves.
        /// </summary>
        public void FireDragBegin(DragEventContext context)
        {
            if (mOnSelectionEventDragBegin != null && Enabled)
            {
                mOnSelectionEventDragBegin(context);
            }
        }

        public void FireDragMove(DragEventContext context)
        {
            if (mOnSelectionEventDragMove != null && Enabled)
            {
                mOnSelectionEventDragMove(context);
            }
        }

        /// <summary>
        /// Drag end takes its own context type, unlike begin and move.
        /// </summary>
        public void FireDragEnd(DragEventEndContext context)
        {
            if (mOnSelectionEventDragEnd != null && Enabled)
            {
                mOnSelectionEventDragEnd(context);
            }
        }

        /// <summary>
        /// Called by EnableDrag with a context holding the current active selection and drag
        /// targets.
        /// </summary>
        public void FireDragEnabled(DragEventContext context)
        {
            if (mOnSelectionEventDragEnabled != null && Enabled)
            {
                mOnSelectionEventDragEnabled(context);
            }
        }

        /// <summary>
        /// Called by DisableDrag after the drag flags have already been cleared.
        /// </summary>
        public void FireDragDisabled(DragEventContext context)
        {
            if (mOnSelectionEventDragDisabled != null && Enabled)
            {
                mOnSelectionEventDragDisabled(context);
            }
        }

        /// <summary>
        /// Area selection is relayed without consulting IsSelectAreaEnabled or IsSelectAreaActive,
        /// and callers keep those flags in step.
        /// </summary>
        public void FireSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            if (mOnSelectionEventSelectAreaPermitted != null && Enabled)
            {
                mOnSelectionEventSelectAreaPermitted(context);
            }
        }

        public void FireSelectAreaBegin(SelectAreaEventContext context)
        {
            if (mOnSelectionEventSelectAreaBegin != null && Enabled)
            {
                mOnSelectionEventSelectAreaBegin(context);
            }
        }

        public void FireSelectAreaMove(SelectAreaEventContext context)
        {
            if (mOnSelectionEventSelectAreaMove != null && Enabled)
            {
                mOnSelectionEventSelectAreaMove(context);
            }
        }

        public void FireSelectAreaEnd(SelectAreaEventContext context)
        {
            if (mOnSelectionEventSelectAreaEnd != null && Enabled)
            {
                mOnSelectionEventSelectAreaEnd(context);
            }
        }

        /// <summary>
        /// It receives a context naming the new top mode, which can be null after the last mode is
        /// removed.
        /// </summary>
        public void FireSelectionModeChanged(SelectionModeEventContext context)
        {
            if (mOnSelectionModeChanged != null && Enabled)
            {
                mOnSelectionModeChanged(context);
            }
        }

        #region Selection modes and drag state

        /// <summary>
        /// The stack's top is the last element. List.Add does not reject duplicates, so the same
        /// mode can appear more than once.
        /// </summary>
        private List<SelectionMode> mSelectionModes = new List<SelectionMode>();
        /// <summary>
        /// Drag and area selection start enabled, while an active drag, an active area and drag
        /// highlighting start off.
        /// </summary>
        private bool mIsDragEnabled = true;
        private bool mIsDragActive;
        private bool mIsSelectAreaEnabled = true;
        private bool mIsDragHighlightEnabled;
        /// <summary>
        /// This is set only through ActiveSelection, cleared by Clear, and passed into every drag
        /// context built by EnableDrag and DisableDrag.
        /// </summary>
        private Selection mActiveSelection;
        /// <summary>
        /// The list is never null, because it is initialised here, replaced by a new list in Clear,
        /// and the DragTargets setter turns null into an empty list.
        /// </summary>
        private List<Selection> mDragTargets = new List<Selection>();

        /// <summary>
        /// The mode on top of the stack decides what may be picked; null when none is pushed.
        /// </summary>
        public SelectionMode ActiveSelectionMode
        {
            // Count - 1 indexes the most recently pushed mode, and the Count test keeps an empty
            // stack from indexing -1.
            get { return mSelectionModes.Count > 0 ? mSelectionModes[mSelectionModes.Count - 1] : null; }
        }

        public void PushSelectionMode(SelectionMode selectionMode)
        {
            // The old top is deactivated before the new mode is appended and activated, which
            // keeps only the top mode activated.
            SelectionMode previous = ActiveSelectionMode;
            if (previous != null)
            {
                previous.Deactivate();
            }
            mSelectionModes.Add(selectionMode);
            selectionMode.Activate(Application);
            // The event fires after Activate so handlers already see the new mode as
            // ActiveSelectionMode. Because it goes through FireSelectionModeChanged, a push while
            // disabled changes the stack silently.
            FireSelectionModeChanged(new SelectionModeEventContext(Application, this, selectionMode, SelectionModeChangedReason.Push));
        }

        public SelectionMode PopSelectionMode()
        {
            // On an empty stack this returns null and fires nothing. Otherwise RemoveSelectionMode
            // finds the last occurrence, which is the top, so the deactivate, reactivate and event
            // steps match removing the top directly.
            SelectionMode popped = ActiveSelectionMode;
            if (popped != null)
            {
                RemoveSelectionMode(popped);
            }
            return popped;
        }

        /// <summary>
        /// Takes the mode out of the stack wherever it is; the mode below the top becomes active
        /// again when the top one is taken.
        /// </summary>
        public void RemoveSelectionMode(SelectionMode selectionMode)
        {
            // LastIndexOf picks the topmost occurrence of a mode pushed twice. For example, with
            // stack [A, B, A], removing A finds index 2, the top, so A is deactivated, B is
            // activated again, and [A, B] remains.
            int index = mSelectionModes.LastIndexOf(selectionMode);
            if (index < 0)
            {
                // A mode that is not in the stack is ignored, and no event fires.
                return;
            }
            // This must be decided before RemoveAt shrinks Count. A mode taken from below the top,
            // such as B from [A, B, C], is removed silently, with no Deactivate call (Push already
            // deactivated it when C went on top) and no event.
            bool wasActive = index == mSelectionModes.Count - 1;
            mSelectionModes.RemoveAt(index);
            if (wasActive)
            {
                // The removed mode is deactivated only after it is out of the list, then the new
                // top, if any, is activated again, in the same deactivate-then-activate order as
                // PushSelectionMode.
                selectionMode.Deactivate();
                SelectionMode active = ActiveSelectionMode;
                if (active != null)
                {
                    active.Activate(Application);
                }
                // The context carries the new top, not the removed mode, and the new top is null
                // when the stack is now empty.
                FireSelectionModeChanged(new SelectionModeEventContext(Application, this, active, SelectionModeChangedReason.Pop));
            }
        }

        /// <summary>
        /// What the active selection mode picks in the window at the mouse position; without a
        /// mode, what the window itself picks.
        /// </summary>
        /// <summary>
        /// Picks at the mouse in the active document's window, as the last mouse event left it;
        /// null when there is no window or no mouse event yet.
        /// </summary>
        public Selection Select()
        {
            // A null ActiveDocument is handled here as well and ends in the same null result as a
            // missing window.
            Document document = Application.ActiveDocument;
            Window window = document != null ? document.DefaultWindow : null;
            MouseEventContext context = Application.EventManager.MouseEvents.ActiveMouseEventContext;
            if (window == null || context == null)
            {
                return null;
            }
            return Select(window, context);
        }

        public Selection Select(Window window, MouseEventContext context)
        {
            // When a mode is on the stack, the mode receives both the window and the mouse context
            // and makes the whole pick. Otherwise the window picks through a new
            // WindowSelectionContext, so window must not be null on that path.
            SelectionMode mode = ActiveSelectionMode;
            if (mode != null)
            {
                return mode.Select(window, context);
            }
            return window.Select(new WindowSelectionContext(window, context));
        }

        /// <summary>
        /// Forgets the selection being dragged and the drag targets (the window they were in is
        /// closing).
        /// </summary>
        public void Clear()
        {
            // Clear leaves the mode stack, the enable flags and the select-area state untouched,
            // and it fires no event.
            mActiveSelection = null;
            // A fresh list is assigned instead of clearing the old one, so a list obtained earlier
            // from DragTargets or passed to EnableDrag keeps its items.
            mDragTargets = new List<Selection>();
            mIsDragActive = false;
        }

        public Selection ActiveSelection
        {
            get { return mActiveSelection; }
            // The setter assigns without firing an event, and the next context built by EnableDrag
            // or DisableDrag picks up the new value.
            set { mActiveSelection = value; }
        }

        public List<Selection> DragTargets
        {
            // The getter returns the live list, so adding to it changes the drag targets without
            // going through the setter.
            get { return mDragTargets; }
            set { mDragTargets = value ?? new List<Selection>(); }
        }

        public bool IsDragEnabled
        {
            // There is no setter, so only EnableDrag and DisableDrag change this flag.
            get { return mIsDragEnabled; }
        }

        public bool IsDragActive
        {
            get { return mIsDragActive; }
            // The setter is open to callers and is not checked against IsDragEnabled. Within this
            // class only DisableDrag and Clear reset the flag.
            set { mIsDragActive = value; }
        }

        /// <summary>
        /// Enables dragging the given selections (they become the drag targets).
        /// </summary>
        public void EnableDrag(List<Selection> dragTargets)
        {
            // The caller's list itself is stored, not a copy, and null becomes an empty list
            // through the setter. The targets are set before EnableDrag so the DragEnabled context
            // already carries them.
            DragTargets = dragTargets;
            EnableDrag();
        }

        public void EnableDrag()
        {
            mIsDragEnabled = true;
            // DragEnabled fires even when drag was already enabled, so repeated calls notify every
            // time. The no-argument overload keeps the current drag targets.
            FireDragEnabled(new DragEventContext(Application, this, mActiveSelection, mDragTargets, null));
        }

        public void DisableDrag()
        {
            mIsDragEnabled = false;
            // This also ends any drag in progress. The active selection and the drag targets are
            // kept and go into the DragDisabled context.
            mIsDragActive = false;
            FireDragDisabled(new DragEventContext(Application, this, mActiveSelection, mDragTargets, null));
        }

        public bool IsSelectAreaEnabled
        {
            get { return mIsSelectAreaEnabled; }
        }

        /// <summary>
        /// An area is being dragged out to select in.
        /// </summary>
        public bool IsSelectAreaActive
        {
            // The setter is open to callers, and only the setter and DeactivateSelectArea change
            // this flag.
            get { return mIsSelectAreaActive; }
            set { mIsSelectAreaActive = value; }
        }

        /// <summary>
        /// Ends the area being dragged out without selecting.
        /// </summary>
        public void DeactivateSelectArea()
        {
            // Only the flag is cleared, with no event fired and no selection made.
            mIsSelectAreaActive = false;
        }

        /// <summary>
        /// The flag starts false.
        /// </summary>
        private bool mIsSelectAreaActive;

        public void EnableSelectArea()
        {
            // This changes the flag only and fires no event.
            mIsSelectAreaEnabled = true;
        }

        public void DisableSelectArea()
        {
            // This changes the flag only. Unlike DisableDrag, which also clears IsDragActive, it
            // leaves IsSelectAreaActive as it is.
            mIsSelectAreaEnabled = false;
        }

        public bool IsDragHighlightEnabled
        {
            // The flag starts false and changes only through the two methods below.
            get { return mIsDragHighlightEnabled; }
        }

        public void EnableDragHighlight()
        {
            // This changes the flag only and fires no event.
            mIsDragHighlightEnabled = true;
        }

        public void DisableDragHighlight()
        {
            mIsDragHighlightEnabled = false;
        }

        #endregion

        /// <summary>
        /// Disabling the group keeps the mode stack, the drag state and every flag. Only the
        /// notifications stop, including those from PushSelectionMode, RemoveSelectionMode,
        /// EnableDrag and DisableDrag, because each Fire method checks Enabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
    }
}
