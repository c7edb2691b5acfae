/*
 * Opens a menu window for one section plane, anchored by its top-left corner to a rectangle in the
 * window of the context-menu event, and stores the plane it was opened for. The point constructor
 * turns the point into a zero-size rectangle at that point, so both constructors meet in the
 * rectangle one.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Menus
{
    /// <summary>
    /// Menu intended for the user to interact with one section plane.
    /// </summary>
    public class SectionPlaneMenu : MenuWindow
    {
        private PathedObject mSectionPlane;

        public SectionPlaneMenu(ContextMenuEventShowContext context, PathedObject sectionPlane, Point location)
            : this(context, sectionPlane, new Rectangle(location, Size.Empty))
        {
        }

        public SectionPlaneMenu(ContextMenuEventShowContext context, PathedObject sectionPlane, Rectangle parentRectangle)
            : base(parentRectangle, context.Window, MenuWindowLocationAnchor.TopLeft)
        {
            mSectionPlane = sectionPlane;
        }
    }
}
