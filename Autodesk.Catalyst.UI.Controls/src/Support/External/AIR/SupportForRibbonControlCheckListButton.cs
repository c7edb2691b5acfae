#region Using Directives

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

#endregion


namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// SupportForRibbonControlCheckListButton class represents a ribbon control checklist button instance.
    /// </summary>
    public class SupportForRibbonControlCheckListButton :
        ISupportForRibbonControlCheckListButton
    {

        #region Public Constructors
            
        internal SupportForRibbonControlCheckListButton( SupportForRibbon supportForRibbon )
        {
            mSupportForRibbon = supportForRibbon;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the SupportForRibbon instance.
        /// </summary>
        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return mSupportForRibbon;
            }
        }

        #endregion

        #region Public Methods

        // Updates the ribbon control button instance with the result of logical control
        internal void Update(RibbonControlCheckListButton logicalCheckListButton,
            RibbonChecklistButton actualCheckListButton)
        {
            actualCheckListButton.Id = logicalCheckListButton.UniqueIdentifier;
            actualCheckListButton.Text = logicalCheckListButton.Text;
            actualCheckListButton.ShowText = logicalCheckListButton.ShowText;
            actualCheckListButton.IsSynchronizedWithCurrentItem = logicalCheckListButton.IsSynchronizedWithCurrentItem;
            actualCheckListButton.IsSplit = logicalCheckListButton.IsSplit;
            actualCheckListButton.IsGrouping = logicalCheckListButton.IsGrouping;            
            actualCheckListButton.MinWidth = 20;
            // MinWidth is set to 20 first so this check compares against it; a logical width of 20
            // or less is ignored and the button keeps whatever width it already had, e.g. 15 is
            // dropped while 21 is applied.
            if( logicalCheckListButton.Width > actualCheckListButton.MinWidth )
                   actualCheckListButton.Width = logicalCheckListButton.Width;
            
            actualCheckListButton.Orientation = logicalCheckListButton.Orientation;
            actualCheckListButton.ShowImage = logicalCheckListButton.ShowImage;
            actualCheckListButton.KeyTip = logicalCheckListButton.KeyTip;
            
            this.SupportForRibbon.ResolveIconForRibbonControl( logicalCheckListButton, actualCheckListButton );        

            actualCheckListButton.Size = logicalCheckListButton.RibbonControlSize;
            actualCheckListButton.ResizeStyle = logicalCheckListButton.ResizeStyle;

            // Store a refererence from the ribbon control definition
            actualCheckListButton.Tag = logicalCheckListButton;
            actualCheckListButton.IsCheckable = true;

            // Add ribbon control subcontrol definitions
            foreach( Autodesk.Catalyst.Components.Controls.Objects.RibbonControl logicalItem in logicalCheckListButton.Items )
            {
                // Separators are built by the separator support, not by the command item factory,
                // and are never made checkable.
                if( logicalItem as RibbonControlSeperator != null  )
                {
                    RibbonSeparator actualItem =
                        mSupportForRibbon.Support.RawSupportForRibbonControlSeparator.CreateActualFromLogical(
                        logicalItem as RibbonControlSeperator );

                    // Items are only appended, never cleared first, so calling Update again on the
                    // same actual button adds the sub-items a second time.
                    actualCheckListButton.Items.Add( actualItem );
                }
                else
                {
                    RibbonCommandItem ribbonCommandItem =
                        mSupportForRibbon.CreateRibbonCmdItemFromLogical( logicalItem );

                    // The factory may return null for an item it cannot convert; such items are
                    // skipped, so the drop-down can hold fewer entries than the logical list.
                    if( ribbonCommandItem != null )
                    {
                        // Every command entry is forced checkable here, regardless of the logical
                        // item, because this button presents its entries as a check-list.
                        ribbonCommandItem.IsCheckable = true;
                        actualCheckListButton.Items.Add( ribbonCommandItem );
                    }
                }
            }

            // Update tooltips
            UpdateActualToolTips( logicalCheckListButton, actualCheckListButton );            
        }

        internal void UpdateActualToolTips(RibbonControlCheckListButton logicalCheckListButton,
            RibbonChecklistButton actualCheckListButton)
        {
            if( logicalCheckListButton.ToolTips != null )
            {
                FullToolTip fullToolTip = null;
                // Only the first FullToolTip in the collection is used; tooltips of any other type
                // are passed over.
                foreach( Autodesk.Catalyst.Components.Controls.Objects.ToolTip tooltip in logicalCheckListButton.ToolTips )
                {
                    fullToolTip = tooltip as FullToolTip;
                    if( fullToolTip != null )
                        break;
                }

                // convert fullToolTip to BubbledToolTip
                if( fullToolTip != null )
                {
                    // If no FullToolTip is found, the existing ToolTip of the actual button is
                    // left as it was.
                    actualCheckListButton.ToolTip =
                        SupportForToolTip.BuildActualTooltip( fullToolTip );
                }
            }

            // enable-disable tooltips
            actualCheckListButton.IsToolTipEnabled =
                ( logicalCheckListButton.ToolTips == null || logicalCheckListButton.ToolTips.Count == 0 ? false : true );
        }



        // Creates a new ribbon button instance from the results of the logical ccontrol
        internal RibbonChecklistButton CreateActualFromLogical(RibbonControlCheckListButton logicalCheckListButton)
        {
            // Define a new ribbon button instance
            RibbonChecklistButton actualCheckListButton = new RibbonChecklistButton();

            // These handlers are bound to this support instance; RemoveInternalEventHandlers must
            // be called with the same instance to detach them.
            actualCheckListButton.DropDownClosed += new System.EventHandler<System.EventArgs>(actualCheckListButton_DropDownClosed);
            actualCheckListButton.DropDownOpened += new System.EventHandler<System.EventArgs>(actualCheckListButton_DropDownOpened);

            // Store a refererence from the ribbon control definition
            logicalCheckListButton.UnderlyingControls.Add( actualCheckListButton );

            // Update runs only after the actual button has been added to UnderlyingControls, so
            // code reached from Update can already find it there.
            Update( logicalCheckListButton, actualCheckListButton );


            // Assign the default event handler within of the SupportForRibbon
            actualCheckListButton.CommandHandler = CommandItemEvents.Instance;
            actualCheckListButton.CommandParameter = logicalCheckListButton;

            return actualCheckListButton;
        }

        #endregion


        #region ISupportForControl implementations

        /// <summary>
        /// Gets the flag indicating the default status
        /// of the control to whether enabled or disabled.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <returns>true, enabled; false, disabled</returns>
        bool ISupportForControl.GetEnabled(
            IControl control)
        {
            // Only the first RibbonChecklistButton among the underlying controls is read; if there
            // is none, the control is reported as disabled.
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    // Return the default value
                    return actualButton.IsEnabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the flag that indicates the default status of the control
        /// to whether enable or disable.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <param name="bEnabled">true, enable; false, disable</param>
        void ISupportForControl.SetEnabled(
            IControl control, 
            bool bEnabled)
        {
            // Unlike the getter, the setter applies the value to every RibbonChecklistButton in
            // UnderlyingControls.
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    // Set the flag to the specified enabled status
                    actualButton.IsEnabled = bEnabled;
                }
            }
        }

        #endregion


        #region Support Implementation

        public int GetCurrentIndex(IRibbonControlListButton list)
        {
            return SupportForRibbon.GetCurrentIndex(list);
        }

        public void SetCurrentValue(IRibbonControlListButton list, int index)
        {
            SupportForRibbon.SetCurrentIndex(list, index);
        }


        /// <summary>
        /// Gets the flag indicating the default status
        /// of the control to whether visible or hidden.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <returns>true, visible; false, hidden</returns>
        public bool GetVisible(
            IControl control)
        {
            // Reads the first matching actual button only; with no actual button the control is
            // reported as hidden.
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    return actualButton.IsVisible;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the flag that indicates the default status of the control
        /// to whether visible or hidden.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <param name="bVisibled">true, visible; false, hidden</param>
        public void SetVisible(
            IControl control,
            bool bVisibled)
        {
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    // Set the flag to the specified visibility status
                    actualButton.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Gets the text of the control.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <returns>The text of the control</returns>
        public string GetText(
            IControl control)
        {
            // With no actual button, an empty string is returned rather than null.
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    // Get the display string
                    return actualButton.Text;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the text of the control.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <param name="text">The text of the control</param>
        public void SetText(
            IControl control,
            string text)
        {
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;
                if (actualButton != null)
                {
                    // Set the display string
                    actualButton.Text = text;
                }
            }
        }

        /// <summary>
        /// Sets visual representative of the control.
        /// </summary>
        /// <param name="control">The reference to the control.</param>
        /// <param name="icon">The icon representative of the control.</param>
        public void SetIcon(
            IControl control,
            System.Drawing.Icon icon)
        {
            foreach (object rawObject in control.UnderlyingControls)
            {
                RibbonChecklistButton actualButton =
                    rawObject as RibbonChecklistButton;

                if (actualButton != null)
                {
                    // The same icon is converted twice, once for the small image and once, with
                    // the flag set, for the large image.
                    actualButton.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon( icon, false );
                    actualButton.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon( icon, true );
                }
            }
        }

        void ISupportForRibbonControlListButton.UpdateToolTips(IControl control)
        {
            foreach( object rawObject in control.UnderlyingControls )
            {
                RibbonChecklistButton actualButton = rawObject as RibbonChecklistButton;
                // The logical button is the control itself; if it is not a
                // RibbonControlCheckListButton, no tooltip is updated.
                RibbonControlCheckListButton logicalButton = control as RibbonControlCheckListButton;

                if( actualButton != null && logicalButton != null )
                {
                    UpdateActualToolTips( logicalButton, actualButton );
                }
            }
        }

        // KLUDGE: following code is written to fix standart ToolTips not disappearing
        // when dropdown is open... (EPW-715 mod bug) (this code is valid for Catalyst UI 2.1 build 9)
        void actualCheckListButton_DropDownOpened(object sender, System.EventArgs e)
        {
            // Any missing link in the chain from SupportForRibbon to ControlManager makes this a
            // silent no-op.
            if( mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null )
                return;

            // Marks a drop-down as open application-wide so tooltips can be suppressed while it is
            // shown.
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;
        }

        // KLUDGE: following code is written to fix standart ToolTips not disappearing
        // when dropdown is open... (EPW-715 mod bug) (this code is valid for Catalyst UI 2.1 build 9)
        void actualCheckListButton_DropDownClosed(object sender, System.EventArgs e)
        {
            // Same guard as the opened handler; the flag is cleared only when the whole chain is
            // present.
            if( mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null )
                return;

            // The flag is a single boolean, so closing any drop-down clears it even if another one
            // is still open.
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;
        }

        internal void RemoveInternalEventHandlers( RibbonChecklistButton actualButton )
        {
            // determine if this actual button alive in this world
            RibbonControlCheckListButton logicalButton = actualButton.Tag as RibbonControlCheckListButton;

            // Handlers are detached only while the button is still tagged with its logical
            // definition and still listed among its underlying controls; otherwise they remain
            // attached.
            if( logicalButton != null &&
                logicalButton.UnderlyingControls != null &&
                logicalButton.UnderlyingControls.Contains( actualButton ) )
            {
                // just remove internal event handlers for a cleanup!
                actualButton.DropDownOpened -= new System.EventHandler<System.EventArgs>( actualCheckListButton_DropDownOpened );
                // Removing with a new delegate works because delegates to the same method on the
                // same instance compare equal.
                actualButton.DropDownClosed -= new System.EventHandler<System.EventArgs>( actualCheckListButton_DropDownClosed );
            }
        }

        #endregion


        #region Private Data

        // Ribbon support information
        private SupportForRibbon mSupportForRibbon;

        #endregion
    }
}
