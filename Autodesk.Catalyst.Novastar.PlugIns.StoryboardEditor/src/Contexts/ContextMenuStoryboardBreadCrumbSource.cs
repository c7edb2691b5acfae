using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts
{
    /// <summary>
    /// Implements a context such that the calling object can pass information to the
    /// comamnd's OnExecute() method
    /// </summary>
    public class ContextMenuStoryboardBreadCrumbSource : ContextMenuHeadsUpDisplayItemSource
    {
        BreadCrumb mBreadCrumb;

        /// <summary>
        /// The bread crumb also goes to the base source. Setting BreadCrumb later changes only this
        /// field, not what the base was given.
        /// </summary>
        public ContextMenuStoryboardBreadCrumbSource(BreadCrumb breadCrumb)
            : base(breadCrumb)
        {
            mBreadCrumb = breadCrumb;
        }

        public BreadCrumb BreadCrumb
        {
            get { return mBreadCrumb; }
            set { mBreadCrumb = value; }
        }
    }
}
