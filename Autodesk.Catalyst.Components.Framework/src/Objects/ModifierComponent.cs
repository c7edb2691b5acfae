/*
 * Base class for a part of a modifier that reacts to selection and drag events. When
 * EventsHandledDirectly is true, enabling the modifier subscribes five handlers to the
 * application's selection events, and disabling it unsubscribes them. The handlers filter events
 * down to this component and forward them to virtual hooks that subclasses override. The class
 * also holds a tooltip set, an identifier used for tool preferences, and overridable defaults for
 * the cursor and the inference plane.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public abstract class ModifierComponent
    {
        #region Members

        private Modifier mModifier;
        private Boolean mEventsHandledDirectly;
        private string mUniqueIdentifier = string.Empty;
        private ToolTips mToolTips;

        #endregion

        #region Constructor

        public ModifierComponent(Modifier modifier)
        {
            mModifier = modifier;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds all five handlers to the application's SelectionEvents. Modifier and its
        /// Application must already be set, or the property chain throws.
        /// </summary>
        private void Advise()
        {
            SelectionEvents events = Modifier.Application.EventManager.SelectionEvents;
            events.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            events.OnSelectionEventDragBegin += new DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
            events.OnSelectionEventDragMove += new DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
            events.OnSelectionEventDragEnd += new DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
            events.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
        }

        /// <summary>
        /// Mirrors Advise handler for handler, so each subscription made there has its removal
        /// here.
        /// </summary>
        private void UnAdvise()
        {
            SelectionEvents events = Modifier.Application.EventManager.SelectionEvents;
            events.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            events.OnSelectionEventDragBegin -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
            events.OnSelectionEventDragMove -= new DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
            events.OnSelectionEventDragEnd -= new DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
            events.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
        }

        /// <summary>
        /// Forwards to OnSelection only when the context carries a selection. Unlike the drag
        /// handlers, it does not check which object was selected.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            PathedObject pathedObject = new PathedObject(this);               
            
            if(context.Selection != null)       
            {
                OnSelection(context);
            }
        }

        /// <summary>
        /// Permits the drag for this component on every query, whatever is being dragged. Override
        /// it to restrict which drags are allowed.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            PathedObject pathedObject = new PathedObject(this);
            context.Permit(pathedObject);
        }

        /// <summary>
        /// Calls OnDragBegin only if some selection in the context compares equal under == to a
        /// PathedObject built from this component. The break makes the hook run at most once even
        /// when several selections match. A null context or a null selection list is ignored.
        /// </summary>
        private void selectionEvents_OnSelectionEventDragBegin(DragEventContext context)
        {
            PathedObject pathedObject = new PathedObject(this);

            if (context != null && context.Selections != null)
            {
                foreach (Selection sel in context.Selections)
                {
                    if (sel.PathedObject == pathedObject)
                    {
                        OnDragBegin(context);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as the drag-begin handler, forwarding to OnDragMove.
        /// </summary>
        private void selectionEvents_OnSelectionEventDragMove(DragEventContext context)
        {
            PathedObject pathedObject = new PathedObject(this);

            if (context != null && context.Selections != null)
            {
                foreach (Selection sel in context.Selections)
                {
                    if (sel.PathedObject == pathedObject)
                    {
                        OnDragMove(context);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering again, forwarding to OnDragEnd with the end context.
        /// </summary>
        private void selectionEvents_OnSelectionEventDragEnd(DragEventEndContext context)
        {
            PathedObject pathedObject = new PathedObject(this);

            if (context != null && context.Selections != null)
            {
                foreach (Selection sel in context.Selections)
                {
                    if (sel.PathedObject == pathedObject)
                    {
                        OnDragEnd(context);
                        break;
                    }
                }
            }
        }

        #endregion

        #region Public Properties

        public Modifier Modifier
        {
            get { return (mModifier); }
        }

        /// <summary>
        /// Decides whether enabling the modifier subscribes this component to selection events.
        /// Keep it unchanged between OnModifierEnabled and OnModifierDisabled so every subscription
        /// is removed.
        /// </summary>
        public Boolean EventsHandledDirectly
        {
            get { return (mEventsHandledDirectly); }
            set { mEventsHandledDirectly = value; }
        }

        #endregion

        #region Public Virtual Properties

        /// <summary>
        /// Returns null unless a subclass supplies the cursor to show.
        /// </summary>
        public virtual Cursor Cursor
        {
            get { return (null); }
        }

        /// <summary>
        /// Can also be replaced through ToolTipIdentifier, which builds a new ToolTips from an
        /// identifier.
        /// </summary>
        public ToolTips ToolTips
        {
            get { return mToolTips; }
            set { mToolTips = value; }
        }

        #endregion

        #region Public Methods

        public virtual void OnDragBegin(DragEventContext context)
        {
        }

        public virtual void OnDragMove(DragEventContext context)
        {
        }

        public virtual void OnDragEnd(DragEventEndContext context)
        {
        }

        /// <summary>
        /// An override that does not call this base method skips the direct subscription.
        /// </summary>
        public virtual void OnModifierEnabled()
        {
            if (EventsHandledDirectly == true)
            {
                Advise();
            }
        }

        public virtual void OnModifierDisabled()
        {
            if (EventsHandledDirectly == true)
            {
                UnAdvise();
            }
        }

        public virtual void OnSelection(SelectionEventContext context)
        {
        }

        #endregion

        #region Virtual Properties
        /// <summary>
        /// This virtual property is the Inference planed used in modifier.
        /// It's used to calcualte the updated inference plane,and it's needed when
        /// the user swap modeless modifiers,this inference plane will be used to 
        /// call the modifier by calling plane.SetActivePlaneAsHost method.
        /// </summary>
        public virtual Plane InferencePlane
        {
            // Returns null unless a subclass overrides it.
            get 
            {
                return (null);
            }
        }
        #endregion

        #region Public UniqueIdentifier String Properties

        /// <summary>
        /// use the modifiers unique id to store the tool preferences
        /// </summary>
        public virtual string UniqueIdentifier
        {
            get { return (mUniqueIdentifier); }
            set
            {
                // Assigning an equal value does nothing. Any other value, including null, replaces
                // the stored one, which starts as an empty string.
                if (value != mUniqueIdentifier)
                {
                    mUniqueIdentifier = value;
                }
            }
        }

        public virtual string ToolTipIdentifier
        {
            // Write-only. A null value is ignored and keeps the current ToolTips. Any other value
            // replaces it with a new ToolTips built from that identifier, discarding one set
            // through the ToolTips property.
            set
            {
                if (value != null)
                {
                    mToolTips = new ToolTips(value);
                }
            }
        }

        #endregion
    }
}
