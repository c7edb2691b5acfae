using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    /// <summary>
    /// A marking menu drawn as a heads-up display: its items sit at fixed positions around its
    /// center.
    /// </summary>
    public abstract class MarkingMenu : HeadsUpDisplay
    {
        /// <summary>
        /// The positions around the center, clockwise from the top.
        /// </summary>
        public enum ItemPosition
        {
            North,
            NorthEast,
            East,
            SouthEast,
            South,
            SouthWest,
            West,
            NorthWest
        }

        protected MarkingMenu(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The menu's look changed (an item was enabled or disabled): it is drawn again.
        /// </summary>
        public void UpdateGraphics()
        {
            Invalidate();
        }
    }
}
