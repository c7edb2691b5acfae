/*
 * Maps the scroll position of the presenter's vertical scroll bar to a play-list index and, when
 * it differs from the active snapshot, jumps playback there. The shared ScrollForbidden flag on
 * the single presenter instance is checked on entry and raised around JumpTo, because JumpTo
 * refreshes this scroll bar and would otherwise re-enter this handler.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Controls
{
    using StoryboardPresenter = Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.HUDs.StoryboardPresenter;
    public class PresenterVerticalScrollBar : VerticalScrollBar
    {
        public PresenterVerticalScrollBar(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        protected override void OnScroll(int delta)
        {
            base.OnScroll(delta);

            if (!StoryboardPresenter.TheStoryboardPresenter.ScrollForbidden)
            {
                // Each play-list entry gets an equal slice of the content height: for example, 400
                // pixels over 8 snapshots gives 50, so a ScrollDelta of 120 selects index 2.
                float childHeight = (float)ScrollContentHeight / (float)StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.Count;
                int tHeight = (int)childHeight;
                int Index = 0;

                if (tHeight == 0)
                {
                    // With more snapshots than pixels the slice truncates to zero, so the index
                    // comes from the scroll fraction, rounded half up: content 4, 10 snapshots and
                    // ScrollDelta 3 give 3/20 = 0.15, times 10 = 1.5, so index 2.
                    float nowPercent = (float)ScrollDelta / (float)(ScrollContentHeight + 16);
                    float testPercent = nowPercent * StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.Count;
                    Index = (int)testPercent;
                    if (testPercent - Index >= 0.5)
                        Index += 1;
                }
                else
                {
                    Index = ScrollDelta / tHeight;
                }
                // ActivePresenterSnapshot can be null here, for example with an empty play list,
                // so it is checked before its index is read.
                if (StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.ActivePresenterSnapshot != null &&
                    Index != StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.ActivePresenterSnapshot.Index)
                {
                    StoryboardPresenter.TheStoryboardPresenter.ScrollForbidden = true;
                    StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.JumpTo(Index);
                    StoryboardPresenter.TheStoryboardPresenter.ScrollForbidden = false;
                    if (!IsDragging)
                    {
                        if (StoryboardPresenter.TheStoryboardPresenter.PresenterPlayManager.Count > Index)
                            StoryboardPresenter.TheStoryboardPresenter.UpdateVerticalScrollbar();
                    }

                }

            }
        }
    }
}
