// Stand-in for the ribbon control library: the ribbon, its tabs and panels. They keep the tabs,
// panels and items they are given and which tab is active; nothing is drawn.

using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    /// <summary>
    /// The ribbon: its tabs, the tab shown now and the contextual tabs shown beside the others.
    /// </summary>
    public class RibbonControl
    {
        private RibbonTabCollection mTabs = new RibbonTabCollection();

        public RibbonTabCollection Tabs
        {
            get { return mTabs; }
        }

        public RibbonTab ActiveTab { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// Shows a contextual tab, adding it to the tabs first (merged or not, it is one tab more).
        /// </summary>
        public void ShowContextualTab(RibbonTab tab, bool merged, bool activate)
        {
            if (!mTabs.Contains(tab))
            {
                mTabs.Add(tab);
            }
            tab.IsVisible = true;
            if (activate)
            {
                ActiveTab = tab;
            }
        }

        /// <summary>
        /// Hides a contextual tab; when it was active, the first visible tab becomes active.
        /// </summary>
        public void HideContextualTab(RibbonTab tab)
        {
            tab.IsVisible = false;
            if (ActiveTab == tab)
            {
                ActiveTab = null;
                foreach (RibbonTab other in mTabs)
                {
                    if (other.IsVisible)
                    {
                        ActiveTab = other;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a repaint; there is nothing to paint here.
        /// </summary>
        public void InvalidateVisual()
        {
        }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
    }

    public class RibbonTab
    {
        private RibbonPanelCollection mPanels = new RibbonPanelCollection();

        public RibbonTab()
        {
            IsEnabled = true;
            IsVisible = true;
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string KeyTip { get; set; }

        public bool IsVisible { get; set; }

        public bool IsEnabled { get; set; }

        public object Tag { get; set; }

        public RibbonPanelCollection Panels
        {
            get { return mPanels; }
        }
    }

    public class RibbonPanelCollection : Collection<RibbonPanel>
    {
    }

    /// <summary>
    /// A panel of a tab: it shows the items of its source.
    /// </summary>
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }

        public int ResizeItemWidthPriority { get; set; }

        public int HideTextPriority { get; set; }

        public int ChangeImageSizePriority { get; set; }

        public int CollapseItemPriority { get; set; }

        public int CollapsePanelPriority { get; set; }

        /// <summary>
        /// How the panel shrinks; kept as given.
        /// </summary>
        public object ResizeStyle { get; set; }
    }

    /// <summary>
    /// The content of a panel: its title and items.
    /// </summary>
    public class RibbonPanelSource
    {
        private RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonPanelSource()
        {
            IsEnabled = true;
            IsVisible = true;
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string KeyTip { get; set; }

        public object Tag { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }
    }
}
