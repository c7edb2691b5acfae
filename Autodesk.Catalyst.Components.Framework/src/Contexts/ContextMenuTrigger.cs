/*
 * Represents what causes a context menu to appear, through an abstract base and two concrete
 * kinds. The heads-up display kind carries the display and, optionally, one item within it. The
 * canvas kind carries no data and offers a shared static instance.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// Specifies the ContextMenu's trigger action (Specifically, speciifes _what UI item triggers the menu to appear_)
    /// </summary>
    public abstract class ContextMenuTrigger
    {
        public ContextMenuTrigger() : base()
        {
        }
    }

    public class ContextMenuHeadsUpDisplayTrigger : ContextMenuTrigger
    {
        private HeadsUpDisplay mHeadsUpDisplay;
        private HeadsUpDisplayItem mHeadsUpDisplayItem;

        /// <summary>
        /// Chains to the two-argument constructor with a null item, so HeadsUpDisplayItem reads
        /// null and only the display identifies the trigger.
        /// </summary>
        public ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay headsUpDisplay) : this(headsUpDisplay, null)
        {
        }

        public ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay headsUpDisplay, HeadsUpDisplayItem headsUpDisplayItem)
            : base()
        {
            mHeadsUpDisplay = headsUpDisplay;
            mHeadsUpDisplayItem = headsUpDisplayItem;
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get { return mHeadsUpDisplay; }
        }

        public HeadsUpDisplayItem HeadsUpDisplayItem
        {
            get { return mHeadsUpDisplayItem; }
        }
    }


    public class ContextMenuCanvasTrigger : ContextMenuTrigger
    {
        /// <summary>
        /// A single shared instance created at type load; the constructor is still public, so
        /// separately created instances are different objects from this one when compared by
        /// reference.
        /// </summary>
        public static ContextMenuCanvasTrigger Instance = new ContextMenuCanvasTrigger();

        public ContextMenuCanvasTrigger() : base()
        {
        }
    }
}
