using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// A context source class used for right click context menu support.
    /// </summary>
    public class ContextMenuAnnotationSource : ContextMenuSource
    {
        /// <summary>
        /// This can be a row, a column or a cell, so users must check its type before using it.
        /// </summary>
        PathedObject mAnnotation;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="annotation">The row, column, or cell in which the member appears.</param>
        public ContextMenuAnnotationSource(PathedObject annotation)
        {
            mAnnotation = annotation;
        }

        /// <summary>
        /// Accessor for the annotation for which the context menu was called. 
        /// </summary>
        public PathedObject Annotation
        {
            get { return mAnnotation; }
        }
    }
}
