using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    /// <summary>
    /// StripMenuItem class implementation
    /// </summary>
    public abstract class StripMenuItem : HeadsUpDisplayItem
    {
        /// <summary>
        /// StripMenu Item index
        /// </summary>
        private int mItemIndex;

        /// <summary>
        /// Rectangle bounds
        /// </summary>
        private Rectangle mBounds = new Rectangle();

        /// <summary>
        /// Initializes a new instance of the StripMenuItem class.
        /// </summary>
        /// <param name="headsUpDisplay"></param>
        /// <param name="itemIndex"></param>
        protected StripMenuItem(HeadsUpDisplay headsUpDisplay, int itemIndex)
            : base(headsUpDisplay)
        {
            // The index is fixed at construction. Nothing shown updates it when StripMenuItems
            // changes, so it can differ from GetItemIndex.
            mItemIndex = itemIndex;
        }

        /// <summary>
        /// Gets the item index
        /// </summary>
        public int ItemIndex
        {
            get
            {
                return mItemIndex;
            }
        }

        /// <summary>
        /// Gets/Sets the bounds of the StripMenuItem
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // Bounds goes through the virtual GetBounds and SetBounds, so subclasses can
                // compute or redirect it. mBounds is only the default storage.
                return GetBounds();
            }

            set
            {
                SetBounds(value);
            }
        }

        /// <summary>
        /// Gets or sets the extent of the StripMenuItem.
        /// </summary>
        public virtual Rectangle ShowableBounds
        {
            get
            {
                // ShowableBounds defaults to Bounds. Overriding ShowableBounds alone leaves Bounds
                // unchanged.
                return this.Bounds;
            }
            set
            {
                this.Bounds = value;
            }
        }

        /// <summary>
        /// Gets the bounds of the StripMenuItem
        /// </summary>
        /// <returns></returns>
        protected virtual Rectangle GetBounds()
        {
            return mBounds;
        }

        /// <summary>
        /// Sets the bounds of the StripMenuItem
        /// </summary>
        /// <param name="bounds"></param>
        protected virtual void SetBounds(Rectangle bounds)
        {
            mBounds = bounds;
        }

        /// <summary>
        /// Show the StripMenuItem
        /// </summary>
        public virtual void Show()
        {
        }

        /// <summary>
        /// Hide the StripMenuItem
        /// </summary>
        public virtual void Hide()
        {
        }
    }
}
