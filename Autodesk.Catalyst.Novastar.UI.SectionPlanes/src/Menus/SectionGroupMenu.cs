/*
 * Opens a menu window for one section group, anchored by its top-left corner to a rectangle in the
 * window of the context-menu event, and stores the group it was opened for. The point constructor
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
    /// Menu intended for the user to interact with one section group.
    /// </summary>
    public class SectionGroupMenu : MenuWindow
    {
        private PathedObject mSectionGroup;

        public SectionGroupMenu(ContextMenuEventShowContext context, PathedObject sectionGroup, Point location)
            : this(context, sectionGroup, new Rectangle(location, Size.Empty))
        {
        }

        public SectionGroupMenu(ContextMenuEventShowContext context, PathedObject sectionGroup, Rectangle parentRectangle)
            : base(parentRectangle, context.Window, MenuWindowLocationAnchor.TopLeft)
        {
            mSectionGroup = sectionGroup;
        }
    }
}
