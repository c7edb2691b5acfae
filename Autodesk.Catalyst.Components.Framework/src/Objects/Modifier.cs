/*
 * Lets modifiers react to application-wide drag, preselection, area-select and mouse events
 * through one shared static registry of live modifiers. Setting Enabled from false to true
 * registers the instance, and the first registration attaches a single set of static handlers to
 * the application's selection and mouse events. Each drag or double-click event is forwarded to
 * every registered modifier that is currently enabled. Preselecting a ModifierComponent shows its
 * tooltips, and area selection is refused while one is highlighted. Disabling unregisters the
 * instance, and removing the last one closes the remembered tooltip and detaches every handler.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Subclasses supply ModifierComponents and override the empty virtual hooks; Enabled is the
    /// switch that connects an instance to application events.
    /// </summary>
    public abstract class Modifier
    {
        /// <summary>
        /// The document is stored as given; Application and event registration read through it, so
        /// a null document throws NullReferenceException once the modifier is enabled.
        /// </summary>
        public Modifier(Document document)
        {
            mDocument = document;
            mModifierEvents = new ModifierEvents(this);
        }

        /// <summary>
        /// All state here is static and shared by every modifier in the process, so the instance
        /// constructor is never needed.
        /// </summary>
        private class EventAdviser
        {
            public EventAdviser()
            {
            }
            
            /// <summary>
            /// Registered modifiers in registration order; every dispatch visits them in this
            /// order.
            /// </summary>
            private static LinkedList<Modifier> mLiveModifiers = new LinkedList<Modifier>();
            /// <summary>
            /// The last preselected ModifierComponent that had tooltips, kept so a mouse press or
            /// the final UnAdvise can close its tooltip.
            /// </summary>
            private static ModifierComponent mPreselectedComponent = null;

            public static void Advise(Modifier aLiveModifier)
            {
                // The count is taken before adding so only the first registration subscribes; e.g.
                // with two modifiers already live, oldCount is 2 and the method returns after
                // AddLast.
                int oldCount = mLiveModifiers.Count;
                mLiveModifiers.AddLast(aLiveModifier);

                // Just after the first one is added, we are active
                if (oldCount > 0) { return; }

                // Handlers are attached through the first registered modifier's Application, and
                // UnAdvise detaches them through the last removed one's; both must reach the same
                // event manager.
                SelectionEvents selectionEvents = aLiveModifier.Application.EventManager.SelectionEvents;
                // Subscription changes sit between IncrementPauses and DecrementPauses, and each
                // increment here is matched by a decrement.
                selectionEvents.IncrementPauses();
                selectionEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
                selectionEvents.OnSelectionEventDragBegin += new DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
                selectionEvents.OnSelectionEventDragEnabled += new DragEventContextHandler(selectionEvents_OnSelectionEventDragEnabled);
                selectionEvents.OnSelectionEventDragDisabled += new DragEventContextHandler(selectionEvents_OnSelectionEventDragDisabled);
                selectionEvents.OnSelectionEventDragMove += new DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
                selectionEvents.OnSelectionEventDragEnd += new DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
                selectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
                selectionEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
                selectionEvents.OnSelectionEventSelectAreaPermitted += selectionEvents_OnSelectionEventSelectAreaPermitted;
                selectionEvents.DecrementPauses();

                MouseEvents mouseEvents = aLiveModifier.Application.EventManager.MouseEvents;
                mouseEvents.IncrementPauses();
                mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
                mouseEvents.OnMouseEventDoubleClick += mouseEvents_OnMouseEventDoubleClick;
                mouseEvents.DecrementPauses();
            }

            private static void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
            {
                // Iterating a copy matters because a modifier toggling Enabled inside its handler
                // adds to or removes from the LinkedList, and a LinkedList enumerator throws
                // InvalidOperationException after modification; a modifier disabled earlier in the
                // loop is then skipped by the Enabled check.
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.selectionEvents_OnSelectionEventDragPermitted(context);
                    }
                }
            }
            /// <summary>
            /// The drag-enabled, drag-disabled, begin, move and end handlers use the same
            /// snapshot-and-filter dispatch.
            /// </summary>
            private static void selectionEvents_OnSelectionEventDragEnabled(DragEventContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.OnDragEnabled(context);
                    }
                }
            }
            private static void selectionEvents_OnSelectionEventDragDisabled(DragEventContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.OnDragDisabled(context);
                    }
                }
            }
            private static void selectionEvents_OnSelectionEventDragBegin(DragEventContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.OnDragBegin(context);
                    }
                }
            }
            private static void selectionEvents_OnSelectionEventDragMove(DragEventContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.OnDragMove(context);
                    }
                }
            }
            private static void selectionEvents_OnSelectionEventDragEnd(DragEventEndContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.OnDragEnd(context);
                    }
                }
            }

            /// <summary>
            /// Only hits on a ModifierComponent are handled; the tooltip is closed when the pointer
            /// leaves it.
            /// </summary>
            private static void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
            {
                if (context != null && context.Selection != null && context.Selection.PathedObject.Object is ModifierComponent)
                {
                    ModifierComponent component = context.Selection.PathedObject.Object as ModifierComponent;
                    if (component.ToolTips != null)
                    {
                        component.ToolTips.Close();
                    }
                }
            }
            /// <summary>
            /// A component without tooltips is neither shown nor remembered, so an earlier
            /// remembered component stays in mPreselectedComponent.
            /// </summary>
            private static void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
            {
                if (context != null && context.Selection != null && context.Selection.PathedObject.Object is ModifierComponent)
                {
                    ModifierComponent component = context.Selection.PathedObject.Object as ModifierComponent;
                    if (component.ToolTips != null)
                    {
                        component.ToolTips.Show();
                        mPreselectedComponent = component;
                    }
                }
            }

            /// <summary>
            /// Stops at the first highlighted ModifierComponent and refuses the area selection;
            /// with none found, IsPermitted is left as it was.
            /// </summary>
            static void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
            {
                if (context.Document != null && context.Document.HighlightSet != null)
                {
                    foreach (PathedObject pathObject in context.Document.HighlightSet)
                    {
                        if (pathObject.Object != null && pathObject.Object is ModifierComponent)
                        {
                            context.IsPermitted = false;
                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Any mouse press closes the remembered tooltip, whether or not the press lands on a
            /// component.
            /// </summary>
            static void mouseEvents_OnMouseEventDown(MouseEventContext context)
            {
                if (mPreselectedComponent != null && mPreselectedComponent.ToolTips != null)
                {
                    mPreselectedComponent.ToolTips.Close();
                }
            }

            /// <summary>
            /// Forwards to each enabled modifier's virtual handler, which does nothing unless
            /// overridden.
            /// </summary>
            private static void mouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
            {
                List<Modifier> list = new List<Modifier>(mLiveModifiers);
                foreach (Modifier modifier in list)
                {
                    if (modifier.Enabled)
                    {
                        modifier.mouseEvents_OnMouseEventDoubleClick(context);
                    }
                }
            }

            public static void UnAdvise(Modifier aWillDeadModifier)
            {
                // LinkedList.Remove takes out the first matching node and does nothing if the
                // modifier is absent.
                mLiveModifiers.Remove(aWillDeadModifier);

                // Just after the last one is removed, we are retired
                if (mLiveModifiers.Count > 0) { return; }

                // The remembered tooltip is closed here because the mouse-down handler that would
                // close it is about to be detached.
                if (mPreselectedComponent != null && mPreselectedComponent.ToolTips != null)
                {
                    mPreselectedComponent.ToolTips.Close();
                }

                // Each -= builds a new delegate for the same static method, which compares equal
                // to the one added in Advise and so detaches it.
                SelectionEvents selectionEvents = aWillDeadModifier.Application.EventManager.SelectionEvents;
                selectionEvents.IncrementPauses();
                selectionEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
                selectionEvents.OnSelectionEventDragBegin -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
                selectionEvents.OnSelectionEventDragEnabled -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragEnabled);
                selectionEvents.OnSelectionEventDragDisabled -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragDisabled);
                selectionEvents.OnSelectionEventDragMove -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
                selectionEvents.OnSelectionEventDragEnd -= new DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
                selectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
                selectionEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
                selectionEvents.OnSelectionEventSelectAreaPermitted -= selectionEvents_OnSelectionEventSelectAreaPermitted;
                selectionEvents.DecrementPauses();

                MouseEvents mouseEvents = aWillDeadModifier.Application.EventManager.MouseEvents;
                mouseEvents.IncrementPauses();
                mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;
                mouseEvents.OnMouseEventDoubleClick -= new MouseEventContextHandler(mouseEvents_OnMouseEventDoubleClick);
                mouseEvents.DecrementPauses();
            }
        }

        /// <summary>
        /// The Enabled setter tolerates a null collection when notifying components.
        /// </summary>
        public abstract ModifierComponents ModifierComponents
        {
            get;
        }
        /// <summary>
        /// Updated only at the end of the Enabled setter, after hooks and registration have run.
        /// </summary>
        private bool mEnabled;
        private Document mDocument;
        private ModifierEvents mModifierEvents;
        private ModifierComponent mActiveComponent;
        private void Advise()
        {
            EventAdviser.Advise(this);
        }
        private void UnAdvise()
        {
            EventAdviser.UnAdvise(this);
        }
        /// <summary>
        /// Permits dragging of the modifier itself first, then of each component not flagged
        /// EventsHandledDirectly; overrides can narrow or extend this.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            PathedObject newPathedObject = new PathedObject(this);
            context.Permit(newPathedObject);

            foreach (ModifierComponent component in this.ModifierComponents)
            {
                if (!component.EventsHandledDirectly)
                {
                    newPathedObject = new PathedObject(component);
                    context.Permit(newPathedObject);
                }
            }
        }

        protected virtual void mouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
        {
        }
        /// <summary>
        /// Resolved through the document on every read.
        /// </summary>
        public Application Application
        {
            get 
            {
                return mDocument.Application;
            }
        }
        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        public ModifierComponent ActiveComponent
        {
            get { return mActiveComponent; }
            set { mActiveComponent = value; }
        }

        public bool Enabled
        {
            get 
            {
                return mEnabled;
            }
            set
            {
                // Components are fetched once, before either branch runs.
                ModifierComponents components = this.ModifierComponents;
                // Enabling runs Advise, then OnEnabled, then each component's OnModifierEnabled;
                // because mEnabled is set last, Enabled still reads false inside those calls.
                if (!this.Enabled)
                {
                    if (value)
                    {
                        this.Advise();
                        this.OnEnabled();
                        if (components != null)
                        {
                            foreach (ModifierComponent component in components)
                            {
                                component.OnModifierEnabled();
                            }
                        }
                    }
                }
                // A false-to-true call skips this block since mEnabled is not yet updated; setting
                // the current value again runs neither block. Disabling notifies before UnAdvise,
                // so during OnDisabled the modifier is still registered and Enabled still reads
                // true.
                if (this.Enabled)
                {
                    if (!value)
                    {
                        this.OnDisabled();
                        if (components != null)
                        {
                            foreach (ModifierComponent component in components)
                            {
                                component.OnModifierDisabled();
                            }
                        }
                        this.UnAdvise();
                    }
                }
                mEnabled = value;
            }
        }
        public ModifierEvents ModifierEvents
        {
            get
            {
                return mModifierEvents;
            }
        }
        /// <summary>
        /// The base modifier supplies no cursor.
        /// </summary>
        public virtual Cursor Cursor
        {
            get
            {
                return null;
            }
        }
        public virtual void OnDragEnabled(DragEventContext context)
        {
        }
        public virtual void OnDragDisabled(DragEventContext context)
        {
        }
        public virtual void OnDragBegin(DragEventContext context)
        {
        }
        public virtual void OnDragMove(DragEventContext context)
        {
        }
        public virtual void OnDragEnd(DragEventEndContext context)
        {
        }
        public virtual void OnEnabled()
        {
        }
        public virtual void OnDisabled()
        {
        }
        /// <summary>
        /// By default a modifier is not shown while disabled.
        /// </summary>
        public virtual bool IsVisibleWhileDisabled()
        {
            return false;
        }
        public virtual void AddVisualization()
        {
        }
        public virtual void RemoveVisualization()
        {
        }
        public virtual void OnSuspend(bool forceHide)
        {
        }
        public virtual void OnResume()
        {
        }


        /// <summary>
        /// The base modifier maps no selection to a component.
        /// </summary>
        public virtual ModifierComponent GetModifierComponentForSelection(PathedObject selection)
        {
            return null;
        }
    }
}
