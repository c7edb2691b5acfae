/*
 * Breadcrumb for the storyboard editor whose tooltip names the view the user would switch to. Each
 * time highlighting begins, the tooltip is rebuilt from the editor's current view type, and then
 * the base highlight handling runs. The editor passed to the constructor is kept so its
 * StoryboardViewFactory can be read at that moment.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    /// <summary>
    /// View selector bread crumb control.
    /// </summary>
    public class ViewSelectorBreadCrumb : SelectorBreadCrumb
    {
        private Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor mStoryboardEditor;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="storyboardEditor">Storyboard editor</param>
        public ViewSelectorBreadCrumb(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor)
            : base(storyboardEditor)
        {
            // The editor is kept so the current view type can be read at each highlight, not only
            // at construction.
            mStoryboardEditor = storyboardEditor;
        }

        /// <summary>
        /// On hightlight begin.
        /// </summary>
        /// <param name="pathToObject">The path.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            // The tooltip is replaced before the base highlight handling runs.
            this.HandlerToolTip();
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>
        /// Handle a tool tip.
        /// </summary>
        private void HandlerToolTip()
        {
            string tip = string.Empty;
            // ActionView maps to the thumbnail tip, and both DetailView and ThumbnailView map to
            // the timeline tip. Any other view type falls back to the thumbnail tip.
            switch (mStoryboardEditor.StoryboardViewFactory.CurrentViewType)
            {
                case Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardViewFactory.StoryboardViewType.ActionView:
                    tip = Globals.SwitchToThumbnailView;
                    break;
                case Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardViewFactory.StoryboardViewType.DetailView:
                    tip = Globals.SwitchToTimeLineView;
                    break;
                case Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardViewFactory.StoryboardViewType.ThumbnailView:
                    tip = Globals.SwitchToTimeLineView;
                    break;
                default:
                    tip = Globals.SwitchToThumbnailView;
                    break;
            }
            // A new ToolTips object replaces the previous one on every highlight.
            this.ToolTips = new ToolTips(tip);
        }
    }
}
