using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// Source for context menu on one or multi table annotation target(s).
    /// </summary>
    public class ContextMenuTableAnnotationsSource : ContextMenuSource
    {
        /// <summary>
        /// The set is stored as given, without copying, so later changes to it show through this
        /// source.
        /// </summary>
        private PathedObjectSet mAnnotations;

        /// <summary>
        /// Construct a source from table annotations.
        /// </summary>
        /// <param name="tableannotations">The table annotation targets.</param>
        public ContextMenuTableAnnotationsSource(PathedObjectSet tableannotations)
        {
            mAnnotations = tableannotations;
        }

        /// <summary>
        /// Gets the target elements context menu is targeeted at.
        /// </summary>
        public PathedObjectSet Annotations
        {
            get { return mAnnotations; }
        }
    }
}
