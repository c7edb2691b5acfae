using System;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PresenterManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Messages
{
    /// <summary>
    /// Plays the presenter's play list on the sheet while it is in the window's message queue:
    /// the active snapshot stays on screen for its duration, then the sheet moves to the next
    /// snapshot over the transition's duration, eased as the transition accelerates, and the next
    /// entry becomes the active one. It never finishes by itself; the play manager takes it off
    /// the queue to pause or exit.
    /// </summary>
    public class PresenterMessage : Message
    {
        private SheetTraitSystem mTraitSystem;
        private PresenterPlayManager mPlayManager;
        private DateTime mStartTime;
        private double mElapsedTime;
        private PresenterSnapshot mShownSnapshot;
        private TraitInterpolationContext mContext;

        public PresenterMessage(SheetTraitSystem traitSystem, PresenterPlayManager playManager)
        {
            mTraitSystem = traitSystem;
            mPlayManager = playManager;
            reset();
        }

        /// <summary>
        /// Seconds played of the active snapshot or of its transition.
        /// </summary>
        public double ElapsedTime
        {
            get { return mElapsedTime + (DateTime.Now - mStartTime).TotalSeconds; }
        }

        /// <summary>
        /// Starts the active entry again from its beginning (after a jump).
        /// </summary>
        public void reset()
        {
            mStartTime = DateTime.Now;
            mElapsedTime = 0;
            mShownSnapshot = null;
            mContext = null;
        }

        /// <summary>
        /// Keeps the time played so far (on pause).
        /// </summary>
        public void StoreElapsedTime()
        {
            mElapsedTime += (DateTime.Now - mStartTime).TotalSeconds;
        }

        /// <summary>
        /// Counts on from the time kept (on resume).
        /// </summary>
        public void ResetElapsedTime()
        {
            mStartTime = DateTime.Now;
        }

        public override bool Process()
        {
            PresenterSnapshot active = mPlayManager.ActivePresenterSnapshot;
            if (active == null)
            {
                return false;
            }
            if (mShownSnapshot != active)
            {
                mTraitSystem.ActivateTraitLayer(active.SnapshotSequenceEntry.Snapshot);
                mShownSnapshot = active;
                mContext = null;
                Draw();
            }

            double elapsed = ElapsedTime;
            PresenterSnapshot next = mPlayManager.NextPresenterSnapshot;
            if (!mPlayManager.IsPlayTransition)
            {
                mPlayManager.PlayParameter = active.SnapshotDuration > 0 ? Math.Min(1.0, elapsed / active.SnapshotDuration) : 1.0;
                if (elapsed < active.SnapshotDuration)
                {
                    return false;
                }
                if (next == null)
                {
                    // The last snapshot stays on screen.
                    mPlayManager.Pause();
                    return false;
                }
                Restart();
                if (active.TransitionSequenceEntry != null && active.TransitionDuration > 0)
                {
                    mPlayManager.BeginPlayTransition();
                }
                else
                {
                    mPlayManager.PlayNextSnapshot();
                }
                return false;
            }

            double parameter = (next == null || active.TransitionDuration <= 0) ? 1.0 : Math.Min(1.0, elapsed / active.TransitionDuration);
            mPlayManager.PlayParameter = parameter;
            if (next != null)
            {
                if (mContext == null)
                {
                    mContext = new TraitInterpolationContext(active.SnapshotSequenceEntry.Snapshot, next.SnapshotSequenceEntry.Snapshot);
                }
                mContext.Parameter = Accelerate(parameter, active.TransitionSequenceEntry.Transition.Acceleration);
                mTraitSystem.GetInterpolatedLayer(mContext);
                mTraitSystem.ActivateTraitLayer(mContext.InterpolatedState);
                Draw();
            }
            if (parameter >= 1.0)
            {
                Restart();
                mPlayManager.PlayNextSnapshot();
            }
            return false;
        }

        /// <summary>
        /// The share of the way from one snapshot to the next at a share of the transition's time.
        /// </summary>
        private static double Accelerate(double parameter, TransitionAcceleration acceleration)
        {
            switch (acceleration)
            {
                case TransitionAcceleration.Accelerating:
                    return parameter * parameter;
                case TransitionAcceleration.Decelerating:
                    return 1.0 - (1.0 - parameter) * (1.0 - parameter);
                case TransitionAcceleration.Smooth:
                    return (Math.Sin((parameter * Math.PI) - (Math.PI / 2.0)) + 1.0) / 2.0;
                default:
                    return parameter;
            }
        }

        private void Restart()
        {
            mStartTime = DateTime.Now;
            mElapsedTime = 0;
            mContext = null;
        }

        private void Draw()
        {
            if (mTraitSystem.Sheet != null && mTraitSystem.Sheet.Document != null)
            {
                mTraitSystem.Sheet.Document.Draw();
            }
        }
    }
}
