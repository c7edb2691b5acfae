using System.Drawing;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Menus
{
    /// <summary>
    /// Menu intended for the user to interact with existing section planes.
    /// </summary>
    public class SectionPlanesMenu : MenuWindow
    {
        /// <summary>
        /// Holds the section planes the user selected when the menu was opened. The menu acts on
        /// this set, and the constructor does not check it for null.
        /// </summary>
        private PathedObjectSet mSectionPlanes;

        /// <summary>
        /// Instantiates a new <see cref="SectionPlanesMenu"/> given the context in which
        /// it was created, a set of section planes as selected by the user and
        /// the location at which to display the menu.
        /// </summary>
        public SectionPlanesMenu(ContextMenuEventShowContext context, PathedObjectSet sectionPlanes, Point location)
            : this(context, sectionPlanes, new Rectangle(location, Size.Empty))
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="SectionPlanesMenu"/> given the context in which
        /// it was created, a set of section planes as selected by the user and
        /// the rectangle relative to which to display the menu.
        /// </summary>
        public SectionPlanesMenu(ContextMenuEventShowContext context, PathedObjectSet sectionPlanes, Rectangle parentRectangle)
            : base(parentRectangle, context.Window, MenuWindowLocationAnchor.TopLeft)
        {
            // The set is stored as passed in, with no check for null or empty. A null context
            // fails before this line, because the base call reads context.Window.
            mSectionPlanes = sectionPlanes;
        }
    }
}
