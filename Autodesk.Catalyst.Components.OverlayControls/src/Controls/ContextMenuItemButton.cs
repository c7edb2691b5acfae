using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A Marking-menu compatible Context Menu Item that surfaces ribbon control buttons
    /// </summary>
    public class ContextMenuItemButton : ContextMenuItem
    {

        /// <summary>
        /// The Ribbon Control Button
        /// </summary>
        private RibbonControlButton mRibbonControlButton;


        /// <summary>
        /// Initializes a new instance of the ContextMenuItemButton class.
        /// </summary>
        /// <param name="headsUpDisplay"></param>
        /// <param name="ribbonControlButton"></param>
        public ContextMenuItemButton(HeadsUpDisplay headsUpDisplay,
                        RibbonControlButton ribbonControlButton)
            : base(headsUpDisplay, ribbonControlButton)
        {
            // The field is assigned here because the getters and OnClick below read it through
            // this field or the RibbonControlButton property.
            mRibbonControlButton = ribbonControlButton;
            // The item takes the button's identifier, so the menu entry and its ribbon button
            // share one identity.
            UniqueIdentifier = mRibbonControlButton.UniqueIdentifier;

            // if the RibbonControlButton has icon Bitmap, use it instead of
            //   the RibbonControl.Icon Bitmap
            if (mRibbonControlButton.DarkBackgroundImage != null)
            {
                // Only a non-null dark-background image replaces the icon. Otherwise the icon
                // already set by the base constructor stays.
                Icon = mRibbonControlButton.DarkBackgroundImage;
            }

            Caption = mRibbonControlButton.Text;
            // Tooltips that already exist after base construction are kept. The button's list is
            // used only when the item has none.
            if (ToolTips.Count == 0)
            {
                ToolTips = ribbonControlButton.ToolTips;
            }
        }

        /// <summary>
        /// The RibbonControlButton associated with this item
        /// </summary>
        public RibbonControlButton RibbonControlButton
        { get { return mRibbonControlButton; } }

        /// <summary>
        /// Property to determine whether the item is enabled or not
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (RibbonControlButton != null)
                {
                    // if CommandControlEnableState property is true then return the Enabled
                    //  state from the command class.
                    if (RibbonControlButton.CommandControlEnableState)
                    {
                        // When the button defers its enable state, a Command handler decides. A
                        // handler that is not a Command falls back to the button's own Enabled
                        // flag.
                        Command command = RibbonControlButton.Handler
                                        as Command;
                        if (command != null)
                        {
                            return command.Enabled;
                        }
                    }
                    return RibbonControlButton.Enabled;
                }

                // An item with no button is always reported as disabled.
                return false;
            }
        }

        /// <summary>
        /// Called when the context item is clicked
        /// </summary>
        /// <param name="pathToObject">The path to the item being clicked on.  This value may not
        ///     be null.</param>
        public override void OnClick(PathedObject pathToObject)
        {
            Command command = mRibbonControlButton.Handler as Command;
            if (command != null)
            {
                // Execute sees "Context Menu" as the invocation method. The value is reset
                // afterwards so later runs of the same command start from empty.
                command.InvocationMethod = "Context Menu";
                command.Execute(RibbonControlButton);
                command.InvocationMethod = String.Empty;
            }
            else
            {
                // A handler that is not a Command gets the raw click, with the button as its
                // argument. With no handler, the click does nothing.
                if (mRibbonControlButton.Handler != null)
                {
                    mRibbonControlButton.Handler.OnClick(mRibbonControlButton);
                }
            }
        }
    }
}
