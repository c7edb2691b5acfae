using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PresenterManager
{
    /// <summary>
    /// One entry of the presenter's play list: a visible snapshot, how long it stays on screen,
    /// and the transition that leads from it to the next entry with its duration (none after the
    /// last snapshot of a sequence). Durations are in seconds, already scaled by any overriding
    /// storyboard; Index is the entry's position in the list.
    /// </summary>
    public class PresenterSnapshot
    {
        public int Index { get; set; }

        public SnapshotSequenceEntry SnapshotSequenceEntry { get; set; }

        public TransitionSequenceEntry TransitionSequenceEntry { get; set; }

        public double SnapshotDuration { get; set; }

        public double TransitionDuration { get; set; }
    }
}
