/*
 * Builds a menu window for one pathed component object, anchored at the top right of a given
 * rectangle, or of a zero-size rectangle at a point. The frame uses automatic layout and carries
 * no banner. The class keeps the pathed object it was opened for and adds no menu items of its
 * own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Selections;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Menus
{
    public class ComponentMenu : Autodesk.Catalyst.Components.OverlayControls.Windows.MenuWindow
    {
        private PathedObject mComponentInstance;

        /// <summary>
        /// Wraps the point in an empty-size rectangle, so both constructors share one construction
        /// path and the same top-right anchoring.
        /// </summary>
        public ComponentMenu(ContextMenuEventShowContext context, PathedObject pathedComponentInstance, Point location)
            : this (context, pathedComponentInstance, new Rectangle(location, Size.Empty))
        {

        }

        /// <summary>
        /// The menu is hosted in the window taken from the context-menu context.
        /// </summary>
        public ComponentMenu(ContextMenuEventShowContext context, PathedObject pathedComponentInstance, Rectangle parentRectangle)
            : base(parentRectangle, context.Window, MenuWindowLocationAnchor.TopRight)
        {
            mComponentInstance = pathedComponentInstance;
            var occurrence = mComponentInstance.Object;

            Frame.Layout = FrameLayout.Auto;
            var modelFrameBanner = new Autodesk.Catalyst.Components.OverlayControls.Controls.FrameBannerNone(this.Frame);
            Banner = modelFrameBanner;

            
        }        
    }
}
