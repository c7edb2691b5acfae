using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// BlockedTableEntry encapsulates information about the the location and overall blocking value of a table entry in the BlockedTable. 
    /// The blocking value is the sum of all the portions of each blocking item on a diagonal.
    /// </summary>
    public class BlockedTableEntry
    {
        Dictionary<AutoExplodeItem, Double> mBlockingItems;

        bool mIsDirty;
        double mOverallPortion;

        /// <summary>
        /// The dictionary is kept, not copied, so Add, Remove and Clear also change the caller's
        /// dictionary. The total starts as the sum of the given portions.
        /// </summary>
        public BlockedTableEntry(Dictionary<AutoExplodeItem, Double> blockingItems)
        {
            mBlockingItems = blockingItems;
            foreach (var item in blockingItems)
                mOverallPortion += item.Value;
        }


        /// <summary>
        /// This also empties the shared dictionary and resets the dirty flag.
        /// </summary>
        public void Clear()
        {
            mBlockingItems.Clear();
            mIsDirty = false;
            mOverallPortion = 0.0;
        }

        public void Add(AutoExplodeItem item, Double portion)
        {
            // A duplicate item throws an ArgumentException before the total changes.
            mBlockingItems.Add(item, portion);
            mOverallPortion += portion;
        }

        public void Remove(AutoExplodeItem item)
        {
            // A missing item throws a KeyNotFoundException here, leaving the total and the dirty
            // flag unchanged.
            var blockingValue = mBlockingItems[item];
            mOverallPortion -= blockingValue;
            mBlockingItems.Remove(item);
            // Only Remove marks the entry dirty.
            mIsDirty = true;
        }

        public Dictionary<AutoExplodeItem, Double> BlockingItems { get { return mBlockingItems; } }

        public Double OverallPortion
        {
            get
            {
                if (mOverallPortion == Double.MinValue)
                {
                    foreach (var item in mBlockingItems)
                        mOverallPortion += item.Value;
                }
                return mOverallPortion;
            }
        }
        public bool IsDirty { get { return mIsDirty; } }
        /// <summary>
        /// An entry with even one item counts as blocked, including an item whose portion is zero.
        /// </summary>
        public bool IsBlocked { get { return mBlockingItems.Count > 0; } }
    }

}
