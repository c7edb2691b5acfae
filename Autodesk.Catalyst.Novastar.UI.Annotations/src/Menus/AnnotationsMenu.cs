/*
 * Builds a menu window for a set of annotations and keeps the PathedObjectSet it was opened for.
 * Both constructors end in the same MenuWindow base call. The point overload wraps the location in
 * a rectangle of zero size and chains to the rectangle overload. That overload passes the
 * rectangle, the window read from the show context and a bottom-left anchor. Because
 * context.Window is read in the base call, a null context throws before any field is set.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Menus
{
    // ===============================================================================
    // -------------------------Class::AnnotationsMenu--------------------------------
    // ===============================================================================
    /// <summary>
    /// Represents An Annotations Menu.
    /// </summary>
    public class AnnotationsMenu : MenuWindow
    {
        // ---------------------------------------------------------------------------  
        // ---------------------------------Declarations------------------------------
        // ---------------------------------------------------------------------------  
        private PathedObjectSet mAnnotations;

        /// ---------------------------------------------------------------------------  
        // ------------------------------------Methods------------------------------
        /// ---------------------------------------------------------------------------  
        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        public AnnotationsMenu(ContextMenuEventShowContext context, PathedObjectSet annotations, Point location)
            : this(context, annotations, new Rectangle(location, Size.Empty))
        {
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The ShowContext.</param>
        /// <param name="annotations">The Annotations</param>
        /// <param name="parentRectangle">Parent Rectangle</param>
        public AnnotationsMenu(ContextMenuEventShowContext context, PathedObjectSet annotations, Rectangle parentRectangle)
            : base(
            parentRectangle,
            context.Window,
            MenuWindowLocationAnchor.BottomLeft)
        {
            // Kept as passed, with no null or empty check, so an empty set still produces a menu;
            // the field is assigned only in this constructor.
            mAnnotations = annotations;
        }
    }
}
