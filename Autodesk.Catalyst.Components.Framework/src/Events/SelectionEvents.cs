using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Event arguments for when the app switches between fence and pick
    /// </summary>
    public class SelectionModeEventContext : EventContext
    {
        private SelectionMode mSelectionMode;
        private SelectionModeChangedReason mReason;

        /// <summary>
        /// Constructs a SelectionModeEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selectionMode">The new selection mode</param>
        /// <param name="reason">The reason the selection mode changed</param>
        public SelectionModeEventContext(Application application, object sender, SelectionMode selectionMode, SelectionModeChangedReason reason)
            : base(application, sender)
        {
            mSelectionMode = selectionMode;
            mReason = reason;
        }

        /// <summary>
        /// Constructs a SelectionModeEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selectionMode">The new selection mode</param>
        public SelectionModeEventContext(Application application, object sender, SelectionMode selectionMode)
            : base(application, sender)
        {
            // This overload leaves the reason at its enum default.
            mSelectionMode = selectionMode;
        }

        /// <summary>
        /// Gets the selection mode
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return mSelectionMode; }
        }

        /// <summary>
        /// Gets the reason the selection state changed
        /// </summary>
        public SelectionModeChangedReason SelectionModeChangedReason
        {
            get { return mReason; }
        }
    }

    /// <summary>
    /// Generic event context for selection events
    /// </summary>
    public class SelectionEventContext : EventContext
    {
        private Selection mSelection;
        private MouseEventContext mMouseEventContext;
        private SelectionSet mSelectionSet;

        /// <summary>
        /// Constructs a SelectionEventContext.
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        public SelectionEventContext(Application application, object sender, Selection selection)
            : base(application, sender)
        {
            mSelection = selection;

            if (application != null)
            {
                // The active mouse context is captured at construction, so it reflects the mouse
                // event in progress when the selection event was built; with no application it
                // stays null.
                mMouseEventContext = application.EventManager.MouseEvents.ActiveMouseEventContext;
            }
        }

        /// <summary>
        /// Gets the selection that is being selected
        /// </summary>
        public Selection Selection
        {
            get { return mSelection; }
        }

        /// <summary>
        /// Gets the mouse event context that caused the selection event
        /// </summary>
        public MouseEventContext MouseEventContext
        {
            get { return mMouseEventContext; }
        }

        /// <summary>
        /// Gets or sets the selection set object that is being selected
        /// </summary>
        public SelectionSet SelectionSet
        {
            get { return mSelectionSet; }
            set { mSelectionSet = value; }
        }
    }

    /// <summary>
    /// Generic event context for queried selection events
    /// </summary>
    public class SelectionEventQueryContext : SelectionEventContext
    {
        /// <summary>
        /// Selection queries are permitted by default, while drag and area queries start denied.
        /// </summary>
        private bool mPermit = true;

        /// <summary>
        /// Constructs a SelectionEventQueryContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        public SelectionEventQueryContext(Application application, object sender, Selection selection)
            : base(application, sender, selection)
        {
        }

        /// <summary>
        /// Gets/Sets a bool whether this event can be raised
        /// </summary>
        public bool IsPermitted
        {
            get
            {
                return mPermit;
            }
            set
            {
                mPermit = value;
            }
        }
    }

    /// <summary>
    /// An event context for the queried selection changed event
    /// </summary>
    public class SelectionChangedEventQueryContext : SelectionEventQueryContext
    {
        private Selection mPreSelection;

        /// <summary>
        /// Construct a SelectionChangedEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        /// <param name="preSelection">The pre-selected selection</param>
        public SelectionChangedEventQueryContext(Application application, object sender, Selection selection, Selection preSelection)
            : base(application, sender, selection)
        {
            mPreSelection = preSelection;
        }

        /// <summary>
        /// Gets/Sets the PreSelection
        /// </summary>
        public Selection PreSelection
        {
            get { return mPreSelection; }
            set { mPreSelection = value; }
        }
    }

    /// <summary>
    /// An event context for the queried un-select event
    /// </summary>
    public class UnSelectEventQueryContext : SelectionEventQueryContext
    {
        UnSelectEventReason mReason;

        /// <summary>
        /// Constructs a UnSelectEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        /// <param name="reason">The reason for the un-select event</param>
        public UnSelectEventQueryContext(Application application, object sender, Selection selection, UnSelectEventReason reason)
            : base(application, sender, selection)
        {
            mReason = reason;
        }

        /// <summary>
        /// Gets/Sets the reason this un-select event is firing.
        /// </summary>
        public UnSelectEventReason Reason { get { return mReason; } set { mReason = value; } }
    }

    /// <summary>
    /// An event context for UI responses to the selection event query.
    /// </summary>
    public class SelectionEventQueryMultiselectContext : SelectionEventContext
    {
        /// <summary>
        /// An enum used to respond to a multi-select query.
        /// </summary>
        public enum Behavior
        {
            /// <summary>
            /// The selection will behave as it normally would.
            /// </summary>
            DefaultMultiselect,
            /// <summary>
            /// The selection will not allow multi-selection in the selection set.
            /// </summary>
            DisallowMultiselect,
            /// <summary>
            /// The selection will always multi-select.
            /// </summary>
            ForceMultiselect,

            // Names the tools use: adding to the selection always multi-selects; a new selection
            // only (or one that leaves the selection as it is) never does.
            MultiSelect = ForceMultiselect,
            SelectAdditive = ForceMultiselect,
            Add = ForceMultiselect,
            PermitNewOnly = DisallowMultiselect,
            AlterIndependent = DisallowMultiselect
        }

        private Behavior mBehavior;

        /// <summary>
        /// Constructs a SelectionEventQueryMultiselectContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        public SelectionEventQueryMultiselectContext(Application application, object sender, Selection selection)
            : base(application, sender, selection)
        {
        }

        /// <summary>
        /// Gets or sets the multi-select behavior.
        /// </summary>
        public Behavior MultiselectBehavior
        {
            get { return mBehavior; }
            set { mBehavior = value; }
        }
    }

    /// <summary>
    /// An event context for the paged categories to track ribbon tabs that 
    /// aren't selectable in the current selection scenario.
    /// </summary>
    public class SelectionEventQueryRibbonCategoriesContext : EventContext
    {
        private Autodesk.Catalyst.Components.Framework.Objects.SelectionSet mSelectionSet;
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mPageToSelect;
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategories mPageCategories;
        /// <summary>
        /// Creates a SelectionEventQueryRibbonCategoriesContext
        /// </summary>
        /// <param name="document">The document the categories belong to</param>
        /// <param name="categories">The Paged Categories</param>
        /// <param name="sender">The sender of the event</param>
        public SelectionEventQueryRibbonCategoriesContext(Autodesk.Catalyst.Components.Framework.Objects.Document document, Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategories categories, object sender)
            : base(document.Application, sender)
        {
            mPageCategories = categories;
            // The selection set is read from the document at construction time, not each time the
            // property is read.
            mSelectionSet = document.SelectionSet;
        }

        /// <summary>
        /// Gets the SelectionSet
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.SelectionSet SelectionSet
        {
            get { return mSelectionSet; }
        }

        /// <summary>
        /// Gets or sets the page to select
        /// </summary>
        public Autodesk.Catalyst.Components.Controls.Objects.RibbonPage PageToSelect
        {
            get { return mPageToSelect; }
            set { mPageToSelect = value; }
        }

        /// <summary>
        /// Gets the paged categories that may have pages added or removed
        /// </summary>
        public Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategories PageCategories
        {
            get { return mPageCategories; }
        }
    }

    /// <summary>
    /// An event context for adorner creation
    /// </summary>
    public class SelectionEventQueryAdornerContext : EventContext
    {
        Autodesk.Catalyst.Components.Framework.Objects.Adorner mAdorner;
        Autodesk.Catalyst.Components.Core.Utility.PathedObject mAdornedObject;

        /// <summary>
        /// Creates a SelectionEventQueryAdornerContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="adornedObject">The object being adorned</param>
        public SelectionEventQueryAdornerContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, PathedObject adornedObject)
            : base(application, sender)
        {
            mAdornedObject = adornedObject;
        }

        /// <summary>
        /// Gets/Sets the Adorner
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.Adorner Adorner
        {
            get { return mAdorner; }
            set { mAdorner = value; }
        }

        /// <summary>
        /// Gets the adorned object
        /// </summary>
        public PathedObject AdornedObject { get { return mAdornedObject; } }
    }

    /// <summary>
    /// An event context for the drag event.
    /// </summary>
    public class DragEventContext : EventContext
    {
        private MouseEventContext mMouseContext;
        private Selection mSelection;
        private List<Selection> mSelections;

        /// <summary>
        /// Constructs a DragEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        /// <param name="selections">The selections</param>
        /// <param name="mouseContext">The mouse context</param>
        public DragEventContext(Application application, object sender, Selection selection, List<Selection> selections, MouseEventContext mouseContext)
            : base(application, sender)
        {
            mSelection = selection;
            mSelections = selections;
            mMouseContext = mouseContext;
        }

        /// <summary>
        /// Gets/Sets the selected selections
        /// </summary>
        public List<Selection> Selections
        {
            get { return mSelections; }
            set { mSelections = value; }
        }

        /// <summary>
        /// Gets/Sets the selection being selected.
        /// </summary>
        public Selection Selection
        {
            get { return mSelection; }
            set { mSelection = value; }
        }

        /// <summary>
        /// Gets the mouse event context
        /// </summary>
        public MouseEventContext MouseEventContext
        {
            get { return mMouseContext; }
        }
    }

    /// <summary>
    /// An event context for the queried drag event
    /// </summary>
    public class DragEventQueryContext : DragEventContext
    {
        /// <summary>
        /// Defaults to false, so a drag is refused unless a handler sets IsPermitted or Permit
        /// finds a match.
        /// </summary>
        private bool mPermit;
        private bool mSelectBeforeDrag;
        private bool mDrageEnableEvent;

        /// <summary>
        /// Constructs a DragEventQueryContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        /// <param name="selections">The selections</param>
        /// <param name="mouseContext">The mouse context</param>
        public DragEventQueryContext(Application application, object sender, Selection selection,
        List<Selection> selections, MouseEventContext mouseContext)
            : base(application, sender, selection, selections, mouseContext)
        {
        }

        /// <summary>
        /// Gets/Sets a bool whether the pre-existing selection will be selected.
        /// </summary>
        public bool SelectBeforeDrag
        {
            get
            {
                return mSelectBeforeDrag;
            }
            set
            {
                mSelectBeforeDrag = value;
            }
        }

        /// <summary>
        /// Gets/Sets a bool whether this event will be raised.
        /// </summary>
        public bool IsPermitted
        {
            get
            {
                return mPermit;
            }
            set
            {
                mPermit = value;
            }
        }

        /// <summary>
        /// Gets/Sets a bool whether this event respond to event when this adorner is hit.
        /// </summary>
        public bool DrageEnableEvent
        {
            get
            {
                return mDrageEnableEvent;
            }
            set
            {
                mDrageEnableEvent = value;
            }
        }

        /// <summary>
        /// Set IsPermitted to true if the PathedObject is within Selections
        /// </summary>
        /// <param name="pathedObject">The object to be selected</param>
        public void Permit(PathedObject pathedObject)
        {
            // An already permitted drag stays permitted, and with no selections there is nothing
            // to match.
            if (IsPermitted || this.Selections == null)
            {
                return;
            }

            foreach (Selection sel in this.Selections)
            {
                // The match compares references, so an equal but separate object does not grant
                // permission.
                if (sel.PathedObject == pathedObject)
                {
                    IsPermitted = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// An event context for the end drag event.
    /// </summary>
    public class DragEventEndContext : DragEventContext
    {
        /// <summary>
        /// Selections are cleared after a drag unless a handler sets this to false.
        /// </summary>
        private bool mClearAfterDrag = true;

        /// <summary>
        /// Constructs a DragEventEndContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="selection">The selection</param>
        /// <param name="selections">The selections</param>
        /// <param name="mouseContext">The mouse context</param>
        public DragEventEndContext(Application application, object sender, Selection selection,
        List<Selection> selections, MouseEventContext mouseContext)
            : base(application, sender, selection, selections, mouseContext)
        {
        }

        /// <summary>
        /// Gets/Sets whether to clear the selections after the drag finishes.
        /// </summary>
        public bool ClearAfterDrag
        {
            get
            {
                return mClearAfterDrag;
            }
            set
            {
                mClearAfterDrag = value;
            }
        }
    }

    /// <summary>
    /// An event context for the select area query event.
    /// </summary>
    public class SelectAreaEventQueryContext : EventContext
    {
        /// <summary>
        /// Defaults to false, so area selection is refused unless a handler permits it.
        /// </summary>
        private bool mPermit;

        /// <summary>
        /// Constructs a SelectAreaEventQueryContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        public SelectAreaEventQueryContext(Application application, object sender)
            : base(application, sender)
        {
        }

        /// <summary>
        /// Gets/Sets a bool whether this event will be raised.
        /// </summary>
        public bool IsPermitted
        {
            get
            {
                return mPermit;
            }
            set
            {
                mPermit = value;
            }
        }
    }

    /// <summary>
    /// An event context for the select area event.
    /// </summary>
    public class SelectAreaEventContext : EventContext
    {
        private MouseEventContext mMouseEventContext;

        /// <summary>
        /// Constructs a SelectAreaEventContext
        /// </summary>
        /// <param name="application">The app that fired the events</param>
        /// <param name="sender">The object that fired the events</param>
        /// <param name="mouseEventContext">The MouseEventContext</param>
        public SelectAreaEventContext(Application application, object sender, MouseEventContext mouseEventContext)
            : base(application, sender)
        {
            mMouseEventContext = mouseEventContext;
        }

        /// <summary>
        /// Gets the mouse event context
        /// </summary>
        public MouseEventContext MouseEventContext
        {
            get { return mMouseEventContext; }
        }
    }
}
