/*
 * A context-menu window for the storyboard bread crumb, placed using the show request's parent
 * rectangle and window.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus
{
    public class StoryboardBreadCrumbContextMenu : MenuWindow
    {
        #region Constructors

        /// <summary>
        /// Anchored bottom centre to the parent rectangle; the class declares nothing beyond this
        /// constructor.
        /// </summary>
        public StoryboardBreadCrumbContextMenu(ContextMenuEventShowContext context)
            : base(context.ParentRectangle,
            context.Window,
            MenuWindowLocationAnchor.BottomCentre)
        {
        }

        #endregion
    }
}
