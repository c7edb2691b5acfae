using System;
using System.Linq;
using Autodesk.Windows;
using Autodesk.Catalyst.Components.Controls.Objects;
using System.Windows.Input;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using System.Windows.Media;
using System.Drawing;
using Autodesk.Catalyst.UI.Controls.Properties;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// Handle a command from the logical model.
    /// </summary>
    public class MenuItemEvents : ICommand
    {
        /// <summary>
        /// One shared instance serves as CommandHandler for every actual menu item built in this
        /// file.
        /// </summary>
        static MenuItemEvents sInstance = new MenuItemEvents();

        private MenuItemEvents()
        {
        }

        public static MenuItemEvents Instance
        {
            get { return sInstance; }
        }


        /// <summary>
        /// Accepts either the logical item itself or the actual RibbonMenuItem, whose
        /// CommandParameter holds the logical item. Anything else yields null.
        /// </summary>
        private RibbonControlMenuItem GetLogicalListButtonFromParameter(object parameter)
        {
            RibbonControlMenuItem logicalMenuItem = parameter as RibbonControlMenuItem;

            if (logicalMenuItem == null)
            {
                //if it wasnt a logical object, this will be our Autodesk.Windows object that threw the event
                //get our logical object for use in the rest of the logical model
                RibbonMenuItem actual = parameter as RibbonMenuItem;

                if (actual != null)
                {
                    logicalMenuItem = actual.CommandParameter as RibbonControlMenuItem;
                }
            }

            return logicalMenuItem;
        }

        #region ICommand Implementation

        /// <summary>
        /// Determines whether this <see cref="T:System.Windows.Input.ICommand"/> can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            // An unresolved parameter makes the command unavailable. Otherwise availability
            // follows the logical item's Enabled flag.
            RibbonControlMenuItem logiacalMenuItem = GetLogicalListButtonFromParameter(parameter);

            if (logiacalMenuItem == null)
            {
                return false;
            }

            return logiacalMenuItem.Enabled;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises the CanExecuteChanged event handler.
        /// </summary>
        private void OnCanExecuteChanged(EventArgs eventArgs)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // Resolves the parameter the same way GetLogicalListButtonFromParameter does, so the
            // two must accept the same kinds of parameter.
            RibbonControlMenuItem logiacalMenuItem = parameter as RibbonControlMenuItem;

            if (logiacalMenuItem == null)
            {
                //if it wasnt a logical object, this will be our Autodesk.Windows object that threw the event
                //get our logical object for use in the rest of the logical model
                RibbonMenuItem actual = parameter as RibbonMenuItem;

                if (actual != null)
                {
                    logiacalMenuItem = actual.CommandParameter as RibbonControlMenuItem;
                }

            }

            //Execute the event
            if (logiacalMenuItem != null &&
                logiacalMenuItem.Handler != null)
            {
                // A click on a logical item with no Handler is dropped without notice.
                logiacalMenuItem.Handler.OnClick(logiacalMenuItem as IRibbonControlMenuItem);
            }

        }

        #endregion

    }

    /// <summary>
    /// Builds RibbonMenuItem instances from logical menu items and maps the shared control
    /// operations, including check state, onto them.
    /// </summary>
    internal class SupportForRibbonControlMenuItem : ISupportForRibbonControlMenuItem, ISupportForControl
    {

        private SupportForRibbon mSupportForRibbon;
        private ImageSource mCheckedimage;
        private ImageSource mUncheckedimage;

        internal SupportForRibbonControlMenuItem(SupportForRibbon supportForRibbon)
        {
            //requires the reference to the main support for ribbon to access shared utility functions
            this.mSupportForRibbon = supportForRibbon;
            // The checked and blank images are built once per instance. GetIsChecked compares
            // Image against mCheckedimage by reference, so only this exact object counts as
            // checked.
            this.mCheckedimage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(Resources.Checked, false);
            this.mUncheckedimage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(Resources.Blank, false);

        }

        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return this.mSupportForRibbon;
            }
        }

        /// <summary>
        /// Only the first FullToolTip is applied. IsToolTipEnabled is true whenever the list has
        /// any entry, even if none is a FullToolTip, and false for a null or empty list.
        /// </summary>
        internal void UpdateActualToolTips(RibbonControlMenuItem logicalAppMenuItem, RibbonMenuItem actualAppMenuItem)
        {
            if (logicalAppMenuItem.ToolTips != null)
            {
                FullToolTip fulltooltip = null;

                foreach (Autodesk.Catalyst.Components.Controls.Objects.ToolTip tooltip in logicalAppMenuItem.ToolTips)
                {
                    fulltooltip = tooltip as FullToolTip;

                    if (fulltooltip != null)//break after creating the first tooltip
                    {
                        break;
                    }
                }

                if (fulltooltip != null)
                {
                    actualAppMenuItem.ToolTip = SupportForToolTip.BuildActualTooltip(fulltooltip);
                }
            }

            actualAppMenuItem.IsToolTipEnabled = logicalAppMenuItem.ToolTips == null || logicalAppMenuItem.ToolTips.Count == 0 ? false : true;
        }

        /// <summary>
        /// Update the passed button with the passed menuitem.
        /// </summary>
        internal void Update(RibbonControlMenuItem logicalMenuItem, RibbonMenuItem actualMenuItem)
        {
            actualMenuItem.Id = logicalMenuItem.UniqueIdentifier;
            actualMenuItem.Text = logicalMenuItem.Text;
            actualMenuItem.Tag = logicalMenuItem;

            actualMenuItem.IsCheckable = logicalMenuItem.IsCheckable;
            actualMenuItem.IsChecked = logicalMenuItem.IsChecked;

            this.SupportForRibbon.ResolveIconForRibbonControl(logicalMenuItem, actualMenuItem);
            UpdateActualToolTips(logicalMenuItem, actualMenuItem);

            // Children are appended without clearing actualMenuItem.Items, so calling Update twice
            // on the same item adds each child again. Nested menu items are built through the
            // shared menu item support in turn.
            if (logicalMenuItem.Items != null)
            {
                //work with the items within the list
                foreach (Catalyst.Components.Controls.Objects.RibbonControl childItem in logicalMenuItem.Items)
                {
                    if (childItem is RibbonControlSeperator)
                    {

                        RibbonSeparator actualChildItem = this.mSupportForRibbon.Support.RawSupportForRibbonControlSeparator.CreateActualFromLogical(childItem as RibbonControlSeperator);
                        actualMenuItem.Items.Add(actualChildItem);
                    }
                    else if (childItem is RibbonControlMenuItem)
                    {

                        RibbonMenuItem actualChildItem = this.mSupportForRibbon.Support.RawSupportForRibbonControlMenuItem.CreateActualFromLogical(childItem as RibbonControlMenuItem);
                        actualMenuItem.Items.Add(actualChildItem);
                    }
                }
            }

            // The shared command handler maps clicks back to the logical item through
            // CommandParameter.
            actualMenuItem.CommandHandler = MenuItemEvents.Instance;
            actualMenuItem.CommandParameter = logicalMenuItem;
        }

        internal RibbonMenuItem CreateActualFromLogical(RibbonControlMenuItem logicalMenuItem)
        {
            //constructor for menu buttons
            RibbonMenuItem actualMenuItem = new RibbonMenuItem();

            // The actual item is registered on the logical item before Update fills it in.
            logicalMenuItem.UnderlyingControls.Add(actualMenuItem);

            Update(logicalMenuItem, actualMenuItem);

            return actualMenuItem;
        }

        #region "ISupportForControl Methods"

        /// <summary>
        /// The first actual menu item decides, and the result is false when there is none.
        /// </summary>
        public bool GetEnabled(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuItem actualMenuItem = c as RibbonMenuItem;

                if (actualMenuItem != null)
                {
                    return actualMenuItem.IsEnabled;   //returns the first true major button in the set and breaks
                }
            }

            return false;
        }


        /// <summary>
        /// Applies to every actual menu item, unlike GetEnabled, which reads only the first.
        /// </summary>
        public void SetEnabled(IControl control, bool bEnabled)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {

                RibbonMenuItem actualButton = c as RibbonMenuItem;

                if (actualButton != null)
                {
                    actualButton.IsEnabled = bEnabled;    //sets the enabled for all major buttons in the set
                }
            }
        }

        public bool GetVisible(IControl control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuItem actualButton = c as RibbonMenuItem;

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
                RibbonMenuItem actualButton = c as RibbonMenuItem;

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
                RibbonMenuItem actualButton = c as RibbonMenuItem;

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
                RibbonMenuItem actualButton = c as RibbonMenuItem;

                if (actualButton != null)
                {
                    actualButton.Text = text;
                }
            }
        }

        /// <summary>
        /// Checkable items report their own IsChecked. Other items count as checked only while
        /// their Image is the exact checkmark image this instance built, so any other icon,
        /// including one set by SetIcon, reads as unchecked.
        /// </summary>
        public bool GetIsChecked(IRibbonControlMenuItem control)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuItem actualButton = c as RibbonMenuItem;

                if (actualButton != null)
                {
                    if (actualButton.IsCheckable)
                        return actualButton.IsChecked;

                    return ((System.Windows.Media.ImageSource)actualButton.Image == this.mCheckedimage);
                }
            }

            return false;
        }

        /// <summary>
        /// Checkable items take the value directly. For other items the checkmark is shown as the
        /// item's image. Clearing it restores the logical item's icon, or the blank image when
        /// control is not a RibbonControlMenuItem.
        /// </summary>
        public void SetIsChecked(IRibbonControlMenuItem control, bool ischecked)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuItem actualButton = c as RibbonMenuItem;

                if (actualButton != null)
                {
                    if (actualButton.IsCheckable)
                    {
                        actualButton.IsChecked = ischecked;
                    }
                    else
                    {
                        if (ischecked)
                        {
                            actualButton.Image = this.mCheckedimage;
                        }
                        else
                        {
                            RibbonControlMenuItem logicalMenuItem = control as RibbonControlMenuItem;

                            if (logicalMenuItem != null)
                            {
                                this.SupportForRibbon.ResolveIconForRibbonControl(logicalMenuItem, actualButton);
                            }
                            else
                            {
                                actualButton.Image = this.mUncheckedimage;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This also replaces Image on non-checkable items, so it removes a checkmark set by
        /// SetIsChecked.
        /// </summary>
        public void SetIcon(IControl control, Icon icon)
        {
            foreach (object c in control.UnderlyingControls) //iterator for sets and lists
            {
                RibbonMenuItem actualButton = c as RibbonMenuItem;

                if (actualButton != null)
                {
                    actualButton.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualButton.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion
    }
}
