/*
 * Context menu item source for a bread crumb control: the control is handed to the heads-up
 * display item base and also kept in a typed field exposed through a settable property.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts
{
    /// <summary>
    /// ContextMenuStoryboardsBreadCrumbSource is a
    /// <see cref="Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuHeadsUpDisplayItemSource"/>
    /// for bread crumb controls.
    /// </summary>
    public class ContextMenuStoryboardsBreadCrumbSource : ContextMenuHeadsUpDisplayItemSource
    {
        private BreadCrumb mBreadCrumb;

        public ContextMenuStoryboardsBreadCrumbSource(BreadCrumb breadCrumb):base(breadCrumb)
        {
            mBreadCrumb = breadCrumb;
        }


        /// <summary>
        /// Gets the associated breadcrumb.
        /// </summary>
        public BreadCrumb BreadCrumb
        {
            get { return mBreadCrumb; }
            // The setter assigns only the local field; the new value is not passed on to the base
            // class.
            set { mBreadCrumb = value; }
        }
    }
}
