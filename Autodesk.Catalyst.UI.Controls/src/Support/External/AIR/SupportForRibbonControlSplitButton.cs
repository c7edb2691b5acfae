/*
 * Builds and drives ribbon split buttons for a logical split button. CreateActualFromLogical
 * copies the logical button's settings into a new RibbonSplitButton, converts each logical item
 * into a separator or command item, records the actual button in the logical button's
 * UnderlyingControls, and tags it with the logical button. The get and set methods later find
 * actual buttons through that UnderlyingControls set: getters read the first RibbonSplitButton
 * found, and setters update every one. Drop-down open and close events toggle a ControlManager
 * flag until RemoveInternalEventHandlers detaches them.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Display;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Display;
using System.Windows;
using Autodesk.Catalyst.Components.Core.Utility;


namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    public class SupportForRibbonControlSplitButton : ISupportForRibbonControlListButton, ISupportForControl
    {
        /// <summary>
        /// Shared ribbon support used for icon resolution, item creation, bitmap conversion and
        /// reaching the application's ControlManager.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;

        internal SupportForRibbonControlSplitButton(SupportForRibbon supportForRibbon)
        {
            this.mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        internal RibbonSplitButton CreateActualFromLogical(Catalyst.Components.Controls.Objects.RibbonControlSplitButton logicalButton)
        {
            RibbonSplitButton actualButton = new RibbonSplitButton();

            actualButton.ListStyle = logicalButton.ListStyle;
            actualButton.ListImageSize = logicalButton.ListImageSize;
            actualButton.IsSynchronizedWithCurrentItem = logicalButton.IsSynchronizedWithCurrentItem;
            actualButton.IsSplit = logicalButton.IsSplit;
            actualButton.IsGrouping = logicalButton.IsGrouping;

            actualButton.Text = logicalButton.Text;
            actualButton.ShowImage = logicalButton.ShowImage;
            actualButton.ShowText = logicalButton.ShowText;
            actualButton.IsCheckable = false;
            actualButton.UID = logicalButton.UniqueIdentifier;
            actualButton.Id = logicalButton.UniqueIdentifier;
            actualButton.Orientation = logicalButton.Orientation;
            actualButton.Size = logicalButton.RibbonControlSize;
            actualButton.ResizeStyle = logicalButton.ResizeStyle;
            actualButton.KeyTip = logicalButton.KeyTip;

            // Width is copied only when it exceeds the 20 minimum; for example, a logical width of
            // 0 or 15 leaves Width unset, while 60 sets it to 60.
            actualButton.MinWidth = 20d;
            if (logicalButton.Width > actualButton.MinWidth)
            {
                actualButton.Width = logicalButton.Width;
            }

            // The Tag holds the logical button, and RemoveInternalEventHandlers reads it back to
            // decide whether to detach handlers.
            actualButton.Tag = logicalButton;

            actualButton.DropDownOpened += new EventHandler<EventArgs>(actualButton_DropDownOpened);
            actualButton.DropDownClosed += new EventHandler<EventArgs>(actualButton_DropDownClosed);

            mSupportForRibbon.ResolveIconForRibbonControl(logicalButton, actualButton);

            SupportForToolTip.UpdateActualToolTips(logicalButton, actualButton);

            // A button with no tooltips of its own still gets tooltips enabled when it has at
            // least one item; an empty button with no tooltips keeps the default.
            if ((logicalButton.ToolTips == null) || (logicalButton.ToolTips.Count == 0))
            {
                if (logicalButton.Items.Count > 0)
                {
                    actualButton.IsToolTipEnabled = true;
                }
            }

            // logicalIndex counts every logical item, while actualCurrentIndex records the
            // position in actualButton.Items; the two differ when an item yields no command item.
            // For example, logical items A, B and C with CurrentIndex 2, where B produces null,
            // give actualCurrentIndex 1.
            int logicalIndex = 0;
            int actualCurrentIndex = -1;
            foreach (Catalyst.Components.Controls.Objects.RibbonControl logicalItem in logicalButton.Items)
            {
                if (logicalItem is RibbonControlSeperator)
                {
                    RibbonSeparator actualSep = SupportForRibbon.Support.RawSupportForRibbonControlSeparator.CreateActualFromLogical(logicalItem as RibbonControlSeperator);
                    actualButton.Items.Add(actualSep);
                    if (logicalIndex == logicalButton.CurrentIndex)
                    {
                        actualCurrentIndex = actualButton.Items.Count - 1;
                    }
                }
                else
                {
                    // A null result means the item has no command-item form, so it is skipped, but
                    // logicalIndex still advances.
                    RibbonCommandItem actualItem = mSupportForRibbon.CreateRibbonCmdItemFromLogical(logicalItem);
                    if (actualItem != null)
                    {
                        mSupportForRibbon.UpdateRibbonItem(logicalItem, actualItem);
                        actualButton.Items.Add(actualItem);
                        if (logicalIndex == logicalButton.CurrentIndex)
                        {
                            actualCurrentIndex = actualButton.Items.Count - 1;
                        }
                    }
                }
                logicalIndex++;
            }

            // Registering the actual button here lets the get and set methods and
            // RemoveInternalEventHandlers find it later.
            logicalButton.UnderlyingControls.Add(actualButton);


            // Commands from the button go to the shared CommandItemEvents handler, with the
            // logical button as the parameter.
            actualButton.CommandHandler = CommandItemEvents.Instance;
            actualButton.CommandParameter = logicalButton;

            // A negative CurrentIndex means no selection; an index with no matching actual item
            // also leaves no selection.
            if (0 <= actualCurrentIndex)
            {
                actualButton.Current = actualButton.Items[actualCurrentIndex];
            }

            return actualButton;
        }

        /// <summary>
        /// Returns the enabled state of the first RibbonSplitButton in UnderlyingControls, or false
        /// when there is none; entries of other types are skipped.
        /// </summary>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {   
                    return button.IsEnabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the state to every RibbonSplitButton registered for the control.
        /// </summary>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {
                    button.IsEnabled = bEnabled;
                }
            }
        }


        /// <summary>
        /// Uses the same first-match rule as GetEnabled and returns false when no split button
        /// exists.
        /// </summary>
        public bool GetVisible(IControl control)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {
                    return button.IsVisible;
                }
            }

            return false;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {
                    button.IsVisible = bVisibled;
                }
            }
        }

        /// <summary>
        /// Returns the first split button's text, or an empty string when none exists.
        /// </summary>
        public string GetText(IControl control)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {
                    return button.Text;
                }
            }

            return string.Empty;
        }

        public void SetText(IControl control, string text)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {                   
                    button.Text = text;
                }
            }
        }

        /// <summary>
        /// Each button gets two bitmaps from the same icon: the call with false feeds Image, and
        /// the call with true feeds LargeImage.
        /// </summary>
        public void SetIcon(IControl control, Icon icon)
        {
            foreach (object actualControl in control.UnderlyingControls)
            {
                RibbonSplitButton button = actualControl as RibbonSplitButton;
                if (button != null)
                {
                    button.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    button.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        public int GetCurrentIndex(IRibbonControlListButton list)
        {
            return SupportForRibbon.GetCurrentIndex(list);
        }

        /// <summary>
        /// Negative indexes and lists without underlying controls are ignored. The loop stops at
        /// the first button that is null, has no items or has too few items for the index, which
        /// leaves later buttons unchanged; for example, index 3 on a button with 3 items stops the
        /// loop.
        /// </summary>
        public void SetCurrentValue(IRibbonControlListButton list, int index)
        {
            if (index < 0)
            {
                return;
            }

            Set<object> underlyingControls = list.UnderlyingControls;
            if (underlyingControls == null || underlyingControls.Count == 0)
            {
                return;
            }

            foreach (RibbonSplitButton actualControl in underlyingControls)
            {
                if (actualControl == null || actualControl.Items == null || index > actualControl.Items.Count - 1)
                {
                    break;
                }

                actualControl.Current = actualControl.Items[index];
            }
        }

        void ISupportForRibbonControlListButton.UpdateToolTips(IControl control)
        {
        }

        private void actualButton_DropDownOpened(object sender, EventArgs e)
        {
            // Any missing link in the chain down to the ControlManager makes the handler do
            // nothing.
            if (mSupportForRibbon == null || mSupportForRibbon.Support == null || mSupportForRibbon.Support.Application == null || mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }

            // The ControlManager flag is set true here while the drop-down is open and is reset to
            // false by actualButton_DropDownClosed.
            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;
        }

        private void actualButton_DropDownClosed(object sender, EventArgs e)
        {
            if (mSupportForRibbon == null || mSupportForRibbon.Support == null || mSupportForRibbon.Support.Application == null || mSupportForRibbon.Support.Application.ControlManager == null)
            {
                return;
            }

            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;
        }

        /// <summary>
        /// Detaches the drop-down handlers only when the button's Tag is a logical split button
        /// whose UnderlyingControls still holds this button; otherwise the handlers stay attached.
        /// Removing with a newly created delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        internal void RemoveInternalEventHandlers(RibbonSplitButton actualButton)
        {
            RibbonControlSplitButton lButton = actualButton.Tag as RibbonControlSplitButton;
            if (lButton != null)
            {
                var set = lButton.UnderlyingControls;
                if (set != null && set.Contains(actualButton))
                {
                    actualButton.DropDownOpened -= new EventHandler<EventArgs>(actualButton_DropDownOpened);
                    actualButton.DropDownClosed -= new EventHandler<EventArgs>(actualButton_DropDownClosed);
                }
            }
        }
    }
}
