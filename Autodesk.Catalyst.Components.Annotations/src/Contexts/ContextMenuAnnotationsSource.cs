using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// The context menu of several selected annotations.
    /// </summary>
    public class ContextMenuAnnotationsSource : ContextMenuSource
    {
        private PathedObjectSet mAnnotations;

        public ContextMenuAnnotationsSource(PathedObjectSet annotations)
        {
            mAnnotations = annotations;
        }

        public PathedObjectSet Annotations
        {
            get { return mAnnotations; }
        }

        /// <summary>
        /// The kinds of the annotations, each once.
        /// </summary>
        public Set<System.Type> Types
        {
            get
            {
                Set<System.Type> types = new Set<System.Type>();
                foreach (PathedObject annotation in mAnnotations)
                {
                    types.Add(annotation.Object.GetType());
                }
                return types;
            }
        }
    }

    /// <summary>
    /// The context menu of one selected arrow.
    /// </summary>
    public class ContextMenuArrowSource : ContextMenuAnnotationSource
    {
        public ContextMenuArrowSource(PathedObject arrow)
            : base(arrow)
        {
        }
    }

    /// <summary>
    /// The context menu of several selected arrows.
    /// </summary>
    public class ContextMenuArrowsSource : ContextMenuAnnotationsSource
    {
        public ContextMenuArrowsSource(PathedObjectSet arrows)
            : base(arrows)
        {
        }
    }
}
