/*
 * Wraps a pathed object in a highlight adorner whose highlight style is derived from a
 * component-instance adorner style, and keeps the original style for callers to read back. The
 * static mapping runs inside the base constructor call, so the base receives its highlight style
 * before the constructor body stores the component-instance style. Begin and end only forward to
 * the base.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Model.Adorners
{
    public class ComponentInstanceAdorner : HighlightAdorner
    {
        /// <summary>
        /// Private data to hold the component instance adornment style
        /// </summary>
        private ComponentInstanceAdornerStyles mComponentInstanceStyle;

        /// <summary>
        /// Maps Selection and SelectionPreview to the highlight style of the same name. Every other
        /// value falls through to the initial None, so an unlisted style gives a base adorner with
        /// HighlightAdornerStyles.None.
        /// </summary>
        private static HighlightAdornerStyles MapToHighlightStyle(ComponentInstanceAdornerStyles style)
        {
            HighlightAdornerStyles maps = HighlightAdornerStyles.None;
            switch (style)
            {
                case ComponentInstanceAdornerStyles.Selection:
                    maps = HighlightAdornerStyles.Selection;
                    break;
                case ComponentInstanceAdornerStyles.SelectionPreview:
                    maps = HighlightAdornerStyles.SelectionPreview;
                    break;
            }

            return maps;
        }

        /// <summary>
        /// The ComponentInstance constructor
        /// </summary>
        /// <param name="adornedObject"></param>
        public ComponentInstanceAdorner(PathedObject adornedObject, ComponentInstanceAdornerStyles style)
            : base(adornedObject, MapToHighlightStyle(style)) 
        {
            // Kept so ComponentInstanceStyle returns the style the caller passed rather than the
            // mapped one, which may be None.
            mComponentInstanceStyle = style;
        }

        /// <summary>
        /// Begin this adorner
        /// </summary>
        /// <param name="adorners"></param>
        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
        }

        /// <summary>
        /// End this adorner
        /// </summary>
        /// <param name="adorners"></param>
        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            base.OnEnd(adorners);
        }

        /// <summary>
        /// (Read-Only) The display adornment style
        /// </summary>
        public ComponentInstanceAdornerStyles ComponentInstanceStyle { get { return mComponentInstanceStyle; } }
    }
}
