using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A tab of the ribbon: its groups, sorted by their Order.
    /// </summary>
    public class RibbonPage : Control, IRibbonPage, IOrderedControl
    {
        private RibbonPageGroups mGroups = new RibbonPageGroups();

        public RibbonPage(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public RibbonPageGroups Groups
        {
            get { return mGroups; }
        }

        /// <summary>
        /// Where the page sorts among the pages of the ribbon or of its category.
        /// </summary>
        public uint Order { get; set; }

        /// <summary>
        /// A contextual page shows only while a category holding it is shown.
        /// </summary>
        public bool IsContextualPage { get; set; }

        /// <summary>
        /// A merged contextual page shows among the ordinary pages, not in its own tab set.
        /// </summary>
        public bool IsMergedContextualPage { get; set; }
    }

    /// <summary>
    /// A panel of a page: its controls in the order they were added.
    /// </summary>
    public class RibbonPageGroup : Control, IOrderedControl
    {
        private RibbonControls mControls = new RibbonControls();

        public RibbonPageGroup(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public RibbonControls Controls
        {
            get { return mControls; }
        }

        public uint Order { get; set; }

        public RibbonResizeStyles ResizeStyle { get; set; }

        /// <summary>
        /// The priorities in which the group shrinks when the ribbon gets narrow.
        /// </summary>
        public int ResizeItemWidthPriority { get; set; }

        public int HideTextPriority { get; set; }

        public int ChangeImageSizePriority { get; set; }

        public int CollapseItemPriority { get; set; }

        public int CollapsePanelPriority { get; set; }
    }

    /// <summary>
    /// A set of contextual pages shown together, e.g. for the kind of object selected.
    /// </summary>
    public class RibbonPageCategory : Control, IRibbonPageCategory, IOrderedControl
    {
        private RibbonPages mPages = new RibbonPages();

        public RibbonPageCategory(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public RibbonPages Pages
        {
            get { return mPages; }
        }

        public uint Order { get; set; }
    }
}
