/*
 * Maps a logical ribbon model onto an Autodesk.Windows ribbon: pages become tabs, page categories
 * become contextual tabs, and each logical control becomes the ribbon item of its kind. The link
 * runs both ways. Each created item is added to the logical control's UnderlyingControls, and most
 * items store the logical control in their Tag. FindTab and the category methods rely on these
 * links to find what to select or remove. Item creation dispatches by type to the per-kind
 * supports held by Support, falls back to command items, and then copies the enabled and visible
 * state. The page group support calls back into CreateActualRibbonItemFromRibbonControl for each
 * control of a panel.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.UI.Controls.Support.External.AIR.UIState;
using Autodesk.Windows;

using RibbonControl = Autodesk.Catalyst.Components.Controls.Objects.RibbonControl;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// The AIR-interface for ISupportForRibbon: it shows the logical pages and page categories as
    /// tabs of the ribbon control, and turns each logical ribbon control into the ribbon item of
    /// its kind.
    /// </summary>
    internal class SupportForRibbon : ISupportForRibbon
    {
        #region Members

        /// <summary>
        /// Owner of the per-kind supports and of the bitmap and icon conversions used below.
        /// </summary>
        private Support mSupport;
        /// <summary>
        /// The ribbon whose Tabs this object adds to, searches and removes from.
        /// </summary>
        private Autodesk.Windows.RibbonControl mRibbon;
        /// <summary>
        /// Values of the matching ISupportForRibbon properties; they are only stored here and read
        /// back by their getters.
        /// </summary>
        private double mActiveTabMaxWidth;
        private bool mIsTruncated;
        private bool mIsTransparent;
        private byte mAutoHideMode;

        #endregion

        #region Constructor

        /// <summary>
        /// Both arguments are kept as given and used by every later call.
        /// </summary>
        internal SupportForRibbon(Support support, Autodesk.Windows.RibbonControl ribbon)
        {
            mSupport = support;
            mRibbon = ribbon;
        }

        #endregion

        #region Internal Properties

        internal Support Support
        {
            get { return mSupport; }
        }

        internal Autodesk.Windows.RibbonControl Ribbon
        {
            get { return mRibbon; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Creates the ribbon item of the logical control's kind; null for kinds that show no item.
        /// The item takes the enabled and visible state of the control.
        /// </summary>
        internal RibbonItem CreateActualRibbonItemFromRibbonControl(RibbonControl logicalControl)
        {
            // Creation and state copy are separate steps. Any IsEnabled or IsVisible the per-kind
            // support left on the item is replaced by the logical control's Enabled and Visible.
            // For example, a disabled, visible logical button yields an item with IsEnabled false
            // and IsVisible true.
            RibbonItem actualItem = CreateActualItem(logicalControl);
            // Kinds that show no item give null, which callers such as the page group support
            // skip.
            if (actualItem != null)
            {
                UpdateRibbonItem(logicalControl, actualItem);
            }
            return actualItem;
        }

        /// <summary>
        /// Creates the item of a list or menu: a button, check box or menu item; null for any
        /// other kind.
        /// </summary>
        internal RibbonCommandItem CreateRibbonCmdItemFromLogical(RibbonControl logicalControl)
        {
            // The check box is tested before the button, so a control that is both gets the check
            // box item. List buttons are kept out of the button branch, so, like any other
            // unmatched kind, they give null here.
            if (logicalControl is RibbonControlCheckBox)
            {
                return Support.RawSupportForRibbonControlCheckBox.CreateActualFromLogical((RibbonControlCheckBox)logicalControl);
            }
            if (logicalControl is RibbonControlButton && !(logicalControl is RibbonControlListButton))
            {
                return Support.RawSupportForRibbonControlButton.CreateActualFromLogical((RibbonControlButton)logicalControl);
            }
            if (logicalControl is RibbonControlMenuItem)
            {
                return CreateMenuItem((RibbonControlMenuItem)logicalControl);
            }
            return null;
        }

        /// <summary>
        /// Copies the enabled and visible state of the logical control onto the item.
        /// </summary>
        internal void UpdateRibbonItem(RibbonControl logicalControl, RibbonItem actualItem)
        {
            actualItem.IsEnabled = logicalControl.Enabled;
            actualItem.IsVisible = logicalControl.Visible;
        }

        /// <summary>
        /// Gives the item the images of the logical control: its Image and LargeImage, or its Icon
        /// where it has none.
        /// </summary>
        internal void ResolveIconForRibbonControl(RibbonControl logicalControl, RibbonItem actualItem)
        {
            // Only when all three are null does the item keep the images it already has; otherwise
            // SetImages reassigns both image slots.
            if (logicalControl.Image == null && logicalControl.LargeImage == null && logicalControl.Icon == null)
            {
                return;
            }
            SetImages(logicalControl.Image, logicalControl.LargeImage, logicalControl.Icon, actualItem);
        }

        /// <summary>
        /// The index of the current item of the logical list button's first list; -1 when it has
        /// none.
        /// </summary>
        internal static int GetCurrentIndex(IRibbonControlListButton list)
        {
            // Only the first RibbonListButton among the underlying controls is read. IndexOf also
            // gives -1 when Current is not one of Items.
            foreach (object underlyingControl in list.UnderlyingControls)
            {
                RibbonListButton actualButton = underlyingControl as RibbonListButton;
                if (actualButton != null)
                {
                    return actualButton.Items.IndexOf(actualButton.Current);
                }
            }
            return -1;
        }

        /// <summary>
        /// Makes the item at the index the current one of each list of the logical list button;
        /// an index out of range changes nothing.
        /// </summary>
        internal static void SetCurrentIndex(IRibbonControlListButton list, int index)
        {
            foreach (object underlyingControl in list.UnderlyingControls)
            {
                RibbonListButton actualButton = underlyingControl as RibbonListButton;
                // Each list is checked against its own Items.Count. With lists of 5 and 2 items,
                // an index of 3 moves only the first, and a negative index moves none.
                if (actualButton != null && 0 <= index && index < actualButton.Items.Count)
                {
                    actualButton.Current = actualButton.Items[index];
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The first matching type check wins, so a class deriving from two of the tested types
        /// gets the earlier branch. Anything not tested here goes on to the command item kinds,
        /// which give null for the rest.
        /// </summary>
        private RibbonItem CreateActualItem(RibbonControl logicalControl)
        {
            if (logicalControl is RibbonControlSeperator)
                return Support.RawSupportForRibbonControlSeparator.CreateActualFromLogical((RibbonControlSeperator)logicalControl);
            if (logicalControl is RibbonControlRowBreak)
                return CreateRowBreak((RibbonControlRowBreak)logicalControl);
            if (logicalControl is RibbonPageSubGroup)
                return Support.RawSupportForRibbonPageSubGroup.CreateActualFromLogical((RibbonPageSubGroup)logicalControl);
            if (logicalControl is RibbonControlSplitButton)
                return Support.RawSupportForRibbonControlSplitButton.CreateActualFromLogical((RibbonControlSplitButton)logicalControl);
            if (logicalControl is RibbonControlMenuButton)
                return Support.RawSupportForRibbonControlMenuButton.CreateActualFromLogical((RibbonControlMenuButton)logicalControl);
            if (logicalControl is RibbonControlCheckListButton)
                return Support.RawSupportForRibbonControlCheckListButton.CreateActualFromLogical((RibbonControlCheckListButton)logicalControl);
            if (logicalControl is RibbonControlComboBox)
                return Support.RawSupportForRibbonControlComboBox.CreateActualFromLogical((RibbonControlComboBox)logicalControl);
            if (logicalControl is RibbonControlGallery)
                return Support.RawSupportForRibbonControlGallery.CreateActualFromLogical((RibbonControlGallery)logicalControl);
            if (logicalControl is RibbonControlSpinner)
                return Support.RawSupportForRibbonControlSpinner.CreateActualFromLogical((RibbonControlSpinner)logicalControl);
            if (logicalControl is RibbonControlSlider)
                return Support.RawSupportForRibbonControlSlider.CreateActualFromLogical((RibbonControlSlider)logicalControl);
            if (logicalControl is RibbonControlTextBox)
                return Support.RawSupportForRibbonControlTextBox.CreateActualFromLogial((RibbonControlTextBox)logicalControl);
            if (logicalControl is RibbonControlRadioButtonGroup)
                return Support.RawSupportForRibbonControlRadioButtonGroup.CreateActualFromLogical((RibbonControlRadioButtonGroup)logicalControl);
            return CreateRibbonCmdItemFromLogical(logicalControl);
        }

        /// <summary>
        /// Kept apart: the menu item support holds WPF images, which are loaded only when a menu
        /// item is made.
        /// </summary>
        private RibbonMenuItem CreateMenuItem(RibbonControlMenuItem logicalMenuItem)
        {
            return Support.RawSupportForRibbonControlMenuItem.CreateActualFromLogical(logicalMenuItem);
        }

        /// <summary>
        /// Row breaks have no per-kind support. The break gets the logical row break's identifier
        /// and is linked both ways, through Tag and UnderlyingControls, like the other items.
        /// </summary>
        private RibbonItem CreateRowBreak(RibbonControlRowBreak logicalRowBreak)
        {
            RibbonRowBreak actualRowBreak = new RibbonRowBreak();
            actualRowBreak.Id = logicalRowBreak.UniqueIdentifier;
            actualRowBreak.Tag = logicalRowBreak;
            logicalRowBreak.UnderlyingControls.Add(actualRowBreak);
            return actualRowBreak;
        }

        private void SetImages(Bitmap image, Bitmap largeImage, Icon icon, RibbonItem actualItem)
        {
            // Each slot prefers its own bitmap and otherwise converts the icon, at small size for
            // Image and large size for LargeImage. For example, with Image and Icon set but no
            // LargeImage, Image comes from the bitmap and LargeImage from the icon.
            actualItem.Image = (image != null) ? Support.GetBitmapSourceFromBitmap(image) : Support.GetBitmapSourceFromIcon(icon, false);
            actualItem.LargeImage = (largeImage != null) ? Support.GetBitmapSourceFromBitmap(largeImage) : Support.GetBitmapSourceFromIcon(icon, true);
        }

        /// <summary>
        /// Compares the tab's Tag and the page by reference, so only tabs whose Tag is this very
        /// page object are found. Gives null when no such tab is on the ribbon.
        /// </summary>
        private RibbonTab FindTab(IRibbonPage ribbonPage)
        {
            foreach (RibbonTab tab in mRibbon.Tabs)
            {
                if (tab.Tag == ribbonPage)
                {
                    return tab;
                }
            }
            return null;
        }

        #endregion

        #region ISupportForRibbon Members

        /// <summary>
        /// Builds the tab of the page, with its panels and items, and inserts it at the index;
        /// an index past the end adds it last.
        /// </summary>
        public void AddPage(int index, IRibbonPage ribbonPage)
        {
            // The page must be a RibbonPage, as the cast requires. The tab is built before the
            // index is checked.
            RibbonTab actualPage = Support.RawSupportForRibbonPage.CreateActualFromLogical((RibbonPage)ribbonPage);
            // Out-of-range indexes append. With 3 tabs, both 7 and -1 become 3, so a negative
            // index never inserts at the front.
            if (index < 0 || index > mRibbon.Tabs.Count)
            {
                index = mRibbon.Tabs.Count;
            }
            mRibbon.Tabs.Insert(index, actualPage);
        }

        public void RemovePage(IRibbonPage ribbonPage)
        {
            // Both links go: the tab leaves the ribbon and the page's UnderlyingControls, so
            // ContainsPage reports false afterwards. A page with no tab on the ribbon is left as
            // it is.
            RibbonTab actualPage = FindTab(ribbonPage);
            if (actualPage != null)
            {
                mRibbon.Tabs.Remove(actualPage);
                ribbonPage.UnderlyingControls.Remove(actualPage);
            }
        }

        public bool ContainsPage(IRibbonPage ribbonPage)
        {
            return FindTab(ribbonPage) != null;
        }

        public void SelectPage(IRibbonPage ribbonPage)
        {
            // A page with no tab on the ribbon leaves the active tab unchanged.
            RibbonTab actualPage = FindTab(ribbonPage);
            if (actualPage != null)
            {
                mRibbon.ActiveTab = actualPage;
            }
        }

        /// <summary>
        /// Shows the pages of the category as contextual tabs.
        /// </summary>
        public void AddPageCategory(int index, IRibbonPageCategory ribbonPageCategory)
        {
            Support.RawSupportForRibbonPageCategory.CreateActualFromLogical(mRibbon, (RibbonPageCategory)ribbonPageCategory);
        }

        /// <summary>
        /// Hides the contextual tabs of the category and takes them off the ribbon.
        /// </summary>
        public void RemovePageCategory(IRibbonPageCategory ribbonPageCategory)
        {
            // Each tab is hidden as a contextual tab before it leaves Tabs, then unlinked from the
            // page in its Tag, which must be an IControl. Entries that are not tabs are skipped
            // here but still dropped by the Clear below.
            foreach (object underlyingControl in ribbonPageCategory.UnderlyingControls)
            {
                RibbonTab actualPage = underlyingControl as RibbonTab;
                if (actualPage != null)
                {
                    mRibbon.HideContextualTab(actualPage);
                    mRibbon.Tabs.Remove(actualPage);
                    ((IControl)actualPage.Tag).UnderlyingControls.Remove(actualPage);
                }
            }
            // Clearing after the loop, not inside it, leaves the list being enumerated unchanged
            // while the loop runs.
            ribbonPageCategory.UnderlyingControls.Clear();
        }

        public bool ContainsPageCategory(IRibbonPageCategory ribbonPageCategory)
        {
            // True as soon as any one of the category's tabs is still in Tabs; a category with no
            // linked tabs gives false.
            foreach (object underlyingControl in ribbonPageCategory.UnderlyingControls)
            {
                if (underlyingControl is RibbonTab && mRibbon.Tabs.Contains((RibbonTab)underlyingControl))
                {
                    return true;
                }
            }
            return false;
        }

        public IRibbonPage SelectedPage
        {
            // Null both when no tab is active and when the active tab's Tag is not an IRibbonPage.
            get { return (mRibbon.ActiveTab == null) ? null : mRibbon.ActiveTab.Tag as IRibbonPage; }
        }

        public double Width
        {
            get { return mRibbon.Width; }
        }

        public double Height
        {
            get { return mRibbon.Height; }
        }

        /// <summary>
        /// The active tab spans the ribbon.
        /// </summary>
        public double ActiveTabWidth
        {
            // Reports the whole ribbon width whenever a tab is active and 0 when none is.
            get { return (mRibbon.ActiveTab == null) ? 0.0 : mRibbon.Width; }
        }

        public double ActiveTabHeight
        {
            get { return (mRibbon.ActiveTab == null) ? 0.0 : mRibbon.Height; }
        }

        public double ActiveTabMaxWidth
        {
            get { return mActiveTabMaxWidth; }
            set { mActiveTabMaxWidth = value; }
        }

        public bool IsTruncated
        {
            get { return mIsTruncated; }
            set { mIsTruncated = value; }
        }

        public bool IsTransparent
        {
            get { return mIsTransparent; }
            set { mIsTransparent = value; }
        }

        /// <summary>
        /// Keeps the quick access toolbar items in the UI state.
        /// </summary>
        public void SaveState()
        {
            // The quick access toolbar state is held by one shared instance, so saving or loading
            // through any ribbon acts on the same state.
            QATPersistentObjectSource.Instance.SaveState();
        }

        public void LoadState()
        {
            QATPersistentObjectSource.Instance.LoadState();
        }

        public byte AutoHideMode
        {
            get { return mAutoHideMode; }
            set { mAutoHideMode = value; }
        }

        #endregion

        #region ISupportForControl Members

        /// <summary>
        /// The control argument is not used; the state is that of the whole ribbon. The first tab
        /// stands for all because SetEnabled sets every present tab to the same value, though tabs
        /// added later keep their own state. A ribbon with no tabs counts as enabled.
        /// </summary>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            return mRibbon.Tabs.Count == 0 || mRibbon.Tabs[0].IsEnabled;
        }

        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            foreach (RibbonTab tab in mRibbon.Tabs)
            {
                tab.IsEnabled = bEnabled;
            }
        }

        public bool GetVisible(IControl control)
        {
            return true;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
        }

        public string GetText(IControl control)
        {
            return string.Empty;
        }

        public void SetText(IControl control, string text)
        {
        }

        public void SetIcon(IControl control, Icon icon)
        {
        }

        #endregion
    }
}
