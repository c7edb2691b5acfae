using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

using  System.Drawing;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    /// <summary>
    /// StripMenu items collection
    /// </summary>
    public class StripMenuItems : HeadsUpDisplayItems
    {
        /// <summary>
        /// StripMenu Items collection
        /// </summary>
        private List<StripMenuItem> mItems = new List<StripMenuItem>();

        public StripMenuItems(HeadsUpDisplay menu)
            : base(menu)
        {
        }

        /// <summary>
        /// Adds an item to the collection
        /// </summary>
        /// <param name="item"></param>
        public override void Add(HeadsUpDisplayItem item)
        {
            // An item that is not a StripMenuItem casts to null. A null entry is then stored and
            // counts toward Count.
            StripMenuItem stripMenuItem = item as StripMenuItem;
            mItems.Add(stripMenuItem);
        }

        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        /// <param name="item"></param>
        public override void Remove(HeadsUpDisplayItem item)
        {
            StripMenuItem stripMenuItem = item as StripMenuItem;
            // Only the first matching entry is removed. An item that is not present is ignored.
            mItems.Remove(stripMenuItem);
        }

        /// <summary>
        /// Gets an item from the collection
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public StripMenuItem GetItem(int index)
        {
            StripMenuItem stripMenuItem = null;
            // An out-of-range index returns null instead of throwing. With three items, both -1
            // and 3 give null.
            if ((index >= 0) && (index < Count))
            {
                stripMenuItem = mItems[index];
            }

            return stripMenuItem;
        }

        /// <summary>
        /// Get the item index
        /// </summary>
        public int GetItemIndex(StripMenuItem item)
        {
            // The result is -1 when the item is not in the collection. Matching uses the list's
            // default equality.
            int index = mItems.IndexOf(item);
            return index;
        }

        /// <summary>
        /// Gets the number of items in the collection
        /// </summary>
        public override int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Gets the item being hit in the stip menu
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            StripMenuItem stripMenuItem = null;
            return stripMenuItem;
        }

        /// <summary>
        /// Clears the collection
        /// </summary>
        public override void Clear()
        {
            mItems.Clear();
        }

        /// <summary>
        /// Gets the enumerator for the collection
        /// </summary>
        /// <returns></returns>
        public List<StripMenuItem>.Enumerator GetEnumerator()
        {
            // This is the list's own enumerator. Adding or removing items while enumerating makes
            // the next MoveNext throw InvalidOperationException.
            return mItems.GetEnumerator();
        }
    }
}
