using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// Defines the context source for detail view contextual menu options declaration.
    /// </summary>
    public class ContextMenuDetailViewOptionSource : ContextMenuSource {
        private PathedObject mDetailView;

        /// <summary>
        /// A path to the detail view is stored rather than the object, and it is taken when the
        /// menu source is built.
        /// </summary>
        public ContextMenuDetailViewOptionSource(Objects.DetailView detailView) { mDetailView = detailView.GetPathedObject(); }

        public PathedObject DetailView         { get { return mDetailView; } }
    }
}
