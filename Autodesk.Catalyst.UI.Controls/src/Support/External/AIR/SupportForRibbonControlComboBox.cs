using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

using AcadWindows = Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
	/// Support for RibbonControlComboBox in AIR
	/// </summary>
    internal class SupportForRibbonControlComboBox : ISupportForRibbonControlComboBox, ISupportForControl
    {
        #region Locals

        // SupportForRibbon
        private SupportForRibbon mSupportForRibbon = null;

        #endregion

        #region Constructor

        // Support from RibbonControl
        internal SupportForRibbonControlComboBox(SupportForRibbon supportForRibbon)
        {
            mSupportForRibbon = supportForRibbon;
        }

        #endregion

        #region Support from RibbonControlComboBox

        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return mSupportForRibbon;
            }
        }

        #region Create Actual From Logical

        /// <summary>
        /// The actual combo is added to UnderlyingControls before OnPreCreate and Update run. Any
        /// lookup through UnderlyingControls made meanwhile already finds it.
        /// </summary>
        internal RibbonCombo CreateActualFromLogical(RibbonControlComboBox logicalComboBox)
        {
            RibbonCombo actualComboBox = new RibbonCombo();

            // Event to notify that the drop-down for a combo-box has opened / closed
            actualComboBox.DropDownOpened += new EventHandler<EventArgs>(actualComboBox_DropDownOpened);
            actualComboBox.DropDownClosed += new EventHandler<EventArgs>(actualComboBox_DropDownClosed);

            logicalComboBox.UnderlyingControls.Add(actualComboBox);

            // Inform handler that actualControl items will be created/updated
            if (logicalComboBox.Handler != null)
            {
                // The handler is called before Update copies the logical items, so changes it
                // makes to them reach the actual combo.
                logicalComboBox.Handler.OnPreCreate(logicalComboBox);
            }

            // Update control
            Update(logicalComboBox, actualComboBox);

            return actualComboBox;
        }

        #endregion //Create Actual From Logical

        #region Update Actual Tooltips

        /// <summary>
        /// Only the first FullToolTip in the list is built. Other tooltip kinds are skipped, and if
        /// none is a FullToolTip, BuildActualTooltip receives null.
        /// </summary>
        internal void UpdateActualToolTips(RibbonControlComboBox logicalComboBox, RibbonCombo actualComboBox)
        {
            // Add tooltip if it was set
            if (logicalComboBox.ToolTips != null)
            {
                FullToolTip fullToolTip = null;
                foreach (ToolTip tooltip in logicalComboBox.ToolTips)
                {
                    fullToolTip = tooltip as FullToolTip;

                    if (fullToolTip != null)
                    {
                        break;
                    }
                }
                actualComboBox.ToolTip = SupportForToolTip.BuildActualTooltip(fullToolTip);
            }
            // A null or empty list disables the tooltip. A non-empty list with no FullToolTip
            // still enables it.
            actualComboBox.IsToolTipEnabled = (logicalComboBox.ToolTips == null || logicalComboBox.ToolTips.Count == 0) ? false : true;
        }
        #endregion // Update Actual Tooltips

        #region Update Actual ComboBox

        internal void Update(RibbonControlComboBox logicalComboBox, RibbonCombo actualComboBox)
        {
            #region Commmon Ribbon Properties

            actualComboBox.Id = logicalComboBox.UniqueIdentifier;

            actualComboBox.Text = logicalComboBox.Text;

            // The logical combo is kept in Tag. CurrentChanged and RemoveInternalEventHandlers
            // recover it from here.
            actualComboBox.Tag = logicalComboBox;

            actualComboBox.KeyTip = logicalComboBox.KeyTip;

            mSupportForRibbon.ResolveIconForRibbonControl(logicalComboBox, actualComboBox);

            actualComboBox.ShowImage = logicalComboBox.ShowImage;

            #endregion

            #region ComboBox Properties

            actualComboBox.IsEditable = logicalComboBox.IsEditable;
            actualComboBox.IsTextSearchEnabled = logicalComboBox.IsTextSearchEnabled;
            actualComboBox.IsGrouping = logicalComboBox.IsGrouping;
            actualComboBox.Size = logicalComboBox.RibbonControlSize;

            // Zero or negative widths count as unset and leave the host's width untouched.
            // MinWidth is also skipped when null.
            if (logicalComboBox.Width > 0)
            {
                actualComboBox.Width = logicalComboBox.Width;
            }

            if (logicalComboBox.MinWidth != null && logicalComboBox.MinWidth.Value > 0)
            {
                actualComboBox.MinWidth = logicalComboBox.MinWidth.Value;
            }

            if (logicalComboBox.DropDownWidth > 0 && logicalComboBox.DropDownWidth != double.NaN)
            {
                actualComboBox.DropDownWidth = logicalComboBox.DropDownWidth;
            }

            if (logicalComboBox.ResizableBoxWidth > 0)
            {
                actualComboBox.ResizableBoxWidth = logicalComboBox.ResizableBoxWidth;
            }

            #endregion

            UpdateActualToolTips(logicalComboBox, actualComboBox);

            #region Items

            RibbonItem actualItem;
            foreach (RibbonControlComboBoxItem logicalItem in logicalComboBox.Items)
            {
                actualItem = new RibbonItem();

                actualItem.Id = logicalItem.UniqueIdentifier;
                actualItem.Text = logicalItem.Text;
                actualItem.Image = mSupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalItem.Image);
                actualItem.GroupName = logicalItem.GroupName;

                // Tag holds the logical item. GetSelectedItem reads it back, and SetSelectedItem
                // matches it by reference.
                actualItem.Tag = logicalItem;

                actualComboBox.Items.Add(actualItem);
            }

            #endregion

            // From here on, host selection changes reach the logical handler through
            // CurrentChanged.
            SupportForRibbonControlComboBoxEvents.Instance.Advise(actualComboBox);
        }

        #endregion // Update Actual RibbonControlComboBox

        #endregion // Support from RibbonControlComboBox

        #region ISupportForControl Implementation

        /// <summary>
        /// Get enabled state of the control.
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <returns>true if the button is enabled, false disabled.</returns>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                // The first RibbonCombo found answers. With no actual combo created yet, the
                // result is false.
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    return actualCombo.IsEnabled;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the enabled state of the control.
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <param name="bEnabled">true to enable the button, false to disable.</param>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    // Unlike the getter, this applies to every RibbonCombo in UnderlyingControls,
                    // not only the first.
                    actualCombo.IsEnabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// Get visibility of the control.
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <returns>true if the button is visible, false hidden</returns>
        public bool GetVisible(IControl control)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    // The first RibbonCombo found answers. False when there is none.
                    return actualCombo.IsVisible;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the visibility of the control.
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <param name="bVisibled">true to make it visible, false to hide.</param>
        public void SetVisible(IControl control, bool bVisibled)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    actualCombo.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Gets the text of the control
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <returns>the text of the control</returns>
        public string GetText(IControl control)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    return actualCombo.Text;
                }
            }
            // Empty string when no actual combo exists.
            return string.Empty;
        }

        /// <summary>
        /// Sets the text of the control
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <param name="text">the text of the control</param>
        public void SetText(IControl control, string text)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    actualCombo.Text = text;
                }
            }
        }

        /// <summary>
        /// Sets the icon of the control
        /// </summary>
        /// <param name="control">The interface for the control</param>
        /// <param name="icon">the icon of the control</param>
        public void SetIcon(IControl control, System.Drawing.Icon icon)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null)
                {
                    // Both sizes are built from the same icon: the flag is false for Image and
                    // true for LargeImage.
                    actualCombo.Image = mSupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualCombo.LargeImage = mSupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion

        #region ISupportForRibbonControlComboBox Implementation

        /// <summary>
        /// Gets the selected item from the RibbonControlLogicalComboBoxItem
        /// </summary>
        /// <param name="comboBox">comboBox to get selected item from</param>
        /// <returns>selected item from RibbonControlLogicalComboBox</returns>
        IRibbonControlComboBoxItem ISupportForRibbonControlComboBox.GetSelectedItem(IRibbonControlComboBox comboBox)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in comboBox.UnderlyingControls)
            {
                RibbonCombo actualComboBox = underlyingControl as RibbonCombo;
                if (actualComboBox != null)
                {
                    // Current may be the untagged blank item set by SetSelectedItem, which gives
                    // null here.
                    RibbonItem item = actualComboBox.Current as RibbonItem;
                    if (item != null)
                    {
                        IRibbonControlComboBoxItem selectedItem = item.Tag as IRibbonControlComboBoxItem;
                        if (selectedItem != null)
                        {
                            return selectedItem;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the selected item from a RibbonControlLogicalComboBoxItem
        /// </summary>
        /// <param name="comboBox">comboBox to set the selected item in</param>
        /// <param name="item">the combo box item to select</param>
        void ISupportForRibbonControlComboBox.SetSelectedItem(IRibbonControlComboBox comboBox, IRibbonControlComboBoxItem item)
        {
            //Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in comboBox.UnderlyingControls)
            {
                RibbonCombo actualComboBox = underlyingControl as RibbonCombo;
                if (actualComboBox == null)
                    continue;

                // A null item is handled inside this loop, so a blank selection is only applied
                // when the combo holds at least one item.
                foreach (RibbonItem element in actualComboBox.Items)
                {
                    //This means there is a blank selection
                    if (item == null)
                    {
                        // Unadvised while changing Current, so setting the selection from code
                        // does not call OnSelectedValueChanged back.
                        SupportForRibbonControlComboBoxEvents.Instance.Unadvise(actualComboBox);

                        // The blank placeholder is not added to Items and has no Tag, so
                        // GetSelectedItem returns null for it.
                        RibbonItem actualItem = new RibbonItem();
                        actualItem.Text = "";
                        actualComboBox.Current = actualItem;

                        SupportForRibbonControlComboBoxEvents.Instance.Advise(actualComboBox);

                        break;
                    }

                    //The tag stores the Logical Object
                    if (element.Tag == item)
                    {
                        SupportForRibbonControlComboBoxEvents.Instance.Unadvise(actualComboBox);

                        actualComboBox.Current = element;

                        SupportForRibbonControlComboBoxEvents.Instance.Advise(actualComboBox);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Build and Update the tooltips
        /// </summary>
        /// <param name="control">The interface for the control</param>
        void ISupportForRibbonControlComboBox.UpdateToolTips(IControl control)
        {
            ///Assumes there is one RibbonCombo in the RibbonControlLogicalComboBox's underlying controls
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                // Controls other than RibbonControlComboBox are passed over and get no tooltip
                // update.
                RibbonControlComboBox logicalComboBox = control as RibbonControlComboBox;
                RibbonCombo actualCombo = underlyingControl as RibbonCombo;
                if (actualCombo != null && logicalComboBox != null)
                {
                    UpdateActualToolTips(logicalComboBox, actualCombo);
                }
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Event handler to notify dropdown combo box that it has opened
        /// </summary>
        /// <param name="sender">sender of DropDownOpened event from AIR</param>
        /// <param name="e">event args</param>
        private void actualComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // If any link from the support object to ControlManager is missing, the open flag is
            // left as it was.
            if(mSupportForRibbon == null
                || mSupportForRibbon.Support == null
                || mSupportForRibbon.Support.Application == null
                || mSupportForRibbon.Support.Application.ControlManager == null)
                return;

            // Records on the application's ControlManager that a combo drop-down is open.
            // DropDownClosed clears it.
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;
        }

        /// <summary>
        /// Event handler to notify dropdown combo box that it has closed
        /// </summary>
        /// <param name="sender">sender of DropDownClosed event from AIR</param>
        /// <param name="e">event args</param>
        private void actualComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if(mSupportForRibbon == null
                || mSupportForRibbon.Support == null
                || mSupportForRibbon.Support.Application == null 
                || mSupportForRibbon.Support.Application.ControlManager == null)
                return;

            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;
        }

        /// <summary>
        /// Remove Application level event handlers from the actual items
        /// </summary>
        /// <param name="actualButton">actual button to handle event</param>
        internal void RemoveInternalEventHandlers(RibbonCombo actualButton)
        {
            // Locate the corresponding logical control in the Application and remove underlying UI controls
            RibbonControlComboBox logicalComboBox = actualButton.Tag as RibbonControlComboBox;
            // Handlers are detached only while the logical combo still lists this actual control
            // among its underlying controls.
            if (logicalComboBox != null && logicalComboBox.UnderlyingControls != null && logicalComboBox.UnderlyingControls.Contains(actualButton))
            {
                // Unregister event to notify that the drop-down for a combo-box has opened / closed
                actualButton.DropDownOpened -= new EventHandler<EventArgs>(actualComboBox_DropDownOpened);
                actualButton.DropDownClosed -= new EventHandler<EventArgs>(actualComboBox_DropDownClosed);
            }
        }
        #endregion //Helper Methods
    }
}
