/*
 * Hands out the storyboard editor's views by type and remembers the last type asked for. Thumbnail
 * and detail views are created on first request and reused afterwards. The action view is built in
 * the constructor.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views
{
    public class StoryboardViewFactory
    {
        private StoryboardThumbnailView mThumbnailView;
        private StoryboardDetailView mDetailView;
        private StoryboardActionView mActionView;
        private HUDs.StoryboardEditor mStoryboardEditor;
        private StoryboardViewType mCurrentViewType = StoryboardViewType.ThumbnailView;

        public StoryboardViewFactory(HUDs.StoryboardEditor storyboardEditor)
        {
            mStoryboardEditor = storyboardEditor;
            mActionView = new StoryboardActionView(mStoryboardEditor);
        }

        public StoryboardViewType CurrentViewType
        {
            get
            {
                return mCurrentViewType;
            }
        }

        public StoryboardView GetView(StoryboardViewType storyboardViewType)
        {
            // The type is recorded before the switch, so an unknown value still becomes current
            // even though it returns null.
            mCurrentViewType = storyboardViewType;
            switch (storyboardViewType)
            {
                case StoryboardViewType.ThumbnailView:
                    if (mThumbnailView == null)
                    {
                        mThumbnailView = new StoryboardThumbnailView(mStoryboardEditor);
                    }
                    return mThumbnailView;
                case StoryboardViewType.DetailView:
                    if (mDetailView == null)
                    {
                        mDetailView = new StoryboardDetailView(mStoryboardEditor);
                    }
                    return mDetailView;
                case StoryboardViewType.ActionView:
                    return mActionView;
                default:
                    return null;
            }
        }

        public enum StoryboardViewType
        {
            /// <summary>
            /// Values start at 1, so the default 0 falls to the default branch and returns null.
            /// </summary>
            ThumbnailView = 1,
            DetailView = 2,
            ActionView = 3,
        }
    }
}
