using System;
using System.Linq;
using Autodesk.Windows;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// A Support for Ribbon Control Menu Button is used for all ribbon menu buttons.  
    /// This class is where the Autodesk.Windows.RibbonMenuButton is created from 
    /// the logical RibbonControlMenuButton
    /// </summary>
    public class SupportForRibbonControlMenuButton : ISupportForRibbonControlListButton, ISupportForControl
    {
        private SupportForRibbon mSupportForRibbon;	

		internal SupportForRibbonControlMenuButton(SupportForRibbon supportForRibbon)
        {
            //requires the reference to the main support for ribbon to access shared utility functions
            this.mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return this.mSupportForRibbon;
            }
        }

        /// <summary>
        /// Only the first FullToolTip in the logical list is used and other tooltip kinds are
        /// skipped. When ToolTips is null or holds no FullToolTip, the actual button keeps whatever
        /// ToolTip it already had.
        /// </summary>
        internal void UpdateActualToolTips(RibbonControlMenuButton logicalButton, RibbonMenuButton actualButton)
        {
            if (logicalButton.ToolTips != null)
            {
                FullToolTip fulltooltip = null;

                foreach (ToolTip tooltip in logicalButton.ToolTips)
                {
                    fulltooltip = tooltip as FullToolTip;

                    if (fulltooltip != null) //break after creating the first tooltip
                        break;

                }

                if (fulltooltip != null)
                {
                    actualButton.ToolTip = SupportForToolTip.BuildActualTooltip(fulltooltip);
                }


            }
        }

        /// <summary>
        /// This is the only method required by the SupportForControl Factory. It is responsible
        /// for creating a RibbonMenuButton.
        /// </summary>
        internal RibbonMenuButton CreateActualFromLogical(RibbonControlMenuButton logicalButton)
        {
            //constructor for menu buttons
            RibbonMenuButton actualButton = new RibbonMenuButton();

            actualButton.Id = logicalButton.UniqueIdentifier;
            actualButton.IsSynchronizedWithCurrentItem = logicalButton.IsSynchronizedWithCurrentItem;
            actualButton.IsSplit = logicalButton.IsSplit;
            actualButton.IsGrouping = logicalButton.IsGrouping;
            actualButton.KeyTip = logicalButton.KeyTip;
            actualButton.Text = logicalButton.Text;
            actualButton.MinWidth = 20;
            actualButton.ShowImage = logicalButton.ShowImage;
            actualButton.ShowText = logicalButton.ShowText;
            actualButton.Orientation = logicalButton.Orientation;
            // Tag holds the logical button so RemoveInternalEventHandlers can find it again from
            // the actual button alone.
            actualButton.Tag = logicalButton;
            actualButton.Size = logicalButton.RibbonControlSize;
            actualButton.ResizeStyle = logicalButton.ResizeStyle;
            this.mSupportForRibbon.ResolveIconForRibbonControl(logicalButton, actualButton);
            // These handlers are instance methods of this support object, so the new delegates in
            // RemoveInternalEventHandlers match them by target and method and detach them.
            actualButton.DropDownOpened += new EventHandler<EventArgs>(actualButton_DropDownOpened);
            actualButton.DropDownClosed += new EventHandler<EventArgs>(actualButton_DropDownClosed);
			UpdateActualToolTips(logicalButton, actualButton);

            //work with the items within the list

            foreach (Catalyst.Components.Controls.Objects.RibbonControl childItem in logicalButton.Items)
            {
                // Only separators and menu items become children, and any other kind of logical
                // child is skipped. Menu items go through the shared menu item support, which also
                // builds their own nested children.
                if (childItem is RibbonControlSeperator)
                {
                    RibbonSeparator actualChildItem = this.mSupportForRibbon.Support.RawSupportForRibbonControlSeparator.CreateActualFromLogical(childItem as RibbonControlSeperator);

                    actualButton.Items.Add(actualChildItem);
                }
                else if (childItem is RibbonControlMenuItem)
                {
                    RibbonMenuItem actualChildItem = this.mSupportForRibbon.Support.RawSupportForRibbonControlMenuItem.CreateActualFromLogical(childItem as RibbonControlMenuItem);

                    actualButton.Items.Add(actualChildItem);
                }
            }


            // Registering the actual button here is what lets the Get and Set methods below reach
            // it. UnderlyingControls is a collection, so one logical button may own several actual
            // buttons.
            logicalButton.UnderlyingControls.Add(actualButton);

			// CommandParameter carries the logical button so the shared command handler can map an
			// invocation back to the logical model.
			actualButton.CommandHandler = CommandItemEvents.Instance;
			actualButton.CommandParameter = logicalButton;

			return actualButton;
        }

        #region "ISupportForControl Methods"

        /// <summary>
        /// The first RibbonMenuButton among the underlying controls decides the result and later
        /// entries are ignored. With no actual button the control reads as disabled.
        /// </summary>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    return actualButton.IsEnabled;   //returns the first true major button in the set and breaks
                }
            }

			return false;
        }


        /// <summary>
        /// Applies to every actual button, unlike GetEnabled, which reads only the first.
        /// </summary>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {

                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    actualButton.IsEnabled = bEnabled;    //sets the enabled for all major buttons in the set
                }
            }
        }

        /// <summary>
        /// Same rule as GetEnabled: the first actual button decides, and the result is false when
        /// there is none.
        /// </summary>
        public bool GetVisible(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    return actualButton.IsVisible;   //returns the first true major button in the set and breaks
                }
            }

			return false;
        }


        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    actualButton.IsVisible = bVisibled;    //sets the visibility for all major buttons in the set
                }
            }
        }

        /// <summary>
        /// This finds the first item in the list of ribbon buttons to returna the text and returns it
        /// </summary>
        public string GetText(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    return actualButton.Text;   //returns the first major button in the set and then exits
                }
            }

			return string.Empty;
        }

        /// <summary>
        /// This iterates each button and sets the text
        /// </summary>
        public void SetText(IControl control, string text)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    actualButton.Text = text;
                }
            }
        }

        public void SetIcon(IControl control, Icon icon)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null)
                {
                    // The same icon feeds both the small and the large image, differing only in
                    // the flag passed.
                    actualButton.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualButton.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion

		#region ISupportForRibbonControlListButton Members

        public int GetCurrentIndex(IRibbonControlListButton list)
        {
            return SupportForRibbon.GetCurrentIndex(list);
        }

        public void SetCurrentValue(IRibbonControlListButton list, int index)
        {
            SupportForRibbon.SetCurrentIndex(list, index);
        }

        /// <summary>
        /// Nothing happens unless control is a RibbonControlMenuButton. Each of its actual buttons
        /// gets the first FullToolTip again.
        /// </summary>
        void ISupportForRibbonControlListButton.UpdateToolTips(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonControlMenuButton logicalControlButton = control as RibbonControlMenuButton;
                RibbonMenuButton actualButton = c as RibbonMenuButton;

                if (actualButton != null && logicalControlButton != null)
                {
                    UpdateActualToolTips(logicalControlButton, actualButton);
                }
            }
        }

		#endregion


        void actualButton_DropDownOpened(object sender, EventArgs e)
        {
            // Each link is checked in turn, so a drop-down event that arrives once the application
            // or its control manager is gone is ignored.
            if (mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }
            
            // Tells the control manager that a drop-down is showing. DropDownClosed clears the
            // flag again.
            this.mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;
        }

        void actualButton_DropDownClosed(object sender, EventArgs e)
        {
            if (mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }
            
            this.mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;
        }
        /// <summary>
        /// Handlers are detached only while Tag still points to a logical button that lists this
        /// actual button. Otherwise the call does nothing.
        /// </summary>
        internal void RemoveInternalEventHandlers(RibbonMenuButton actualButton)
        {
            RibbonControlMenuButton logicalButton = actualButton.Tag as RibbonControlMenuButton;

            if (
                logicalButton != null &&
                logicalButton.UnderlyingControls != null &&
                logicalButton.UnderlyingControls.Contains(actualButton))
            {
                actualButton.DropDownOpened -= new EventHandler<EventArgs>(actualButton_DropDownOpened);
                actualButton.DropDownClosed -= new EventHandler<EventArgs>(actualButton_DropDownClosed);
            }
        }
    }
}
