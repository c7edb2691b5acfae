using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using AdWindows = Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// Support for ribbon gallery using the Autodesk.Windows ribbon.
    /// </summary>
    internal class SupportForRibbonControlGallery : ISupportForRibbonControlGallery
    {
        /// <summary>
        /// Set once by the constructor; the drop-down handlers read it to reach the control
        /// manager, and bail out quietly while it or any link in that chain is null.
        /// </summary>
        private SupportForRibbon mSupportForRibbon = null;

        /// <summary>
        /// Constructor for the support for gallery object.
        /// </summary>
        /// <param name="supportForRibbon">The main ribbon support object.</param>
        internal SupportForRibbonControlGallery(SupportForRibbon supportForRibbon)
        {
            /// Store the support object. This is used for the controlManager so I can turn it 
            /// off when a gallery dropdown is open.
            mSupportForRibbon = supportForRibbon;
        }

        /// <summary>
        /// Accessor method for the support for ribbon main support object.
        /// </summary>
        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return mSupportForRibbon;
            }
        }

        /// <summary>
        /// Generates or updates a logical gallery with the actual utilities.
        /// </summary>
        /// <param name="logicalGallery">The logical gallery to generate or update.</param>
        /// <param name="actualGallery">The actual gallery to build or update</param>
        internal void Update(RibbonControlGallery logicalGallery, AdWindows.RibbonGallery actualGallery)
        {
            // the id
            actualGallery.Id = logicalGallery.UniqueIdentifier;
            // Widths, heights and the key tip are copied as they stand, with no range check, so
            // whatever the logical gallery holds reaches the ribbon unchanged.
            actualGallery.Width = logicalGallery.Width;
            actualGallery.DropDownWidth = logicalGallery.DropDownWidth;
            actualGallery.ItemWidth = logicalGallery.ItemWidth;
            // text
            actualGallery.Text = logicalGallery.Text;
            // images
            actualGallery.Image = this.mSupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalGallery.Image);
            actualGallery.LargeImage = this.mSupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalGallery.LargeImage);
            // heights
            actualGallery.MaxDropDownHeight = logicalGallery.MaxDropDownHeight;
            actualGallery.ItemHeight = logicalGallery.ItemHeight;
            // the keytip
            actualGallery.KeyTip = logicalGallery.KeyTip;
            // Tag carries the logical gallery back to this layer; RemoveInternalEventHandlers
            // reads it to decide whether to detach the drop-down handlers.
            actualGallery.Tag = logicalGallery;
            actualGallery.IsVisible = logicalGallery.Visible;

            // Tooltip state is set before the items are built, so the gallery's own tooltip is in
            // place even if it has no groups.
            UpdateActualToolTips(logicalGallery, actualGallery);

            // for any gallery type
            switch (logicalGallery.GalleryMode)
            {
                // A gallery mode without a case here leaves DisplayMode at whatever the ribbon
                // object already had.
                case GalleryMode.Combo:
                    {
                        actualGallery.DisplayMode = AdWindows.GalleryDisplayMode.Combo;
                        break;
                    }
                case GalleryMode.Menu:
                    {
                        actualGallery.DisplayMode = AdWindows.GalleryDisplayMode.Menu;
                        break;
                    }
                case GalleryMode.Gallery:
                    {
                        actualGallery.DisplayMode = AdWindows.GalleryDisplayMode.Gallery;
                        break;
                    }
                case GalleryMode.List:
                    {
                        actualGallery.DisplayMode = AdWindows.GalleryDisplayMode.List;
                        break;
                    }
            }

            actualGallery.Tag = logicalGallery;

            // itereate over the groups
            foreach (RibbonControlGalleryGroup group in logicalGallery.Groups)
            {
                // iterate over the items
                foreach (RibbonControlGalleryItem galleryItem in group.Items)
                {
                    // Items are appended without clearing first, so calling this twice on the same
                    // actual gallery duplicates every item; the public Update clears before
                    // rebuilding.
                    AdWindows.RibbonItem comboBoxItem = new AdWindows.RibbonItem();
                    comboBoxItem.Id = galleryItem.UniqueIdentifier;
                    comboBoxItem.Text = galleryItem.Text;
                    comboBoxItem.Image = this.SupportForRibbon.Support.GetBitmapSourceFromBitmap(galleryItem.Image);
                    comboBoxItem.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromBitmap(galleryItem.LargeImage);
                    // Tag holds the logical item; GetSelectedItem and SetSelectedItem match
                    // selection through this reference, so it must stay the same object.
                    comboBoxItem.Tag = galleryItem;
                    comboBoxItem.IsVisible = galleryItem.Visible;

                    UpdateActualToolTips(galleryItem, comboBoxItem);

                    actualGallery.Items.Add(comboBoxItem);
                }

                // Add the menu items to the dropdown menu of the combobox
                foreach (RibbonControlMenuItem menuItem in group.MenuItems)
                {
                    // Menu items of every group go into one flat MenuItems list, in group order,
                    // after that group's gallery items.
                    AdWindows.RibbonMenuItem actualItem = this.SupportForRibbon.Support.RawSupportForRibbonControlMenuItem.CreateActualFromLogical(menuItem);
                    actualGallery.MenuItems.Add(actualItem);
                }
            }
            // Add the galleryeventsinstance to the gallery in order for it to listen
            SupportForRibbonControlGalleryEvents.Instance.Advise(actualGallery);
            // Advise is called on each update; a fresh command handler replaces the previous one,
            // bound to this logical gallery.
            actualGallery.CommandHandler = new SupportForRibbonControlGalleryCommand(logicalGallery);
        }

        /// <summary>
        /// Only the first FullToolTip in the list is shown; other tooltip kinds are skipped, and if
        /// none is a FullToolTip a null is passed to the builder.
        /// </summary>
        internal void UpdateActualToolTips(RibbonControl logicalItem, AdWindows.RibbonItem actualItem)
        {
            if (logicalItem.ToolTips != null)
            {
                FullToolTip logicalTooltip = null;
                foreach (ToolTip tooltip in logicalItem.ToolTips)
                {
                    logicalTooltip = tooltip as FullToolTip;
                    if (logicalTooltip != null)
                    {
                        break;
                    }
                }
                actualItem.ToolTip = SupportForToolTip.BuildActualTooltip(logicalTooltip);
            }

            // Tooltips are enabled when the list has at least one entry of any kind, even if none
            // of them was a FullToolTip.
            actualItem.IsToolTipEnabled = (logicalItem.ToolTips == null || logicalItem.ToolTips.Count == 0) ? false : true;
        }

        /// <summary>
        /// Generates a combobox item from a logical gallery.
        /// </summary>
        /// <param name="logicalGallery">The logical gallery with which to 
        /// generate an actual gallery.</param>
        /// <returns>An actual gallery object with which to use in the ribbon.</returns>
        internal AdWindows.RibbonGallery CreateActualFromLogical(RibbonControlGallery logicalGallery)
        {
            // Create the combobox from the comboboxParameter
            AdWindows.RibbonGallery actualGallery = new AdWindows.RibbonGallery();

            // These handlers tell the control manager a drop-down is open so it can hold back
            // while the user picks an entry; RemoveInternalEventHandlers detaches them.
            actualGallery.DropDownOpened += new EventHandler<EventArgs>(actualGallery_DropDownOpened);
            actualGallery.DropDownClosed += new EventHandler<EventArgs>(actualGallery_DropDownClosed);

            // Put the actual object in the oebus, so that later when modifying the comboboxParameter, we can update th combobox.
            logicalGallery.UnderlyingControls.Add(actualGallery);

            // If there is a handler, call up to the handler indicating that the combobox is about to be created.
            if (logicalGallery.Handler != null)
            {
                // OnPreCreate runs after the actual gallery is already in UnderlyingControls but
                // before any property or item is copied onto it.
                logicalGallery.Handler.OnPreCreate(logicalGallery);
            }

            // Update the combobox.
            Update(logicalGallery, actualGallery);

            // Return the combobox.
            return (actualGallery);
        }

        #region ISupportForControl Members

        /// <summary>
        /// Accessor for gettig the state of whether a control is enabled or not.
        /// </summary>
        /// <param name="control">The logical control state to get.</param>
        /// <returns>The state of whether a control is enabled or not.</returns>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            // Reads only the first RibbonGallery among the underlying controls; with none, the
            // control reports disabled.
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    return actualGallery.IsEnabled;
                }
            }
            return false;
        }

        /// <summary>
        /// Accessor for setting the state of whether a control is enabled or not.
        /// </summary>
        /// <param name="control">The logical control state to set.</param>
        /// <param name="bEnabled">Whether the control should be enabled or not.</param>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            // Unlike the getter, every underlying gallery is changed, so several twins stay in
            // step.
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    actualGallery.IsEnabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// Gets the visibility state from the actual button.
        /// </summary>
        /// <param name="control">The control to get the visibility state from.</param>
        public bool GetVisible(IControl control)
        {
            // Returns false, not an error, when no underlying gallery exists yet.
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    return actualGallery.IsVisible;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the visibility state for the button.
        /// </summary>
        /// <param name="control">The control to set the visibility state to.</param>
        /// <param name="bVisibled">The visibility state.</param>
        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                   actualGallery.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Gets the text from the gallery.
        /// </summary>
        /// <param name="control">The control to get the text from.</param>
        public string GetText(IControl control)
        {
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    return actualGallery.Text;
                }
            }
            // With no underlying gallery the text is empty rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Sets the text of the gallery.
        /// </summary>
        /// <param name="control">The gallery to set the text to.</param>
        /// <param name="text">The text to set.</param>
        public void SetText(IControl control, string text)
        {
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    actualGallery.Text = text;
                }
            }
        }
       

        /// <summary>
        /// Called when setting gallery icons.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="icon">The icon to set to the control.</param>
        public void SetIcon(IControl control, System.Drawing.Icon icon)
        {
            foreach (object o in control.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    // The same icon feeds both sizes; the flag asks the helper for the large or
                    // the small rendering.
                    actualGallery.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualGallery.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion

        #region ISupportForGallery Members

        /// <summary>
        /// Gets the currently selected item from the gallery.
        /// </summary>
        /// <param name="gallery">The gallery to query the currently selected item from.</param>
        /// <returns>The currently selected item for that gallery.</returns>
        IRibbonControlGalleryItem ISupportForRibbonControlGallery.GetSelectedItem(IRibbonControlGallery gallery)
        {
            // Returns the logical item tagged on the first gallery whose current entry carries
            // one; entries without a logical tag are passed over.
            foreach (object o in gallery.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    AdWindows.RibbonItem current = actualGallery.Current as AdWindows.RibbonItem;
                    if (current != null)
                    {
                        IRibbonControlGalleryItem item = current.Tag as IRibbonControlGalleryItem;
                        if (item != null)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the currently selected item in the gallery.
        /// </summary>
        /// <param name="gallery">The gallery to set the item to.</param>
        /// <param name="item">The item to set in the gallery.</param>
        void ISupportForRibbonControlGallery.SetSelectedItem(IRibbonControlGallery gallery, IRibbonControlGalleryItem item)
        {
            // found is not reset per gallery, so once a match is made, later galleries without the
            // item keep their current selection instead of being cleared.
            bool found = false;
            foreach (object o in gallery.UnderlyingControls)
            {
                AdWindows.RibbonGallery actualGallery = o as AdWindows.RibbonGallery;
                if (actualGallery != null)
                {
                    foreach (AdWindows.RibbonItem actualItem in actualGallery.Items)
                    {
                        if (actualItem.Tag == item)
                        {
                             // Listening is paused around the assignment so a selection made from
                             // code is not reported back as a user change.
                             SupportForRibbonControlGalleryEvents.Instance.Unadvise(actualGallery);
                             actualGallery.Current = actualItem;
                             SupportForRibbonControlGalleryEvents.Instance.Advise(actualGallery);
                             found = true;
                             break;
                        }
                    }

                    // An item not present in this gallery, or a null item, clears the selection.
                    if (!found)
                    {
                        actualGallery.Current = null;
                    }
                }
                
            }
        }

        #endregion

        #region ISupportForLogicalToActualControl Members

        /// <summary>
        /// Updates the it.
        /// </summary>
        /// <param name="logicalGallery">The logical gallery.</param>
        public void Update(IRibbonControlGallery logicalGallery)
        {
            // safety check
            if (logicalGallery == null)
            {
                return;
            }
            
            // Am i really a Gallery twin?
            RibbonControlGallery ribbonGallery = logicalGallery as RibbonControlGallery;
            if (ribbonGallery == null)
            {
                return;
            }

            // With no underlying controls there is nothing to update.
            if (ribbonGallery.UnderlyingControls == null || ribbonGallery.UnderlyingControls.Count == 0)
            {
                return;
            }

            // The cast is unchecked: every underlying control must be a RibbonGallery here, or the
            // loop throws InvalidCastException.
            foreach (AdWindows.RibbonGallery actualGallery in logicalGallery.UnderlyingControls)
            {
                // Fist we must clear all the items of the gallery
                actualGallery.Items.Clear();

                foreach (RibbonControlGalleryGroup group in ribbonGallery.Groups)
                {
                    foreach (RibbonControlGalleryItem galleryItem in group.Items)
                    {
                        // Only items with no underlying controls of their own are re-added; unlike
                        // the first build, visibility and menu items are not set here.
                        if (galleryItem.UnderlyingControls.Count <= 0)
                        {
                            AdWindows.RibbonItem comboBoxItem = new AdWindows.RibbonItem();
                            comboBoxItem.Id = galleryItem.UniqueIdentifier;
                            comboBoxItem.Text = galleryItem.Text;
                            comboBoxItem.Image = this.SupportForRibbon.Support.GetBitmapSourceFromBitmap(galleryItem.Image);
                            comboBoxItem.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromBitmap(galleryItem.LargeImage);
                            comboBoxItem.Tag = galleryItem;
                            
                            UpdateActualToolTips(galleryItem, comboBoxItem);

                            actualGallery.Items.Add(comboBoxItem);
                        }
                    }
                }
            }
        }


        #endregion

        #region event handler

        /// <summary>
        /// Drop down opened event for gallery.
        /// </summary>
        /// <param name="sender">The object which sent it.</param>
        /// <param name="e">The event arguments.</param>
        private void actualGallery_DropDownOpened(object sender, EventArgs e)
        {
            // Any missing link in the chain to the control manager makes this a no-op, so an early
            // or late event does not throw.
            if (mSupportForRibbon == null || 
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;

        }

        /// <summary>
        /// Drop down closed event for gallery.
        /// </summary>
        /// <param name="sender">The object which sent it.</param>
        /// <param name="e">The event arguments.</param>
        private void actualGallery_DropDownClosed(object sender, EventArgs e)
        {
            if (mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;

        }

        /// <summary>
        /// Removes the drop down event handlers for the specified actual gallery.
        /// </summary>
        /// <param name="actualButton">The actual gallery to remove the event handlers for.</param>
        internal void RemoveInternalEventHandlers(AdWindows.RibbonGallery actualButton)
        {
            // remove the internal handlers. this makes gc easier, by de-referencing the gallery
            RibbonControlGallery logicalGallery = actualButton.Tag as RibbonControlGallery;
            // Handlers are detached only when the gallery is still listed in its logical twin's
            // UnderlyingControls; otherwise they stay attached.
            if (logicalGallery != null &&
                logicalGallery.UnderlyingControls != null &&
                logicalGallery.UnderlyingControls.Contains(actualButton))
            {
                // Removing a new delegate works because delegates built from the same instance
                // method on the same object compare equal.
                actualButton.DropDownOpened -= new EventHandler<EventArgs>(actualGallery_DropDownOpened);
                actualButton.DropDownClosed -= new EventHandler<EventArgs>(actualGallery_DropDownClosed);
            }
        }
        #endregion

    }
}
