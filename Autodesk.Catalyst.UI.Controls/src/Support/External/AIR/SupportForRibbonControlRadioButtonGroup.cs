/*
 * Connects a logical radio button group to a native Autodesk.Windows RibbonRadioButtonGroup and
 * keeps the two in step. CreateActualFromLogical builds the native group and registers it in the
 * logical group's UnderlyingControls. It then has Update copy text, image and sizing onto the
 * native group and add one toggle button for each logical child. Each side points at the other:
 * the native group's Tag holds the logical group, and the logical group lists the native one. A
 * single shared events object listens to CurrentChanged on each native group and passes a new
 * selection to the logical group's handler, while the interface members read or write the native
 * groups found in UnderlyingControls.
 */
using Support = Autodesk.Catalyst.UI.Controls.Support;
using Model = Autodesk.Catalyst.Components.Controls.Objects;
using Interfaces = Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Windows;
using System.Drawing;
using Handlers = Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Controls.Objects;
using System;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{

    // solely used for receiving native autodesk.windows item level events from the 
    // logical control
    internal class SupportForRibbonControlRadioButtonGroupEvents
    {
        /// <summary>
        /// Created on the first read of Instance and reused by later reads, so every Advise and
        /// Unadvise goes through the same object.
        /// </summary>
        internal static SupportForRibbonControlRadioButtonGroupEvents mInstance;
        static SupportForRibbonControlRadioButtonGroupEvents()
        {
        }
        internal static SupportForRibbonControlRadioButtonGroupEvents Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new SupportForRibbonControlRadioButtonGroupEvents();
                }
                return mInstance;
            }
        }

        #region connection
        /// <summary>
        /// Subscribes this singleton's handler. Delegates compare by target and method, so a later
        /// Unadvise that creates a new delegate still removes this one.
        /// </summary>
        internal void Advise(RibbonRadioButtonGroup actualRadioButtonGroup)
        {
            actualRadioButtonGroup.CurrentChanged +=new
                    System.EventHandler<Autodesk.Windows.RibbonPropertyChangedEventArgs>(
                    actualRadioButtonGroup_CurrentChanged);

        }

        internal void Unadvise(RibbonRadioButtonGroup actualRadioButtonGroup)
        {
            // Removing a handler that is not subscribed does nothing, so an Unadvise without a
            // matching Advise has no effect.
            actualRadioButtonGroup.CurrentChanged -=new
                    System.EventHandler<Autodesk.Windows.RibbonPropertyChangedEventArgs>(
                    actualRadioButtonGroup_CurrentChanged);
        }
        #endregion

        #region evnet handlers
        // not static so needs singleton instance
        void actualRadioButtonGroup_CurrentChanged(object sender,
                    Autodesk.Windows.RibbonPropertyChangedEventArgs e)
        {
            // The as casts give null when the old or new current item is not a toggle button, or
            // when there is no such item.
            RibbonToggleButton actualOldButton = e.OldValue as RibbonToggleButton;
            RibbonToggleButton actualNewButton = e.NewValue as RibbonToggleButton;

            // Any change to a toggle button reaches the handler, including one from no current
            // item; a change to no current item is ignored.
            if (actualNewButton != null)
            {
                // Tag must hold the logical button, and a toggle button without one, or with a tag
                // of another type, ends the handling silently.
                RibbonControlButton logicalNewButton = actualNewButton.Tag
                        as RibbonControlButton;

                if (logicalNewButton == null)
                    return;

                RibbonRadioButtonGroup actualRadioButtonGroup = sender
                        as RibbonRadioButtonGroup;

                // Update sets the group's Tag to its logical group, which is how the native event
                // finds its way back.
                RibbonControlRadioButtonGroup logicalRadioButtonGroup =
                        actualRadioButtonGroup.Tag as RibbonControlRadioButtonGroup;

                if (logicalRadioButtonGroup == null)
                    return;

                // The handler receives the logical new button as sender, with empty event args,
                // and the old button is not passed on.
                Handlers.IRibbonControlRadioButtonGroupHandler handler =
                        logicalRadioButtonGroup.Handler;

                // With no handler set, the selection change is not reported to the logical side.
                if (handler == null)
                    return;

                // call the handler directly
                handler.OnCurrentChanged(logicalNewButton, new EventArgs());
            }
        }
        #endregion
    }



    // solely used for receiving and controlling logical control to native autodesk.windows
    // item level
    internal class SupportForRibbonControlRadioButtonGroup :
                Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForRibbonControlRadioButtonGroup
    {
        /// <summary>
        /// Used by the drop-down handlers, and through the SupportForRibbon property by Update for
        /// image conversion and button setup.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;
        internal SupportForRibbonControlRadioButtonGroup(SupportForRibbon
                    supportForRibbon)
        {
            mSupportForRibbon = supportForRibbon;
        }
        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return mSupportForRibbon;
            }
        }

        #region create and update
        // can't make these one per instance or the square effect won't work when you 
        // click on a different button, you'd have to go through all the buttons and
        // I don't think thats possible
        internal RibbonRadioButtonGroup CreateActualFromLogical(RibbonControlRadioButtonGroup logicalRadioButtonGroup)
        {
            // Builds the native group, subscribes its drop-down events, registers it in the
            // logical group and tells the handler before any state is copied. Update then fills
            // the group in before it is returned.
            RibbonRadioButtonGroup actualRadioButtonGroup = new RibbonRadioButtonGroup();

            actualRadioButtonGroup.DropDownOpened += new EventHandler<EventArgs>(
                        actualRadioButtonGroup_DropDownOpened);

            actualRadioButtonGroup.DropDownClosed += new EventHandler<EventArgs>(
                        actualRadioButtonGroup_DropDownClosed);

            // Registering here is what lets the interface members and RemoveInternalEventHandlers
            // find this native group later.
            logicalRadioButtonGroup.UnderlyingControls.Add(actualRadioButtonGroup);

            // inform the handler we will create
            if (logicalRadioButtonGroup.Handler != null)
                logicalRadioButtonGroup.Handler.OnPreCreate(logicalRadioButtonGroup);

            // Runs after OnPreCreate, so the logical state it copies is read only after the
            // handler has been told of the creation.
            Update(logicalRadioButtonGroup, actualRadioButtonGroup);

            return actualRadioButtonGroup;
        }

        internal void Update(RibbonControlRadioButtonGroup logicalRadioButtonGroup,
                    RibbonRadioButtonGroup actualRadioButtonGroup)
        {
            // Properties are copied from the logical group, except orientation and size, which are
            // always vertical and standard whatever the logical group holds.
            actualRadioButtonGroup.Id = logicalRadioButtonGroup.UniqueIdentifier;
            actualRadioButtonGroup.Text = logicalRadioButtonGroup.Text;
            // This is the back link that the CurrentChanged handler and
            // RemoveInternalEventHandlers use to find the logical group.
            actualRadioButtonGroup.Tag = logicalRadioButtonGroup;
            actualRadioButtonGroup.Image =
                    SupportForRibbon.Support.GetBitmapSourceFromBitmap(logicalRadioButtonGroup.Image);
            actualRadioButtonGroup.ShowImage = logicalRadioButtonGroup.ShowImage;
            actualRadioButtonGroup.ShowText = logicalRadioButtonGroup.ShowText;
            actualRadioButtonGroup.Orientation = System.Windows.Controls.Orientation.Vertical;
            actualRadioButtonGroup.Size = Autodesk.Windows.RibbonItemSize.Standard;
            actualRadioButtonGroup.ResizeStyle = logicalRadioButtonGroup.ResizeStyle;

            // Foreach casts each child to RibbonControlButton, so a child of any other type throws
            // InvalidCastException. Every call adds new toggle buttons and does not clear Items
            // beforehand.
            foreach(Model.RibbonControlButton logicalButton in
                        logicalRadioButtonGroup.Controls)
            {
                // create the actual side of the kids
                RibbonToggleButton actualButton = new
                        Autodesk.Windows.RibbonToggleButton();

                // Registered on the child so that per-button support calls can reach this toggle
                // button.
                logicalButton.UnderlyingControls.Add(actualButton);
                // Shared button properties come from the plain button support, and only the
                // checkable state below is specific to radio groups.
                SupportForRibbon.Support.RawSupportForRibbonControlButton.Update(
                        logicalButton, actualButton);

                // uh, a toggle button (pressing shows up chiseled) that has been checked
                // shows up with a halo...  We are going to use check to show halo,
                // we'll use a command class to provide out visual but not really that
                // important, we've got our own radio model for checking and pressing
                // the button
                actualButton.IsCheckable = true;
                // The initial checked state is copied from the logical button here only.
                actualButton.IsChecked = logicalButton.IsChecked;
                actualRadioButtonGroup.Items.Add(actualButton);
            }
            // Subscribed last, once the group holds all its children.
            SupportForRibbonControlRadioButtonGroupEvents.Instance.Advise(
                        actualRadioButtonGroup);

        }
        #endregion

        #region ISupportForRibbonControlRadioButtonGroup Members
        /// <summary>
        /// Like the other getters, this answers from the first RibbonRadioButtonGroup among the
        /// underlying controls, skipping objects of other types, and returns false when there is
        /// none. For example, with [toggle button, group A, group B] it returns A.IsEnabled.
        /// </summary>
        bool Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForControl.GetEnabled(Interfaces.IControl control)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup =
                        obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    return actualRadioButtonGroup.IsEnabled;
            }
            return false;
        }

        /// <summary>
        /// Like the other setters, this applies the value to every RibbonRadioButtonGroup among the
        /// underlying controls, so in that example both A and B change.
        /// </summary>
        void Autodesk.Catalyst.Components.Interfaces.Controls.Support.ISupportForControl.SetEnabled(Interfaces.IControl control,
                    bool bEnabled)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup =
                        obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    actualRadioButtonGroup.IsEnabled = bEnabled;
            }
        }

        public bool GetVisible(Interfaces.IControl control)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup =
                        obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    return actualRadioButtonGroup.IsVisible;
            }
            return false;
        }

        public void SetVisible(Interfaces.IControl control, bool bVisibled)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup = obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    actualRadioButtonGroup.IsVisible = bVisibled;
            }
        }

        /// <summary>
        /// Returns string.Empty, not null, when no native group is found.
        /// </summary>
        public string GetText(Interfaces.IControl control)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup = obj
                        as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    return actualRadioButtonGroup.Text;
            }
            return string.Empty;
        }

        public void SetText(Interfaces.IControl control, string text)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup = obj as
                        RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                    actualRadioButtonGroup.Text = text;
            }
        }

        /// <summary>
        /// Fills both Image and LargeImage from the same icon, and the boolean argument is the only
        /// difference between the two conversions.
        /// </summary>
        public void SetIcon(Interfaces.IControl control, Icon icon)
        {
            foreach(object obj in control.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup =
                        obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                {
                    actualRadioButtonGroup.Image =
                            SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualRadioButtonGroup.LargeImage =
                            SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        /// <summary>
        /// Looks for the first native group whose Current item has a Tag that is a logical button.
        /// A group with no current item, or with another kind of tag, is passed over and the next
        /// group is tried, and null is returned if none qualifies.
        /// </summary>
        public Interfaces.IRibbonControlButton GetSelectedItem(
                    Interfaces.IRibbonControlRadioButtonGroup radioButtonGroup)
        {
            foreach(object obj in radioButtonGroup.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup = obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                {
                    RibbonItem actualCurrentButton = actualRadioButtonGroup.Current;
                    if (actualCurrentButton != null)
                    {
                        Interfaces.IRibbonControlButton logicalCurrentButton =
                                actualCurrentButton.Tag as
                                Interfaces.IRibbonControlButton;

                        if (logicalCurrentButton != null)
                            return logicalCurrentButton;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The tag is compared with == on object types, which is reference equality, so item must
        /// be the very logical button stored in a toggle button's Tag; with no match nothing
        /// changes. Every native group is searched, and each search stops at its first match.
        /// </summary>
        public void SetSelectedItem(Interfaces.IRibbonControlRadioButtonGroup radioButtonGroup, Interfaces.IRibbonControlButton item)
        {
            foreach(object obj in radioButtonGroup.UnderlyingControls)
            {
                RibbonRadioButtonGroup actualRadioButtonGroup = obj as RibbonRadioButtonGroup;
                if (actualRadioButtonGroup != null)
                {
                    foreach(RibbonItem actualRadioButton in actualRadioButtonGroup.Items)
                    {
                        object tag = actualRadioButton.Tag;
                        if (tag == item)
                        {
                            // need to disable our event handling, otherwise we will wind
                            // up reentering, change, change handlers were called, called
                            // back in here, don't reponse here than out of order stack unwinds
                            // having the wrong result
                            SupportForRibbonControlRadioButtonGroupEvents.Instance.Unadvise(actualRadioButtonGroup);
                            actualRadioButtonGroup.Current = actualRadioButton;
                            // Resubscribed straight away so that later user selections are still
                            // passed on to the handler.
                            SupportForRibbonControlRadioButtonGroupEvents.Instance.Advise(actualRadioButtonGroup);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region event handling
        /// <summary>
        /// Sets the control manager's drop-down flag to true, and DropDownClosed sets it back to
        /// false. All groups built by this support object set the same flag, so it holds whichever
        /// of these events came last.
        /// </summary>
        private void actualRadioButtonGroup_DropDownOpened(object sender, System.EventArgs e)
        {
            // not our party, not going to happen
            if (mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
                return;

            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = true;
        }

        private void actualRadioButtonGroup_DropDownClosed(object sender, System.EventArgs e)
        {
            // not our party, not going to happen
            if (mSupportForRibbon == null ||
                mSupportForRibbon.Support == null ||
                mSupportForRibbon.Support.Application == null ||
                mSupportForRibbon.Support.Application.ControlManager == null)
                return;

            mSupportForRibbon.Support.Application.ControlManager.IsDropDownControlOpened = false;
        }
        #endregion

        /// <summary>
        /// Removes only the drop-down handlers, and only when the group's Tag is a logical group
        /// whose UnderlyingControls contains it. The CurrentChanged subscription belongs to the
        /// events singleton and is removed through its Unadvise.
        /// </summary>
        internal void RemoveInternalEventHandlers(RibbonRadioButtonGroup actualButton)
        {
            RibbonControlRadioButtonGroup logicalButton = (actualButton.Tag as
                        RibbonControlRadioButtonGroup);

            if (logicalButton != null &&
                        logicalButton.UnderlyingControls != null &&
                        logicalButton.UnderlyingControls.Contains(actualButton))
            {
                // A new delegate to the same instance method matches the one added in
                // CreateActualFromLogical, so -= removes it.
                actualButton.DropDownOpened -= new EventHandler<EventArgs>(
                            actualRadioButtonGroup_DropDownOpened);

                actualButton.DropDownClosed -= new EventHandler<EventArgs>(
                            actualRadioButtonGroup_DropDownClosed);
            }
        }
    }
}
