/*
 * Builds a menu window tied to one annotation and keeps that annotation's pathed object. The point
 * constructor turns the location into a zero-size rectangle and delegates to the rectangle
 * constructor. Both paths therefore reach MenuWindow with the same arguments: the rectangle the
 * menu is placed against, the window taken from the show context, and a bottom-left anchor. The
 * context is dereferenced in the base call, so a null context throws before the object is stored.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Menus
{
    // ===============================================================================
    // -------------------------Class::AnnotationMenu---------------------------------
    // ===============================================================================
    /// <summary>
    /// Represents An Annotation Menu.
    /// </summary>
    public class AnnotationMenu : MenuWindow
    {
        // ---------------------------------------------------------------------------  
        // ---------------------------------Declarations------------------------------
        // ---------------------------------------------------------------------------  
        private PathedObject mAnnotation;  

        /// ---------------------------------------------------------------------------  
        // ------------------------------------Methods------------------------------
        /// ---------------------------------------------------------------------------  
        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        public AnnotationMenu(ContextMenuEventShowContext context, PathedObject pathedComponentInstance, Point location)
            : this(context, pathedComponentInstance, new Rectangle(location, Size.Empty))
        {
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">The ShowContext.</param>
        /// <param name="pathedComponentInstance">The PathedComponentInstance</param>
        /// <param name="parentRectangle">Parent Rectangle</param>
        public AnnotationMenu(ContextMenuEventShowContext context, PathedObject pathedComponentInstance, Rectangle parentRectangle)
            : base(
            parentRectangle,
            context.Window,
            MenuWindowLocationAnchor.BottomLeft)
        {
            // Stored as given, with no null check; this class assigns it only here, so it stays
            // fixed for the life of the menu.
            mAnnotation = pathedComponentInstance;
        }
    }
}
