/*
 * Wraps a menu strip item around an optional contained heads-up display and forwards the item's
 * layout and visibility to that display. The ItemHUD property sets the contained display. Until it
 * is set, ShowableBounds reads as an empty rectangle, and Show, Hide and bounds writes do nothing
 * beyond what the base SetBounds does. ShowableBounds and SetBounds both write the contained
 * display's Bounds, so whichever runs last decides where it draws. UpdateScreenshots acts only
 * when the contained display is a SelectorItemHud.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.UI.Common.HUDs.DocSelector
    {
    /// <summary>
    /// The SelectorMenuItem object.
    /// </summary>
    public class SelectorMenuItem : StripMenuItem
        {
        /// <summary>
        /// Null until ItemHUD is assigned; every member below checks for null before forwarding to
        /// it.
        /// </summary>
        private HeadsUpDisplay mContainedHud;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectorMenuItem(HeadsUpDisplay headsUpDisplay, int index)
            : base(headsUpDisplay, index)
            {
        }

        /// <summary>
        ///  Gets/Sets the bounds used for actually drawing the contained Hud for the menu item.
        /// </summary>
        public override System.Drawing.Rectangle ShowableBounds
        {
            get
            {
            if (mContainedHud != null)
                return mContainedHud.Bounds;
            return Rectangle.Empty;
                
            }
            set
                {
                if (mContainedHud != null)
                    mContainedHud.Bounds = value;
                }
            }

        public HeadsUpDisplay ItemHUD
            {
            get
                {
                return mContainedHud;
                }
            set
                {
                mContainedHud = value;
                }
            }

        protected override void SetBounds(System.Drawing.Rectangle bounds)
            {
            // The base layout runs first, then the same rectangle is copied to the contained
            // display so it draws where the item was placed.
            base.SetBounds(bounds);
            if (mContainedHud != null)
                {
                mContainedHud.Bounds = bounds;
                }
            }

        /// <summary>
        /// Only the contained display is shown; the base Show is not called, so without a display
        /// this item shows nothing.
        /// </summary>
        public override void Show()
            {
            if (mContainedHud != null)
                {
                mContainedHud.Show();
                }
            }


        /// <summary>
        /// Like Show, this acts only on the contained display and does not call the base Hide.
        /// </summary>
        public override void Hide()
            {
            if (mContainedHud != null)
                {
                mContainedHud.Hide();
                }
            }

        public virtual void UpdateScreenshots()
            {
            // The as-cast yields null for any other display type, so such displays are left
            // untouched.
            SelectorItemHud selectorHud = ItemHUD as SelectorItemHud;
            if (selectorHud != null)
                selectorHud.UpdateScreenshot();
            }
        }
    }
