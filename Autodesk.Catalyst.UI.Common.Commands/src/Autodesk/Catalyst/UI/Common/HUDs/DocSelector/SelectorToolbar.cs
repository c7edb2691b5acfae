/*
 * Builds a four-button overlay toolbar for the document selector (pin, new, open and close) and
 * routes each button selection to a different action. Pin toggles pinning, New and Open run the
 * application's standard New and Open commands, and Close asks the owning selector menu to hide.
 * Compose sets the region and default images, creates the items and sizes the toolbar to the
 * region image. The IsPinned setter swaps the background and every item's highlight image between
 * the pinned and unpinned sets. Show attaches the toolbar to the active document's default window
 * and Hide detaches it. mIsShowing stops either from running twice, and while pinned Hide does
 * nothing.
 */
using System;
using System.Linq;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.UI.Common.HUDs.DocSelector
    {
    /// <summary>
    /// The SelectorToolbar object.
    /// </summary>
    public class SelectorToolbar : GraphicalIdMenu
        {
        /// <summary>
        /// Each item's Id is one of these four constants, and every switch in this class matches on
        /// them to pick images or actions.
        /// </summary>
        public const string SelectorItemPinId = "Autodesk.Catalyst.UI.Common.DocSelector.SelectorItemPin";
        public const string SelectorItemNewId = "Autodesk.Catalyst.UI.Common.DocSelector.SelectorItemNew";
        public const string SelectorItemOpenId = "Autodesk.Catalyst.UI.Common.DocSelector.SelectorItemOpen";
        public const string SelectorItemCloseId = "Autodesk.Catalyst.UI.Common.DocSelector.SelectorItemClose";

        /// <summary>
        /// Changed only through IsPinned; while true, Hide leaves the toolbar on screen.
        /// </summary>
        private bool mIsPinned;
        /// <summary>
        /// The owning selector menu, which the close button asks to hide.
        /// </summary>
        private SelectorDocMenu mSelectorMenu;
        /// <summary>
        /// Set by Show and cleared by Hide; IsShowing reports it, so a repeated Show or Hide does
        /// nothing.
        /// </summary>
        private bool mIsShowing = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectorToolbar(Application application, SelectorDocMenu selectorMenu)
            : base(application)
            {
            mSelectorMenu = selectorMenu;
            }

        public bool IsPinned
            {
            get
                {
                return mIsPinned;
                }
            set
                {
                // Assigning the current value is skipped, so images are swapped only on a real
                // change of state.
                if (mIsPinned != value)
                    {
                    if (value)
                        {
                        // Pinning.
                        SetImages(ImageForRegions, Statics.SelectorToolbarPinnedDefault);

                        // The item highlights follow the background swap; SetPinItemImages ends
                        // with Invalidate, so the redraw uses both pinned images.
                        SetPinItemImages();
                        }
                    else
                        {
                        // Unpinning.
                        SetImages(ImageForRegions, Statics.SelectorToolbarDefault);

                        ResetItemImages();
                        }
                    // The field is written after the images, so the new state's images are already
                    // in place when IsPinned reports it.
                    mIsPinned = value;
                    }
                }
            }

        protected override void Compose()
            {
            // This is the only place the regions image is chosen; the IsPinned setter passes
            // ImageForRegions back in, so it keeps this regions image and only swaps the default
            // image.
            SetImages(Statics.SelectorToolbarRegions, Statics.SelectorToolbarDefault);

            GraphicalMenuIdItem pinItem = new GraphicalMenuIdItem(this, SelectorItemPinId);
            pinItem.OnEvent += OnItemSelection;
            pinItem.ImageForHighlight = Statics.SelectorToolbarPinHighlight;
            // Each item gets a different pure color (red, green, blue, yellow), so no two items
            // share a RegionColor.
            pinItem.RegionColor = System.Drawing.Color.FromArgb(255, 0, 0);

            GraphicalMenuIdItem newItem = new GraphicalMenuIdItem(this, SelectorItemNewId);
            newItem.OnEvent += OnItemSelection;
            newItem.ImageForHighlight = Statics.SelectorToolbarNewHighlight;
            newItem.RegionColor = System.Drawing.Color.FromArgb(0, 255, 0);

            GraphicalMenuIdItem openItem = new GraphicalMenuIdItem(this, SelectorItemOpenId);
            openItem.OnEvent += OnItemSelection;
            openItem.ImageForHighlight = Statics.SelectorToolbarOpenHighlight;
            openItem.RegionColor = System.Drawing.Color.FromArgb(0, 0, 255);

            GraphicalMenuIdItem closeItem = new GraphicalMenuIdItem(this, SelectorItemCloseId);
            closeItem.OnEvent += OnItemSelection;
            closeItem.ImageForHighlight = Statics.SelectorToolbarCloseHighlight;
            closeItem.RegionColor = System.Drawing.Color.FromArgb(255, 255, 0);

            // Items are added in pin, new, open, close order.
            Items.Add(pinItem);
            Items.Add(newItem);
            Items.Add(openItem);
            Items.Add(closeItem);

            // The toolbar is sized to the regions image and placed at 0,0.
            Bounds = new System.Drawing.Rectangle(0, 0, ImageForRegions.Width, ImageForRegions.Height);
            }


        /// <summary>
        /// Walks every item and gives each of the four known Ids its pinned highlight image. An
        /// item with any other Id keeps its image. Invalidate then requests a redraw.
        /// </summary>
        private void SetPinItemImages()
            {
            for (int i = 0; i < Items.Count; i++)
                {
                Autodesk.Catalyst.Components.OverlayControls.Menus.GraphicalMenuIdItem item = Items.ElementAt(i) as Autodesk.Catalyst.Components.OverlayControls.Menus.GraphicalMenuIdItem;
                switch (item.Id)
                    {
                    case SelectorItemPinId:
                        item.ImageForHighlight = Statics.SelectorToolbarPinnedHighlight;
                        break;

                    case SelectorItemNewId:
                        item.ImageForHighlight = Statics.SelectorToolbarPinnedNewHighlight;
                        break;

                    case SelectorItemOpenId:
                        item.ImageForHighlight = Statics.SelectorToolbarPinnedOpenHighlight;
                        break;

                    case SelectorItemCloseId:
                        item.ImageForHighlight = Statics.SelectorToolbarPinnedCloseHighlight;
                        break;

                    default:
                        break;
                    }
                }
            
            Invalidate();
            }


        /// <summary>
        /// Mirror of SetPinItemImages: it restores, for each known Id, the same unpinned highlight
        /// image that Compose assigned, then requests a redraw.
        /// </summary>
        private void ResetItemImages()
            {
            for (int i = 0; i < Items.Count; i++)
                {
                Autodesk.Catalyst.Components.OverlayControls.Menus.GraphicalMenuIdItem item = Items.ElementAt(i) as Autodesk.Catalyst.Components.OverlayControls.Menus.GraphicalMenuIdItem;
                switch (item.Id)
                    {
                    case SelectorItemPinId:
                        item.ImageForHighlight = Statics.SelectorToolbarPinHighlight;
                        break;

                    case SelectorItemNewId:
                        item.ImageForHighlight = Statics.SelectorToolbarNewHighlight;
                        break;

                    case SelectorItemOpenId:
                        item.ImageForHighlight = Statics.SelectorToolbarOpenHighlight;
                        break;

                    case SelectorItemCloseId:
                        item.ImageForHighlight = Statics.SelectorToolbarCloseHighlight;
                        break;

                    default:
                        break;
                    }
                }
            
            Invalidate();
            }


        private void OnItemSelection(object sender, EventArgs e)
            {
            HUDItemArgs args = e as HUDItemArgs;
            // Only Select events act; any other event context from an item is ignored.
            if (args.EventContext == HUDItemArgs.Context.Select)
                {
                GraphicalMenuIdItem item = sender as GraphicalMenuIdItem;

                switch (item.Id)
                    {
                    case SelectorItemPinId:
                        // Toggling goes through the IsPinned setter, so the background and
                        // highlight images change together with the state.
                        IsPinned = !IsPinned;
                        break;

                    case SelectorItemNewId:
                        // Looks up the application menu's standard New Document item and runs its
                        // handler only when that handler is a Command; otherwise the click does
                        // nothing.
                        RibbonControl newDocCommand = Application.ApplicationMenu.GetStandardMenuItem(ApplicationMenuStandardItems.NewDocument);
                        ApplicationMenuItem amNewItem = newDocCommand as ApplicationMenuItem;

                        Command appNewCommand = amNewItem.Handler as Command;
                        if (appNewCommand != null)
                            {
                            appNewCommand.Execute();
                            }
                        break;

                    case SelectorItemOpenId:
                        // Same lookup as the New case, applied to the standard Open Document item.
                        RibbonControl openDocCommand = Application.ApplicationMenu.GetStandardMenuItem(ApplicationMenuStandardItems.OpenDocument);
                        ApplicationMenuItem amOpenItem = openDocCommand as ApplicationMenuItem;

                        Command appOpenCommand = amOpenItem.Handler as Command;
                        if (appOpenCommand != null)
                            {
                            appOpenCommand.Execute();
                            }
                            break;

                    case SelectorItemCloseId:
                        // Pinning is cleared before the selector menu is hidden, because while
                        // pinned this toolbar's own Hide does nothing.
                        IsPinned = false;
                        mSelectorMenu.Hide();
                        break;

                    default:
                        break;
                    }
                }
            }


        public override void Show()
            {
            // Guarded by IsShowing, so a second Show does not add the toolbar to the window again.
            if (!IsShowing())
                {
                base.Show();
                // The toolbar binds to whichever document is active at show time. Hide later
                // removes it from this same Window and clears both references.
                Document = Application.ActiveDocument;
                Window = Application.ActiveDocument.DefaultWindow;
                Window.HeadsUpDisplays.Add(this);
                // Behavior is optional. When set, it begins after the toolbar joins the window and
                // ends in Hide.
                if (Behavior != null)
                    {
                    Behavior.Begin();
                    }
                mIsShowing = true;

                // Redraws the window so the newly added toolbar appears right away.
                Window.Draw();
                }
            }


        public override void Hide()
            {
            // Both conditions must hold. For example, a showing but pinned toolbar stays on screen
            // and keeps its window and document.
            if (IsShowing() && !mIsPinned)
                {
                base.Hide();
                if (Behavior != null)
                    {
                    Behavior.End();
                    }
                // The toolbar is removed and the window redrawn before Window is cleared, since
                // Window is the only record of where Show added it.
                Window.HeadsUpDisplays.Remove(this);
                Window.Draw();
                Window = null;
                Document = null;
                mIsShowing = false;
                }
            }


        /// <returns>Returns true if the hud is visible.</returns>
        public override bool IsShowing()
            {
            return mIsShowing;
            }
    }
}
