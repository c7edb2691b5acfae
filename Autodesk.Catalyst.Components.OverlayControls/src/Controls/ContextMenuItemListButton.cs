using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A Marking-menu compatible Context Menu Item that surfaces ribbon control list buttons
    /// </summary>
    public class ContextMenuItemListButton : ContextMenuItemButton
    {
        /// <summary>
        /// Initializes a new instance of the ContextMenuItemListButton class.
        /// </summary>
        /// <param name="headsUpDisplay"></param>
        /// <param name="ribbonControlButton"></param>
        public ContextMenuItemListButton(HeadsUpDisplay headsUpDisplay, RibbonControlListButton ribbonControlButton)
            : base(headsUpDisplay, ribbonControlButton)
        {
            // if the RibbonControlButton has icon Bitmap, use it instead of
            //   the RibbonControl.Icon Bitmap
            if (ribbonControlButton.DarkBackgroundImage != null)
            {
                // This is the same rule as in the base constructor: only a non-null
                // dark-background image replaces the icon.
                Icon = ribbonControlButton.DarkBackgroundImage;
            }
        }

        /// <summary>
        /// Called when the context item is clicked
        /// </summary>
        public override void OnClick(PathedObject pathToObject)
        {
            // context menu ribbon control list button items are not currently
            //   functional, do nothing
        }

        /// <summary>
        /// The RibbonControlListButton associated with this item
        /// </summary>
        public RibbonControlListButton RibbonControlListButton
        {
            // The constructor only accepts a RibbonControlListButton, so this cast returns that
            // same object.
            get { return RibbonControlButton as RibbonControlListButton; }
        }

        /// <summary>
        /// Property to determine whether the item is enabled or not
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // check whether RibbonControlListButton, which is a member of
                // RibbonControlButton, is not null
                if (RibbonControlListButton != null)
                {
                    // if CommandControlEnableState property is true then return the Enabled
                    //  state from the command class.
                    if (RibbonControlListButton.CommandControlEnableState)
                    {
                        // The rule matches the base class. A Command handler decides only when
                        // CommandControlEnableState is set. Otherwise the list button's own flag
                        // is used.
                        Command command = RibbonControlListButton.Handler
                                          as Command;
                        if (command != null)
                        {
                            return command.Enabled;
                        }
                    }
                    return RibbonControlListButton.Enabled;
                }

                // An item with no list button is reported as disabled.
                return false;
            }
        }

        /// <summary>
        /// Method to return the RibbonControls
        /// </summary>
        public override RibbonControls RibbonControls
        {
            // The sub-items offered are the list button's own Items collection, not a copy built
            // here.
            get { return RibbonControlListButton.Items; }
        }

    }
}
