namespace Autodesk.Catalyst.UI.Common.HUDs.DocSelector
{
    using System;
    using System.Drawing;

    using Components.OverlayControls.Menus;

    using Autodesk.Catalyst.Components.Framework.Objects;

    using Autodesk.Catalyst.UI.Common.PlugIn;

    /// <summary>
    /// HUD button used to display document switcher menu. 
    /// Menu has buttons for each opened document and menu items
    /// to manage document tabs.
    /// </summary>
    public class SelectorButton : GraphicalIdMenu
    {
        /// <summary>
        /// Id of the menu item that toggles the document selector menu.
        /// </summary>
        public const string SelectorItemStartId = "Autodesk.Catalyst.UI.Common.DocSelector.SelectorItemStart";

        /// <summary>
        /// Reference to <seealso cref="SelectorDocMenu"/> assosiated with this button.
        /// </summary>
        private SelectorDocMenu mDocSelectorMenu;

        /// <summary>
        /// Flag to indicate whether this button instance HUD is attached to the window and active.
        /// </summary>
        private bool mIsShowing;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorButton"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="selector">Selector menu associated with this button.</param>
        public SelectorButton(Application application, SelectorDocMenu selector)
            : base(application)
        {
            this.mDocSelectorMenu = selector;
        }

        /// <summary>
        /// Composes this HUD with buttons, menu items and behaviors.
        /// </summary>
        protected override void Compose()
        {
            // The region image decides where clicks land. The highlight image is used while the
            // item is highlighted.
            this.SetImages(Statics.SelectorButtonRegions, Statics.SelectorButtonDefault);

            var menu = new GraphicalMenuIdItem(this, SelectorItemStartId);
            menu.OnEvent += this.OnItemSelection;
            menu.ImageForHighlight = Statics.SelectorButtonHighlight;
            menu.RegionColor = Color.FromArgb(255, 0, 0);
            
            this.Items.Add(menu);

            // The corner-dock behaviour repositions this button whenever the window size changes.
            var behavior = new HeadsUpDisplayBehaviorCornerDock(this);
            this.Behavior = behavior;
        }
    
        /// <summary>
        /// Shows this instance of the button if it is not showing.
        /// </summary>
        public override void Show()
        {
            // The mIsShowing guard keeps a second Show from adding the display to the window twice
            // or subscribing the behaviour again.
            if (!this.IsShowing())
            {
                base.Show();
                this.Document = this.Application.ActiveDocument;
                // A 22x22 square one pixel in from the bottom-right corner. In an 800x600 client
                // area it sits at (777, 577).
                this.Bounds = new Rectangle(this.Window.ClientWindowRectangle.Width - 23, this.Window.ClientWindowRectangle.Height - 23, 22, 22);
                this.Window.HeadsUpDisplays.Add(this);

                if (null != this.Behavior)
                {
                    // Begin subscribes to window size changes so that Resize keeps the button
                    // docked.
                    this.Behavior.Begin();
                }

                this.mIsShowing = true;
                this.Window.Draw();
            }
        }

        /// <summary>
        /// Hides this instance of the button if it is showing.
        /// </summary>
        public override void Hide()
        {
            if (this.IsShowing())
            {
                base.Hide();
                this.Window.HeadsUpDisplays.Remove(this);

                if (null != this.Behavior)
                {
                    // End drops the window size subscription made by Begin in Show.
                    this.Behavior.End();
                }

                this.mIsShowing = false;
                // The final redraw still needs the window, so Window and Document are cleared only
                // afterwards.
                this.Window.Draw();
                this.Window = null;
                this.Document = null;
            }
        }

        /// <summary>
        /// Determines whether this instance of the button is attached to the window and active.
        /// </summary>
        /// <returns>True if this button is attached and active inside a window. False otherwise</returns>
        public override bool IsShowing()
        {
            return this.mIsShowing;
        }

        /// <summary>
        /// Triggered when user selects this button.
        /// </summary>
        /// <param name="sender">Object triggering event.</param>
        /// <param name="e">Event arguments sent.</param>
        private void OnItemSelection(object sender, EventArgs e)
        {
            // Clicks are ignored when no selector menu was given.
            if (null == this.mDocSelectorMenu)
            {
                return;
            }

            var args = e as HUDItemArgs;
            // Only selection events toggle the menu. Other event contexts do nothing.
            if (args.EventContext == HUDItemArgs.Context.Selection)
            {
                if (this.mDocSelectorMenu.IsShowing())
                {
                    this.mDocSelectorMenu.Hide();
                }
                else
                {
                    this.mDocSelectorMenu.Show();
                }
            }
        }

        /// <summary>
        /// Keeps the current size and pins the button flush to the bottom-right of the window. For
        /// example, a 22x22 button in an 800x600 window moves to (778, 578).
        /// </summary>
        internal void Resize()
        {
            var sz = this.Window.Size;
            var rc = new Rectangle(sz.Width - this.Bounds.Width, sz.Height - this.Bounds.Height, this.Bounds.Width, this.Bounds.Height);
            this.Bounds = rc;
        }
    }
}
