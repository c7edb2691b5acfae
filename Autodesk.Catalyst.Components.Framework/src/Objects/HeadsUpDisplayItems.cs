/*
 * Abstract base that records the heads-up display owning the items and leaves storage, removal,
 * clearing and counting to subclasses; only hit testing has a default.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Drawing;

    /// <summary>
    /// Contract for the item collection of one heads-up display; hit testing returns the item under
    /// a point.
    /// </summary>
    public abstract class HeadsUpDisplayItems
    {
        #region Declarations
        /// <summary>
        /// Set only by the constructor and exposed without a setter, so the owner never changes
        /// after construction.
        /// </summary>
        private HeadsUpDisplay mHeadsUpDisplay;
        #endregion

        #region Constructors
        /// <summary>
        /// A null owner is not rejected; it is stored as given.
        /// </summary>
        public HeadsUpDisplayItems(HeadsUpDisplay headsUpDisplay)
        {
            this.mHeadsUpDisplay = headsUpDisplay;
        }
        #endregion

        #region HeadsUpDisplay Property
        public HeadsUpDisplay HeadsUpDisplay
        {
            get
            {
                return this.mHeadsUpDisplay;
            }
        }
        #endregion

        #region Abstracts
        public abstract void Add(HeadsUpDisplayItem item);
        public abstract void Remove(HeadsUpDisplayItem item);
        public abstract void Clear();

        public abstract int Count
        { get;}

        /// <summary>
        /// Returns null unless overridden, so callers must treat null as no item at the point.
        /// </summary>
        public virtual HeadsUpDisplayItem GetHitItem(Point point)
        {
            return null;
        }
        #endregion
    }
}
